// Part of the phone stand-in: counts the HTTP requests in flight (HttpClient's diagnostic events), so the phone
// can wait for the app's calls to come back before it shows the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace PhoneDevice
{
    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public static readonly HttpWatch Instance = new HttpWatch();

        readonly List<IDisposable> subscriptions = new List<IDisposable>();
        int inFlight;

        HttpWatch()
        {
            subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));
        }

        public int InFlight => Volatile.Read(ref inFlight);

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                lock (subscriptions)
                    subscriptions.Add(listener.Subscribe(this));
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref inFlight);
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }
        void IObserver<DiagnosticListener>.OnError(Exception error) { }
        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }
        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}
