namespace FendaRex.Elnovia.DependencyServices
{
    /// <summary>
    /// iSave - Interface to Save a File
    /// </summary>
    public interface ISave
    {
        /// <summary>
        /// The file is written from a byte array under the given name, and the string returned
        /// comes from whichever platform implements this.
        /// </summary>
        string Save(byte[] fileStream, string myfilename);
    }
}
