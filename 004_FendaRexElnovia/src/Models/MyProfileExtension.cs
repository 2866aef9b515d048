/*
 * Holds a user's extended profile as sent by the server. Several fields are typed object, so their
 * values keep whatever form arrives, while dial code, gender, birth month, branch, culture and
 * identity number are strings.
 */
namespace FendaRex.Elnovia.Models
{
    public class MyProfileExtension
    {
        public string userId { get; set; }
        public object salesManagerId { get; set; }
        public object userName { get; set; }
        public string dialCode { get; set; }
        public object mobilePhoneNumber { get; set; }
        public string gender { get; set; }
        public string birthMonth { get; set; }
        public string salesManagerEmailId { get; set; }
        public string branchId { get; set; }
        public string culture { get; set; }
        public bool isPreMigratedUser { get; set; }
        public object profilePicture { get; set; }
        public object identityType { get; set; }
        public string identityNumber { get; set; }
       
    }
}
