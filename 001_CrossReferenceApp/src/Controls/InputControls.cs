using Xamarin.Forms;

namespace CrossReferenceApp.Controls
{
    /// <summary>
    /// Entry with a validation flag; the platform renderer shows the error background while
    /// IsValid is false.
    /// </summary>
    public class CTextField : Entry
    {
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(CTextField), true);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
    }

    /// <summary>
    /// Picker with a validation flag and a placeholder; child strings in XAML become its Items.
    /// </summary>
    [ContentProperty("Items")]
    public class CPicker : Picker
    {
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(CPicker), true);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public string Placeholder { get; set; }
    }

    public class CDatePicker : DatePicker
    {
    }

    public class CEditor : Editor
    {
    }

    public class LinkButton : Button
    {
        public LinkButton()
        {
            BackgroundColor = Color.Transparent;
        }
    }

    public class ListViewNoScrollBar : ListView
    {
    }

    public class CListView : ListView
    {
    }

    public class NoScrollView : ScrollView
    {
    }

    public class CScrollView : ScrollView
    {
    }
}
