/*
 * Places a 30-unit-high image before a stretching button and re-raises the button's Clicked as its
 * own, with this view as sender.
 */
using System;
using Xamarin.Forms;

namespace CrossReferenceApp.Controls
{
    /// <summary>
    /// A navigation button with an icon before its text.
    /// </summary>
    public class NavToggleButton : ContentView
    {
        readonly Image image = new Image { HeightRequest = 30, VerticalOptions = LayoutOptions.Center };
        readonly Button button = new Button { HorizontalOptions = LayoutOptions.FillAndExpand };

        public event EventHandler Clicked;

        public NavToggleButton()
        {
            // Consumers subscribe to this view's Clicked and never see the inner button.
            button.Clicked += (s, e) => Clicked?.Invoke(this, e);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { image, button } };
        }

        /// <summary>
        /// Text and ImageSrc are plain properties over the inner controls, not bindable ones, so
        /// they accept only direct values, not data bindings.
        /// </summary>
        public string Text
        {
            get { return button.Text; }
            set { button.Text = value; }
        }

        public ImageSource ImageSrc
        {
            get { return image.Source; }
            set { image.Source = value; }
        }
    }
}
