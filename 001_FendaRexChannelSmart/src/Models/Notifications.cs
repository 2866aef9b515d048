/*
 * Holds a notification's numeric id and its type as text, with no behavior.
 */
namespace FendaRex.Elnovia.Models
{
    public class Notifications
    {
        public int notificationId { get; set; }
        public string notificationType { get; set; }
    }
}
