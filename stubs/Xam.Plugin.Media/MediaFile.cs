// Stand-in for the NuGet package Xam.Plugin.Media (namespace Plugin.Media.Abstractions), written from the program's callers.
using System;
using System.IO;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
    }

    // A photo is a file on disk; each GetStream() opens it anew.
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        // Nothing is held open between GetStream() calls, so there is nothing to release.
        public void Dispose()
        {
        }
    }
}
