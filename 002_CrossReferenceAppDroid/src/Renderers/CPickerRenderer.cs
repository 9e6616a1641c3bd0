/*
 * Gives every Picker the text field background, padding, text size and hint. For CPicker it swaps
 * to an error background while IsValid is false and switches back once IsValid turns true.
 */
using CrossReferenceApp.Controls;
using CrossReferenceApp.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CrossReferenceApp;
using CrossReferenceApp.Droid;
using CrossReferenceApp.Droid.Utils;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Picker), typeof(CPickerRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class CPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            // Requires a CPicker element, since SetBackgroundDrawable reads its Placeholder.
            this.SetBackgroundDrawable(Resource.Drawable.login_textfield);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var element = Element as CPicker;
            // Only an IsValid change swaps the background; other property changes keep the current
            // one.
            if(e.PropertyName== CPicker.IsValidProperty.PropertyName)
            {
                if(element.IsValid)
                {
                    this.SetBackgroundDrawable(Resource.Drawable.login_textfield);
                }
                else
                {
                    this.SetBackgroundDrawable(Resource.Drawable.Error_BackgroundStyle);
                }
            }
        }

        /// <summary>
        /// Padding, text size, hint and hint colour are set after the background on every swap, so
        /// the text layout stays the same whichever background is in place.
        /// </summary>
        public void SetBackgroundDrawable(int resource)
        {
            var editText = Control;
            editText.SetBackground(this.Resources, resource);
            editText.SetPadding(15, 0, 0, 0);
            editText.SetTextSize(Android.Util.ComplexUnitType.Dip, 14);
            editText.Hint = (Element as CPicker).Placeholder;
            editText.SetHintTextColor(Color.FromHex("#FFC9C9C9").ToAndroid());
        }
    }
}
