/*
 * A horizontal row with a leading icon, a transparent stretching button and a trailing image. The
 * button's text binds to ItemName, and its clicks are re-raised as Clicked from this view.
 * ArrowType swaps or hides the trailing image.
 */
using System;
using Xamarin.Forms;

namespace CrossReferenceApp.Pages.Rewards
{
    /// <summary>
    /// A rewards row: icon, ItemName as the tap target, and an arrow, plus or no icon at the end.
    /// </summary>
    public class RewardButtonItem : ContentView
    {
        public static readonly BindableProperty ItemNameProperty =
            BindableProperty.Create(nameof(ItemName), typeof(string), typeof(RewardButtonItem), null);

        readonly Image image = new Image { HeightRequest = 30, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Starts with the right arrow, so a row whose ArrowType is never assigned still shows it.
        /// </summary>
        readonly Image arrow = new Image { HeightRequest = 20, VerticalOptions = LayoutOptions.Center, Source = "arrowright.png" };
        RewardItemArrowType arrowType;

        public event EventHandler Clicked;

        public RewardButtonItem()
        {
            var button = new Button { BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.FillAndExpand };
            button.SetBinding(Button.TextProperty, new Binding(nameof(ItemName), source: this));
            button.Clicked += (s, e) => Clicked?.Invoke(this, e);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0), Children = { image, button, arrow } };
        }

        public string ItemName
        {
            get { return (string)GetValue(ItemNameProperty); }
            set { SetValue(ItemNameProperty, value); }
        }

        /// <summary>
        /// A plain property over the icon, not bindable, so it takes only direct values.
        /// </summary>
        public ImageSource ItemImage
        {
            get { return image.Source; }
            set { image.Source = value; }
        }

        public RewardItemArrowType ArrowType
        {
            get { return arrowType; }
            set
            {
                arrowType = value;
                // Plus shows add_product.png. Every other value, NoIcon included, sets the right
                // arrow; for NoIcon the next line then hides it. The source is reset on each set,
                // so switching back from Plus restores the arrow.
                arrow.Source = value == RewardItemArrowType.Plus ? "add_product.png" : "arrowright.png";
                arrow.IsVisible = value != RewardItemArrowType.NoIcon;
            }
        }
    }
}
