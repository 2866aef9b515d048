// Stand-in for the NuGet package Xamarin.Essentials (Preferences), written from the program's callers.
// Kept in preferences.json in the phone's data folder.
namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly JsonStore store = new JsonStore("preferences.json");

        public static string Get(string key, string defaultValue)
        {
            lock (store)
                return store.Read().TryGetValue(key, out string value) ? value : defaultValue;
        }
    }
}
