/*
 * Restyles every DatePicker with the text field background and padding, and sizes its text in sp
 * from the element's FontSize.
 */
using CrossReferenceApp.Controls;
using CrossReferenceApp.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CrossReferenceApp;
using CrossReferenceApp.Droid;
using CrossReferenceApp.Droid.Utils;

[assembly: ExportRenderer(typeof(Xamarin.Forms.DatePicker), typeof(CDatePickerRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class CDatePickerRenderer : DatePickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // This cast requires each DatePicker to be a CDatePicker; any other DatePicker throws
            // here.
            CDatePicker datePicker =(CDatePicker)Element;
            var editText = Control;
            editText.SetBackground(this.Resources, Resource.Drawable.login_textfield);
            editText.SetPadding(15, 0, 15, 0);
            editText.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)datePicker.FontSize);
        }
    }
}
