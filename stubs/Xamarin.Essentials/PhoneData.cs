// Stand-in for the NuGet package Xamarin.Essentials, written from the program's callers.
// The phone's data folder: PHONE_DATA_DIR if set, else ./phone-data. Each store is one JSON file of string keys and values.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    class JsonStore
    {
        readonly string fileName;

        public JsonStore(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>The phone's data folder (made if missing), looked up on each use, since one process (the tests) can run several phones.</summary>
        public static string Folder()
        {
            string folder = Environment.GetEnvironmentVariable("PHONE_DATA_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Directory.GetCurrentDirectory(), "phone-data");
            Directory.CreateDirectory(folder);
            return folder;
        }

        public Dictionary<string, string> Read()
        {
            string file = Path.Combine(Folder(), fileName);
            if (!File.Exists(file))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>();
        }

        public void Write(Dictionary<string, string> values)
        {
            File.WriteAllText(Path.Combine(Folder(), fileName), JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
