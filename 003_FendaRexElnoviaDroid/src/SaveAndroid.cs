using FendaRex.Elnovia.DependencyServices;
using Xamarin.Forms;

[assembly: Dependency(typeof(FendaRex.Elnovia.Droid.SaveAndroid))]
namespace FendaRex.Elnovia.Droid
{
    /// <summary>
    /// Saves a downloaded file in the app's Downloads folder and returns its path.
    /// </summary>
    public class SaveAndroid : ISave
    {
        public string Save(byte[] fileStream, string myfilename)
        {
            string folder = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            string path = System.IO.Path.Combine(folder, myfilename);
            System.IO.File.WriteAllBytes(path, fileStream);
            return path;
        }
    }
}
