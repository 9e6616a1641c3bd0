/*
 * Gives every Editor the text field look: the text field background, fixed padding and a light
 * grey hint colour. These are the same padding and hint values that TextFieldRenderer sets for
 * entries.
 */
using System.ComponentModel;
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

[assembly: ExportRenderer(typeof(Editor), typeof(CEditorRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class CEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            var editText = Control;
            editText.SetBackground(this.Resources, Resource.Drawable.login_textfield);
            editText.SetPadding(15, 20, 10, 0);
            editText.SetHintTextColor(Xamarin.Forms.Color.FromHex("#FFC9C9C9").ToAndroid());
        }
    }
}
