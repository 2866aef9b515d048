/*
 * Android launcher activity that starts Xamarin.Forms and hands it the shared App.
 */
using Android.App;
using Android.OS;

namespace FendaRex.Elnovia.Droid
{
    [Activity(Label = "FendaRex", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Forms.Init has to run before new App() builds any Forms page, so these two calls
            // keep this order.
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
