/*
 * Launcher activity that shows the splash theme and then opens MainActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace CrossReferenceApp.Droid
{
    /// <summary>
    /// NoHistory drops this activity from the back stack, so Back from MainActivity does not return
    /// to the splash.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : global::Android.App.Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            StartActivity(typeof(MainActivity));
        }
    }
}
