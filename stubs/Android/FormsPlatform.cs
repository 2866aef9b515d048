// Stand-in for Xamarin.Forms.Platform.Android (FormsAppCompatActivity, Forms.Init), written from MainActivity.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>Installs the headless Forms platform.</summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Headless.Install();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>Shows the application: it becomes Application.Current; the device shows its MainPage.</summary>
        protected void LoadApplication(Application application)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
        }
    }
}
