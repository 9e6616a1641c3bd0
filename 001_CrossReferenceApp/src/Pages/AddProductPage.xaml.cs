/*
 * Binds the page to the shared reward view model while a separate search view model drives the
 * product autocomplete. The constructor builds the search view model, loads its suggestions and
 * wires platform-specific selection events that write the chosen index back to it. On iOS the
 * search layout is bound only when the page first appears. While the page is visible, suggestions
 * are reloaded whenever the database reports an update.
 */
using CrossReferenceApp.Controls;
using CrossReferenceApp.Util;
using CrossReferenceApp.ViewModels;
using Syncfusion.SfAutoComplete.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddProductPage : BasePage
    {
        private CrosRefViewModel searchVM;
        private CrosRefViewModel SearchVM
        {
            get { return searchVM; }
            set
            {
                // Assigning the same instance again returns early, so no change notification is
                // raised.
                if (object.Equals(searchVM, value))
                {
                    return;
                }
                searchVM = value;
                OnPropertyChanged("SearchVM");
            }
        }
        public AddProductPage()
        {
            InitializeComponent();
            BindingContext = VMLocator.RewardVM;
            SearchVM = new CrosRefViewModel(true);
            SearchVM.LoadAutoCompleteData();

            if (Device.RuntimePlatform == Device.Android)
                searchLayout.BindingContext = SearchVM;
            else
            {
                // On iOS the search layout stays unbound and the not-found label hidden until
                // OnAppearing attaches both.
                searchLayout.BindingContext = null;
                lblNotFound.IsVisible = false;
            }

#region AUTO COMPLETE EVENT SUBSCRIPTION
            if (Device.RuntimePlatform == Device.Android)
            {
                txtProductName.SelectionChangedAndroid += (object s, EventArgs e) =>
                {
                    SearchVM.AutoCompleteSelectedIndex = txtProductName.SelectedIndexAndroid;
                };
            }
            else
            {
                txtProductName.SelectionChanged += (object s, Syncfusion.SfAutoComplete.XForms.SelectionChangedEventArgs e) =>
                {
                    // This event gives the selected text rather than an index, so the index is
                    // found by matching the name; no match gives -1.
                    int index = SearchVM.AcmeAutoCompleteSource.FindIndex(n => n.Name == (e.Value as string));
                    SearchVM.AutoCompleteSelectedIndex = index;
                };
            }
#endregion
        }

        protected override void OnAppearing()
        {
            // Subscribed here and removed in OnDisappearing, so a hidden page does not keep
            // reloading suggestions.
            MainViewModel.Current.DatabaseUpdated += Current_DatabaseUpdated;
            base.OnAppearing();
            // The type check means this binding happens only on the first appearance.
            if (Device.RuntimePlatform == Device.iOS && !(searchLayout.BindingContext is CrosRefViewModel))
            {
                lblNotFound.SetBinding(VisualElement.IsVisibleProperty, new Binding("NotFound"));
                searchLayout.BindingContext = SearchVM;
            }
        }

        protected override void OnDisappearing()
        {
            MainViewModel.Current.DatabaseUpdated -= Current_DatabaseUpdated;
            base.OnDisappearing();
        }

        void Current_DatabaseUpdated(object sender, EventArgs e)
        {
            SearchVM.LoadAutoCompleteData();
        }

        /// <summary>
        /// Clearing the selection stops a tapped row from staying highlighted.
        /// </summary>
        void lv_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
