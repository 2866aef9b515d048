/*
 * Reads a validation error reply made of a message plus a modelState object whose keys name failed
 * checks. Each key is dotted, which is not a legal C# identifier, so JsonProperty maps it onto a
 * property. An absent key leaves its array null, and keys not listed here are dropped under
 * Newtonsoft's default settings.
 */
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class ValidateErrorResponse
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("modelState")]
        public ModelState ModelState { get; set; }


    }

    /// <summary>
    /// Each key maps to a string array, so a JSON array of messages is expected at each key; a
    /// single string there fails to deserialize. Test for null before reading.
    /// </summary>
    public class ModelState
    {
        [JsonProperty("participantActivation.ActivationActive")]
        public string[] ParticipantActivationActivationActive { get; set; }

        [JsonProperty("participantActivation.ActivationInvalid")]
        public string[] ParticipantActivationActivationInvalid { get; set; }

        [JsonProperty("participantRegistration.FormError.UserExist")]
        public string[] participantRegistrationFormErrorUserExist { get; set; }

        [JsonProperty("participantRegistration.FormError.MobileExist")]
        public string[] participantRegistrationFormErrorMobileExist { get; set; }

        [JsonProperty("participantRegistration.FormError.PanExist")]
        public string[] participantRegistrationFormErrorPanExist { get; set; }

        [JsonProperty("participantRegistration.FormError.EmailExist")]
        public string[] participantRegistrationFormErrorEmailExist { get; set; }

        [JsonProperty("participantRegistration.FormError.SubDistrubutorNotExist")]
        public string[] participantRegistrationFormErrorSubDistrubutorNotExist { get; set; }

        [JsonProperty("accounts.TheNewPasswordcannotBeSameAsOld")]
        public string[] AccountsTheNewPasswordcannotBeSameAsOld { get; set; }

        [JsonProperty("accounts.TheOldPasswordIsIncorrect")]
        public string[] AccountsTheOldPasswordIsIncorrect { get; set; }

        /// <summary>
        /// Property names do not always echo their keys: accounts.AccountNotActivated lands in
        /// ParticipantNotActivated, and participantActivation.OtpInvalid lands in
        /// AccountInvalidOTP.
        /// </summary>
        [JsonProperty("accounts.AccountNotActivated")]
        public string[] ParticipantNotActivated { get; set; }

        [JsonProperty("participantActivation.OtpInvalid")]
        public string[] AccountInvalidOTP { get; set; }

        [JsonProperty("participantActivation.OtpExpired")]
        public string[] otpExpired { get; set; }

        [JsonProperty("accounts.MobileInvalid")]
        public string[] MobileInvalid { get; set; }

        [JsonProperty("accounts.EmailInvalid")]
        public string[] EmailInvalid { get; set; }

        [JsonProperty("accounts.UserInvalid")]
        public string[] UserInvalid { get; set; }

    }
}
