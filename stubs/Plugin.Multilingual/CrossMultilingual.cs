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

        /// <summary>The culture the app shows; setting it also sets the UI culture.</summary>
        public CultureInfo CurrentCultureInfo
        {
            get => _current ?? CultureInfo.CurrentUICulture;
            set => CultureInfo.CurrentUICulture = _current = value;
        }
    }
}
