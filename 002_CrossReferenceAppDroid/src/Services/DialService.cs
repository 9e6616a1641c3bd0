/*
 * Opens the phone's dialer prefilled with a number. ActionDial shows the number without placing
 * the call.
 */
using Android.Content;
using Android.Telephony;
using CrossReferenceApp.Services;
using Xamarin.Forms;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(CrossReferenceApp.Droid.Services.DialService))]
namespace CrossReferenceApp.Droid.Services
{
    public class DialService : IDialService
    {
        public void DialNumber(string number)
        {
            var intent = new Intent(Intent.ActionDial, Uri.Parse("tel:" + number));
            // Starting an activity from a context that may not be an Activity needs NewTask.
            intent.SetFlags(ActivityFlags.NewTask);
            Forms.Context.StartActivity(intent);
        }
    }
}
