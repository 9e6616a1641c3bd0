/*
 * Styles every Entry with the text field background, fixed padding and a light grey hint colour.
 * For CTextField it swaps to an error background while IsValid is false and back when it turns
 * true. It also resets the typeface whenever IsPassword changes.
 */
using Android.Graphics;
using Android.Text;
using Android.Widget;
using CrossReferenceApp.Controls;
using CrossReferenceApp.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CrossReferenceApp;
using CrossReferenceApp.Droid;
using CrossReferenceApp.Droid.Utils;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(TextFieldRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class TextFieldRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            SetBackgroundDrawable(Resource.Drawable.login_textfield);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var element = Element as CTextField;
            // Only an IsValid change swaps the background; other properties keep the current one.
            if (e.PropertyName == CTextField.IsValidProperty.PropertyName)
            {
                if (element.IsValid)
                {
                    this.SetBackgroundDrawable(Resource.Drawable.login_textfield);
                }
                else
                {
                    this.SetBackgroundDrawable(Resource.Drawable.Error_BackgroundStyle);
                }
            }
            else if (e.PropertyName == Entry.IsPasswordProperty.PropertyName)
            {
                // Password input switches Android's text box to a monospace font; this sets it
                // back to normal sans-serif so password fields match the others.
                Control.SetTypeface(Typeface.Create("sans-serif", TypefaceStyle.Normal), TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// Padding and hint colour are set again after each background swap, so both backgrounds
        /// give the same text layout.
        /// </summary>
        public void SetBackgroundDrawable(int resource)
        {
            var editText = Control;
            editText.SetBackground(this.Resources, resource);
            editText.SetPadding(15, 20, 10, 0);
            editText.SetHintTextColor(Xamarin.Forms.Color.FromHex("#FFC9C9C9").ToAndroid());
        }
    }
}
