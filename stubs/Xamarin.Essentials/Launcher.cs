// Stand-in for the NuGet package Xamarin.Essentials (Launcher, PhoneDialer), written from the program's callers.
// No browser or dialer here: what the phone would open is written to the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("[launcher] " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            Console.WriteLine("[dialer] " + number);
        }
    }
}
