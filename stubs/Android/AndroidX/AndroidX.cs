// Stand-in for the AndroidX.Core and AndroidX.AppCompat bindings.
using Android.Content;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
	public class ContextCompat
	{
		public static Drawable GetDrawable(Context context, int id) { return context.Resources.GetDrawable(id, context.Theme); }
	}
}

namespace AndroidX.AppCompat.Widget
{
	public class AppCompatAutoCompleteTextView : Android.Widget.AutoCompleteTextView
	{
		public AppCompatAutoCompleteTextView(Context context) : base(context) { }
	}
}
