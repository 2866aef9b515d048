// Stand-in for the NuGet package Xamarin.Essentials (SecureStorage), written from the program's callers.
// Kept in secure-storage.json in the phone's data folder.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly JsonStore store = new JsonStore("secure-storage.json");

        public static Task<string> GetAsync(string key)
        {
            lock (store)
            {
                store.Read().TryGetValue(key, out string value);
                return Task.FromResult(value);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (store)
            {
                var values = store.Read();
                values[key] = value;
                store.Write(values);
            }
            return Task.CompletedTask;
        }

        public static void RemoveAll()
        {
            lock (store)
                store.Write(new Dictionary<string, string>());
        }
    }
}
