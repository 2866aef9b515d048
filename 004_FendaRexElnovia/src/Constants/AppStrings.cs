/*
 * Holds the fixed English text, choice lists and one match pattern that the app's screens show or
 * check against, grouped into nested static classes by screen so a caller reads, for example,
 * AppStrings.Login.PageTitle. Each member is a public static field set once when its class is
 * first touched. None is const or readonly, so any code may reassign a value or change a list, and
 * every reader then sees that change. Several screens keep their own copy of the same wording, so
 * editing one copy leaves the others as they were.
 */
using System.Collections.Generic;

namespace FendaRex.Elnovia.Constants
{
    /*The values declared in this seperate file will be used in the XAML page. This will make it easy for us to read multiple languages.*/
    public static class AppStrings
    {
        /// <summary>
        /// Text and lists used across screens: alert wording, messages for empty fields, the email
        /// pattern and fixed choice lists.
        /// </summary>
        public static class General
        {
            //Alert
            public static string ErrorTitle = "Alert";
            /// <summary>
            /// Most alerts in this file are a Title/Text/ButtonText triple read together.
            /// ErrorTitle above stands alone, with no body or button field.
            /// </summary>
            public static string NotConnectedAlertTitle = "Not Connected";
            public static string NotConnectedAlertText = "Please connect to the Internet and try again";
            public static string NotConnectedAlertButtonText = "OK";

            /// <summary>
            /// Messages for required fields left empty. Each names its field and has no
            /// placeholder, so it can be shown as is.
            /// </summary>
            public static string UsernameValidityMessage = "Please Enter A Username";
            public static string OTPValidityMessage = "Please Enter A OTP";
            public static string PasswordValidityMessage = "Please Enter A Password";
            public static string OrgcodeValidityMessage = "Please Enter A OrganizationCode";
            public static string ActcodeValidityMessage = "Please Enter ActivationCode";

            /// <summary>
            /// Generic failure wording that names no cause, so it fits any error a caller has no
            /// specific alert for.
            /// </summary>
            public static string CatchAllAlertTitle = "Error";
            public static string CatchAllAlertText = "Sorry there was a problem Please try again later";
            public static string CatchAllAlertButtonText = "OK";

            /// <summary>
            /// Same triple shape as the catch-all alert, with its own title and text for a busy
            /// server.
            /// </summary>
            public static string ServerBusyAlertTitle = "Server Busy";
            public static string ServerBusyAlertText = "The server is busy. Please try again later";
            public static string ServerBusyAlertButtonText = "OK";

            public static string EmailRegex = @"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$";

            /// <summary>
            /// No-data alert triple, following the same Title/Text/ButtonText shape as the alerts
            /// above.
            /// </summary>
            public static string NoDataAlertTitle = "No Data";
            public static string NoDataAlertText = "No data to display.";
            public static string NoDataAlertButtonText = "OK";

            /// <summary>
            /// A list keeps insertion order, so Gender[0] is "Male" and Gender[1] is "Female". Any
            /// code that maps a chosen index back to its text depends on this order, and inserting
            /// an entry in the middle shifts every later index.
            /// </summary>
            public static List<string> Gender = new List<string> { "Male", "Female" };
            /// <summary>
            /// These entries match the wording of Registration's AadharCardPrompt,
            /// DrivingLicensePrompt and PANCardPrompt. They are separate strings, though, so
            /// renaming one here does not rename the others.
            /// </summary>
            public static List<string> IdentityType = new List<string> { "Aadhar Card", "Driving License", "PAN Number" };
            public static List<string> MaritalStatus = new List<string> { "Single", "Married" };
            /// <summary>
            /// Four search choices. As with the lists above, their position sets their index.
            /// </summary>
            public static List<string> SearchByType = new List<string> { "User Name", "First Name", "Shop Name", "Mobile No" };
            /// <summary>
            /// Stored as a three-letter code, not as a readable label like the list entries above.
            /// </summary>
            public static string DefaultCountry = "IND";
        }

