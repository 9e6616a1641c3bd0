// Stand-in for the renderer base classes of Xamarin.Forms.Platform.Android: SetElement sets Element, creates the
// native control stand-in and calls OnElementChanged; element property changes reach OnElementPropertyChanged;
// the bases keep the native control in step with the element both ways (text, clicks, the keyboard's action key).
using System;
using System.ComponentModel;
using Android.Views.InputMethods;
using Android.Widget;
using AButton = Android.Widget.Button;
using AListView = Android.Widget.ListView;
using AView = Android.Views.View;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
	interface INativeControlRenderer
	{
		AView Control { get; }
	}

	public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
	{
		protected VisualElementRenderer() : base(Forms.Context) { }

		public TElement Element { get; private set; }

		VisualElement IVisualElementRenderer.Element => Element;
		AView IVisualElementRenderer.View => this;
		void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

		public void SetElement(TElement element)
		{
			var old = Element;
			if (old != null)
				old.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
				element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
	}

	public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>, INativeControlRenderer where TView : View where TNativeView : AView
	{
		public TNativeView Control { get; private set; }

		AView INativeControlRenderer.Control => Control;

		/// <summary>
		/// Only stores the control, where Xamarin.Forms also adds it to this renderer as its child
		/// view.
		/// </summary>
		protected void SetNativeControl(TNativeView control) => Control = control;

		protected virtual TNativeView CreateNativeControl() => null;

		/// <summary>
		/// Unlike Xamarin.Forms, whose base ViewRenderer leaves creating the control to each
		/// renderer, this stub creates it for a new element when none exists yet, so the renderers
		/// here only override CreateNativeControl.
		/// </summary>
		protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
		{
			base.OnElementChanged(e);
			if (Control == null && e.NewElement != null)
			{
				var control = CreateNativeControl();
				if (control != null)
					SetNativeControl(control);
			}
		}
	}

	// Typing in the native field sets the element's text; the element's text is shown in the field.
	static class TextSync
	{
		internal static void Follow(TextView control, Func<VisualElement> element, BindableProperty text, ImeAction completeOn, Action complete)
		{
			control.TextChanged += (s, e) => ((IElementController)element())?.SetValueFromRenderer(text, control.Text);
			control.EditorAction += (s, e) => { if (e.ActionId == completeOn) complete(); };
		}

		internal static void Show(TextView control, string text)
		{
			if (control.Text != (text ?? ""))
				control.Text = text;
		}
	}

	public class ButtonRenderer : ViewRenderer<Button, AButton>
	{
		protected override AButton CreateNativeControl()
		{
			var button = new AButton(Context);
			button.SetOnClickListener(new ClickListener(this));
			return button;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null)
				return;
			Control.Text = Element.Text;
			Control.Enabled = Element.IsEnabled;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Button.TextProperty.PropertyName)
				Control.Text = Element.Text;
			else if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
				Control.Enabled = Element.IsEnabled;
		}

		class ClickListener : Java.Lang.Object, AView.IOnClickListener
		{
			readonly ButtonRenderer renderer;
			public ClickListener(ButtonRenderer renderer) { this.renderer = renderer; }
			public void OnClick(AView v) => ((IButtonController)renderer.Element)?.SendClicked();
		}
	}

	// The text field under Entry and Editor: its text, placeholder and Done key follow the element.
	public abstract class InputRenderer<TView> : ViewRenderer<TView, FormsEditText> where TView : InputView
	{
		protected override FormsEditText CreateNativeControl()
		{
			var edit = new FormsEditText(Context) { ImeOptions = ImeAction.Done };
			TextSync.Follow(edit, () => Element, InputView.TextProperty, ImeAction.Done, SendCompleted);
			return edit;
		}

		protected abstract void SendCompleted();

		protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null)
				return;
			Control.Hint = Element.Placeholder;
			TextSync.Show(Control, Element.Text);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == InputView.TextProperty.PropertyName)
				TextSync.Show(Control, Element.Text);
			else if (e.PropertyName == InputView.PlaceholderProperty.PropertyName)
				Control.Hint = Element.Placeholder;
		}
	}

	public class EntryRenderer : InputRenderer<Entry>
	{
		protected override void SendCompleted() => ((IEntryController)Element).SendCompleted();
	}

	public class EditorRenderer : InputRenderer<Editor>
	{
		protected override void SendCompleted() => ((IEditorController)Element).SendCompleted();
	}

	public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
	{
		protected override EditText CreateNativeControl() => new EditText(Context);

		protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
				Control.Text = Element.Date.ToString(Element.Format);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == DatePicker.DateProperty.PropertyName || e.PropertyName == DatePicker.FormatProperty.PropertyName)
				Control.Text = Element.Date.ToString(Element.Format);
		}
	}

	public class PickerRenderer : ViewRenderer<Picker, EditText>
	{
		protected override EditText CreateNativeControl() => new EditText(Context);

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
				UpdatePicker();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Picker.SelectedIndexProperty.PropertyName || e.PropertyName == Picker.TitleProperty.PropertyName || e.PropertyName == Picker.ItemsSourceProperty.PropertyName)
				UpdatePicker();
		}

		void UpdatePicker()
		{
			Control.Hint = Element.Title;
			var index = Element.SelectedIndex;
			Control.Text = index >= 0 && index < Element.Items.Count ? Element.Items[index] : null;
		}
	}

	public class ListViewRenderer : ViewRenderer<ListView, AListView>
	{
		/// <summary>
		/// An empty native list with no adapter set, so no cells show, unlike Xamarin.Forms, which
		/// fills it from the items.
		/// </summary>
		protected override AListView CreateNativeControl() => new AListView(Context);
	}

	public class WebViewRenderer : ViewRenderer<WebView, AWebView>
	{
		protected override AWebView CreateNativeControl() => new AWebView(Context);

		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
				Load();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == WebView.SourceProperty.PropertyName)
				Load();
		}

		void Load()
		{
			// Only URL sources load; Xamarin.Forms also loads HTML sources, which this stub
			// ignores.
			if (Element.Source is UrlWebViewSource url && url.Url != null)
				Control.LoadUrl(url.Url);
		}
	}

	/// <summary>
	/// A plain view group here, where Xamarin.Forms scrolls and renders the content; SetElement
	/// below only records the element and calls OnElementChanged, with no property tracking.
	/// </summary>
	public class ScrollViewRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
	{
		public ScrollViewRenderer() : base(Forms.Context) { }

		public VisualElement Element { get; private set; }

		AView IVisualElementRenderer.View => this;

		public void SetElement(VisualElement element)
		{
			var old = Element;
			Element = element;
			OnElementChanged(new VisualElementChangedEventArgs(old, element));
		}

		protected virtual void OnElementChanged(VisualElementChangedEventArgs e) { }
	}
}
