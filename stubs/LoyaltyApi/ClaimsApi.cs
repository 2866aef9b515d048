// Stand-in replacing the program's remote loyalty API server: claim configurations, sale claims
// and challenges, my awards, coupon claims, invoice claims with their files, the rewards catalogue
// sign-on and the ChannelSmart photo contests and their entries.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LoyaltyApi;

public static class ClaimsApi
{
    public static void Map(WebApplication app)
    {
        void Get(string path, Func<HttpContext, IResult> h) => app.MapGet(path, h);
        void Post(string path, Func<HttpContext, IResult> h) => app.MapPost(path, h);

        Get("/v1.0/ClaimConfiguration/{id}", c =>
        {
            var cfg = Config(c.P("id")).DeepClone().AsObject();
            cfg.Remove("invoiceFields");
            return S.Json(cfg);
        });
        Get("/v1.0/claimconfiguration/statuses", c => S.Json(S.Arr("claimStatuses").DeepClone()));

        // Sale claims (ClaimFormPage): list, then claim / cancel / challenge on one endpoint.
        Get("/v1.0/claims/{claimId}/sales", c =>
        {
            DateTime? from = S.ParseDate(c.Q("salesStartDate")), to = S.ParseDate(c.Q("salesEndDate"));
            var rows = Sales(Config(c.P("claimId")).Str("id"))
                .Where(s => (string.IsNullOrWhiteSpace(c.Q("salesClaimStatus")) || S.Eq(s.Str("status"), c.Q("salesClaimStatus")))
                    && S.In(SaleDate(s), from, to) && Matches(s, c.Q("searchTerm")))
                .OrderByDescending(SaleDate).Select(SaleJson);
            return S.Json(S.Page(rows, c.Q("itemsPerPage"), c.Q("pageNumber")));
        });
        Post("/v1.0/claims/{claimId}/sales/{saleId}", c =>
        {
            var u = c.Items["user"] as JsonObject ?? c.Me(c.F("commandIssuedByUserId"));
            var cfg = Config(c.P("claimId"));
            var sale = Sales(cfg.Str("id")).FirstOrDefault(s => S.Eq(s.Str("SaleId"), c.P("saleId"))) ?? throw S.Message(404, "Sale not found.");
            var detail = c.F("detail").Trim();
            var mine = sale.Str("claimedBy") == u.Str("id");
            if (sale.Str("status") == "Unclaimed")
            {
                var days = cfg.Int("daysAllowedToClaimSale");
                if (days > 0 && SaleDate(sale) < DateTime.Today.AddDays(-days)) throw S.Message(400, $"Sales older than {days} days cannot be claimed.");
                SetClaim(sale, "Claimed", u);
            }
            else if (sale.Str("status") == "Claimed" && mine && detail.Length == 0) SetClaim(sale, "Unclaimed", null);
            else if (sale.Str("status") == "Claimed" && !mine && detail.Length > 0)
            {
                sale["status"] = "Challenged";
                sale["dateOfStatusChange"] = S.Now();
                (sale["challenges"] ??= new JsonArray()).AsArray().Add(new JsonObject { ["userId"] = u.Str("id"), ["detail"] = detail, ["date"] = S.Now() });
            }
            else throw S.Message(400, "This sale cannot be changed.");
            return S.Json(SaleJson(sale), 202);
        });
        Get("/v1.0/myawards/{id}", c =>
        {
            var u = c.Me();
            DateTime? cf = S.ParseDate(c.Q("claimsStartDate")), ct = S.ParseDate(c.Q("claimsEndDate"));
            DateTime? sf = S.ParseDate(c.Q("salesStartDate")), st = S.ParseDate(c.Q("salesEndDate"));
            var rows = Awards(u).Where(a => S.In(a.Date("dateOfClaim"), cf, ct) && S.In(a.Date("dateOfSale"), sf, st) && Matches(a, c.Q("searchTerm")));
            if (S.Eq(c.Q("sortAscending"), "true")) rows = rows.Reverse();
            return S.Json(S.Page(rows, c.Q("itemsPerPage"), c.Q("pageNumber")));
        });

        // Coupon codes, sent as an SMS would be: each good code credits its points once.
        Post("/v1.0/IncommingSms/ReceiveSmsApi", c =>
        {
            var mobile = c.F("from").Length > 10 && c.F("from").StartsWith("91") ? c.F("from")[2..] : c.Q("mobileNumber");
            var u = c.Items["user"] as JsonObject ?? S.Find("users", "mobileNumber", mobile)
                ?? throw S.Errors(400, "mobileNumber", "This mobile number is not registered.", mobile);
            var codes = (c.F("message").Length > 0 ? c.F("message") : c.Q("message")).Split(new[] { ' ', ',', '+' }, StringSplitOptions.RemoveEmptyEntries);
            if (codes.Length == 0) throw S.Errors(400, "message", "Enter a valid coupon code", "");
            if (codes.Length > 8) throw S.Errors(400, "message", "Can claim max of 8 coupons at a time", string.Join(" ", codes));
            var results = new JsonArray();
            var total = 0;
            foreach (var code in codes)
            {
                var coupon = S.Find("coupons", "code", code);
                var points = 0;
                string message;
                if (coupon == null) message = "Invalid coupon code";
                else if (coupon.Str("status") == "Used") message = "Coupon code already used";
                else
                {
                    points = coupon.Int("points");
                    coupon["status"] = "Used";
                    coupon["claimedBy"] = u.Str("id");
                    coupon["claimedDate"] = S.Now();
                    S.AddTx(u.Str("id"), points, coupon.Str("promotionId"), $"Coupon {coupon.Str("code")} claimed", coupon.Str("code"),
                        S.Find("products", "id", coupon.Str("productId")).Str("externalIdentifier"));
                    message = $"{points} points credited";
                }
                var status = points > 0 ? "Success" : "Failed";
                total += points;
                S.Arr("couponClaims").Add(new JsonObject { ["userId"] = u.Str("id"), ["couponCode"] = code, ["productId"] = coupon.Str("productId") ?? "",
                    ["status"] = status, ["claimedDate"] = S.Now(), ["errorReason"] = points > 0 ? "" : message, ["points"] = points });
                results.Add(new JsonObject { ["status"] = status, ["couponcode"] = code, ["message"] = message, ["points"] = points.ToString() });
            }
            return S.Json(new JsonObject { ["status"] = total > 0 ? "success" : "Failed", ["couponcode"] = results,
                ["statusMessage"] = $"{results.Count(r => r.Str("status") == "Success")} of {codes.Length} coupon(s) claimed, {total} points credited" });
        });
        Get("/v1.0/couponClaim/GetCouponClaimHistory", c =>
        {
            var u = c.Me();
            var day = S.ParseDate(c.Q("claimedDate"));
            var rows = S.All("couponClaims").Where(h => h.Str("userId") == u.Str("id") && (day == null || h.Date("claimedDate")?.Date == day.Value.Date)
                    && S.Has(h.Str("couponCode"), c.Q("couponCode")) && (string.IsNullOrWhiteSpace(c.Q("productId")) || S.Eq(h.Str("productId"), c.Q("productId")))
                    && (string.IsNullOrWhiteSpace(c.Q("status")) || S.Eq(h.Str("status"), c.Q("status"))))
                .Select(h => h.Pick("couponCode", "productId", "status", "claimedDate", "errorReason", "points"));
            rows = S.Eq(c.Q("sortAscending"), "true") ? rows.OrderBy(h => h.Str("couponCode")) : rows.OrderByDescending(h => h.Str("couponCode"));
            return S.Json(S.Page(rows, c.Q("itemsPerPage"), c.Q("pageNumber")));
        });

        // Invoice claims.
        Get("/v1.0/claims/getProducts/{productMasterId}", c => S.Json(S.All("products").Where(p => S.Eq(p.Str("productMasterId"), c.P("productMasterId")))
            .Select(p => p.Pick("id", "externalIdentifier", "attributes", "productMasterId", "online")).ToArr()));
        Get("/v1.0/claims/getInvoiceClaimFields/{id}", c => S.Json(Config(c.P("id"))["invoiceFields"]?.DeepClone() ?? new JsonArray()));
        Post("/v1.0/claims/invoiceSubmission", SubmitInvoice);
        Post("/v1.0/claims/invoiceSubmissionFilesUpload/{invoiceId}", c =>
        {
            var inv = Invoice(c.P("invoiceId"));
            var file = c.Request.HasFormContentType ? c.Request.Form.Files.FirstOrDefault() : null;
            var bytes = AuthApi.Upload(c);
            if (file == null || bytes.Length == 0) throw S.Message(400, "No file was uploaded.");
            var name = Path.GetFileName(file.FileName);
            inv["files"].AsArray().Add(new JsonObject { ["fileName"] = name, ["filePath"] = S.SaveFile(name, bytes), ["fileLocation"] = "invoices",
                ["fileType"] = Path.GetExtension(name).TrimStart('.').ToLowerInvariant() });
            return S.Json(new JsonObject { ["message"] = "File uploaded." });
        });
        Get("/v1.0/claims/InvoiceResolvingAudience", c =>
        {
            var statuses = c.Q("status").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            DateTime? cf = S.ParseDate(c.Q("fromClaimDate")), ct = S.ParseDate(c.Q("toClaimDate"));
            DateTime? sf = S.ParseDate(c.Q("fromSellingDate")), st = S.ParseDate(c.Q("toSellingDate"));
            var rows = S.All("invoices").Where(i => string.IsNullOrWhiteSpace(c.Q("claimConfigurationId")) || S.Eq(i.Str("claimConfigurationId"), c.Q("claimConfigurationId")))
                .SelectMany(i => i["lineItems"].AsArray().Select(l => LineRow(i, l.AsObject())))
                .Where(r => S.Has(r.Str("invoiceNumber"), c.Q("invoiceNumber")) && S.Has(r.Str("sku"), c.Q("sku")) && S.Has(r.Str("userName"), c.Q("sellingUser"))
                    && S.Has(r.Str("organisation"), c.Q("organisation")) && (statuses.Length == 0 || statuses.Any(x => S.Eq(x, r.Str("status"))))
                    && S.In(r.Date("claimedDate"), cf, ct) && S.In(r.Date("dateOfSale"), sf, st))
                .OrderByDescending(r => r.Str("invoiceNumber"));
            return S.Json(S.Page(rows, c.Q("itemsPerPage"), c.Q("pageNumber")));
        });
        app.MapPut("/v1.0/claims/UpdateInvoiceStatus", (HttpContext c) =>
        {
            var inv = Invoice(c.F("invoiceId"));
            var line = inv["lineItems"].AsArray().FirstOrDefault(l => S.Eq(l.Str("lineItemId"), c.F("lineItemId"))) ?? throw S.Message(400, "Line item not found.");
            var status = new[] { "Approved", "Rejected", "Challenged" }.FirstOrDefault(s => S.Eq(s, c.F("status"))) ?? throw S.Message(400, "Unknown status.");
            if (line.Str("status") is "Approved" or "Rejected") throw S.Message(400, "This invoice line is already resolved.");
            line["status"] = status;
            line["remarks"] = c.F("message");
            if (status == "Rejected") line["rejectReason"] = c.F("message");
            line["actionDate"] = S.Now();
            if (status == "Approved")
            {
                var product = S.Find("products", "id", line.Str("product"));
                S.AddTx(inv.Str("userId"), line.Int("quantity") * product.Int("pointsPerUnit"), Config(inv.Str("claimConfigurationId")).Str("promotionId"),
                    $"Invoice {inv.Str("invoiceNumber")} {product.Str("externalIdentifier")} approved");
            }
            return S.Json(new JsonObject { ["message"] = "Invoice " + status });
        });
        Get("/v1.0/claims/invoiceClaimUloadedFiles/{invoiceId}", c => S.Json(Invoice(c.P("invoiceId"))["files"].DeepClone()));
        Get("/v1.0/claims/downLoadInvoiceFile", c =>
        {
            var f = Invoice(c.Q("invoiceId"))["files"].AsArray().FirstOrDefault(x => S.Eq(x.Str("filePath"), c.Q("filePath")) || S.Eq(x.Str("fileName"), c.Q("fileName")))
                ?? throw S.Message(404, "File not found.");
            var stored = S.Find("files", "token", f.Str("filePath")) ?? throw S.Message(404, "File not found.");
            return Results.Bytes(Convert.FromBase64String(stored.Str("data")), stored.Str("contentType"), f.Str("fileName"));
        });

        // Rewards catalogues: a sign-on answer pointing at this server's own catalogue page.
        Get("/v1.0/sso/catalogue/MERCH", c =>
        {
            var session = S.RandomToken();
            S.SsoSessions[session] = c.Me().Str("id");
            return S.Json(new JsonObject { ["redirectUrl"] = c.Base() + "/v1.0/sso/catalogue/landing", ["sessionID"] = session });
        });
        Get("/v1.0/sso/experienceCatalogue/EXPER", c =>
        {
            var u = c.Me();
            var p = u["participant"];
            var post = new JsonObject { ["program_id"] = S.D["settings"]["catalogueReferences"][0].Str("programNumber"), ["account_number"] = u.Str("memberCode"),
                ["account_id"] = u.Str("accountId"), ["customer_code"] = u.Str("memberCode"), ["first_name"] = u.Str("firstName"),
                ["last_name"] = u.Str("lastName"), ["country"] = "IND", ["address1"] = p.Str("residentialAddress1"), ["address2"] = p.Str("residentialAddress2"),
                ["address3"] = p.Str("residentialAddress3"), ["city"] = p.Str("residentialCity"), ["zip"] = p.Str("residentialPostalCode") };
            return S.Json(new JsonObject { ["url"] = c.Base() + "/v1.0/sso/experienceCatalogue/landing", ["postData"] = post.ToJsonString() });
        });
        Post("/v1.0/sso/catalogue/landing", c => Catalogue("Merchandise catalogue",
            S.SsoSessions.TryGetValue(c.F("token"), out var id) ? S.Find("users", "id", id) : null));
        Post("/v1.0/sso/experienceCatalogue/landing", c => Catalogue("Experience catalogue", S.Find("users", "accountId", c.F("account_id"))));

        // ChannelSmart photo contests.
        Get("/v1.0/promotion/GetAllPromotionByPromotionType", c => S.Json(new JsonObject { ["promotionList"] = S.All("contests")
            .Where(p => (string.IsNullOrWhiteSpace(c.Q("promotionType")) || S.Eq(p.Str("promotionType"), c.Q("promotionType"))) && p.Date("endDate") >= DateTime.Today)
            .Select(p =>
            {
                var x = p.Pick("id", "code", "name", "promotionType", "startDate", "endDate", "promotionPicturePath", "numberOfImages");
                x["attributesJson"] = p["attributes"].ToJsonString();   // the client reads it as a string holding an object
                return x;
            }).ToArr() }));
        Get("/v1.0/promotion/GetImageContestPromotionDetails", c =>
        {
            var u = c.Me(c.Q("userId"));
            var p = S.Find("contests", "id", c.Q("promotionId")) ?? throw S.Message(404, "Contest not found.");
            var entry = p["entries"]?[u.Str("id")]?.DeepClone().AsObject()
                ?? new JsonObject { ["isSubmitted"] = false, ["userImageList"] = new JsonArray(), ["userItemList"] = new JsonArray() };
            entry["promotionId"] = p.Str("id");
            return S.Json(new JsonObject { ["promotion"] = entry });
        });
        // The entry arrives a piece at a time: each slot's photo (multipart file[0]) and picked value (form); a
        // piece replaces the one of the same order. An entry holding a photo is submitted.
        Post("/v1.0/promotion/UploadPromotionPicture", c =>
        {
            var (p, entry) = Entry(c);
            var order = int.TryParse(c.F("imageBoxOrder"), out var o) && o >= 1 && o <= p["attributes"].Int("numberOfImages") ? o : throw S.Message(400, "Unknown image box.");
            var bytes = AuthApi.Upload(c);
            if (bytes.Length == 0) throw S.Message(400, "No file was uploaded.");
            Put(entry["userImageList"].AsArray(), order, new JsonObject { ["promotionImageId"] = S.NewId(),
                ["promotionImagePath"] = $"data:{S.TypeOf("", bytes)};base64,{Convert.ToBase64String(bytes)}", ["order"] = order });
            entry["isSubmitted"] = true;
            return S.Json(new JsonObject { ["message"] = "Photo uploaded." });
        });
        Post("/v1.0/promotion/SaveImageContestPromotionData", c =>
        {
            var (p, entry) = Entry(c);
            var order = int.TryParse(c.F("itemOrder"), out var o) && o >= 1 && o <= p["attributes"].Int("numberOfDropDowns") ? o : throw S.Message(400, "Unknown dropdown.");
            if ((p["attributes"]["dropDownOption" + order] as JsonArray)?.Any(v => v?.GetValue<string>() == c.F("itemValue")) != true) throw S.Message(400, "Not a choice of this dropdown.");
            Put(entry["userItemList"].AsArray(), order, new JsonObject { ["order"] = order, ["itemValue"] = c.F("itemValue") });
            return S.Json(new JsonObject { ["message"] = "Choice saved." });
        });
    }

