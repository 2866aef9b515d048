// Stand-in for the NuGet package Xam.Plugin.Media (namespace Plugin.Media), written from the program's callers.
// There is no camera or gallery here: the user names a file through the current Forms page, and that file is the photo.
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task Initialize() => Task.CompletedTask;

        // The options are accepted as the callers give them; the named file is used as it is on disk.
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => AskForFile("Take Photo");

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => AskForFile("Choose from Library");

        static async Task<MediaFile> AskForFile(string title)
        {
            Page page = Application.Current.MainPage;
            if (page.Navigation.ModalStack.Count > 0)
                page = page.Navigation.ModalStack.Last();
            else if (page.Navigation.NavigationStack.Count > 0)
                page = page.Navigation.NavigationStack.Last();
            string path = await page.DisplayPromptAsync(title, "Path of the file");
            if (string.IsNullOrWhiteSpace(path))
                return null;
            return new MediaFile(path.Trim());
        }
    }
}
