/*
 * Receives platform settings: how organisations and users are updated, the admin email, activation
 * email switches with their reminder delay in days, time zone, analytics id, default and available
 * languages, per-country catalogue references, automated upload settings and the OTP login and
 * activation flags.
 */
namespace FendaRex.Elnovia.Models
{
    public class LanguageResponse
    {
        public string organisationUpdateMethod { get; set; }
        public string userUpdateMethod { get; set; }
        public string platformAdminEmail { get; set; }
        public bool autoAccountActivationEmail { get; set; }
        public bool autoAccountActivationReminderEmail { get; set; }
        public int accountActivationReminderEmailDelayInDays { get; set; }
        public bool showPointBalanceInPlatform { get; set; }
        public string ianaTimeZone { get; set; }
        public string analyticsTrackingId { get; set; }
        public string defaultPlatformLanguage { get; set; }
        /// <summary>
        /// Both are arrays, so their length is fixed once set, and either stays null if nothing
        /// assigns it.
        /// </summary>
        public Platformlanguage[] platformLanguages { get; set; }
        public Cataloguereference[] catalogueReferences { get; set; }
        public string automatedUploadEmail { get; set; }
        public string automatedUploadFolder { get; set; }
        public bool accountCreatedEmail { get; set; }
        public bool otpBasedLogin { get; set; }
        public bool otpBasedActivation { get; set; }
    }

    public class Platformlanguage
    {
        public string languageCulture { get; set; }
        public string languageName { get; set; }
        /// <summary>
        /// IsSelected sits beside the culture and name, so a list of languages can mark one entry
        /// as chosen.
        /// </summary>
        public bool IsSelected { get; set; }
    }

    public class Cataloguereference
    {
        /// <summary>
        /// Each catalogue reference ties an ISO code to a catalogue id and program number and says
        /// whether merchandise and experiences are enabled for it.
        /// </summary>
        public string isoCode { get; set; }
        public string catalogueId { get; set; }
        public string programNumber { get; set; }
        public bool isEnableMerchandise { get; set; }
        public bool isEnableExperience { get; set; }
    }
}
