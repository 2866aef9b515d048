// Stand-in for the NuGet package Microsoft.AppCenter.Analytics, written from the program's callers.
// No App Center service here: events are kept in memory for this process and written to the console.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        static readonly List<KeyValuePair<string, IDictionary<string, string>>> events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (events)
                events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
            Console.WriteLine("[analytics] " + name);
        }
    }
}
