/*
 * Hosts the Xamarin.Forms app in an Android activity, setting the tab and toolbar layouts,
 * initializing Forms, and loading the shared App.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace LeaseMiles.Droid
{
    [Activity(Label = "Lease Miles",
              Icon = "@drawable/icon",
              Theme = "@style/MyTheme",
              MainLauncher = false,
              ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // The layouts are assigned before base.OnCreate, which inflates them during its own
            // setup.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            // Forms must be initialized before the App is constructed and loaded.
            Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
