/*
 * Holds one leaderboard row made of a rank, a full name and a numeric result.
 */
namespace FendaRex.Elnovia.Models
{
    public class LeagueDisplayItem
    {
        public long Rank { get; set; }
        public string FullName { get; set; }
        public long Result { get; set; }
    }

}
