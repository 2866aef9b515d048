namespace FendaRex.Elnovia.DependencyServices
{
    /// <summary>
    /// Marks a page that shares its contest images.
    /// </summary>
    public interface IShare
    {
    }
}
