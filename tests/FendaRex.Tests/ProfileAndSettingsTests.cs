/*
 * Tests of the My Profile and Security Settings pages. OpenFromMenu logs in and taps a drawer
 * entry, and ChangePassword fills the three password entries before tapping the button and
 * returning the resulting screen. Tests that save changes each use a distinct seeded user.
 * Persistence is checked by reopening the page, restarting the app, or disposing the Phone and
 * logging in again.
 */
using Xunit;

namespace FendaRex.Tests
{
    public class ProfileAndSettingsTests : AppTest
    {
        public ProfileAndSettingsTests(ApiServer api) : base(api) { }

        string OpenFromMenu(string user, string title)
        {
            LogIn(user);
            Run("menu");
            return Run("tap " + title);
        }

        /// <summary>
        /// Fills current, new and confirm in turn, then returns the screen showing the page's
        /// message or the server's alert.
        /// </summary>
        string ChangePassword(string current, string newPassword, string confirm)
        {
            Run("type CurrentPasswordEntry " + current);
            Run("type NewPasswordEntry " + newPassword);
            Run("type ConfirmNewPasswordEntry " + confirm);
            return Run("tap Change Password");
        }

        [Fact]
        public void MyProfileShowsTheUsersDetails()
        {
            OpenFromMenu("retailer1", "My Profile");
            Assert.Contains("=== Edit Profile === (NewEditProfilePage", Screen);
            // The trailing newline pins the entry's whole value, so a longer name starting the
            // same way would fail.
            Assert.Contains("[entry FirstNameEntry] Prakash\n", Screen);
            Assert.Contains("[entry EmailIdEntry] retailer1@fendarex.test", Screen);
            Assert.Contains("[entry MobileNumberEntry] 9876543201", Screen);
            Assert.Contains("Patil Auto Parts", Screen);
            Assert.Contains("12 Main Road", Screen);
        }

        [Fact]
        public void EditedProfileIsSavedAndShownOnHome()
        {
            OpenFromMenu("dist1", "My Profile");
            Run("type FirstNameEntry Deepankar");
            Run("type EmailIdEntry deepankar@fendarex.test");
            Run("tap Update");
            Run("menu");
            // Home's greeting shows the new first name together with the unchanged surname.
            Assert.Contains("Deepankar Shah", Run("tap Home"));
            Run("menu");
            Run("tap My Profile");
            Assert.Contains("[entry FirstNameEntry] Deepankar\n", Screen);
            Assert.Contains("[entry EmailIdEntry] deepankar@fendarex.test", Screen);
        }

        // the form's own check, then the server's uniqueness check
        [Fact]
        public void ProfileEditRejectsAnInvalidOrTakenEmail()
        {
            OpenFromMenu("subdist1", "My Profile");
            Run("type EmailIdEntry not-an-email");
            // The form's own validation raises an alert first; dismissing it reveals the field's
            // error text.
            Assert.Contains("Please Enter Valid Details", Run("tap Update"));
            Assert.Contains("Email is invalid.", Run("OK"));
            Run("type EmailIdEntry retailer1@fendarex.test");
            Assert.Contains("Email is already exists.", Run("tap Update"));
            Run("OK");
            Run("menu");
            Run("tap My Profile");
            // After both rejections, reopening the page shows the email that was there before the
            // edits.
            Assert.Contains("[entry EmailIdEntry] subdist1@fendarex.test", Screen);
        }