        /// <summary>
        /// Wording for the sign-in screen and the alerts for its failures: wrong credentials, wrong
        /// organisation code, lockout, disabled or not-activated account, expired password and
        /// admin users.
        /// </summary>
        public static class Login
        {
            public static string PageTitle = "Login";
            public static string UsernamePrompt = "Username";
            public static string PasswordPrompt = "Password";
            public static string OrgcodePrompt = "Organisation Code";
            public static string ForgotPasswordButtonText = "Forgot Password";
            /// <summary>
            /// Same text as StartUpScreen.LoginButtonText, but in a separate field, so both must be
            /// changed to keep the two screens alike.
            /// </summary>
            public static string LoginButtonText = "SIGN IN";
            public static string NewUserPromptText = "New User?";
            public static string ActivateAccountButtonText = "Activate Account";
            public static string RegisterAccountButtonText = "Register Account";
            /// <summary>
            /// The wrong-credentials and wrong-organisation-code alerts share a title and button
            /// caption and differ only in body. The body is the only thing that tells the user
            /// which field to check.
            /// </summary>
            public static string WrongCredentialsAlertTitle = "Could Not Login";
            public static string WrongCredentialsAlertText = "Please check the credentials you have entered";
            public static string WrongCredentialsAlertButtonText = "OK";
            public static string WrongOrgCodeAlertTitle = "Could Not Login";
            public static string WrongOrgCodeAlertText = "Please check the organisation code you have entered";
            public static string WrongOrgCodeAlertButtonText = "OK";

            public static string LockedOutAlertTitle = "Locked Out";
            /// <summary>
            /// The one-hour period is written into the text. Nothing in this class ties it to any
            /// lockout timing, so it must be edited by hand if that period changes. The double
            /// space before "be" is part of the value.
            /// </summary>
            public static string LockedOutAlertText = "Your account is locked due to wrong password entry multiple times. It will  be unlocked within 1 hour.";
            public static string LockedOutAlertButtonText = "OK";

            public static string AccountDisabledAlertTitle = "Account Disabled";
            /// <summary>
            /// OTPInvalidTitle sits among the AccountDisabled fields but has no text or button
            /// field of its own.
            /// </summary>
            public static string OTPInvalidTitle = "Invalid OTP";
            public static string AccountDisabledAlertText = "This account is currently disabled. Please contact the Administrator.";
            public static string AccountDisabledAlertButtonText = "OK";

            /// <summary>
            /// The expired-password alert has a title and button caption but no body field here.
            /// </summary>
            public static string PasswordExpiredAlertTitle = "Password Expired";
            public static string PasswordExpiredAlertButtonText = "OK";

            public static string InvalidUsernameAlertTitle = "Invalid Credentials";
            public static string InvalidUsernameAlertText = "Login Failed: Please enter the valid credentials";
            public static string InvalidUsernameAlertButtonText = "OK";

            public static string IsadminAlertTitle = "";
            public static string IsadminAlertText = "Admin users must login via the website";
            public static string IsadminAlertButtonText = "OK";

            /// <summary>
            /// The trailing "|" is part of the caption and acts as a separator between neighbouring
            /// link buttons, so reordering those buttons means moving the pipe too. "Contact Us"
            /// has two spaces before its pipe.
            /// </summary>
            public static string ContactUsButtonText = "Contact Us  |";
            public static string PrivacyPolicyButtonText = "Privacy Policy";
            public static string TermsandConditionsButtonText = "Terms & Conditions |";

            /// <summary>
            /// Title and body for a not-activated account. Unlike the other alerts in this class,
            /// the names do not end in AlertTitle/AlertText and there is no button field.
            /// </summary>
            public static string AccountNotActivated = "Not Activated";
            public static string AccountNotActivatedText = "This account has not been activated";
        }

        /// <summary>
        /// Wording for account activation in two stages: first the fields and alerts for checking
        /// username, activation code and organisation code, then the security settings and profile
        /// details collected afterwards.
        /// </summary>
        public static class ActivateAccount
        {
            //PreValidationSection

