// Stand-in for the NuGet package Com.OneSignal (OneSignal 3.x, namespace Com.OneSignal), written from the program's callers.
// The push service is not rebuilt: init completes, tags are kept in memory, and this process has one player id.
using System;
using System.Collections.Generic;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        static readonly string playerId = Guid.NewGuid().ToString();

        readonly Dictionary<string, string> tags = new Dictionary<string, string>();

        public OneSignalBuilder StartInit(string appId) => new OneSignalBuilder();

        public void SendTag(string key, string value)
        {
            tags[key] = value;
        }

        // There is no push service, so there is no push token.
        public void IdsAvailable(IdsAvailableCallback callback)
        {
            callback(playerId, null);
        }
    }

    // Nothing to set up without the push service.
    public class OneSignalBuilder
    {
        public void EndInit()
        {
        }
    }
}
