// Stand-in for Syncfusion.SfAutoComplete.XForms: SfAutoComplete is a Forms View holding the bindable
// properties the app's XAML sets (Text two-way) and the SelectionChanged event; on Android the app's own
// AutoCompleteRenderer draws it and does the suggesting. TextSize and DropDownTextSize are int here (the
// library's are double) because the app sets them from an int field through x:Static.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    public enum SuggestionMode
    {
        /// <summary>
        /// Only StartsWith is defined here. The library's SuggestionMode also offers other modes,
        /// such as Contains and EndsWith.
        /// </summary>
        StartsWith
    }

    public enum AutoCompleteMode
    {
        /// <summary>
        /// The library's AutoCompleteMode also has SuggestAppend, which this stub leaves out.
        /// </summary>
        Suggest,
        Append
    }

    public enum SuggestionBoxPlacement
    {
        Bottom,
        Top
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public class SfAutoComplete : View
    {
        public static readonly BindableProperty TextProperty = Create(nameof(Text), typeof(string), "", BindingMode.TwoWay);
        public static readonly BindableProperty DataSourceProperty = Create(nameof(DataSource), typeof(object), null);
        public static readonly BindableProperty DisplayMemberPathProperty = Create(nameof(DisplayMemberPath), typeof(string), null);
        public static readonly BindableProperty DropDownItemHeightProperty = Create(nameof(DropDownItemHeight), typeof(double), 50d);
        public static readonly BindableProperty SuggestionModeProperty = Create(nameof(SuggestionMode), typeof(SuggestionMode), SuggestionMode.StartsWith);
        public static readonly BindableProperty AutoCompleteModeProperty = Create(nameof(AutoCompleteMode), typeof(AutoCompleteMode), AutoCompleteMode.Suggest);
        public static readonly BindableProperty WatermarkProperty = Create(nameof(Watermark), typeof(string), "");
        public static readonly BindableProperty TextSizeProperty = Create(nameof(TextSize), typeof(int), 16);
        public static readonly BindableProperty DropDownTextSizeProperty = Create(nameof(DropDownTextSize), typeof(int), 16);
        public static readonly BindableProperty SuggestionBoxPlacementProperty = Create(nameof(SuggestionBoxPlacement), typeof(SuggestionBoxPlacement), SuggestionBoxPlacement.Bottom);
        public static readonly BindableProperty MinimumPrefixCharactersProperty = Create(nameof(MinimumPrefixCharacters), typeof(int), 1);
        public static readonly BindableProperty MaximumDropDownHeightProperty = Create(nameof(MaximumDropDownHeight), typeof(double), 400d);

        static BindableProperty Create(string name, Type type, object defaultValue, BindingMode mode = BindingMode.OneWay)
            => BindableProperty.Create(name, type, typeof(SfAutoComplete), defaultValue, mode);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public double DropDownItemHeight { get => (double)GetValue(DropDownItemHeightProperty); set => SetValue(DropDownItemHeightProperty, value); }
        public SuggestionMode SuggestionMode { get => (SuggestionMode)GetValue(SuggestionModeProperty); set => SetValue(SuggestionModeProperty, value); }
        public AutoCompleteMode AutoCompleteMode { get => (AutoCompleteMode)GetValue(AutoCompleteModeProperty); set => SetValue(AutoCompleteModeProperty, value); }
        public string Watermark { get => (string)GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }
        public int TextSize { get => (int)GetValue(TextSizeProperty); set => SetValue(TextSizeProperty, value); }
        public int DropDownTextSize { get => (int)GetValue(DropDownTextSizeProperty); set => SetValue(DropDownTextSizeProperty, value); }
        public SuggestionBoxPlacement SuggestionBoxPlacement { get => (SuggestionBoxPlacement)GetValue(SuggestionBoxPlacementProperty); set => SetValue(SuggestionBoxPlacementProperty, value); }
        public int MinimumPrefixCharacters { get => (int)GetValue(MinimumPrefixCharactersProperty); set => SetValue(MinimumPrefixCharactersProperty, value); }
        public double MaximumDropDownHeight { get => (double)GetValue(MaximumDropDownHeightProperty); set => SetValue(MaximumDropDownHeightProperty, value); }

        /// <summary>The user picked the suggestion whose display value is given.</summary>
        public void RaiseSelectionChanged(object value)
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(value));
        }
    }
}
