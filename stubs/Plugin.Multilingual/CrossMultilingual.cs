// Stand-in for the Plugin.Multilingual package (CrossMultilingual.Current), written from the program's callers.
using System.Globalization;

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
        public static Multilingual Current { get; } = new Multilingual();
    }

    public class Multilingual
    {
        CultureInfo _current;

        /// <summary>The culture the machine is set to (on Linux, from LANG / LC_ALL).</summary>
        public CultureInfo DeviceCultureInfo => CultureInfo.InstalledUICulture;

        /// <summary>The culture the app shows and formats with: setting it sets the culture and UI culture. An await's
        /// continuation runs in the execution context captured at the await, which takes back a culture set in it when
        /// it ends (a phone's main thread keeps it), so the setter also makes it every thread's default.</summary>
        public CultureInfo CurrentCultureInfo
        {
            get => _current ?? CultureInfo.CurrentUICulture;
            set => CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture =
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = _current = value;
        }
    }
}
