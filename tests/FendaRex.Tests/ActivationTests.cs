/*
 * Drives account activation through the phone's screens as a user would. Each test calls Start for
 * a new phone, sends tap, type, check and pick commands with Run, and checks the screen text that
 * Run leaves in Screen. The app does not await the server's replies, so those checks go through
 * WaitFor, which lets the phone run in 500 ms steps, at most 40 of them, until the text shows.
 */
using Xunit;

namespace FendaRex.Tests
{
    public class ActivationTests : AppTest
    {
        public ActivationTests(ApiServer api) : base(api) { }

        // validation needs the consent, a username and a code; an unknown account and a pending RPM approval are refused
        [Fact]
        public void ActivationValidationRefusesBadInput()
        {
            Start();
            // The Validate button stays disabled until the terms consent box is checked two lines
            // below.
            Assert.Contains("=== Account Activation === (ActivateAccountPage", Run("tap ActivateAccountButton"));
            Assert.Contains("[button ValidateButton] Activate Account (disabled)", Screen);
            Run("check TermsConsentCheck");
            // With both entries empty, one tap shows both missing-field messages.
            Run("tap ValidateButton");
            Assert.Contains("Please Enter A Username", Screen);
            Assert.Contains("Please Enter ActivationCode", Screen);
            Run("type UsernameEntry nosuchuser");
            Run("type ActcodeEntry 483920");
            Run("tap ValidateButton");
            // WaitFor returns the screen either way, so if the text never appears within its 40
            // steps this assertion fails and shows the last screen.
            Assert.Contains("The Username or Activation Code is invalid", WaitFor("The Username or Activation Code is invalid"));
            Run("OK");
            Run("type UsernameEntry rpmpending1");
            Run("type ActcodeEntry 571204");
            Run("tap ValidateButton");
            Assert.Contains("Invalid request since RPM approval is pending", WaitFor("Invalid request since RPM approval is pending"));
            // A refused code keeps the user on the activation page, so the password step's heading
            // never appears.
            Assert.DoesNotContain("=== Security Settings ===", Screen);
        }

        // the code opens the password step; its checks, then activation and a sign-in with the new password
        [Fact]
        public void ActivationSetsThePasswordAndSecurityQuestion()
        {
            Start();
            Run("tap ActivateAccountButton");
            Run("check TermsConsentCheck");
            Run("type UsernameEntry inactive1");
            Run("type ActcodeEntry 483920");
            Run("tap ValidateButton");
            Assert.Contains("=== Security Settings ===", WaitFor("=== Security Settings ==="));
            Assert.Contains("Pawar", Screen);
            // One tap reports three faults: the 6-character first password breaks the 8-character
            // minimum, and the untouched picker and answer each add their own message.
            Run("type Password1Entry secret");
            Run("type Password2Entry New@12346");
            Run("tap ActivateButton");
            Assert.Contains("Password minimum length 8 characters", Screen);
            Assert.Contains("Please select a security question", Screen);
            Assert.Contains("Please provide an answer", Screen);
            Run("type Password1Entry New@12345");
            // With the first password now valid, the mismatch with the second is the one remaining
            // error.
            Assert.Contains("The passwords dont match", Run("tap ActivateButton"));
            Run("type Password2Entry New@12345");
            Run("pick SecQuestionPicker What was the name of your first pet?");
            Run("type SecAnswerEntry Tommy");
            Assert.Contains("You are now active", Run("tap ActivateButton"));
            Assert.Contains("=== StartUpPage ===", Run("OK"));
            // Signing in with the new password, not LogIn's default, shows that activation saved
            // it.
            Run("tap SIGN IN");
            Run("type UsernameEntry inactive1");
            Run("type PasswordEntry New@12345");
            Run("tap LoginButton");
            Assert.Contains("(HomePage", Screen);
            Assert.Contains("Vijay Pawar", Screen);
        }

        // Terms and Privacy open their addresses, as on the Login page; Login leaves the page
        [Fact]
        public void ActivationLinksOpenTermsAndPrivacyAndLoginGoesBack()
        {
            Start();
            Run("tap ActivateAccountButton");
            // Each link tap prints an [open] line naming the address the app opens.
            Assert.Contains("[open] https://loyalty-program.example/Contacts/TC", Run("tap TermsandConditionsButton"));
            Assert.Contains("[open] http://loyalty-program.example/Contacts/FAQ", Run("tap PrivacyPolicyButton"));
            Assert.Contains("=== StartUpPage ===", Run("tap LoginButton"));
        }
    }
}