            public static string PreValidationPageTitle = "Account Activation";
            public static string UsernamePrompt = "Username";
            public static string ActcodePrompt = "Activation Code";
            public static string OrgcodePrompt = "Organisation Code";
            public static string ValidateButtonText = "Activate Account";
            public static string OldUserPromptText = "Already have an account?";
            public static string LoginButtonText = "Login";
            public static string Terms1Text = "I agree to the";
            public static string TermsConditionsLinkCaption = "Terms and Conditions";
            public static string Terms2Text = "and";
            public static string PrivacyPolicyLinkCaption = "Privacy Policy";

            public static string WrongCredentialsAlertTitle = "Could Not Activate";
            public static string WrongCredentialsAlertText = "The Username or Activation Code is invalid";
            public static string WrongCredentialsAlertButtonText = "OK";

            public static string UserActiveAlertTitle = "";
            public static string UserActiveAlertText = "User is already active";
            public static string UserActiveAlertButtonText = "OK";
            /// <summary>
            /// Success alert triple for a completed activation, in the same shape as the failure
            /// alert above.
            /// </summary>
            public static string SuccessfullyActivatedAlertTitle = "Successfully Activated";
            public static string SuccessfullyActivatedAlertText = "You are now active";
            public static string SuccessfullyActivatedAlertButtonText = "OK";

            //PostValidationSection

            public static string PostValidationPageTitle = "Security Settings";
            /// <summary>
            /// Identical to PasswordCriteria below, but a separate field, so new password-rule
            /// wording must be put in both. The rule is only described here; this class enforces
            /// nothing.
            /// </summary>
            public static string ValidPasswordDescription = "Password minimum length 8 characters 3 of upper lower numeric special characters";
            public static string PasswordMismatchMessage = "The passwords dont match";
            public static string SecQuestionValidityMessage = "Please select a security question";
            public static string SecAnswerValidityMessage = "Please provide an answer";
            /// <summary>
            /// Messages only; deciding whether a PAN or GST number is valid is left to the caller.
            /// </summary>
            public static string PANNumberValidityMessage = "Please enter a valid PAN Number";
            public static string GSTNumberValidityMessage = "Please enter a valid GST Number";

            public static string FirstName = "First Name";
            public static string LastName = "Last Name";
            public static string JobRole = "Job Role";
            public static string PhoneNumber = "Mobile Number";

            public static string PANCard = "PAN Card";
            public static string EmailID = "Email ID";
            public static string PrimaryLanguage = "Primary Language";
            public static string PreferredLanguage2 = "Preferred Language 2";
            public static string PreferredLanguage3 = "Preferred Language 3";
            public static string GSTNumber = "GST No";

            public static string SelectSecurityQuestion = "Select Security Question";
            public static string SecurityAnswer = "Security Answer";
            public static string PasswordCriteria = "Password minimum length 8 characters 3 of upper lower numeric special characters";

            /// <summary>
            /// Caption for a choice that has not been made yet.
            /// </summary>
            public static string PleaseSelect = "Please Select";
        }

        /// <summary>
        /// Text for setting a password and a security question. Some of it overlaps
        /// ActivateAccount: SecAnswerPrompt and ActivateAccount.SecurityAnswer both read "Security
        /// Answer".
        /// </summary>
        public static class SecuritySettingsCreation
        {
            public static string PasswordSectionTitle = "Set Password";
            public static string PasswordPrompt = "Password";
            public static string ConfirmPasswordPrompt = "Confirm Password";
            public static string SecQuestionSectionTitle = "Set Security Question";
            public static string SecQuestionPickerTitle = "Select a Security Question";
            /// <summary>
            /// Five fixed questions in display order. If a chosen question is stored by its index
            /// rather than its text, reordering or inserting entries changes which question an
            /// existing answer belongs to.
            /// </summary>
            public static List<string> Questions = new List<string>
            {
                "In what city were you born?",
                "What was the name of your first pet?",
                "What is your mother's maiden name?",
                "Where was your dad born?",
                "What was the make of your first car?"
            };

