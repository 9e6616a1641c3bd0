/*
 * Listens to the attached ListView's property changes. When ItemsSource or RowHeight changes, it
 * counts the items and sets HeightRequest to count × RowHeight. Once the main page has a height,
 * the result is capped at MaxHeightInPercentage of that height.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace CrossReferenceApp.Util
{
    /// <summary>
    /// Sizes a list to its rows (count × RowHeight), at most MaxHeightInPercentage of the main
    /// page's height once that is known.
    /// </summary>
    public class AutoSizeBehavior : Behavior<ListView>
    {
        /// <summary>
        /// A fraction, not a percent: 1 caps at the full page height and 0.5 at half.
        /// </summary>
        public double MaxHeightInPercentage { get; set; } = 1;

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += ListView_PropertyChanged;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            // Unhooks before the base detach, so a detached list no longer resizes itself.
            bindable.PropertyChanged -= ListView_PropertyChanged;
            base.OnDetachingFrom(bindable);
        }

        void ListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a new ItemsSource or RowHeight triggers a resize. Items added to the current
            // collection raise no ListView property change, so they leave the height as it was.
            if (e.PropertyName != ListView.ItemsSourceProperty.PropertyName && e.PropertyName != ListView.RowHeightProperty.PropertyName)
                return;
            var listView = (ListView)sender;
            // A null or non-enumerable source counts as zero rows. Counting enumerates the whole
            // source.
            var count = (listView.ItemsSource as IEnumerable)?.Cast<object>().Count() ?? 0;
            double height = count * listView.RowHeight;
            var pageHeight = Application.Current?.MainPage?.Height ?? 0;
            // Before layout the page height is 0, so no cap applies. For example, a page of 800
            // with fraction 0.5 and 30 rows of 40 gives 1200, which is capped to 400.
            if (pageHeight > 0 && height > pageHeight * MaxHeightInPercentage)
                height = pageHeight * MaxHeightInPercentage;
            listView.HeightRequest = height;
        }
    }
}