    /// <summary>The open contest named in the form and the signed-in user's entry in it (made if missing).</summary>
    static (JsonObject, JsonObject) Entry(HttpContext c)
    {
        var u = c.Me();
        var p = S.Find("contests", "id", c.F("promotionId")) ?? throw S.Message(404, "Contest not found.");
        if (p.Date("endDate") < DateTime.Today) throw S.Message(400, "This contest has ended.");
        var entries = p["entries"] as JsonObject ?? (JsonObject)(p["entries"] = new JsonObject());
        var entry = entries[u.Str("id")] as JsonObject ?? (JsonObject)(entries[u.Str("id")] =
            new JsonObject { ["isSubmitted"] = false, ["userImageList"] = new JsonArray(), ["userItemList"] = new JsonArray() });
        return (p, entry);
    }

    static void Put(JsonArray list, int order, JsonObject item)
    {
        if (list.FirstOrDefault(x => x.Int("order") == order) is { } old) list.Remove(old);
        list.Add(item);
    }

    static JsonObject Config(string id) => S.Find("claimConfigurations", "id", id) ?? throw S.Message(404, "Claim configuration not found.");
    static JsonObject Invoice(string id) => S.Find("invoices", "id", id) ?? throw S.Message(404, "Invoice not found.");
    public static IEnumerable<JsonObject> Sales(string configId) => S.All("sales").Where(s => S.Eq(s.Str("claimConfigurationId"), configId));
    static JsonNode Attribute(JsonObject sale, string name) => sale["attributes"].AsArray().FirstOrDefault(a => a.Str("name") == name);
    static DateTime? SaleDate(JsonObject sale) => S.ParseDate(Attribute(sale, "Date of Sale").Str("valueAsDate"));
    static bool Matches(JsonObject item, string term) =>
        string.IsNullOrWhiteSpace(term) || item["attributes"].AsArray().Any(a => S.Has(a.Str("valueAsString"), term));