            public static string SecAnswerPrompt = "Security Answer";
            /// <summary>
            /// Named ActivateButtonText but reads "Save Settings", so search the screens by the
            /// shown text, not by the field name.
            /// </summary>
            public static string ActivateButtonText = "Save Settings";
        }

        public static class ForgotPassword
        {
            public static string PageTitle = "Forgot Password";
            public static string PageHeading = "Forgot Password";
            /// <summary>
            /// UsersnamePrompt keeps this exact spelling, and every reference to it must use the
            /// same name.
            /// </summary>
            public static string UsersnamePrompt = "Username";
            public static string OrgcodePrompt = "Organisation Code";

            public static string ResetPasswordButtonText = "Reset Password";

            public static string SuccessAlertTitle = "Reset Initiated";
            /// <summary>
            /// The text neither confirms nor denies that the username was found and mentions both
            /// email and sms, so it fits every outcome of a reset request.
            /// </summary>
            public static string SuccessAlertText = "A Reset Password link has been sent to your registered email address and mobile number if your username has been found. Please follow the instructions within the email or sms to reset your password. If you did not receive the email or if you do not know your Username please contact the website administrator";
            public static string SuccessAlertButtonText = "OK";
        }

        /// <summary>
        /// Labels and messages for viewing and editing a profile. User fields and shop fields, the
        /// latter prefixed S, are kept apart.
        /// </summary>
        public static class MyProfile
        {
            public static string PageTitle = "My Profile";
            public static string Name = "Name";
            public static string UserName = "User Name";
            public static string Telephone = "Telephone";
            public static string FirstName = "First Name";
            public static string LastName = "Last Name";
            public static string JobRole = "Job Role";
            public static string Organization = "Organization";
            public static string DateOfBirth = "Date Of Birth";
            public static string PhoneNumber = "Mobile Number";
            public static string Country = "User Country";
            public static string State = "User State";
            public static string District = "User District";
            public static string Pincode = "User Pincode";
            public static string City = "User City";

            public static string FirmName = "Shop Name";
            public static string Address1 = "User Address 1";
            public static string Address2 = "User Address 2";
            public static string Address3 = "User Address 3";

            public static string SCountry = "Shop Country";
            public static string SState = "Shop State";
            /// <summary>
            /// SDistrict is labelled "Shop Town", unlike Registration.SDistrictPrompt ("Shop
            /// District") and District here ("User District").
            /// </summary>
            public static string SDistrict = "Shop Town";
            public static string SPincode = "Shop Pincode";
            public static string SCity = "Shop City";

            public static string SAddress1 = "Shop Address 1";
            public static string SAddress2 = "Shop Address 2";
            public static string SAddress3 = "Shop Address 3";

            public static string Gender = "Gender";
            public static string MaritalStatus = "Marital Status";
            public static string DateofAnniversary = "Date of Anniversary";
            public static string PANCard = "PAN Card";
            public static string EmailID = "Email ID";

            public static string Language = "Language";
            public static string ProfileCompleteness = "Profile Completeness";
            public static string LastUpdated = "Last Updated";

            public static string PreferredLanguage = "Preferred Language";
            public static string PrimaryLanguage = "Primary Language";
            public static string PreferredLanguage2 = "Preferred Language 2";
            public static string PreferredLanguage3 = "Preferred Language 3";
            public static string GSTNumber = "GST No";
            public static string PANProof = "Upload PAN Proof";
            public static string GSTProof = "Upload GST Proof";

