// Stand-in for Mono.Android's Android.Views, Android.Views.InputMethods, Android.Text and Android.Text.Method.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		IOnClickListener clickListener;

		public View(Context context) { Context = context; }
		protected View() { }

		public Context Context { get; }
		public Resources Resources { get { return Context?.Resources; } }
		public int Id { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public Drawable Background { get; set; }
		public bool Enabled { get; set; } = true;
		public bool ScrollbarFadingEnabled { get; set; } = true;
		public bool VerticalScrollBarEnabled { get; set; } = true;
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }

		public void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
		}

		public void SetBackgroundDrawable(Drawable d) { Background = d; }

		/// <summary>
		/// Only this view's own id is checked, so any other id gives null; a real Android ViewGroup
		/// also searches its descendants.
		/// </summary>
		public T FindViewById<T>(int id) where T : View { return Id == id ? (T)this : null; }

		public void SetOnClickListener(IOnClickListener l) { clickListener = l; }

		public bool PerformClick()
		{
			if (clickListener == null) return false;
			clickListener.OnClick(this);
			return true;
		}

		public interface IOnClickListener
		{
			void OnClick(View v);
		}
	}

	public abstract class ViewGroup : View
	{
		protected ViewGroup(Context context) : base(context) { }
		protected ViewGroup() { }
	}

	// Inflates the framework layouts the app uses.
	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;
		LayoutInflater(Context context) { this.context = context; }

		public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

		public View Inflate(int resource, ViewGroup root)
		{
			// Only this one framework layout can be inflated, as a bare TextView with the Text1
			// id, and every other id throws NotFoundException; real Android inflates any layout
			// resource.
			if (resource == Android.Resource.Layout.SimpleDropDownItem1Line)
				return new Widget.TextView(context) { Id = Android.Resource.Id.Text1 };
			throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
		}
	}

	public enum KeyEventActions { Down = 0, Up = 1 }

	public enum Keycode { Search = 84 }

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }

		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction { ImeNull = 0, Search = 3, Done = 6 }
}

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after)
		{
			Text = text; Start = start; BeforeCount = before; AfterCount = after;
		}

		public Java.Lang.ICharSequence Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}
}

namespace Android.Text.Method
{
	public interface ITransformationMethod { }
}
