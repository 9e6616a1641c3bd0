/*
 * Extends the autocomplete control with a selected-index property and two events, Completed and
 * SelectionChangedAndroid. OnCompleted and OnSelectionChanged raise them. Each raiser checks for
 * subscribers first, so calling it with none attached does nothing.
 */
using System;
using Syncfusion.SfAutoComplete.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Controls
{
    public class CAutoComplete : SfAutoComplete
    {
        private int selectedItemIndex;

        public event EventHandler<EventArgs> SelectionChangedAndroid;
        public int SelectedIndexAndroid
        {
            get { return selectedItemIndex; }
            // Assigning the current index again returns early, so PropertyChanged is raised only
            // when the index actually changes.
            set
            {
                if (selectedItemIndex == value)
                {
                    return;
                }
                selectedItemIndex = value;
                OnPropertyChanged("SelectedIndexAndroid");
            }
        }

        public event EventHandler<EventArgs> Completed;
        public void OnCompleted()
        {
            if (Completed != null)
            {
                Completed(this, EventArgs.Empty);
            }
        }
        public void OnSelectionChanged()
        {
            if (SelectionChangedAndroid != null)
            {
                    SelectionChangedAndroid(this, EventArgs.Empty);
            }
        }
    }
}
