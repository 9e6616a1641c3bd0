// Stand-in for Mono.Android's Android.Widget and Android.Webkit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	public class TextView : View
	{
		string text = "";

		public TextView(Context context) : base(context) { }

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		public string Text
		{
			get { return text; }
			set
			{
				value = value ?? "";
				if (value == text) return;
				var before = text.Length;
				text = value;
				// Setting the same text again raises no event here, while Android's setText
				// notifies its text watchers on every call.
				TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(value), 0, before, value.Length));
			}
		}

		public string Hint { get; set; }
		public int CurrentHintTextColor { get; private set; }
		public ImeAction ImeOptions { get; set; }
		public int MaxLines { get; private set; } = int.MaxValue;
		public float TextSize { get; private set; }
		public ComplexUnitType TextSizeUnit { get; private set; }
		public Typeface Typeface { get; set; }
		public ITransformationMethod TransformationMethod { get; set; }

		public void SetHintTextColor(Color color) { CurrentHintTextColor = color; }
		public void SetSingleLine(bool singleLine) { MaxLines = singleLine ? 1 : int.MaxValue; }
		public void SetMaxLines(int maxLines) { MaxLines = maxLines; }
		public void SetTextSize(ComplexUnitType unit, float size) { TextSizeUnit = unit; TextSize = size; }
		/// <summary>
		/// The style argument is ignored and only the typeface is kept; Android applies the
		/// requested bold or italic style.
		/// </summary>
		public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; }

		// The keyboard's action key.
		public virtual void OnEditorAction(ImeAction actionCode)
		{
			// The Handled flag is never read here, so no default keyboard action (hiding the
			// keyboard, moving focus) follows as it does on Android.
			EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }

			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
			public KeyEvent Event { get; }
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
	}

	public class AutoCompleteTextView : EditText
	{
		public AutoCompleteTextView(Context context) : base(context) { }

		public IListAdapter Adapter { get; set; }
		public int Threshold { get; set; } = 2;

		public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

		// The user picks the suggestion at that position from the drop-down: the field takes the
		// filter's text for it, then the item click is reported.
		public void ClickSuggestion(int position)
		{
			var item = Adapter.GetItem(position);
			var filter = (Adapter as IFilterable)?.Filter;
			Text = filter != null ? filter.ConvertResultToString(item) : item?.ToString();
			// Parent and view are null here and the id is the position; Android passes the
			// drop-down list and the clicked row's view.
			ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, null, position, position));
		}
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }

			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	public class ListView : ViewGroup
	{
		public ListView(Context context) : base(context) { }
	}

	public interface IListAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IFilterable
	{
		Filter Filter { get; }
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		protected BaseAdapter() { }
		protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		// Tells the drop-down that the items changed; it reads them afresh when shown.
		public virtual void NotifyDataSetChanged() { }
	}

	public class ArrayAdapter : BaseAdapter, IFilterable
	{
		readonly List<Java.Lang.Object> items = new List<Java.Lang.Object>();

		public ArrayAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
		public ArrayAdapter(Context context, int textViewResourceId) { Context = context; }

		public Context Context { get; }
		public override int Count { get { return items.Count; } }
		public override Java.Lang.Object GetItem(int position) { return items[position]; }

		public virtual void Clear() { items.Clear(); NotifyDataSetChanged(); }

		public virtual void AddAll(ICollection collection)
		{
			foreach (var item in collection) items.Add((Java.Lang.Object)item);
			NotifyDataSetChanged();
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// The textViewResourceId given to the constructor is not inflated: each row is a new
			// TextView with no id set.
			return new TextView(Context) { Text = GetItem(position)?.ToString() };
		}

		/// <summary>
		/// No filter at all here; Android's ArrayAdapter returns one that matches items by prefix.
		/// </summary>
		public virtual Filter Filter { get { return null; } }
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
		public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { }

		public new T GetItem(int position) { return (T)(object)base.GetItem(position); }
	}

	// Filters run at once on the calling thread: PerformFiltering, then PublishResults.
	public abstract class Filter : Java.Lang.Object
	{
		public virtual Java.Lang.ICharSequence ConvertResultToStringFormatted(Java.Lang.Object resultValue)
		{
			return new Java.Lang.String(resultValue?.ToString());
		}

		public string ConvertResultToString(Java.Lang.Object resultValue) { return ConvertResultToStringFormatted(resultValue)?.ToString(); }

		protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);
		protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

		public void InvokeFilter(Java.Lang.ICharSequence constraint) { PublishResults(constraint, PerformFiltering(constraint)); }

		public class FilterResults : Java.Lang.Object
		{
			public Java.Lang.Object Values { get; set; }
			public int Count { get; set; }
		}
	}
}

namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		internal WebSettings() { }

		public bool AllowFileAccessFromFileURLs { get; set; }
		public bool AllowUniversalAccessFromFileURLs { get; set; }
	}

	public class WebView : ViewGroup
	{
		public WebView(Context context) : base(context) { }

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }
		public string Title { get; private set; }
		public bool PageMissing { get; private set; }

		// file:///android_asset/PATH is read from the app's Assets/PATH, as a phone reads its packed assets.
		public void LoadUrl(string url)
		{
			Url = url;
			Title = null;
			PageMissing = false;
			const string assets = "file:///android_asset/";
			// Any other address is only recorded: nothing is fetched, so Title stays null and
			// PageMissing stays false.
			if (!url.StartsWith(assets))
				return;
			var path = Path.Combine(Path.GetDirectoryName(Context.GetType().Assembly.Location), "Assets", Uri.UnescapeDataString(url.Substring(assets.Length).Split('?', '#')[0]));
			PageMissing = !File.Exists(path);
			if (!PageMissing)
				Title = Regex.Match(File.ReadAllText(path), "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value;
		}
	}
}
