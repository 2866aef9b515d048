// Stand-in replacing the program's remote loyalty API server: sign-in (password, OTP and refresh
// grants), OTPs, accounts, activation, registration, profile, terms and device registration.
using System.Text.Json.Nodes;

namespace LoyaltyApi;

public static class AuthApi
{
    const string P = "/v1.0/participant";

    public static void Map(WebApplication app)
    {
        void Get(string path, Func<HttpContext, IResult> h) => app.MapGet(path, h);
        void Post(string path, Func<HttpContext, IResult> h) => app.MapPost(path, h);
        void Put(string path, Func<HttpContext, IResult> h) => app.MapPut(path, h);

        Post("/oauth/token", Token);

        Get("/v1.0/accounts/getuseraccount", c =>
        {
            var type = c.Q("loginType");
            var u = S.FindLogin(type, c.Q("loginId"));
            if (u == null)
                throw type == "mobile" ? S.Invalid(("accounts.MobileInvalid", "The mobile number is invalid."))
                    : type == "email" ? S.Invalid(("accounts.EmailInvalid", "The email is invalid."))
                    : S.Invalid(("accounts.UserInvalid", "The username is invalid."));
            // Activation looks accounts up with mode=Activation; only a login (mode=login) asks
            // for an active account here, the OTP grant checks again anyway.
            if (S.Eq(c.Q("mode"), "login") && !u.Bool("activated"))
                throw S.Invalid(("accounts.AccountNotActivated", "The user account is not activated."));
            return S.Json(new JsonObject { ["id"] = u.Str("id"), ["username"] = u.Str("username"),
                ["emailAddress"] = u.Str("email"), ["mobilePhoneNumber"] = u.Str("mobileNumber") });
        });

        Post("/v1.0/otpservice/createotp", c =>
        {
            var u = S.Find("users", "id", c.F("userId")) ?? throw S.Invalid(("accounts.UserInvalid", "The user is invalid."));
            var otp = S.NewOtp(u, c.F("requestType"));
            return S.Json(new JsonObject { ["otp"] = otp.Str("otp"), ["referenceID"] = otp.Str("referenceID"), ["message"] = 0,
                ["expiryTime"] = otp.Str("expiryTime") });
        });

        Get("/v1.0/accounts/users/current", c => S.Json(UserData(c.Me())));
        Put("/v1.0/accounts/users/current", c =>
        {
            var u = c.Me(c.Items["user"] == null ? c.F("id") : null);
            foreach (var f in new[] { "firstName", "lastName", "mobileNumber", "email" })
                if (!string.IsNullOrWhiteSpace(c.F(f))) u[f] = c.F(f).Trim();
            return S.Json(UserData(u), 202);
        });

        Post("/v1.0/accounts/users/current/changepassword", c =>
        {
            var u = c.Items["user"] as JsonObject ?? S.FindLogin(null, c.F("username"))
                ?? throw S.Invalid(("accounts.UserInvalid", "The user is invalid."));
            if (!u.Bool("activated")) throw S.Invalid(("accounts.AccountNotActivated", "The user account is not activated."));
            if (u.Str("password") != c.F("oldpassword")) throw S.Invalid(("accounts.TheOldPasswordIsIncorrect", "The old password is incorrect."));
            if (c.F("newpassword") == c.F("oldpassword"))
                throw S.Invalid(("accounts.TheNewPasswordcannotBeSameAsOld", "The new password cannot be the same as the old password."));
            if (c.F("newpassword") != c.F("confirmpassword") || c.F("newpassword").Length == 0)
                throw S.Message(400, "The new password and the confirmation do not match.");
            u["password"] = c.F("newpassword");
            u["passwordExpired"] = false;
            return S.Json(new JsonObject { ["message"] = "Password changed." });
        });

        // Password reset: mails a reset link to a user that exists; the answer is the same either way
        // (the app's alert says "if your username has been found").
        Post("/v1.0/accounts/emaillink", c =>
        {
            if (S.FindLogin("username", c.F("username")) is { } u)
                Console.WriteLine($"Email to {u.Str("email")}: Reset your password at {c.Base()}/accounts/resetpassword?token={S.RandomToken()}");
            return S.Json(new JsonObject { ["message"] = "Reset link sent." });
        });

        Post("/v1.0/accounts/users/current/changesecurityquestion", c =>
        {
            var u = c.Me();
            u["securityQuestion"] = c.F("securityQuestion");
            u["securityAnswer"] = c.F("securityAnswer");
            return S.Json(new JsonObject { ["message"] = "Security question changed." });
        });

        Get(P + "/getParticipantDetailsById/{userId}", c =>
        {
            var u = c.Me(c.P("userId"));
            var d = (u["participant"]?.DeepClone() as JsonObject) ?? new JsonObject();
            var org = S.Find("organisations", "id", u.Str("organisationId"));
            d["userId"] = u.Str("id"); d["firstName"] = u.Str("firstName"); d["lastName"] = u.Str("lastName");
            d["userMobileNo"] = u.Str("mobileNumber"); d["email"] = u.Str("email"); d["userName"] = u.Str("username");
            d["userRole"] = u.Str("role"); d["primaryOrganisationName"] = org.Str("name"); d["orgName"] = org.Str("name");
            d["accountStatus"] = u.Bool("activated") ? "Active" : "Inactive"; d["isHold"] = u.Bool("onHold").ToString();
            return S.Json(new JsonObject { ["participantDetail"] = d });
        });
        Get(P + "/getUserDetails/{username}", c =>
        {
            var u = S.FindLogin(null, c.P("username")) ?? throw S.Message(404, "User not found.");
            var d = u["participant"] ?? new JsonObject();
            return S.Json(new JsonArray(new JsonObject {
                ["userId"] = u.Str("id"), ["panNo"] = d.Str("panNo"), ["panProof"] = d.Str("panProof"), ["dateofbirth"] = d.Str("dateofbirth"),
                ["leadSource"] = d.Str("leadSource"), ["gender"] = d.Str("gender"), ["IsPreMigratedUser"] = "false",
                ["isMarried"] = (d.Str("maritalStatus") == "Married").ToString().ToLowerInvariant(),
                ["defaultLanguage"] = d.Str("defaultLanguage") ?? u.Str("culture"),
                ["preferredlanguage2"] = new JsonArray(Language(d.Str("preferredlanguage2"))),
                ["preferredlanguage3"] = new JsonArray(Language(d.Str("preferredlanguage3"))),
                ["orgID"] = u.Str("organisationId"), ["gstNo"] = d.Str("orgGST"), ["isGSTUploaded"] = (d.Str("gstProof") != null).ToString() }));
        });
        Get(P + "/getProfilePicture/{userId}", c =>
            S.Json(new JsonObject { ["profilePicturePath"] = c.Me(c.P("userId")).Str("profilePicture") ?? "" }));
        Post(P + "/updateprofilepicture", c =>
        {
            var u = c.Me(c.F("userId"));
            var bytes = Upload(c);
            u["profilePicture"] = bytes.Length == 0 ? "" : $"data:{S.TypeOf("", bytes)};base64,{Convert.ToBase64String(bytes)}";
            return S.Json(new JsonObject { ["message"] = "Profile picture updated." });
        });

        // Uniqueness: 400 with every key that is taken (the edit-profile form sends UserId to skip itself).
        Get(P + "/CheckUniqueData", c =>
        {
            var others = S.All("users").Where(u => !S.Eq(u.Str("id"), c.Q("UserId"))).ToList();
            var taken = new List<(string, string)>();
            if (Taken(others, "mobileNumber", c.Q("MobileNumber")))
                taken.Add(("participantRegistration.FormError.MobileExist", "Mobile number already exists."));
            if (Taken(others, "email", c.Q("EMailId")))
                taken.Add(("participantRegistration.FormError.EmailExist", "Email is already exists."));
            if (!string.IsNullOrWhiteSpace(c.Q("PanNumber")) && others.Any(u => S.Eq(u["participant"].Str("panNo"), c.Q("PanNumber"))))
                taken.Add(("participantRegistration.FormError.PanExist", "PAN number already exists."));
            if (taken.Count > 0) throw S.Invalid(taken.ToArray());
            return S.Json(new JsonObject { ["message"] = "Unique." });
        });

        Post(P + "/registration", Register);
        Post(P + "/UploadUsersProof", c => Proof(c, "panFile"));
        Post(P + "/UploadOrgGST", c => Proof(c, "gstProof"));
        Put(P + "/UpdatePanName", c =>
        {
            var d = Participant(c.Me(c.F("UserId")));
            d["panProof"] = c.F("FileName");
            return S.Json(new JsonObject { ["message"] = "Updated." });
        });

        // Activation (ActivateAccountPageModel).
        Get(P + "/IsUserRegistrationApprovedByRPM", c =>
            S.Json(new JsonObject { ["rpmApproved"] = S.FindLogin(c.Q("activationtype"), c.Q("username")) is not { } u || u.Bool("rpmApproved") }));
        Post("/v1.0/accounts/activate/validate", c => S.Json(ActivationUser(Activatable(S.FindLogin(c.F("type"), c.F("username")), c.F("activationCode")))));
        Post("/v1.0/accounts/activate/validateotp", c =>
        {
            var u = S.FindLogin(null, c.F("username")) ?? throw S.Invalid(("participantActivation.OtpInvalid", "OTP is Invalid."));
            var bad = S.UseOtp(c.F("referenceID"), u, c.F("otp"));
            if (bad == "expired") throw S.Invalid(("participantActivation.OtpExpired", "OTP Expired."));
            if (bad != null) throw S.Invalid(("participantActivation.OtpInvalid", "OTP is Invalid."));
            if (u.Bool("activated")) throw S.Invalid(("participantActivation.ActivationActive", "User is already active."));
            return S.Json(new JsonObject { ["user"] = ActivationUser(u), ["activationCode"] = u.Str("activationCode") });
        });
        Post("/v1.0/accounts/activate", c =>
        {
            var u = Activatable(S.Find("users", "id", c.F("userId")) ?? S.FindLogin(c.F("type"), c.F("username")), c.F("activationCode"));
            if (c.F("password").Length == 0 || c.F("password") != c.F("confirmPassword")) throw S.Message(400, "The passwords do not match.");
            foreach (var f in new[] { "email", "firstName", "lastName", "mobileNumber", "securityQuestion", "securityAnswer", "password" })
                if (!string.IsNullOrWhiteSpace(c.F(f))) u[f] = c.F(f).Trim();
            u["termsAccepted"] = S.Eq(c.F("termsAccepted"), "true");
            u["activated"] = true;
            u["accountActivatedDate"] = S.Now();
            return S.Json(new JsonObject { ["message"] = "You are now active." });
        });

        Post(P + "/updateTncStatus", c =>
        {
            var u = c.Me(c.F("userId"));
            u["termsAccepted"] = true;
            return S.Json(new JsonObject { ["termsAcceptedStatus"] = true });
        });
        Get(P + "/IsUserOnHold/{userId}", c => S.Json(new JsonObject { ["isUserOnHold"] = c.Me(c.P("userId")).Bool("onHold") }));

        // Device registration: a body of exactly null means "no player id yet".
        Get("/v1.0/UserDevice/{userId}", c =>
        {
            var u = c.Me(c.P("userId"));
            return S.Json(u.Str("playerId") == null ? null : new JsonObject { ["userId"] = u.Str("id"), ["playerId"] = u.Str("playerId") });
        });
        Post("/v1.0/UserDevice/Create", SetPlayer);
        Put("/v1.0/UserDevice/Update", SetPlayer);
        Post(P + "/updatedevice", c =>
        {
            c.Me(c.F("userId"))["deviceId"] = c.F("deviceId");
            return S.Json(new JsonObject { ["message"] = "Device updated." });
        });
    }

