/*
 * Base for button renderers. Native clicks are routed through one shared listener. Subclasses
 * supply a background through GetBackgroundDrawable and SetBackground, and a custom font is loaded
 * from assets.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using CrossReferenceApp.Controls;
using CrossReferenceApp.Droid;
using CrossReferenceApp.Droid.Renderers;
using CrossReferenceApp.Droid.Utils;
using CrossReferenceApp.Utils;
using Xamarin.Forms.Platform.Android;

namespace CrossReferenceApp.Droid.Renderers
{
	public class BaseButtonRenderer : ButtonRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			base.OnElementChanged(e);

			if (Element == null)
			{
				return;
			}

			Control.SetOnClickListener(ButtonClickListener.Instance.Value);
			// ButtonClickListener finds this renderer through the Tag in order to raise the click.
			Control.Tag = this;
			// With the base GetBackgroundDrawable this passes null, which clears the background.
			SetBackground(GetBackgroundDrawable());
			UpdateText();
		}

		protected virtual void SetBackground(Drawable drawable)
		{
			Control.SetBackground(drawable);
		}

		protected virtual StateListDrawable GetBackgroundDrawable()
		{
			return null;
		}

		protected Android.Graphics.Color MakeDarker(Xamarin.Forms.Color baseColor)
		{
			var originalColor = new ColorHelper(baseColor.ToAndroid());
			return originalColor.Darker(0.1f);
		}

		protected virtual void UpdateText()
		{
			// Clearing the transformation shows the text as typed, without Android's default
			// all-caps on buttons.
			Control.TransformationMethod = null;

			// Load font from assets
			if (!string.IsNullOrEmpty(Element.FontFamily))
			{
				var fontName = FontHelper.GetFontFileName(Element.Font);
				var font = Android.Graphics.Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, fontName);
				Control.Typeface = font;
			}
		}
	}
}
