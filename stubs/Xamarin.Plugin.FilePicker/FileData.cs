// Stand-in for the NuGet package Xamarin.Plugin.FilePicker (namespace Plugin.FilePicker.Abstractions), written from the program's callers.
using System;
using System.IO;

namespace Plugin.FilePicker.Abstractions
{
    // The picked file's name and its bytes, read when it was picked.
    public class FileData : IDisposable
    {
        public FileData(string fileName, byte[] dataArray)
        {
            FileName = fileName;
            DataArray = dataArray;
        }

        public string FileName { get; }

        public byte[] DataArray { get; private set; }

        public Stream GetStream() => new MemoryStream(DataArray, false);

        public void Dispose()
        {
            DataArray = null;
        }
    }
}