    static IResult Token(HttpContext c)
    {
        static ApiError Fail(string error, string text) =>
            new(400, new JsonObject { ["error"] = "ParticipantLogin." + error, ["error_description"] = text });
        if (!S.Eq(c.F("client_id"), "nexusweb")) throw new ApiError(400, new JsonObject { ["error"] = "invalid_client" });
        var grant = c.F("grant_type");
        JsonObject u;
        if (grant == "refresh_token")
        {
            if (!S.RefreshTokens.TryGetValue(c.F("refresh_token"), out var id)) throw new ApiError(400, new JsonObject { ["error"] = "invalid_grant" });
            u = S.Find("users", "id", id);
        }
        else if (grant == "password" || grant == "otp")
        {
            u = S.FindLogin(c.F("type"), grant == "otp" ? c.F("loginid") : c.F("username"));
            if (u == null) throw Fail("InvalidUsernameOrPassword", "The username or password is incorrect.");
            if (!u.Bool("activated")) throw Fail("AccountNotActivated", "Your account is not activated yet. Please activate it first.");
            if (u.Bool("lockedOut")) throw Fail("AccountLockedOut", "Your account is locked out.");
            if (grant == "otp")
            {
                var bad = S.UseOtp(c.F("referenceID"), u, c.F("otp"));
                if (bad != null) throw Fail("OtpInvalid", bad == "expired" ? "The OTP has expired. Please request a new one." : "The OTP entered is invalid.");
            }
            else if (u.Str("password") != c.F("password")) throw Fail("InvalidUsernameOrPassword", "The username or password is incorrect.");
            if (u.Bool("offline")) throw Fail("AccountOffline", "Your account has been disabled. Please contact the helpline.");
            if (u.Bool("passwordExpired")) throw Fail("PasswordExpired", "Your password has expired. Please set a new password.");
        }
        else throw new ApiError(400, new JsonObject { ["error"] = "unsupported_grant_type" });

        // Tokens never expire during a run; a refresh issues a new pair and keeps the old ones.
        var access = S.RandomToken();
        var refresh = S.RandomToken();
        S.Tokens[access] = u.Str("id");
        S.RefreshTokens[refresh] = u.Str("id");
        return S.Json(new JsonObject { ["access_token"] = access, ["token_type"] = "bearer", ["expires_in"] = 86400,
            ["refresh_token"] = refresh, ["expiresUtc"] = DateTimeOffset.UtcNow.AddHours(24).ToString("o"),
            ["username"] = u.Str("username"), ["isAdmin"] = u.Bool("isAdmin") });
    }

