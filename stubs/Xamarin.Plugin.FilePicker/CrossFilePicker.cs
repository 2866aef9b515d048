// Stand-in for the NuGet package Xamarin.Plugin.FilePicker (namespace Plugin.FilePicker), written from the program's callers.
// There is no file browser here: the user names a file through the current Forms page, and that file is read from disk.
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static FilePickerImplementation Current { get; } = new FilePickerImplementation();
    }

    public class FilePickerImplementation
    {
        public async Task<FileData> PickFile()
        {
            Page page = Application.Current.MainPage;
            if (page.Navigation.ModalStack.Count > 0)
                page = page.Navigation.ModalStack.Last();
            else if (page.Navigation.NavigationStack.Count > 0)
                page = page.Navigation.NavigationStack.Last();
            string path = await page.DisplayPromptAsync("Pick File", "Path of the file");
            if (string.IsNullOrWhiteSpace(path))
                return null;
            path = path.Trim();
            return new FileData(Path.GetFileName(path), File.ReadAllBytes(path));
        }
    }
}
