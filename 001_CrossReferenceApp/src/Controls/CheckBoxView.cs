/*
 * Wraps a Galberio Checkbox and a transparent Button in a horizontal row. The box's Checked
 * property is bound to IsChecked and the button shows Text. A click on the button flips IsChecked,
 * and the box follows through its binding.
 */
using Galberio.Forms.Controls;
using Xamarin.Forms;

namespace CrossReferenceApp.Controls
{
    /// <summary>
    /// A check box with its title beside it; tapping the title toggles IsChecked too.
    /// </summary>
    public class CheckBoxView : ContentView
    {
        /// <summary>
        /// Two-way by default, so a view model bound to IsChecked also receives the toggles made by
        /// tapping the title.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBoxView), false, BindingMode.TwoWay);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBoxView), null);

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public CheckBoxView()
        {
            var box = new Checkbox { WidthRequest = PlatformDependentValue.CheckBoxWidth, VerticalOptions = LayoutOptions.Center };
            box.SetBinding(Checkbox.CheckedProperty, new Binding(nameof(IsChecked), source: this));
            var title = new Button { BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center };
            title.SetBinding(Button.TextProperty, new Binding(nameof(Text), source: this));
            // The title flips the bindable property rather than the box itself. That keeps
            // IsChecked the single value the box, the title and outside bindings all share.
            title.Clicked += (s, e) => IsChecked = !IsChecked;
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Children = { box, title } };
        }
    }
}