    public static JsonObject UserData(JsonObject u) => new()
    {
        ["id"] = u.Str("id"), ["email"] = u.Str("email"), ["username"] = u.Str("username"), ["firstName"] = u.Str("firstName"),
        ["lastName"] = u.Str("lastName"), ["mobileNumber"] = u.Str("mobileNumber"), ["culture"] = u.Str("culture") ?? "en-GB",
        ["isRegistrationRemainderEmailSent"] = false, ["accountActivatedDate"] = u.Str("accountActivatedDate") ?? "0001-01-01T00:00:00",
        ["accountLockedOut"] = u.Bool("lockedOut"), ["accountOnline"] = !u.Bool("offline"), ["termsAccepted"] = u.Bool("termsAccepted"),
        ["primaryOrganisation"] = S.Find("organisations", "id", u.Str("organisationId"))?.DeepClone(),
        ["primaryJobRoleDescription"] = u.Str("role"),
        ["userBank"] = new JsonObject { ["userId"] = u.Str("id"), ["accountId"] = u.Str("accountId"), ["accountNumber"] = u.Str("memberCode") },
        ["deleted"] = false, ["isAdmin"] = u.Bool("isAdmin"),
    };

    static JsonObject ActivationUser(JsonObject u) => new()
    {
        ["userid"] = u.Str("id"), ["userName"] = u.Str("username"), ["email"] = u.Str("email"), ["firstName"] = u.Str("firstName"),
        ["lastName"] = u.Str("lastName"), ["mobileNumber"] = u.Str("mobileNumber"), ["hasBeenActivated"] = u.Bool("activated"),
        ["organisation"] = S.Find("organisations", "id", u.Str("organisationId"))?.DeepClone(),
        ["jobRole"] = S.Find("jobRoles", "description", u.Str("role"))?.Pick("id", "description"),
    };