    static void SetClaim(JsonObject sale, string status, JsonObject u)
    {
        sale["status"] = status;
        sale["claimedBy"] = u?.Str("id");
        sale["dateOfStatusChange"] = S.Now();
        if (Attribute(sale, "Selling User") is JsonObject seller) seller["valueAsString"] = u?.Str("username") ?? "";
    }

    public static JsonObject SaleJson(JsonObject s)
    {
        var status = S.Find("claimStatuses", "name", s.Str("status"));
        return new JsonObject
        {
            ["SaleId"] = s.Str("SaleId"), ["CanBeClaimed"] = s.Str("status") == "Unclaimed", ["CanBeChallenged"] = s.Str("status") == "Claimed",
            ["ClaimStatus"] = new JsonObject { ["Name"] = s.Str("status"), ["DisplayName"] = status.Str("displayName") ?? s.Str("status") },
            ["dateOfStatusChange"] = s.Str("dateOfStatusChange"), ["SellerId"] = s.Str("claimedBy"), ["points"] = s.Int("points"),
            ["dateOfSale"] = SaleDate(s) is { } d ? S.Iso(d) : null, ["attributes"] = s["attributes"].DeepClone(),
        };
    }

    /// <summary>My awards: the sales the user has claimed, newest sale first.</summary>
    public static IEnumerable<JsonObject> Awards(JsonObject u) => S.All("sales")
        .Where(s => s.Str("status") == "Claimed" && s.Str("claimedBy") == u.Str("id")).OrderByDescending(SaleDate)
        .Select(s => new JsonObject { ["SaleId"] = s.Str("SaleId"), ["points"] = s.Int("points"), ["dateOfSale"] = S.Iso(SaleDate(s) ?? DateTime.Today),
            ["dateOfClaim"] = s.Str("dateOfStatusChange") ?? S.Now(), ["attributes"] = s["attributes"].DeepClone() });