            /// <summary>
            /// These validation messages mostly repeat Registration's, but each class keeps its own
            /// copy. Here PANCardValidityMessage asks for the number to be entered, while
            /// Registration's says it is invalid.
            /// </summary>
            public static string FirstNameValidityMessage = "First name is required.";
            public static string LastNameValidityMessage = "Last name is required.";
            public static string DateofBirthValidityMessage = "Please Enter Valid Date of Birth";
            public static string CountryValidityMessage = "Country is required.";
            public static string StateValidityMessage = "State is required.";
            public static string DistrictValidityMessage = "District is required.";
            public static string PincodeValidityMessage = "Pincode is required.";
            public static string CityValidityMessage = "City is required.";
            public static string Address1ValidityMessage = "Address1 is required.";
            public static string Address2ValidityMessage = "Address2 is required.";
            public static string EmailIDValidityMessage = "Email is invalid.";
            public static string EmailIDRequiredValidityMessage = "Email is required.";
            public static string PANCardValidityMessage = "Please Enter PAN Card Number";
            public static string DateofAnnivarsaryValidityMessage = "Please Enter a Valid Annivarsary Date";
            public static string MobileNumberValidityMessage = "Mobile is invalid.";
            public static string MobileNumberRequiredValidityMessage = "Mobile is required.";
        }

        /// <summary>
        /// Holds only a page title; the league's background value is in StaticColor.
        /// </summary>
        public static class League
        {
            public static string PageTitle = "League";
        }

        /// <summary>
        /// Filter-page captions that appear again, word for word, as separate fields in ClaimForm.
        /// </summary>
        public static class MyAwards
        {
            public static string PageTitle = "My Awards";
            public static string FiltersPageTitle = "Filters";

            public static string DateOfSalesSubtitle = "Date of Sales";
            public static string FromDatePrompt = "From date";
            public static string ToDatePrompt = "To date";
            public static string FilterByValuesDropdownTitle = "Filter By Values";

            public static string UpdateButtonText = "Update";
        }

        public static class ClaimForm
        {
            public static string PageTitle = "Claim Form";

            /// <summary>
            /// One wait message for each action in progress: claim, challenge and cancel.
            /// </summary>
            public static string SaleClaimWaitMessage = "Claiming sale Please wait";
            public static string SaleChallengeWaitMessage = "Challenging sale Please wait";
            public static string SaleCancelWaitMessage = "Cancelling sale Please wait";

            public static string ChallengeReasonPrompt = "Reason for Challenge";

            /// <summary>
            /// In this alert triple the button field is named DismissButton rather than ButtonText.
            /// </summary>
            public static string ChallengeReasonAlertTitle = "Reason is Required";
            public static string ChallengeReasonAlertText = "Please provide a reason for challenging this sale";
            public static string ChallengeReasonAlertDismissButton = "OK";

            public static string FiltersPageTitle = "Filters";
            public static string DateOfSalesSubtitle = "Date of Sales";
            public static string FromDatePrompt = "From date";
            public static string ToDatePrompt = "To date";

            /// <summary>
            /// Five status captions, from Any to Resolved, held as display text only.
            /// </summary>
            public static string ClaimStatusPrompt = "Claim Status";
            public static string ClaimStatusAny_ForDisplay = "Any";
            public static string ClaimStatusUnclaimed_ForDisplay = "Unclaimed";
            public static string ClaimStatusClaimed_ForDisplay = "Claimed";
            public static string ClaimStatusChallenged_ForDisplay = "Challenged";
            public static string ClaimStatusResolved_ForDisplay = "Resolved";

            public static string FilterByValuesDropdownTitle = "Filter By Values";

            public static string UpdateButtonText = "Update";

            public static string ClaimCouponHeaderMessage = "Claim Applied Successfully!!";
            /// <summary>
            /// Composite format string with one placeholder: string.Format(ClaimMessage, 50) gives
            /// "You have earned 50 points by applying the Coupon(s)". Shown without formatting, the
            /// literal "{0}" appears, and any literal brace added later must be doubled.
            /// </summary>
            public static string ClaimMessage = "You have earned {0} points by applying the Coupon(s)";
            public static string Ok = "Okay";

