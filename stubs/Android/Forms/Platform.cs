// Stand-in for Xamarin.Forms.Platform.Android's platform: the activity that loads the Forms app, the page being
// shown (with its renderers and Appearing/Disappearing), the alert and action-sheet dialogs, and the small
// extension and event-argument types the app's renderers use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms.Internals;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		protected void LoadApplication(Application application)
		{
			if (application == null)
				throw new ArgumentNullException(nameof(application));
			Application.SetCurrentApplication(application);
			Platform.Load(application);
			application.SendStart();
		}
	}

	public interface IVisualElementRenderer
	{
		VisualElement Element { get; }
		AView View { get; }
		void SetElement(VisualElement element);
	}

	public static class Platform
	{
		static ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
		static readonly object popupOwner = new object();
		static Application application;

		// Dialogs on screen (AlertArguments, ActionSheetArguments), oldest first.
		internal static readonly List<object> Popups = new List<object>();
		internal static Action<string> Output = Console.WriteLine;
		internal static Page Shown { get; private set; }
		internal static bool Finished { get; private set; }

		public static IVisualElementRenderer GetRenderer(VisualElement element)
		{
			IVisualElementRenderer renderer;
			return element != null && renderers.TryGetValue(element, out renderer) ? renderer : null;
		}

		internal static void Print(string line) => Output(line);

		internal static void Quit() => Finished = true;

		internal static void SubscribeToPopups()
		{
			MessagingCenter.Unsubscribe<Page, AlertArguments>(popupOwner, Page.AlertSignalName);
			MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(popupOwner, Page.ActionSheetSignalName);
			MessagingCenter.Subscribe<Page, AlertArguments>(popupOwner, Page.AlertSignalName, (page, args) => Popups.Add(args));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(popupOwner, Page.ActionSheetSignalName, (page, args) => Popups.Add(args));
		}

		internal static void Load(Application app)
		{
			if (application != null)
				application.DescendantAdded -= OnDescendantAdded;
			application = app;
			renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
			Popups.Clear();
			Shown = null;
			Finished = false;
			app.DescendantAdded += OnDescendantAdded;
			Render(app.MainPage);
		}

		static void OnDescendantAdded(object sender, ElementEventArgs e) => Render(e.Element);

		// The page on top: the last modal page, else the main page, inside navigation pages their current page.
		internal static Page Root => application?.NavigationProxy.ModalStack.LastOrDefault() ?? application?.MainPage;

		// Called on the main thread after each piece of work: follows navigation as the phone's screen does.
		internal static void Refresh()
		{
			var root = Root;
			var page = root;
			while (page is IPageContainer<Page> container && container.CurrentPage != null)
				page = container.CurrentPage;
			if (page == null || page == Shown)
				return;
			Render(root);
			var old = Shown;
			Shown = page;
			old?.SendDisappearing();
			root.SendAppearing();
			page.SendAppearing();
		}

		// Shows an element as the phone does: enabled on the platform, and drawn by the app's exported renderer
		// for its type (or the nearest base type) where there is one.
		internal static void Render(Element element)
		{
			if (element == null)
				return;
			if (element is VisualElement visual && !visual.IsPlatformEnabled)
			{
				visual.IsPlatformEnabled = true;
				var type = Registrar.Registered.GetHandlerType(visual.GetType());
				if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type) && GetRenderer(visual) == null)
				{
					var renderer = (IVisualElementRenderer)Activator.CreateInstance(type);
					renderers.Add(visual, renderer);
					renderer.SetElement(visual);
				}
			}
			foreach (var child in element.LogicalChildren.ToList())
				Render(child);
		}
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
	{
		public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
	}

	public static class ColorExtensions
	{
		public static AColor ToAndroid(this Color self)
			=> AColor.Argb((byte)(byte.MaxValue * self.A), (byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B));
	}

	public static class ViewExtensions
	{
		public static void SetBackground(this AView view, Drawable drawable) => view.Background = drawable;
	}

	public class FormsEditText : EditText
	{
		public FormsEditText(Context context) : base(context) { }
	}
}
