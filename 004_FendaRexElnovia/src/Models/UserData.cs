/*
 * Models for user registration, validation errors, hold status and the stored user record. Most
 * classes here lack JsonProperty, so Newtonsoft binds them by property name and matches keys
 * case-insensitively when reading; RedeemUser is the one class with an explicit key. UserData
 * nests Primaryorganisation and Userbank. UserRegistration reuses State, District and City from
 * User.cs, and Primaryorganisation reuses Country.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace FendaRex.Elnovia.Models
{
    #region "USER REGISTRATION VALIDATE MODELS"
    /// <summary>
    /// One validation failure holding the property, the message and the attempted value; severity
    /// is an int, and the loosely defined parts are typed object.
    /// </summary>
    public class Error
    {
        public string propertyName { get; set; }
        public string errorMessage { get; set; }
        public string attemptedValue { get; set; }
        public object customState { get; set; }
        public int severity { get; set; }
        public object errorCode { get; set; }
        public object formattedMessageArguments { get; set; }
        public object formattedMessagePlaceholderValues { get; set; }
        public object resourceName { get; set; }
    }

    /// <summary>
    /// Wrapper for a JSON object whose errors key holds an array of Error entries; the list is null
    /// when the key is absent.
    /// </summary>
    public class ErrorList
    {
        public List<Error> errors { get; set; }
    }
    #endregion

    #region Refund_Redeem_User_Response
    public class RedeemUser
    {
        [JsonProperty("isUserOnHold")]
        public bool isUserOnHold { get; set; }
    }
    #endregion

    public class UserData
    {
        public string id { get; set; }
        public string email { get; set; }
        public string username { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string mobileNumber { get; set; }
        public string culture { get; set; }
        public bool isRegistrationRemainderEmailSent { get; set; }
        /// <summary>
        /// A non-nullable DateTime: a missing key leaves DateTime.MinValue, and a JSON null makes
        /// deserialization throw.
        /// </summary>
        public DateTime accountActivatedDate { get; set; }
        public bool accountLockedOut { get; set; }
        public bool accountOnline { get; set; }
        public bool termsAccepted { get; set; }
        public Primaryorganisation primaryOrganisation { get; set; }
        public string primaryJobRoleDescription { get; set; }
        public Userbank userBank { get; set; }
        public bool deleted { get; set; }
        public bool isAdmin { get; set; }
        /// <summary>
        /// The only PascalCase name in this class; reading still matches a profilePicture key
        /// case-insensitively.
        /// </summary>
        public string ProfilePicture { get; set; }
    }

    /// <summary>
    /// Holds a url plus a set of form and registration ids, all kept as strings.
    /// </summary>
    public class ActivationWebResponse
    {
        public string url { get; set; }
        public string regId { get; set; }
        public string companyId { get; set; }
        public string userRegisterFormId { get; set; }
        public string activationFormId { get; set; }
        public string userProfileFormId { get; set; }
        public string editUserFormId { get; set; }
    }

    public class Primaryorganisation
    {
        public string id { get; set; }
        public string name { get; set; }
        public string organisationCode { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public bool online { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }
        public string town { get; set; }
        public string county { get; set; }
        public string postCode { get; set; }
        public Country country { get; set; }
    }

   

    public class Userbank
    {
        public string userId { get; set; }
        public string accountId { get; set; }
        public string accountNumber { get; set; }
    }
    
    
    /// <summary>
    /// Registration payload in which country is a plain string, while state, district and city are
    /// id-and-name objects; dates such as dob and doa stay strings.
    /// </summary>
    public class UserRegistration
    {
        public string userName { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string role { get; set; }
        public string dob { get; set; }
        public string country { get; set; }
        public State state { get; set; }
        public District district { get; set; }
        public string pincode { get; set; }
        public City city { get; set; }
        public string firmName { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }

        public string gender { get; set; }
        public string maritalStatus { get; set; }
        public string jobroleId { get; set; }
        public string culture { get; set; }
        public string primaryOrganisationId { get; set; }
        public string doa { get; set; }
        public string emailId { get; set; }
        public string pancardno { get; set; }

    }
}
