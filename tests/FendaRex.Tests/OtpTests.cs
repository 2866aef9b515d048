/*
 * Logs in with an OTP by requesting a code, feeding the captured SMS back into the app and
 * checking that the code fills the password entry.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace FendaRex.Tests
{
    public class OtpTests : AppTest
    {
        public OtpTests(ApiServer api) : base(api) { }

        // the OTP SMS is read by the Android receiver into the OTP field; a message without '#' is ignored
        [Fact]
        public void LoginOtpIsReadFromTheSms()
        {
            Start();
            Run("tap SIGN IN");
            Run("check mobilecheck");
            Run("type UsernameEntry 9876543201");
            // Choosing OTP relabels the login button to Send OTP.
            Assert.Contains("[button LoginButton] Send OTP", Run("check OTPCheck"));
            Run("tap Send OTP");
            string sms = Api.LastSms();
            // The code is the first run of digits in the SMS.
            string code = Regex.Match(sms, @"\d+").Value;
            Run("tap PasswordIcon");
            Run("sms " + sms.Replace("#", ""));
            // The stripped message must leave the code off the screen entirely.
            Assert.DoesNotContain(code, Screen);
            Assert.Contains("[entry PasswordEntry] " + code, Run("sms " + sms));
            Run("tap Login");
            Assert.Contains("(HomePage", WaitFor("(HomePage"));
        }
    }
}
