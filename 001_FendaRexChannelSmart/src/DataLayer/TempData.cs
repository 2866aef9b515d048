/*
 * Declares a public class with no members beyond an empty constructor.
 */
namespace FendaRex.Elnovia.DataLayer
{
    public class TempData
    {
        public TempData()
        {
        }
    }
}
