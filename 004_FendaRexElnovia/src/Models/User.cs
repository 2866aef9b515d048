/*
 * Newtonsoft.Json models for user, organisation, location and sales-hierarchy data. User nests
 * Organisation and JobRole, and Organisation nests Country. Each ListOf class wraps a list of item
 * records under one named key, so a whole reply deserializes into the wrapper in one call.
 * Properties marked with JsonProperty bind to the given camelCase keys. Id-like values are
 * strings, and values whose shape is left open are typed object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class User
    {
        /// <summary>
        /// A public field rather than a property. Newtonsoft still reads and writes it, using the
        /// JSON key userid even though the member is named id.
        /// </summary>
        [JsonProperty("userid")]
        public string id;

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("hasBeenActivated")]
        public bool HasBeenActivated { get; set; }

        [JsonProperty("organisation")]
        public Organisation Organisation { get; set; }

        [JsonProperty("jobRole")]
        public JobRole JobRole { get; set; }

        /// <summary>
        /// Has no JsonProperty, so it binds to a userName key, matched case-insensitively when
        /// reading.
        /// </summary>
        public string userName { get; set; }
    }

    public class AllCountryDialCode
    {
        [JsonProperty("isoCode")]
        public string IsoCode { get; set; }

        [JsonProperty("dialCode")]
        public string DialCode { get; set; }
    }

    public class JobRole
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Typed object, so Newtonsoft stores a JSON primitive as its .NET value and an object or
        /// array as a JToken. Callers must check the runtime type before use; Brand and Comments
        /// work the same way.
        /// </summary>
        [JsonProperty("accessLevelId")]
        public object AccessLevelId { get; set; }

        [JsonProperty("accessLevelDescription")]
        public object AccessLevelDescription { get; set; }

        [JsonProperty("brand")]
        public object Brand { get; set; }

        [JsonProperty("comments")]
        public object Comments { get; set; }

        [JsonProperty("isAttachedToUserOrAudience")]
        public bool IsAttachedToUserOrAudience { get; set; }

    }

    public class Organisation
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Left as object, unlike the string organisationCode in Primaryorganisation, so the same
        /// key gets a different .NET type depending on which model reads it.
        /// </summary>
        [JsonProperty("organisationCode")]
        public object OrganisationCode { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("online")]
        public bool Online { get; set; }

        [JsonProperty("address1")]
        public string Address1 { get; set; }

        [JsonProperty("address2")]
        public string Address2 { get; set; }

        [JsonProperty("address3")]
        public string Address3 { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postCode")]
        public string PostCode { get; set; }

        /// <summary>
        /// A nested object rather than a plain name; Primaryorganisation in UserData.cs reuses this
        /// Country type.
        /// </summary>
        [JsonProperty("country")]
        public Country Country { get; set; }
    }

    public class Country
    {
        [JsonProperty("isoCode")]
        public string IsoCode { get; set; }

        [JsonProperty("fullName")]
        public string FullName { get; set; }

        [JsonProperty("isoCode2")]
        public string IsoCode2 { get; set; }
    }

    /// <summary>
    /// State, District and City are id-and-name pairs. UserRegistration in UserData.cs embeds one
    /// of each, so its JSON carries objects, not bare ids, for these fields.
    /// </summary>
    public class State
    {
        [JsonProperty("stateID")]
        public string StateID { get; set; }

        [JsonProperty("stateName")]
        public string StateName { get; set; }
    }

    public class District
    {
        [JsonProperty("districtID")]
        public string DistrictID { get; set; }

        [JsonProperty("districtName")]
        public string DistrictName { get; set; }
    }


    public class City
    {
        [JsonProperty("cityID")]
        public string CityID { get; set; }

        [JsonProperty("cityName")]
        public string CityName { get; set; }
    }

    public class Region
    {
        /// <summary>
        /// The JSON key is id even though the property is named RegionID.
        /// </summary>
        [JsonProperty("id")]
        public string RegionID { get; set; }

        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("regionName")]
        public string RegionName { get; set; }

    }


    /// <summary>
    /// Despite the plural name, this class is a single distributor row; ListOfDistributor holds the
    /// collection.
    /// </summary>
    public class DistributorList
    {
        [JsonProperty("distributorId")]
        public string DistributorId { get; set; }

        [JsonProperty("rpmId")]
        public string RpmId { get; set; }

        [JsonProperty("distributorCode")]
        public string DistributorCode { get; set; }

        [JsonProperty("distributorName")]
        public string DistributorName { get; set; }

        [JsonProperty("distributorPhoneNo")]
        public string DistributorPhoneNo { get; set; }

        [JsonProperty("distributorEmail")]
        public string DistributorEmail { get; set; }
    }

    /// <summary>
    /// Wrapper whose only content is the array under distributorList; if that key is missing, the
    /// list is null rather than empty.
    /// </summary>
    public class ListOfDistributor
    {
        [JsonProperty("distributorList")]
        public List<DistributorList> DistributorList { get; set; }
    }



    public class MsrList
    {
        [JsonProperty("subDistributorId")]
        public string SubDistributorId { get; set; }

        [JsonProperty("msrId")]
        public string MsrId { get; set; }

        [JsonProperty("msrCode")]
        public string MsrCode { get; set; }

        [JsonProperty("msrName")]
        public string MsrName { get; set; }

        [JsonProperty("msrMobileNo")]
        public string MsrMobileNo { get; set; }

        [JsonProperty("msrEmail")]
        public string MsrEmail { get; set; }
    }

    /// <summary>
    /// Same wrapper pattern for the msrList array, which is null when the key is absent.
    /// </summary>
    public class ListOfMSR
    {
        [JsonProperty("msrList")]
        public List<MsrList> MsrList { get; set; }
    }


    /// <summary>
    /// Filter record carrying ids and display names for each hierarchy level. Key spellings vary in
    /// case (rpmid, stateID, regionid) and one is subdsitributorID, so serialized output uses
    /// exactly these forms.
    /// </summary>
    public class EarnPointModelforFilter
    {
        [JsonProperty("rpmid")]
        public string Rpmid { get; set; }

        [JsonProperty("msrid")]
        public string Msrid { get; set; }

        [JsonProperty("subdsitributorID")]
        public string SubdsitributorID { get; set; }

        [JsonProperty("distributorId")]
        public string DistributorId { get; set; }

        [JsonProperty("stateID")]
        public string StateID { get; set; }

        [JsonProperty("regionid")]
        public string Regionid { get; set; }

        [JsonProperty("msrname")]
        public string Msrname { get; set; }

        [JsonProperty("subdistributorName")]
        public string SubdistributorName { get; set; }

        [JsonProperty("distributorname")]
        public string Distributorname { get; set; }

        [JsonProperty("stateName")]
        public string StateName { get; set; }

        [JsonProperty("regionname")]
        public string Regionname { get; set; }

        [JsonProperty("rpmname")]
        public string Rpmname { get; set; }
    }


    /// <summary>
    /// DistributorCode and both contact fields are typed object here, while DistributorList uses
    /// strings for the same kinds of value.
    /// </summary>
    public class SubdistributorList
    {
        [JsonProperty("distributorCode")]
        public object DistributorCode { get; set; }

        [JsonProperty("subDistributorId")]
        public string SubDistributorId { get; set; }

        [JsonProperty("subdistributorCode")]
        public string SubdistributorCode { get; set; }

        [JsonProperty("subdistributorName")]
        public string SubdistributorName { get; set; }

        [JsonProperty("subdistributorPhoneNo")]
        public object SubdistributorPhoneNo { get; set; }

        [JsonProperty("subdistributorEmail")]
        public object SubdistributorEmail { get; set; }
    }

    /// <summary>
    /// Wraps the subdistributorList array and follows the same null-when-absent rule as the other
    /// ListOf classes.
    /// </summary>
    public class ListOfSubDistributor
    {
        [JsonProperty("subdistributorList")]
        public List<SubdistributorList> SubdistributorList { get; set; }
    }

    /// <summary>
    /// Plain id and name pair with no list wrapper in this file.
    /// </summary>
    public class RPMList
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

}
