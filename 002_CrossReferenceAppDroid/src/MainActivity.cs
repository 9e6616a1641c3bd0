/*
 * The Android activity that starts Xamarin.Forms. The base setup runs first, then Forms.Init, then
 * LoadApplication; Forms must be initialized before the shared App is created.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace CrossReferenceApp.Droid
{
    [Activity(Theme = "@style/MainTheme")]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
