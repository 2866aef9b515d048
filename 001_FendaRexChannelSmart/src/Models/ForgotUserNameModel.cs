/*
 * Holds only the email address for a forgotten-user-name request.
 */
namespace FendaRex.Elnovia.Models
{
    public class ForgotUserNameModel
    {
        public string email { get; set; }
    }
}
