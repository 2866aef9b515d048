// Stand-in for the NuGet package Xamarin.Essentials (Share, FileSystem.CacheDirectory), written from the program's callers.
// No share sheet here: what the phone would share is written to the console. The cache is the "cache" folder in the phone's data folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            var file = new FileInfo(request.File.FullPath);
            Console.WriteLine("[share] " + request.Title + ": " + file.FullName + (file.Exists ? " (" + file.Length + " bytes)" : " (no such file)"));
            return Task.CompletedTask;
        }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(JsonStore.Folder(), "cache")).FullName;
    }
}