        // a removed photo stays removed; a photo from the library is uploaded and shows on Home and, after a restart, in the drawer
        [Fact]
        public void ProfilePhotoIsRemovedOrUploaded()
        {
            OpenFromMenu("mechanic1", "My Profile");
            Assert.Contains("[image ProfilePicImage] (StreamImageSource)", Screen);
            Run("tap AddProfilePicButton");
            Assert.Contains("Profile Picture Updated successfully", Run("Remove Profile Picture"));
            Run("OK");
            Run("menu");
            Run("tap My Profile");
            Assert.Contains("[image ProfilePicImage] default_profile.png", Screen);
            // A unique file name in the temp folder keeps runs from overwriting each other's photo
            // file.
            string photo = Path.Combine(Path.GetTempPath(), "fendarex-photo-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
            Run("tap AddProfilePicButton");
            Run("Choose from Library");
            // Passing the file path to Run answers the library chooser with that file.
            Assert.Contains("Profile Picture Updated successfully", Run(photo));
            Run("OK");
            Run("menu");
            Assert.Contains("[image ProfilePicImage] (StreamImageSource)", Run("tap Home"));
            // After a restart, the drawer must show the uploaded picture as a stream image and not
            // the default file.
            Restart();
            Assert.Contains("[image] (StreamImageSource)", Run("menu"));
        }

        [Fact]
        public void ChangedPasswordIsNeededAtTheNextLogin()
        {
            OpenFromMenu("tso1", "Security Settings");
            Assert.Contains("Password has been changed Successfully", ChangePassword("Test@1234", "Newpass@123", "Newpass@123"));
            Run("Ok");
            Run("quit");
            // The settings saved after quitting must not hold the new password in plain form.
            Assert.DoesNotContain("Newpass@123", SavedSettings());
            Phone.Dispose();
            // LogIn without a password uses the old one, which must now be rejected.
            Assert.Contains("Please enter the valid credentials", LogIn("tso1"));
            Phone.Dispose();
            Assert.Contains("=== Home ===", LogIn("tso1", "Newpass@123"));
        }

        // mismatch on the page; wrong or reused old password from the server
        [Fact]
        public void PasswordChangeRejectsMismatchWrongOldAndReusedPassword()
        {
            OpenFromMenu("pc1", "Security Settings");
            // A mismatch is reported on the page without an alert, so no Ok is needed before the
            // next attempt.
            Assert.Contains("New password and confirm password is mismatching", ChangePassword("Test@1234", "Newpass@123", "Newpass@124"));
            Assert.Contains("The old password is incorrect.", ChangePassword("Wrong@1234", "Newpass@123", "Newpass@123"));
            // The server's error comes in an alert that must be dismissed before the next attempt.
            Run("Ok");
            Assert.Contains("The new password cannot be the same as the old password.", ChangePassword("Test@1234", "Test@1234", "Test@1234"));
        }

        [Fact]
        public void SecurityQuestionIsChanged()
        {
            OpenFromMenu("rpm1", "Security Settings");
            Run("tap Update");
            // Tapping Update with nothing filled in must mark both the question and the answer as
            // mandatory.
            Assert.Equal(2, Screen.Split('\n').Count(l => l.Trim() == "This field is mandatory"));
            Run("pick SecurityQuestionPicker What was the name of your first pet?");
            Run("type SecurityAnswerEntry Tommy");
            Assert.Contains("Security Question has been changed Successfully", Run("tap Update"));
            // After success, the answer is cleared and the picker shows no selection.
            Assert.DoesNotContain("Tommy", Run("OK"));
            Assert.Contains("[picker SecurityQuestionPicker]   (options", Screen);
        }

        [Fact]
        public void PasswordFieldsShowAndHide()
        {
            OpenFromMenu("retailer1", "Security Settings");
            Run("type CurrentPasswordEntry Test@1234");
            Run("type NewPasswordEntry Newpass@123");
            Assert.Contains("[entry CurrentPasswordEntry] Test@1234", Run("tap PasswordIcon"));
            // The second field's toggle is found by its label, and the next tap on PasswordIcon
            // masks the first field again.
            Assert.Contains("[entry NewPasswordEntry] Newpass@123", Run("tap [Icon]"));
            Assert.Contains("[entry CurrentPasswordEntry] *********", Run("tap PasswordIcon"));
        }

        // the globe on an article list and a CMS page
        [Fact]
        public void LanguagePickedFromTheGlobeIsKept()
        {
            OpenFromMenu("retailer1", "News");
            Run("tap icon_globe.png");
            Assert.Contains("radio_on.png | English", Screen);
            Run("select LanguageSelectionList Hindi");
            Assert.Contains("=== Message Page === (ArticlePage", Run("tap OK"));
            Assert.DoesNotContain("Language Selection", Screen);
            Run("menu");
            Run("tap Terms and Conditions");
            // The language picked on the news page is still the selected one on another page later
            // on.
            Assert.Contains("radio_on.png | Hindi", Run("tap icon_globe.png"));
            Run("select LanguageSelectionList English");
            Assert.Contains("[web ArticleWebView] (html", Run("tap OK"));
            Assert.Contains("radio_on.png | English", Run("tap icon_globe.png"));
        }

        [Fact]
        public void ExpiredPasswordIsChangedAtLogin()
        {
            Assert.Contains("Your password has expired", LogIn("expired1"));
            Run("OK");
            Assert.Contains("=== Security Settings === (SecuritySettingsPage", Screen);
            // On the forced change the page hides the security-question section.
            Assert.DoesNotContain("Security Questions", Screen);
            ChangePassword("Test@1234", "Newpass@123", "Newpass@123");
            Assert.Contains("=== Sign In === (LoginPage", Run("Ok"));
            // Only the password is typed, so the sign-in page is expected to keep the username
            // from the failed login.
            Run("type PasswordEntry Newpass@123");
            Assert.Contains("=== Home ===", Run("tap LoginButton"));
        }
    }
}
