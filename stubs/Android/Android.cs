// Stand-in for Xamarin.Android (Mono.Android): Android.App, Android.Content, Android.OS and Android.Runtime,
// written from the callers in 002/003 and MainActivity.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public class Activity : Context
    {
        /// <summary>
        /// Empty here, unlike Android's Activity, whose OnCreate does the activity's own setup and
        /// throws if a subclass skips calling it.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }

    public class Application : Context
    {
        /// <summary>The application's context.</summary>
        public static Context Context { get; } = new Application();
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        /// <summary>The app's own folder of the given type on external storage: a folder in the phone's data folder.</summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            // Always creates and returns a folder under the headless data folder, whereas
            // Android's GetExternalFilesDir can return null when shared storage is unavailable.
            string path = System.IO.Path.Combine(Xamarin.Forms.Platform.Android.Headless.DataDir, "files", type ?? "");
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public class Intent : Java.Lang.Object
    {
        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; set; }

        public Bundle Extras { get; private set; }

        public Intent PutExtras(Bundle extras)
        {
            if (Extras == null)
                Extras = new Bundle();
            Extras.PutAll(extras);
            return this;
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }
}

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
    }

    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, Java.Lang.Object> values = new Dictionary<string, Java.Lang.Object>();

        public Java.Lang.Object Get(string key)
        {
            values.TryGetValue(key, out Java.Lang.Object value);
            return value;
        }

        public void PutString(string key, string value)
        {
            values[key] = value == null ? null : new Java.Lang.JavaString(value);
        }

        public void PutParcelable(string key, Java.Lang.Object value)
        {
            values[key] = value;
        }

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle.values)
                values[pair.Key] = pair.Value;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Resource ids of library assemblies are fixed up on a device; one assembly here needs nothing.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}
