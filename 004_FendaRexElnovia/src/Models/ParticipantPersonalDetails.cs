/*
 * Models for participant profile replies: ParticipantApiResponse wraps a Participant under the
 * participantDetail key, ProfilePictureApiResponse carries only a picture path, and UserDetail is
 * a narrower profile shape. Newtonsoft.Json binds keys through the JsonProperty names. Under the
 * default settings it skips keys with no matching property and leaves properties null when their
 * keys are absent. Participant and UserDetail share several key names, but not always their
 * spelling or type, so a payload read with one class does not map field for field onto the other.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FendaRex.Elnovia.Models
{
    /// <summary>
    /// The profile is reached only by deserializing this outer object. The JSON must nest it under
    /// participantDetail, or ParticipantDetail stays null.
    /// </summary>
    public class ParticipantApiResponse
    {
        [JsonProperty("participantDetail")]
        public Participant ParticipantDetail { get; set; }
    }

    /// <summary>
    /// Holds only the path string found under profilePicturePath and carries no image bytes.
    /// </summary>
    public class ProfilePictureApiResponse
    {
        [JsonProperty("profilePicturePath")]
        public string ProfilePicturePath { get; set; }
    }
    /// <summary>
    /// Flat profile record. Every value, including dates, flags and ids, is kept as the string from
    /// the JSON, so callers must parse and compare the values themselves.
    /// </summary>
    public class Participant
    {
        [JsonProperty("aadharNo")]
        public string AadharNo { get; set; }

        [JsonProperty("drivingNo")]
        public string DrivingNo { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("defaultLanguage")]
        public string DefaultLanguage { get; set; }

        /// <summary>
        /// The second and third language preferences are single strings here, whereas UserDetail
        /// maps the same keys to lists.
        /// </summary>
        [JsonProperty("preferredlanguage2")]
        public string PreferredLanguage2 { get; set; }

        [JsonProperty("preferredlanguage3")]
        public string PreferredLanguage3 { get; set; }

        [JsonProperty("panNo")]
        public string PanNo { get; set; }

        [JsonProperty("panProof")]
        public string PanProof { get; set; }

        /// <summary>
        /// Stored as text with no date format enforced; DateofAnniversary and SpouseDob are handled
        /// the same way.
        /// </summary>
        [JsonProperty("dateofbirth")]
        public string DateofBirth { get; set; }

        [JsonProperty("leadSource")]
        public string LeadSource { get; set; }

        /// <summary>
        /// Held as a string rather than a bool, so a JSON true arrives as text and checks must
        /// compare strings; IsHold works the same way.
        /// </summary>
        [JsonProperty("isPreMigratedUser")]
        public string IsPreMigratedUser { get; set; }

        [JsonProperty("maritalStatus")]
        public string MaritalStatus { get; set; }

        [JsonProperty("residentialAddress1")]
        public string ResidentialAddress1 { get; set; }

        [JsonProperty("residentialAddress2")]
        public string ResidentialAddress2 { get; set; }

        [JsonProperty("residentialAddress3")]
        public string ResidentialAddress3 { get; set; }

        [JsonProperty("idtype")]
        public string Idtype { get; set; }

        [JsonProperty("cardType")]
        public string CardType { get; set; }

        [JsonProperty("orgCity")]
        public string OrgCity { get; set; }

        [JsonProperty("orgDistrict")]
        public string OrgDistrict { get; set; }

        [JsonProperty("orgState")]
        public string OrgState { get; set; }

        [JsonProperty("orgPostalCode")]
        public string OrgPostalCode { get; set; }

        [JsonProperty("orgAddress1")]
        public string OrgAddress1 { get; set; }

        [JsonProperty("orgAddress2")]
        public string OrgAddress2 { get; set; }

        [JsonProperty("orgAddress3")]
        public string OrgAddress3 { get; set; }

        [JsonProperty("orgCityId")]
        public string OrgCityId { get; set; }

        [JsonProperty("orgCountry")]
        public string OrgCountry { get; set; }

        [JsonProperty("orgDistrictId")]
        public string OrgDistrictId { get; set; }

        [JsonProperty("orgPincode")]
        public string OrgPincode { get; set; }

        [JsonProperty("orgStateId")]
        public string OrgStateId { get; set; }

        /// <summary>
        /// Unlike its neighbours, this key starts with a capital letter. Reading still matches
        /// orgEmail because Newtonsoft compares names case-insensitively by default, but
        /// serializing writes OrgEmail.
        /// </summary>
        [JsonProperty("OrgEmail")]
        public string OrgEmail { get; set; }

        [JsonProperty("orgMobile")]
        public string OrgMobile { get; set; }

        [JsonProperty("residentialCity")]
        public string ResidentialCity { get; set; }

        [JsonProperty("residentialDistrict")]
        public string ResidentialDistrict { get; set; }

        [JsonProperty("residentialState")]
        public string ResidentialState { get; set; }

        [JsonProperty("stateProvinceCode")]
        public string StateProvinceCode { get; set; }

        [JsonProperty("residentialPostalCode")]
        public string ResidentialPostalCode { get; set; }

        [JsonProperty("residentialCountry")]
        public string ResidentialCountry { get; set; }

        [JsonProperty("dateofAnniversary")]
        public string DateofAnniversary { get; set; }

        [JsonProperty("spouseName")]
        public string SpouseName { get; set; }

        [JsonProperty("spouseDob")]
        public string SpouseDob { get; set; }

        [JsonProperty("spouseMobileNo")]
        public string SpouseMobileNo { get; set; }

        [JsonProperty("spouseEmailId")]
        public string SpouseEmailId { get; set; }

        [JsonProperty("isHold")]
        public string IsHold { get; set; }

        [JsonProperty("orgGST")]
        public string OrgGST { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("districtId")]
        public string DistrictId { get; set; }

        [JsonProperty("stateId")]
        public string StateId { get; set; }

        [JsonProperty("accountStatus")]
        public string AccountStatus { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("userMobileNo")]
        public string UserMobileNo { get; set; }

        /// <summary>
        /// Starts as an empty string, so a payload that omits gender leaves it empty rather than
        /// null; an explicit JSON null still sets it to null.
        /// </summary>
        [JsonProperty("gender")]
        public string Gender { get; set; } = string.Empty;

        [JsonProperty("userRole")]
        public string UserRole { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("primaryOrganisationName")]
        public string PrimaryOrganisationName { get; set; }

        [JsonProperty("orgName")]
        public string OrgName { get; set; }

        /// <summary>
        /// These four properties carry no JsonProperty, so Newtonsoft reads and writes them under
        /// the property names themselves, including the spelling Logitude.
        /// </summary>
        public string PrimaryOrganisationId { get; set; }
        public string Culture { get; set; }
        public string Latitude { get; set; }
        public string Logitude { get; set; }
    }

    /// <summary>
    /// Second, smaller profile shape whose keys partly differ from Participant's, for example
    /// spouseMobNo, spouseEmailID and the capitalised IsPreMigratedUser.
    /// </summary>
    public class UserDetail
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("panNo")]
        public string PanNo { get; set; }

        [JsonProperty("panProof")]
        public string PanProof { get; set; }

        [JsonProperty("dateofbirth")]
        public string DateofBirth { get; set; }

        [JsonProperty("leadSource")]
        public string LeadSource { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }

        [JsonProperty("IsPreMigratedUser")]
        public string IsPreMigratedUser { get; set; }

        [JsonProperty("isMarried")]
        public string IsMarried { get; set; }

        [JsonProperty("defaultLanguage")]
        public string DefaultLanguage { get; set; }

        /// <summary>
        /// Both preferred-language keys must hold JSON arrays of Platformlanguage here. A plain
        /// string at these keys, which is what Participant expects, would make deserialization
        /// throw.
        /// </summary>
        [JsonProperty("preferredlanguage2")]
        public List<Platformlanguage> Preferredlanguage2 { get; set; }

        [JsonProperty("preferredlanguage3")]
        public List<Platformlanguage> Preferredlanguage3 { get; set; }

        [JsonProperty("spouseName")]
        public string SpouseName { get; set; }

        [JsonProperty("spouseMobNo")]
        public string SpouseMobileNo { get; set; }

        [JsonProperty("spouseEmailID")]
        public string SpouseEmailId { get; set; }

        [JsonProperty("isGSTUploaded")]
        public string IsGSTUploaded { get; set; }

        [JsonProperty("orgID")]
        public string OrgID { get; set; }

        [JsonProperty("gstNo")]
        public string GstNo { get; set; }
    }
}
