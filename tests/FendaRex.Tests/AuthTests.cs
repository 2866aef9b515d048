/*
 * Drives the sign-in, activation and registration flows end to end on the phone driver. Each test
 * starts the app on a new data folder against the API server that the class fixture shares, then
 * issues tap, type, check and pick commands and asserts on the screen text that Run returns and
 * keeps in Screen. One-time and activation codes are unknown in advance, so tests read them back
 * from the last SMS line the server printed. Replies such as "OK" or "Ok" must come in the order
 * the app raises its alerts. WaitFor covers work the app starts without awaiting it.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace FendaRex.Tests
{
    /// <summary>
    /// As an AppTest, the class gets one ApiServer per class through IClassFixture, so all its
    /// tests share that server and its SMS log; the assembly attribute runs them one at a time.
    /// </summary>
    public class AuthTests : AppTest
    {
        /// <summary>
        /// xUnit passes in the fixture instance, and the base constructor keeps it as Api.
        /// </summary>
        public AuthTests(ApiServer api) : base(api) { }

        /// <summary>
        /// Takes the first run of six digits in the newest SMS line; a seven-digit run would yield
        /// its first six. If no SMS has been printed yet, LastSms returns null and Regex.Match
        /// throws, so call this only after a code has been sent.
        /// </summary>
        string LastOtp() => Regex.Match(Api.LastSms(), @"\d{6}").Value;

        [Fact]
        public void SignInOpensTheLoginPage()
        {
            // Start returns the first screen, so this checks where the app lands before any
            // command.
            Assert.Contains("=== StartUpPage ===", Start());
            Assert.Contains("(LoginPage", Run("tap SIGN IN"));
        }

        // a relaunch signs in again with the saved password, which the plain settings file doesn't hold
        [Fact]
        public void PasswordLoginShowsTheUsersHome()
        {
            // LogIn begins on a fresh data folder, so this home screen comes from the server's
            // answer and not from saved state.
            LogIn("retailer1");
            Assert.Contains("(HomePage", Screen);
            Assert.Contains("Prakash Patil", Screen);
            Assert.Contains("Balance Points", Screen);
            // Restart quits and starts again on the same PHONE_DATA_DIR, so the name shown here
            // can only come from the saved sign-in.
            Assert.Contains("Prakash Patil", Restart());
            // SavedSettings reads properties.json from the folder that the restart reused.
            Assert.DoesNotContain("Test@1234", SavedSettings());
        }

        [Fact]
        public void WrongPasswordShowsTheServersMessage()
        {
            LogIn("retailer1", "wrong");
            // A refused password leaves the user on the login page rather than moving on.
            Assert.Contains("(LoginPage", Screen);
            Assert.Contains("Please enter the valid credentials", Screen);
        }

        // with the installed version in the store Start shows no update prompt; with a newer one Start and Home
        // prompt ("Update App" opens the store) and Home stops loading
        [Fact]
        public void UpdatePromptShowsOnStartAndHomeWhenTheStoreHasANewerVersion()
        {
            Start();
            // With no storeVersion, Start clears PHONE_STORE_VERSION, so the store reports the
            // installed version and no alert appears.
            Assert.DoesNotContain("[alert]", Screen);
            Assert.Contains("[button SignInButton] SIGN IN", Screen);
            // The first phone is released before a second Start builds a new phone with its own
            // data folder.
            Phone.Dispose();
            Assert.Contains("Updated Version of Top Elnovia 2.0 App is available", Start(storeVersion: "1.1"));
            // The alert's "Update App" answer is followed by a [store] line on the screen.
            Assert.Contains("[store]", Run("Update App"));
            Run("tap SIGN IN");
            Run("type UsernameEntry retailer1");
            Run("type PasswordEntry Test@1234");
            // The LoginButton tap itself returns the screen with the prompt, so the assertion is
            // made on that command's result.
            Assert.Contains("Updated Version of Top Elnovia 2.0 App is available", Run("tap LoginButton"));
            Assert.Contains("(HomePage", Screen);
            // The balance stays absent because Home stops loading after the prompt.
            Assert.DoesNotContain("Balance Points", Screen);
        }

        // Privacy opens the FAQ address
        [Fact]
        public void LinksOpenTermsPrivacyAndContactOnStartAndLogin()
        {
            Start();
            Assert.Contains("[open] https://loyalty-program.example/Contacts/TC", Run("tap TermsandConditionsButton"));
            Assert.Contains("[open] http://loyalty-program.example/Contacts/FAQ", Run("tap PrivacyPolicyButton"));
            Assert.Contains("[open] http://loyalty-program.example/Contacts/ContactUs", Run("tap ContactUsButton"));
            Run("tap SIGN IN");
            // The start page and the login page each carry the three link buttons, and each pair
            // opens the same address.
            Assert.Contains("[open] https://loyalty-program.example/Contacts/TC", Run("tap TermsandConditionsButton"));
            Assert.Contains("[open] http://loyalty-program.example/Contacts/FAQ", Run("tap PrivacyPolicyButton"));
            Assert.Contains("[open] http://loyalty-program.example/Contacts/ContactUs", Run("tap ContactUsButton"));
        }

        [Fact]
        public void MobileLoginTypeSignsInByMobileNumber()
        {
            Start();
            Run("tap SIGN IN");
            Run("check EmailCheck");
            Run("check mobilecheck");
            // Ticking mobilecheck leaves the other two identifier boxes unticked, so only one
            // identifier type is active.
            Assert.Contains("[checkbox EmailCheck] [ ]", Screen);
            Assert.Contains("[checkbox usernameCheckbox] [ ]", Screen);
            Run("type UsernameEntry 9876543202");
            Run("type PasswordEntry Test@1234");
            Run("tap LoginButton");
            Assert.Contains("(HomePage", Screen);
            Assert.Contains("Ravi Sharma", Screen);
        }

        // empty fields are caught before any call
        [Fact]
        public void EmptyLoginFieldsAskForUsernameAndPassword()
        {
            Start();
            Run("tap SIGN IN");
            // Tapping with both fields empty shows the two messages together.
            Run("tap LoginButton");
            Assert.Contains("(LoginPage", Screen);
            Assert.Contains("Please Enter A Username", Screen);
            Assert.Contains("Please Enter A Password", Screen);
        }

        // the server's refusals (locked, not activated, disabled) and the admin bar each keep the user on the login page
        [Fact]
        public void RefusedLoginsShowTheReason()
        {
            LogIn("locked1");
            Assert.Contains("Locked Out", Screen);
            Assert.Contains("Your account is locked", Screen);
            // Each refusal raises an alert that must be dismissed with "OK" before the next entry.
            // PasswordEntry keeps the password LogIn typed, so only the username changes between
            // attempts.
            Run("OK");
            Run("type UsernameEntry rpmpending1");
            Assert.Contains("[alert] Not Activated", Run("tap LoginButton"));
            Assert.Contains("Your account is not activated yet", Screen);
            Run("OK");
            Run("type UsernameEntry offline1");
            Assert.Contains("[alert] Account Disabled", Run("tap LoginButton"));
            Assert.Contains("Your account has been disabled", Screen);
            Run("OK");
            Run("type UsernameEntry admin1");
            // Only the message is checked here, not the alert's title; the next line confirms the
            // page did not change.
            Assert.Contains("Admin users must login via the website", Run("tap LoginButton"));
            Assert.Contains("(LoginPage", Screen);
        }

        // the OTP typed by hand from the SMS; a wrong one is refused first
        [Fact]
        public void OtpLoginWithTheTypedCodeShowsHome()
        {
            Start();
            Run("tap SIGN IN");
            Run("check mobilecheck");
            Run("type UsernameEntry 9876543201");
            // In mobile mode, ticking OTPCheck turns LoginButton into the send button.
            Assert.Contains("[button LoginButton] Send OTP", Run("check OTPCheck"));
            Assert.Contains("OTP sent succesfully!", Run("tap LoginButton"));
            string otp = LastOtp();
            // The wrong code is picked to differ from the real one: 111111 if the SMS held 000000,
            // else 000000, so the refusal is certain.
            Run("type PasswordEntry " + (otp == "000000" ? "111111" : "000000"));
            Assert.Contains("The OTP entered is invalid.", Run("tap LoginButton"));
            Run("OK");
            Run("type PasswordEntry " + otp);
            Run("tap LoginButton");
            Assert.Contains("(HomePage", Screen);
            Assert.Contains("Prakash Patil", Screen);
            // the login fetched the instance info whose address the invoice claim's calls use
            Run("menu");
            Assert.Contains("(options: EO-1L", Run("tap Invoice Claim"));
        }

        // once a login has saved the instance info: the account is looked up for a login (one not yet activated is
        // refused), and the failed lookup ends the OTP mode, so the password login goes through
        [Fact]
        public void OtpRequestAfterALoginAsksForALoginAndEndsOnFailure()
        {
            // Signing in and out first lets the login save the instance info this test depends on.
            LogIn("retailer1");
            Run("menu");
            Run("tap Logout");
            Run("tap SIGN IN");
            Run("type UsernameEntry inactive1");
            Assert.Contains("[toast] The User account is not Activated", Run("check OTPCheck"));
            // After the failed lookup the box shows unticked, which is how the end of the OTP mode
            // appears on screen.
            Assert.Contains("[checkbox OTPCheck] [ ]", Screen);
            Run("type UsernameEntry retailer1");
            // The password fields are filled after the failure, and the normal login then reaches
            // Home.
            Run("type PasswordEntry Test@1234");
            Assert.Contains("(HomePage", Run("tap LoginButton"));
        }

        // the identifier is checked before an OTP is offered
        [Fact]
        public void OtpRequestChecksTheIdentifier()
        {
            Start();
            Run("tap SIGN IN");
            Run("check EmailCheck");
            Run("type UsernameEntry retailer1@fendarex");
            Run("check OTPCheck");
            // The malformed address is caught before any OTP is offered, and the box is left
            // unticked.
            Assert.Contains("Please enter a valid email id", Screen);
            Assert.Contains("[checkbox OTPCheck] [ ]", Screen);
            Run("check mobilecheck");
            Run("type UsernameEntry 9000000000");
            Assert.Contains("[toast] The mobile number is invalid", Run("check OTPCheck"));
            // Without "Send OTP" on screen, the LoginButton was not switched to sending a code.
            Assert.DoesNotContain("Send OTP", Screen);
            // unticked, the OTP mode (a static flag that outlives this app launch) ends
            Assert.Contains("[checkbox OTPCheck] [ ]", Run("check OTPCheck"));
        }

        // the resent OTP replaces the first one
        [Fact]
        public void ResentOtpReplacesTheFirstCode()
        {
            Start();
            Run("tap SIGN IN");
            Run("check mobilecheck");
            Run("type UsernameEntry 9876543203");
            Run("check OTPCheck");
            Run("tap LoginButton");
            // The first code must be read before the resend, because LastOtp only sees the newest
            // SMS.
            string first = LastOtp();
            Run("tap RegenerateOTP");
            // The resend runs without being awaited, so WaitFor polls until the confirmation shows
            // before the second code is read.
            Assert.Contains("OTP sent succesfully!", WaitFor("OTP sent succesfully!"));
            string second = LastOtp();
            Run("type PasswordEntry " + first);
            // Typing the first code after the resend checks that the server no longer accepts it.
            Assert.Contains("The OTP entered is invalid.", Run("tap LoginButton"));
            Run("OK");
            Run("type PasswordEntry " + second);
            Run("tap LoginButton");
            Assert.Contains("(HomePage", Screen);
            Assert.Contains("Manoj Rao", Screen);
        }

        [Fact]
        public void PasswordIconShowsAndHidesThePassword()
        {
            Start();
            Run("tap SIGN IN");
            // The mask has one asterisk per character: Test@1234 has nine characters, so nine
            // asterisks show.
            Assert.Contains("[entry PasswordEntry] *********", Run("type PasswordEntry Test@1234"));
            Assert.Contains("[entry PasswordEntry] Test@1234", Run("tap PasswordIcon"));
            // A second tap on the icon hides the password again, so the icon toggles.
            Assert.Contains("[entry PasswordEntry] *********", Run("tap PasswordIcon"));
        }

        // the button and the phone icon both dial the helpline
        [Fact]
        public void HelplineButtonAndIconDialTheHelpline()
        {
            Start();
            Run("tap SIGN IN");
            // Both controls produce the same [dialer] console line, so they dial the same number.
            Assert.Contains("[dialer] 5550100123", Run("tap btnCustomerCareCall"));
            Assert.Contains("[dialer] 5550100123", Run("tap callLogo"));
        }

        [Fact]
        public void ForgotPasswordSendsTheResetLink()
        {
            Start();
            Run("tap SIGN IN");
            Run("tap ForgotPasswordButton");
            // The empty username is caught before any reset request is made.
            Assert.Contains("Please Enter A Username", Run("tap ResetPasswordButton"));
            Run("type UsernameEntry retailer1");
            Assert.Contains("[alert] Reset Initiated", Run("tap ResetPasswordButton"));
            Assert.Contains("A Reset Password link has been sent", Screen);
        }

        // the address is checked; the confirmation is the app's own (it sends nothing)
        [Fact]
        public void ForgotUsernameChecksTheEmailAddress()
        {
            Start();
            Run("tap SIGN IN");
            Run("tap ForgotUserNameButton");
            Run("type EmailEntry retailer1");
            // An address without "@" is refused before the confirmation.
            Assert.Contains("Please enter a valid email", Run("tap SendEmailButton"));
            Run("type EmailEntry retailer1@fendarex.test");
            Assert.Contains("An email has been sent to your registered email address.", Run("tap SendEmailButton"));
        }

        // validated by the OTP from the SMS, the account shows its details for the password step
        [Fact]
        public void ActivationByOtpValidatesTheAccount()
        {
            Start();
            Run("tap ActivateAccountButton");
            // The consent box is ticked before validating, as the activation page requires.
            Run("check TermsConsentCheck");
            Run("check usernameCheckbox");
            Run("type UsernameEntry inactive1");
            // Here ValidateButton doubles as the send button once OTPCheck is ticked.
            Assert.Contains("[button ValidateButton] Send OTP", Run("check OTPCheck"));
            Run("tap ValidateButton");
            Assert.Contains("OTP sent succesfully!", WaitFor("OTP sent succesfully!"));
            Run("tap ResendOTPButton");
            Assert.Contains("OTP sent succesfully!", WaitFor("OTP sent succesfully!"));
            // The code is read after the resend, so it is the newest one sent.
            string otp = LastOtp();
            Run("type ActcodeEntry " + (otp == "000000" ? "111111" : "000000"));
            Run("tap ValidateButton");
            // Validation also runs without being awaited, so each result is reached through
            // WaitFor.
            Assert.Contains("OTP is Invalid.", WaitFor("OTP is Invalid."));
            Run("OK");
            Run("type ActcodeEntry " + otp);
            Run("tap ValidateButton");
            Assert.Contains("=== Security Settings ===", WaitFor("=== Security Settings ==="));
            Assert.Contains("Vijay", Screen);
            Assert.Contains("inactive1@fendarex.test", Screen);
        }
    

        // an MSR registers a participant (photo and ID proof through the file prompt, districts loaded for the
        // chosen state, shop address copied); the new account then validates with the activation code texted to it
        [Fact]
        public void MsrRegistersAParticipantWhoCanThenActivate()
        {
            // A unique temp path keeps runs from colliding. Its bytes only need to exist so the
            // picker can read the file; the asserted entry shows its file name.
            string photo = Path.Combine(Path.GetTempPath(), "fendarex-photo-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 });
            LogIn("msr1");
            Run("menu");
            Run("tap Register Account");
            Run("tap ProfilePicImage");
            Run("Choose from Library");
            // Answers the file path prompt that appears after "Choose from Library"; the picker
            // reads that path from disk.
            Run(photo);
            Run("type FirstNameEntry Anil");
            Run("type LastNameEntry Kumar");
            Run("type MobileNumberEntry 9876500001");
            Run("type entryFirmname Anil Motors");
            Run("pick JobRolePicker Authorised Mechanic");
            Run("pick DOBEntry 1990-05-01");
            Run("type EmailIDEntry anil.kumar@fendarex.test");
            Run("pick IdentityTypePicker PAN Number");
            Run("type PANCardEntry ABCDE1234F");
            Run("tap PANProofIcon");
            Run("Choose from Library");
            Assert.Contains("[entry PANCardProofEntry] " + Path.GetFileName(photo), Run(photo));
            Run("type Address1Entry 1 Main Road");
            Run("type Address2Entry Ward 5");
            // The district picker has no options until a state is chosen.
            Assert.Contains("[picker DistrictPicker]   (options: )", Screen);
            Assert.Contains("(options: Pune / Mumbai)", Run("pick StatesPicker Maharashtra"));
            Run("pick DistrictPicker Pune");
            Run("type City Pune");
            Run("type PincodeEntry 411001");
            // Tapping imgCheckBox copies the owner's address into the shop fields, including the
            // chosen district.
            Assert.Contains("[entry SAddress1Entry] 1 Main Road", Run("tap imgCheckBox"));
            Assert.Contains("[picker SDistrictPicker] Pune", Screen);
            // a married member's anniversary must come after the date of birth
            Run("pick MaritalStatusPicker Married");
            Run("pick DOAEntry 1990-05-01");
            // An anniversary on the birth date itself is refused, and "Ok" dismisses the alert
            // before the date is changed.
            Assert.Contains("Please check the entered data.", Run("tap RegisterButton"));
            Run("Ok");
            Run("pick DOAEntry 2015-02-14");
            Assert.Contains("User Registered Successfully", Run("tap RegisterButton"));
            // After a successful registration, dismissing the alert returns to Home.
            Assert.Contains("(HomePage", Run("Ok"));
            // Group 1 holds the digits after "activation code" in the newest SMS, which was sent
            // to the new account.
            string code = Regex.Match(Api.LastSms(), @"activation code (\d+)").Groups[1].Value;
            Run("menu");
            Run("tap Logout");
            Run("tap ActivateAccountButton");
            Run("check TermsConsentCheck");
            // The new account is identified by its mobile number, and no identifier box is ticked
            // first.
            Run("type UsernameEntry 9876500001");
            Run("type ActcodeEntry " + code);
            Run("tap ValidateButton");
            Assert.Contains("=== Security Settings ===", WaitFor("=== Security Settings ==="));
            Assert.Contains("Kumar", Screen);
            Assert.Contains("anil.kumar@fendarex.test", Screen);
        }

        // the form's checks (required fields and photo, each message under its field, mobile or email taken,
        // email malformed, PAN and pincode formats, copying needs the owner's address), the draft restored on reopening
        // and the rules popup
        [Fact]
        public void RegistrationChecksTheForm()
        {
            LogIn("msr1");
            Run("menu");
            Run("tap Register Account");
            // Submitting the empty form first raises the alert, and the messages under each field
            // follow after it is dismissed.
            Assert.Contains("Please check the entered data.", Run("tap RegisterButton"));
            Run("Ok");
            WaitFor("Please upload profile picture");
            Assert.Contains("Please upload profile picture", Screen);
            Assert.Contains("First name is required.", Screen);
            Assert.Contains("Email is required.", Screen);
            Assert.Contains("Upload Valid proof file", Screen);
            // The newline places the message directly under the empty entry on the screen.
            Assert.Contains("[entry MobileNumberEntry] \nMobile is required.", Screen);
            Assert.Contains("[picker IdentityTypePicker]   (options: Aadhar Card / Driving License / PAN Number)\nIdentity proof is required", Screen);
            Assert.Contains("Mobile number is already exists.", Run("type MobileNumberEntry 9876543201"));
            Run("type EmailIDEntry retailer1@fendarex.test");
            // The email message appears only once another field is typed, so it is asserted on
            // that later command's screen.
            Assert.Contains("Email is already exists.", Run("type Address1Entry 1 Main Road"));
            Run("type EmailIDEntry anil@fendarex");
            Assert.Contains("Invalid Email ID", Run("type Address2Entry Ward 5"));
            // Copying refuses while the owner's details are invalid.
            Assert.Contains("Please Enter valid User Details.", Run("tap imgCheckBox"));
            Run("pick IdentityTypePicker PAN Number");
            Run("type PANCardEntry ABCD1234");
            // A four-digit pincode and an eight-character PAN, checked together on the next
            // submit.
            Run("type PincodeEntry 4110");
            Run("tap RegisterButton");
            Run("Ok");
            WaitFor("PAN card number is invalid.");
            Assert.Contains("PAN card number is invalid.", Screen);
            Assert.Contains("Pincode is Invalid", Screen);
            Run("pick StatesPicker Maharashtra");
            Run("pick SStatesPicker Maharashtra");
            Run("pick SDistrictPicker Mumbai");
            Run("menu");
            // Leaving through Home and reopening the form tests that the draft outlives the page.
            Run("tap Home");
            Run("menu");
            Run("tap Register Account");
            Assert.Contains("[entry Address1Entry] 1 Main Road", Screen);
            Assert.Contains("[picker StatesPicker] Maharashtra", Screen);
            Assert.Contains("[picker SStatesPicker] Maharashtra", Screen);
            Assert.Contains("[picker SDistrictPicker] Mumbai", Screen);
            // The rules popup opens from the form and lists the required fields.
            Assert.Contains("First Name is a mandatory field", Run("tap Rules"));
        }
    }
}
