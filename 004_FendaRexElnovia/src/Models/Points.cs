/*
 * Holds a single integer points count; with no JsonProperty, it binds to a key named points.
 */
namespace FendaRex.Elnovia.Models
{
    public class Points
    {
        public int points { get; set; }
    }
}