    static IResult SubmitInvoice(HttpContext c)
    {
        static ApiError Fail(string text) =>
            new(400, new JsonObject { ["message"] = "The request is invalid.", ["modelState"] = new JsonObject { ["name"] = new JsonArray(text) } });
        var u = c.Me();
        var b = c.Items["body"] as JsonObject ?? throw Fail("The invoice could not be read.");
        var cfg = S.Find("claimConfigurations", "id", b.Str("claimConfigurationId")) ?? throw Fail("Unknown claim configuration.");
        var number = b.Str("invoiceNumber")?.Trim();
        if (string.IsNullOrEmpty(number)) throw Fail("Invoice number is required.");
        if (S.All("invoices").Any(i => i.Str("userId") == u.Str("id") && S.Eq(i.Str("invoiceNumber"), number)))
            throw Fail($"Invoice number {number} has already been claimed.");
        var date = S.ParseDate(b.Str("dateOfSale")) ?? throw Fail("Invalid date of sale.");
        if (date.Date > DateTime.Today) throw Fail("Date of sale cannot be in the future.");
        var days = cfg.Int("daysAllowedToClaimSale");
        if (days > 0 && date.Date < DateTime.Today.AddDays(-days)) throw Fail($"Sales older than {days} days cannot be claimed.");
        var attributes = b["attributes"] as JsonArray ?? new JsonArray();
        foreach (var field in cfg["invoiceFields"]?.AsArray() ?? new JsonArray())
        {
            var value = attributes.FirstOrDefault(a => S.Eq(a.Str("id"), field.Str("id")) || S.Eq(a.Str("source"), field.Str("source"))).Str("valueAsString");
            if (field.Bool("required") && string.IsNullOrWhiteSpace(value)) throw Fail($"{field.Str("destination")} is required.");
        }
        var lines = new JsonArray();
        foreach (var l in b["salesLineItems"] as JsonArray ?? new JsonArray())
        {
            if (S.Find("products", "id", l.Str("product")) == null || !int.TryParse(l.Str("quantity"), out var qty) || qty <= 0
                || !double.TryParse(l.Str("value"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value) || value < 0)
                throw Fail("Please fill all line item data");
            lines.Add(new JsonObject { ["lineItemId"] = S.NewId(), ["product"] = l.Str("product"), ["quantity"] = qty, ["value"] = value, ["status"] = "Submitted" });
        }
        if (lines.Count == 0) throw Fail("Please fill all line item data");
        var inv = new JsonObject
        {
            ["id"] = S.NewId(), ["userId"] = u.Str("id"), ["invoiceNumber"] = number, ["dateOfSale"] = S.Iso(date),
            ["claimConfigurationId"] = cfg.Str("id"), ["claimedDate"] = S.Now(), ["lineItems"] = lines, ["files"] = new JsonArray(),
            ["attributes"] = attributes.Select(a => (JsonNode)new JsonObject { ["name"] = a.Str("name") ?? a.Str("source"), ["valueAsString"] = a.Str("valueAsString") }).ToArr(),
        };
        S.Arr("invoices").Add(inv);
        return S.Json(new JsonObject { ["InvoiceID"] = inv.Str("id") });
    }

    static JsonObject LineRow(JsonObject inv, JsonObject line)
    {
        var u = S.Find("users", "id", inv.Str("userId"));
        var status = line.Str("status");
        return new JsonObject
        {
            ["lineItemId"] = line.Str("lineItemId"), ["invoiceId"] = inv.Str("id"), ["userId"] = u.Str("id"), ["userName"] = u.Str("username"),
            ["organisation"] = S.Find("organisations", "id", u.Str("organisationId")).Str("name"), ["quantity"] = line.Int("quantity"),
            ["value"] = line.Num("value"), ["dateOfSale"] = inv.Str("dateOfSale"), ["claimedDate"] = inv.Str("claimedDate"),
            ["invoiceNumber"] = inv.Str("invoiceNumber"), ["sku"] = S.Find("products", "id", line.Str("product")).Str("externalIdentifier"),
            ["status"] = status, ["rejectReason"] = line.Str("rejectReason"), ["remarks"] = line.Str("remarks"), ["attributes"] = inv["attributes"]?.DeepClone(),
            ["disableApprove"] = status is "Approved" or "Rejected", ["disableReject"] = status is "Approved" or "Rejected",
            ["disableChallenge"] = status != "Submitted", ["phoneNumber"] = u.Str("mobileNumber"), ["emailId"] = u.Str("email"),
            ["deviceId"] = u.Str("deviceId"), ["culture"] = u.Str("culture"),
            ["audienceId"] = Config(inv.Str("claimConfigurationId")).Str("resolvingAudienceId"), ["actionDate"] = line.Str("actionDate"),
        };
    }

    static IResult Catalogue(string title, JsonObject u) => Results.Content(u == null
        ? $"<html><body><h2>{title}</h2><p>The session is not valid. Please open the catalogue again from the app.</p></body></html>"
        : $"<html><body><h2>{title}</h2><p>Welcome {System.Net.WebUtility.HtmlEncode(S.FullName(u))}.</p><p>Points available to redeem: {S.Balance(u.Str("id"))}</p></body></html>",
        "text/html");
}