    static JsonObject Activatable(JsonObject u, string code)
    {
        if (u == null) throw S.Invalid(("participantActivation.ActivationInvalid", "Username or activation code is invalid"));
        if (u.Bool("activated")) throw S.Invalid(("participantActivation.ActivationActive", "User is already active."));
        if (!S.Eq(u.Str("activationCode"), code)) throw S.Invalid(("participantActivation.ActivationInvalid", "Username or activation code is invalid"));
        return u;
    }

    static IResult Register(HttpContext c)
    {
        var all = S.All("users").ToList();
        var taken = new List<(string, string)>();
        if (Taken(all, "username", c.F("Username"))) taken.Add(("participantRegistration.FormError.UserExist", "User already exists."));
        if (Taken(all, "mobileNumber", c.F("MobileNumber"))) taken.Add(("participantRegistration.FormError.MobileExist", "Mobile number already exists."));
        if (!string.IsNullOrWhiteSpace(c.F("PanNo")) && all.Any(u => S.Eq(u["participant"].Str("panNo"), c.F("PanNo"))))
            taken.Add(("participantRegistration.FormError.PanExist", "PAN number already exists."));
        if (Taken(all, "email", c.F("Email"))) taken.Add(("participantRegistration.FormError.EmailExist", "Email is already exists."));
        if (taken.Count > 0) throw S.Invalid(taken.ToArray());
        if (string.IsNullOrWhiteSpace(c.F("MobileNumber")) || string.IsNullOrWhiteSpace(c.F("FirstName")))
            throw S.Message(400, "First name and mobile number are required.");

        var org = new JsonObject
        {
            ["id"] = S.NewId(), ["name"] = First(c.F("OrgName"), c.F("PrimaryOrganisationName"), (c.F("FirstName") + " " + c.F("LastName")).Trim()),
            ["organisationCode"] = "ORG" + Random.Shared.Next(10000, 99999), ["phone"] = c.F("orgMobile"), ["email"] = c.F("orgEmail"), ["online"] = true,
            ["address1"] = c.F("orgAddress1"), ["address2"] = c.F("orgAddress2"), ["address3"] = c.F("orgAddress3"),
            ["town"] = c.F("orgCity"), ["county"] = S.Find("states", "stateID", c.F("orgStateId")).Str("stateName"), ["postCode"] = c.F("orgPincode"),
            ["country"] = S.Find("countries", "isoCode", First(c.F("orgCountry"), "IND"))?.DeepClone() ?? S.All("countries").First().DeepClone(),
        };
        S.Arr("organisations").Add(org);
        var registrar = c.Items["user"] as JsonObject;
        var u = new JsonObject
        {
            ["id"] = S.NewId(), ["username"] = c.F("Username").Trim(), ["password"] = "", ["email"] = c.F("Email").Trim(),
            ["mobileNumber"] = c.F("MobileNumber").Trim(), ["firstName"] = c.F("FirstName").Trim(), ["lastName"] = c.F("LastName").Trim(),
            ["culture"] = First(c.F("Culture"), "en-GB"), ["role"] = S.Find("jobRoles", "id", c.F("JobRoleId")).Str("description") ?? "Authorised Retailer",
            ["organisationId"] = org.Str("id"), ["activated"] = false, ["activationCode"] = Random.Shared.Next(100000, 999999).ToString(),
            ["rpmApproved"] = true, ["termsAccepted"] = false, ["memberCode"] = "M" + Random.Shared.Next(10000, 99999), ["accountId"] = S.NewId(),
            ["msrId"] = registrar?.Str("role") == "MSR" ? registrar.Str("id") : null,
            ["participant"] = new JsonObject
            {
                ["dateofbirth"] = c.F("Dateofbirth"), ["gender"] = c.F("Gender"), ["maritalStatus"] = S.Eq(c.F("IsMarried"), "true") ? "Married" : "Single",
                ["dateofAnniversary"] = c.F("DateofAnniversary"), ["residentialAddress1"] = c.F("ResidentialAddress1"),
                ["residentialAddress2"] = c.F("ResidentialAddress2"), ["residentialAddress3"] = c.F("ResidentialAddress3"),
                ["residentialCity"] = c.F("City"), ["districtId"] = c.F("DistrictId"), ["stateId"] = c.F("StateId"),
                ["residentialPostalCode"] = c.F("ResidentialPostalCode"), ["residentialCountry"] = c.F("ResidentialCountry"),
                ["panNo"] = c.F("PanNo"), ["aadharNo"] = c.F("AadharNo"), ["drivingNo"] = c.F("DrivingNo"), ["orgName"] = org.Str("name"),
                ["orgAddress1"] = c.F("orgAddress1"), ["orgAddress2"] = c.F("orgAddress2"), ["orgAddress3"] = c.F("orgAddress3"),
                ["orgCityId"] = c.F("orgCity"), ["orgCountry"] = c.F("orgCountry"), ["orgDistrictId"] = c.F("orgDistrictId"),
                ["orgStateId"] = c.F("orgStateId"), ["orgPincode"] = c.F("orgPincode"), ["OrgEmail"] = c.F("orgEmail"), ["orgMobile"] = c.F("orgMobile"),
                ["leadSource"] = c.F("LeadSource"), ["defaultLanguage"] = First(c.F("Culture"), "en-GB"),
            },
        };
        S.Arr("users").Add(u);
        S.Sms(u, $"Welcome to the loyalty program. Username {u.Str("username")}, activation code {u.Str("activationCode")}. FendaRexApp");
        return S.Json(UserData(u));
    }

