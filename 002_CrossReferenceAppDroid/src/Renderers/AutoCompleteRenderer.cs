/*
 * Binds a CAutoComplete element to a native AppCompatAutoCompleteTextView. OnElementChanged
 * creates and styles the box and pushes typed text to Element.Text. It raises OnCompleted on
 * Search and maps a picked suggestion back to its index in the element's DataSource. SetAdapter
 * expects DataSource to be a List<AutoCompleteModel> and turns it into SuggestionItems for a fresh
 * AutoCompleteAdapter. It runs again whenever DataSource changes, and changes to Text flow back
 * into the box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content.Res;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using CrossReferenceApp.Controls;
using CrossReferenceApp.Droid;
using CrossReferenceApp.Droid.Renderers;
using CrossReferenceApp.Droid.Utils;
using Java.Lang;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CAutoComplete), typeof(AutoCompleteRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class AutoCompleteRenderer : ViewRenderer<CAutoComplete, AppCompatAutoCompleteTextView>
    {

        /// <summary>
        /// Current adapter; ItemClick reads the picked suggestion from it, and each SetAdapter call
        /// replaces it.
        /// </summary>
        AutoCompleteAdapter adapter;
        protected override void OnElementChanged(ElementChangedEventArgs<CAutoComplete> e)
        {
            base.OnElementChanged(e);

            // A detached or disposed renderer has no element to set up.
            if (e.NewElement == null)
                return;

            // The native box is created only once, for the first element.
            if (Control == null)
            {
                var textView = new AppCompatAutoCompleteTextView(Forms.Context);

                SetNativeControl(textView);
            }

            var editText = Control;

            editText.SetBackground(Resources, Resource.Drawable.login_textfield);
            editText.SetSingleLine(true);
            editText.SetMaxLines(1);
            editText.ImeOptions = ImeAction.Search;
            editText.SetPadding(15, 10, 10, 0);
            editText.SetHintTextColor(Color.FromHex("#FFC9C9C9").ToAndroid());
            editText.Hint = Element.Watermark;
            // Number of characters the user must type before suggestions are filtered.
            editText.Threshold = Element.MinimumPrefixCharacters;
            editText.SetTextSize(Android.Util.ComplexUnitType.Dip, 14);
            editText.TextChanged += (s, earg) =>
            {
                Element.Text = editText.Text;
            };

            editText.EditorAction += (object sender, TextView.EditorActionEventArgs earg) =>
            {
                // Handles both a hardware Search key press and the soft keyboard's Search action.
                if ((earg.Event != null && earg.Event.Action == KeyEventActions.Down && earg.Event.KeyCode == Keycode.Search) || earg.ActionId == ImeAction.Search)
                {
                    Element.OnCompleted();
                }
            };

            if (Element.DataSource != null)
            {
                SetAdapter();
            }

            Control.ItemClick += (s, eArgs) =>
            {
                var dataSource = (List<AutoCompleteModel>)Element.DataSource;

                // Position counts within the filtered suggestions, not within DataSource, so the
                // item is matched back to DataSource by Name. When Names repeat, the first
                // DataSource entry wins.
                SuggestionItem suggesionItem = adapter.GetItem(eArgs.Position);

                var value = dataSource.FirstOrDefault(i => i.Name == suggesionItem.Name);
                int position = dataSource.IndexOf(value);
                Element.SelectedIndexAndroid = position;
                Element.OnSelectionChanged();
            };
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == SfAutoComplete.DataSourceProperty.PropertyName)
            {
                SetAdapter();
            }
            else if (e.PropertyName == SfAutoComplete.TextProperty.PropertyName)
            {
                // Skips echoes: the TextChanged handler has already copied the box text into
                // Element.Text. Writing equal text back would reset the box and fire TextChanged
                // again.
                if (Control.Text != Element.Text)
                {
                    Control.Text = Element.Text;
                }
            }
        }

        private void SetAdapter()
        {
            var dataSource = (List<AutoCompleteModel>)Element.DataSource;
            if (dataSource != null)
            {
                adapter = new AutoCompleteAdapter((dataSource.Select(s => new SuggestionItem(s.Name, s.Value))).ToList());
                Control.Adapter = adapter;
            }
        }
    }
}