            /// <summary>
            /// Same wording as the PointsHistory start-date alert, held in separate fields.
            /// </summary>
            public static string StartDateAlertTitle = "Attention";
            public static string StartDateAlertText = "Sales 'From' date cannot be greater than sales 'To' date";
            public static string StartDateAlertButtonText = "OK";
        }

        /// <summary>
        /// Prompts, alerts and validation messages for the registration form. Residential fields
        /// and shop fields, prefixed S, each have their own prompts.
        /// </summary>
        public static class Registration
        {
            public static string PageTitle = "Registration";

            public static string FirstnamePrompt = "First Name";
            public static string LastnamePrompt = "Last Name";
            public static string RolePrompt = "Job Role";
            public static string DOBPrompt = "Date of Birth";
            public static string CountryPrompt = "Residential Country";
            public static string StatePrompt = "Residential State";
            public static string DistrictPrompt = "Residential District";
            public static string PincodePrompt = "Residential Pincode";
            public static string CityPrompt = "Residential City";

            public static string SCountryPrompt = "Shop Country";
            public static string SStatePrompt = "Shop State";
            public static string SDistrictPrompt = "Shop District";
            public static string SPincodePrompt = "Shop Postcode";
            public static string SCityPrompt = "Shop City";

            public static string FirmNamePrompt = "Firm Name";
            public static string Address1Prompt = "Residential Address 1";
            public static string Address2Prompt = "Residential Address 2";
            public static string Address3Prompt = "Residential Address 3";

            /// <summary>
            /// The shop address prompts have no space before the digit ("Shop Address1"), unlike
            /// MyProfile's "Shop Address 1".
            /// </summary>
            public static string SAddress1Prompt = "Shop Address1";
            public static string SAddress2Prompt = "Shop Address2";
            public static string SAddress3Prompt = "Shop Address3";

            public static string GenderPrompt = "Gender";
            public static string MaritalStatusPrompt = "Marital Status";
            public static string DOAPrompt = "Date of Anniversary";
            public static string EmailIDPrompt = "Email";
            public static string SEmailIDPrompt = "Shop Email";

            /// <summary>
            /// IdentityTypePromt keeps this spelling. The three prompts after it match the
            /// IdentityType entries in General.
            /// </summary>
            public static string IdentityTypePromt = "Identity Type";
            public static string PANCardPrompt = "PAN Number";
            public static string DrivingLicensePrompt = "Driving License";
            public static string AadharCardPrompt = "Aadhar Card";

            public static string MobileNumber = "Mobile";
            public static string SMobile = "Shop Phone";

            public static string CaptchaTitle = "As a protection against Spam, you will need to type in the words that apprear in this image to Register an Account";

            public static string PANCardProof = "PAN Proof";

            public static string RegisterButtonText = "Register";
            /// <summary>
            /// Same title, text and button as Login's wrong-credentials alert, held in separate
            /// fields.
            /// </summary>
            public static string WrongCredentialsAlertTitle = "Could Not Login";
            public static string WrongCredentialsAlertText = "Please check the credentials you have entered";
            public static string WrongCredentialsAlertButtonText = "OK";