    static IResult Proof(HttpContext c, string field)
    {
        var d = Participant(c.Me(c.F("id")));
        var bytes = Upload(c);
        if (bytes.Length == 0) throw S.Message(400, "No file was uploaded.");
        var name = c.F("id") + "_" + Path.GetFileName(First(c.F("proof"), c.Request.Form.Files.FirstOrDefault()?.FileName, "proof"));
        S.SaveFile(name, bytes);
        d[field] = name;
        return S.Json(new JsonObject { ["fileName"] = name });
    }

    static IResult SetPlayer(HttpContext c)
    {
        c.Me(c.F("UserId"))["playerId"] = c.F("PlayerId");
        return S.Json(new JsonObject { ["message"] = "Player id saved." });
    }

    static JsonObject Participant(JsonObject u) => u["participant"] as JsonObject ?? (JsonObject)(u["participant"] = new JsonObject());
    static bool Taken(IEnumerable<JsonObject> users, string field, string value) =>
        !string.IsNullOrWhiteSpace(value) && users.Any(u => S.Eq(u.Str(field), value));
    static string First(params string[] values) => values.FirstOrDefault(v => !string.IsNullOrWhiteSpace(v)) ?? "";
    public static byte[] Upload(HttpContext c)
    {
        var file = c.Request.HasFormContentType ? c.Request.Form.Files.FirstOrDefault() : null;
        if (file == null) return Array.Empty<byte>();
        using var ms = new MemoryStream();
        file.CopyTo(ms);
        return ms.ToArray();
    }
    static JsonObject Language(string culture)
    {
        var langs = S.D["settings"]["platformLanguages"].AsArray();
        return (langs.FirstOrDefault(l => S.Eq(l.Str("languageCulture"), culture)) ?? langs[0]).Pick("languageCulture", "languageName");
    }
}
