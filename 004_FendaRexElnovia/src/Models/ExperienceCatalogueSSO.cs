/*
 * Holds an account's program id, account number and id, customer code, first and last name and a
 * three-line address with city, zip and country, all as plain strings, and separately a redirect
 * made of a URL and the data to post to it.
 */
namespace FendaRex.Elnovia.Models
{
    public class ExperienceCatalogueSSO
    {
        public string program_id { get; set; }
        public string account_number { get; set; }
        public string account_id { get; set; }
        public string customer_code { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string country { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }
        public string city { get; set; }
        public string zip { get; set; }
    }

    public class ExperienceRedirect
    {
        public string url { get; set; }
        public string postData { get; set; }
    }
}
