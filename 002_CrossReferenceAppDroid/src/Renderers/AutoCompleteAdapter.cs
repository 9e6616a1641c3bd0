/*
 * Supplies the drop-down for the native autocomplete box. CustomFilter matches typed text against
 * each SuggestionItem's Value and hands the matches back through its Publish callback. The adapter
 * then replaces its contents with those matches and redraws. Rows show Name, while the text put
 * into the box after a pick is Value. Filtering goes through Android's Filter, so PerformFiltering
 * runs off the UI thread and PublishResults runs on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Xamarin.Forms;
using View = Android.Views.View;

namespace CrossReferenceApp.Droid.Renderers
{

    public class AutoCompleteAdapter : ArrayAdapter<SuggestionItem>
    {
        /// <summary>
        /// Last published list of suggestions; GetView reads row text from here rather than from
        /// the adapter's own items.
        /// </summary>
        List<SuggestionItem> result;
        private CustomFilter filter;
        public AutoCompleteAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public AutoCompleteAdapter(List<SuggestionItem> items) : base(Forms.Context, Android.Resource.Id.Text1)
        {
            filter = new CustomFilter(items);
            // An empty result is ignored, so the previous suggestions stay in the adapter.
            // Duplicates by Name are dropped and the first is kept: ("A","x") and ("A","y") leave
            // only ("A","x").
            filter.Publish = (suggestionResult) => {
                if (suggestionResult.Count() > 0)
                {
                    this.Clear();
                    var results = suggestionResult.Distinct(new SuggetionComparer()).ToList();
                    AddAll(results);
                    this.result = results;
                    NotifyDataSetChanged();
                }
            };
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new row is inflated on every call; convertView is not reused.
            View view = LayoutInflater.From(Forms.Context).Inflate(Android.Resource.Layout.SimpleDropDownItem1Line, null);
            TextView textView = view.FindViewById<TextView>(Android.Resource.Id.Text1);
            // A position past the end of the published list leaves the row text empty.
            if (result.Count - 1 >= position)
            {
                textView.Text = result[position].Name;
            }
            return view;
        }

        public override Filter Filter { get { return filter; } }
    }

    public class CustomFilter : Filter
    {
        List<SuggestionItem> items;
        public CustomFilter(List<SuggestionItem> items)
        {
            this.items = items;
        }

        public Action<SuggestionItem[]> Publish { get; set; }

        public override Java.Lang.ICharSequence ConvertResultToStringFormatted(Java.Lang.Object resultValue)
        {
            // After a pick, the box shows the item's Value, not the Name shown in the row.
            return new Java.Lang.String(((SuggestionItem)resultValue).Value);
        }

        protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
        {
            if (constraint != null)
            {
                // Case-insensitive prefix match on Value: typing "ab" matches "Abc" but not "cab".
                var suggetions = items.Where(s=>s.Value.ToLower().StartsWith(constraint.ToString().ToLower()));
                return new FilterResults() { Values = (new Java.Util.ArrayList(suggetions.ToList())).ToArray(), Count = suggetions.Count() };
            }
            else
            {
                // A null constraint gives results with null Values, which PublishResults turns
                // into an empty array.
                return new FilterResults();
            }
        }

        protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
        {
            if (results.Values != null)
            {
                var list = results.Values.ToArray<SuggestionItem>();
                Publish(list);
            }
            else
            {
                Publish(new SuggestionItem[0]);
            }
        }
    }

    public class SuggestionItem : Java.Lang.Object
    {
        public SuggestionItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// Items count as equal when their Names match, so Distinct keeps one item per Name.
    /// </summary>
    public class SuggetionComparer : IEqualityComparer<SuggestionItem>
    {
        public bool Equals(SuggestionItem x, SuggestionItem y)
        {
            return x.Name == y.Name;
        }

        public int GetHashCode(SuggestionItem obj)
        {
            return obj.Name.GetHashCode();
        }
    }
}
