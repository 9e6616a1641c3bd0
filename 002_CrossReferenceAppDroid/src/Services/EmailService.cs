/*
 * Opens an email composer through an app chooser, filling in the recipient, subject and body, with
 * null subject and body sent as empty text.
 */
using System;
using Android.Content;
using CrossReferenceApp.Services;
using Xamarin.Forms;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(CrossReferenceApp.Droid.Services.EmailService))]
namespace CrossReferenceApp.Droid.Services
{
    public class EmailService : IEmailService
    {
        public void ComposeEmail(string to, string subject, string body, Action onSendComplete = null)
        {
            var intent = new Intent(Intent.ActionSendto);

            if (to != null)
            {
                // ExtraEmail expects an array, so the single address is wrapped. A null recipient
                // leaves the extra unset.
                intent.PutExtra(Intent.ExtraEmail, new[] { to });
            }

            // Subject
            intent.PutExtra(Intent.ExtraSubject, subject ?? string.Empty);

            // Body
            body = body ?? string.Empty;

            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, body);
            // A mailto: URI with ActionSendto limits the matching apps to email clients.
            intent.SetData(Uri.Parse("mailto:"));

            Forms.Context.StartActivity(Intent.CreateChooser(intent, string.Empty));

            // Runs right after the chooser opens, not when the mail is actually sent.
            onSendComplete?.Invoke();
        }
    }
}
