// Stand-in for Google Play Services (Xamarin.GooglePlayServices.Tasks, .Base, .Auth.Api.Phone),
// written from the callers in 002.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Tasks;
using Xamarin.Forms.Platform.Android;

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener
    {
        void OnFailure(Java.Lang.Exception e);
    }

    /// <summary>A Play Services task. Listeners run on the main thread once it completes, also when added later.</summary>
    public class Task : Java.Lang.Object
    {
        readonly List<Action> waiting = new List<Action>();
        bool complete;
        Java.Lang.Object result;
        Java.Lang.Exception exception;

        internal void SetResult(Java.Lang.Object value)
        {
            result = value;
            Complete();
        }

        internal void SetException(Java.Lang.Exception e)
        {
            exception = e;
            Complete();
        }

        void Complete()
        {
            complete = true;
            foreach (Action listener in waiting)
                MainLoop.Main.Post(_ => listener(), null);
            waiting.Clear();
        }

        void Listen(Action listener)
        {
            if (complete)
                MainLoop.Main.Post(_ => listener(), null);
            else
                waiting.Add(listener);
        }

        public Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            Listen(() => { if (exception == null) listener.OnSuccess(result); });
            return this;
        }

        public Task AddOnFailureListener(IOnFailureListener listener)
        {
            Listen(() => { if (exception != null) listener.OnFailure(exception); });
            return this;
        }
    }

    /// <summary>
    /// Empty here; the Play Services Tasks class has static helpers such as ForResult and Await.
    /// </summary>
    public static class Tasks
    {
    }
}

namespace Android.Gms.Common.Apis
{
    public class Statuses : Java.Lang.Object
    {
        public Statuses(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public static class CommonStatusCodes
    {
        public const int Success = 0;
        public const int Timeout = 15;
    }
}

namespace Android.Gms.Auth.Api.Phone
{
    public static class SmsRetriever
    {
        public const string SmsRetrievedAction = "com.google.android.gms.auth.api.phone.SMS_RETRIEVED";
        public const string ExtraStatus = "com.google.android.gms.auth.api.phone.EXTRA_STATUS";
        public const string ExtraSmsMessage = "com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE";

        public static SmsRetrieverClient GetClient(Context context)
        {
            return new SmsRetrieverClient();
        }
    }

    public class SmsRetrieverClient : Java.Lang.Object
    {
        /// <summary>Starts listening for one retrieved message; the phone delivers it as a broadcast ("sms" command).</summary>
        public Task StartSmsRetriever()
        {
            // The task succeeds at once with a null result, and the context given to GetClient is
            // ignored.
            var task = new Task();
            task.SetResult(null);
            return task;
        }
    }
}