            public static string FirstNameValidityMessage = "First name is required.";
            public static string LastNameValidityMessage = "Last name is required.";
            public static string JobRoleValidityMessage = "Job role is required";
            public static string DateofBirthValidityMessage = "Please Enter Valid Date of Birth";
            public static string CountryValidityMessage = "Country is required.";
            public static string StateValidityMessage = "State is required.";
            public static string DistrictValidityMessage = "District is required.";
            public static string PincodeValidityMessage = "Pincode is required.";
            public static string CityValidityMessage = "City is required.";
            public static string FirmNameValidityMessage = "Shop name is required.";
            public static string Address1ValidityMessage = "Address1 is required.";
            public static string Address2ValidityMessage = "Address2 is required.";
            public static string SAddress1ValidityMessage = "Shop 1st Address is required.";
            public static string SAddress2ValidityMessage = "Shop 2nd Address is required.";
            public static string EmailIDValidityMessage = "Email is invalid.";
            public static string EmailIDRequiredValidityMessage = "Email is required.";
            /// <summary>
            /// Email, PAN, Aadhar, driving licence and mobile each get a pair of messages: one
            /// ending RequiredValidityMessage for an empty field and one ending ValidityMessage for
            /// a bad value. The driving-licence pair breaks the naming pattern:
            /// DrivingValidityMessage and DrivingLicenseRequiredValidityMessage.
            /// </summary>
            public static string PANCardValidityMessage = "PAN card number is invalid.";
            public static string AadharCardValidityMessage = "Aadhar card number is invalid.";
            public static string DrivingValidityMessage = "Driving License number is invalid.";
            public static string PANProofValidityMessage = "Upload Valid proof file";
            public static string PANCardRequiredValidityMessage = "PAN card number is required.";
            public static string DrivingLicenseRequiredValidityMessage = "Driving License number is required.";
            public static string AadharCardRequiredValidityMessage = "Aadhar card number is required.";
            public static string MobileNumberValidityMessage = "Mobile is invalid.";
            public static string MobileNumberRequiredValidityMessage = "Mobile is required.";
            public static string CaptchaValidityMessage = "Please Enter a valid Captcha text";
            public static string DateofAnnivarsaryValidityMessage = "Please Enter a Valid Annivarsary Date";
            public static string IdentityProofValidityMessage = "Identity proof is required";
            /// <summary>
            /// Reports a clash with an existing user without naming which field clashed.
            /// </summary>
            public static string UserAlreadyExistsValidityMessage = "User already exist. Enter Valid data.";
        }

        /// <summary>
        /// Captions for the first screen's buttons, copied from Login. PrivacyPolicyButtonText here
        /// ends with a space, so an exact comparison with Login's version fails.
        /// </summary>
        public static class StartUpScreen
        {
            //SubContentPanel Buttons
            public static string LoginButtonText = "SIGN IN";
            public static string ActivateAccountButtonText = "Activate Account";
            public static string RegisterAccountButtonText = "Register Account";
            public static string ContactUsButtonText = "Contact Us  |";
            public static string TermsandConditionsButtonText = "Terms & Conditions |";
            public static string PrivacyPolicyButtonText = "Privacy Policy ";
        }

        public static class Home
        {
            /// <summary>
            /// Dashboard labels. BurnedPoints shows "Redeemed Points" and BalancedPoints shows
            /// "Balance Points", so the shown text differs from the field names.
            /// </summary>
            public static string PageTitle = "Home";
            public static string ProfileCompleteness = "Profile Completeness";
            public static string LastUpdated = "Last Updated";
            public static string StockPrice = "Stock Price";
            public static string EarnedPoints = "Earned Points";
            public static string BurnedPoints = "Redeemed Points";
            public static string BalancedPoints = "Balance Points";
            public static string ClaimCoupon = "Claim your Coupon!!!";
            public static string Claim = "Claim";
            public static string ScanCoupon = "Scan your Coupon to Claim Points";
            public static string News = "News";
            public static string Parts = "Parts";
            public static string Careers = "Careers";
            public static string Shop = "Shop";
            public static string Training = "Training";
            public static string Technology = "Technology";           
            public static string ViewAll = "View All";
            public static string ReadMore = "Read More";
        }

        /// <summary>
        /// Holds only the start-date alert, copied word for word from ClaimForm.
        /// </summary>
        public static class PointsHistory
        {
            public static string StartDateAlertTitle = "Attention";
            public static string StartDateAlertText = "Sales 'From' date cannot be greater than sales 'To' date";
            public static string StartDateAlertButtonText = "OK";
        }

        public static class StaticColor
        {
            /// <summary>
            /// Held as a bare six-character string with no leading "#", so whatever turns it into a
            /// colour must accept that form.
            /// </summary>
            public static string LeagueBGColor = "EE9C31";
        }
    }
}
