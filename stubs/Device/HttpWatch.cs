// Part of the phone stand-in: counts the HTTP requests in flight (HttpClient's "System.Net.Http" events, from the
// start of a request to the end of reading its response), so the phone can wait for the app's calls to come back
// before it shows the screen.
using System.Diagnostics.Tracing;
using System.Threading;

namespace PhoneDevice
{
    sealed class HttpWatch : EventListener
    {
        public static readonly HttpWatch Instance = new HttpWatch();

        int inFlight;

        public int InFlight => Volatile.Read(ref inFlight);

        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http")
                EnableEvents(source, EventLevel.Informational);
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "RequestStart")
                Interlocked.Increment(ref inFlight);
            else if (e.EventName == "RequestStop")
                Interlocked.Decrement(ref inFlight);
        }
    }
}
