/*
 * Provides a shared base page with a header label, a content host and a back button. The content
 * and title are bindable properties whose change callbacks push values into those XAML controls.
 * The constructor hides the navigation bar, sets iOS top padding based on a device service, and
 * reads virtual flags that subclasses override to drop content padding or the back button.
 */
using CrossReferenceApp.Services;
using System;
using Xamarin.Forms;

namespace CrossReferenceApp.Pages
{
    public partial class BasePage : ContentPage
    {

		public static readonly BindableProperty ContentLayoutProperty =
			BindableProperty.Create (nameof(ContentLayout), typeof(View), typeof(BasePage), default(View), BindingMode.OneWay, null, OnContentChanged);

		public View ContentLayout
		{
			get { return GetValue (ContentLayoutProperty) as View; }
			set
			{
				// Equal values return early, so neither the change callback nor PropertyChanged
				// fires.
				if (Equals (ContentLayout, value))
					return;
				SetValue (ContentLayoutProperty, value);
				OnPropertyChanged (nameof(ContentLayout));
			}
		}

		static void OnContentChanged (BindableObject bindable, object oldvalue, object newvalue)
		{
			var thisPage = bindable as BasePage;
			if (thisPage != null)
			{
				// A value that is not a View becomes null here and clears the host.
				thisPage.cvContent.Content = newvalue as View;
			}
		}

		public static readonly BindableProperty HeaderTitleProperty =
			BindableProperty.Create (nameof(HeaderTitle), typeof(string), typeof(BasePage)
			, string.Empty, BindingMode.OneWay, null, OnTitleChanged);

		public string HeaderTitle
		{
			get { return (string)GetValue (HeaderTitleProperty); }

			set
			{
				if (string.Equals (HeaderTitle, value, StringComparison.Ordinal))
					return;
				SetValue (HeaderTitleProperty, value);
				OnPropertyChanged (nameof(HeaderTitle));
			}
		}
		
		static void OnTitleChanged (BindableObject bindable, object oldvalue, object newvalue)
		{
			var thisPage = bindable as BasePage;
			// A null title leaves the previous label text unchanged.
			if (thisPage != null && newvalue != null)
			{
				thisPage.lblHeader.Text = newvalue.ToString ();
			}
		}

        public virtual bool HasPagePadding
        {
            get
            {
                return true;
            }
        }
        public virtual bool HasTopLeftButton
        {
            get
            {
                return true;
            }
        }

		public Grid RootGrid { get { return root; } }

		public BasePage()
		{
			InitializeComponent ();
			// This virtual flag is read in the base constructor, before the subclass constructor
			// body runs, so overrides should return constants.
			if (HasTopLeftButton)
			{
				backLayout.IsVisible = true;
			}
			NavigationPage.SetHasNavigationBar (this, false);
			if(Device.RuntimePlatform == Device.iOS) {
				// Borderless phones get 30 units of top padding and other iPhones get 17.
				if (DependencyService.Get<IiPhoneDevice> ().BorderlessPhone) {
					Padding = new Thickness (0, 30, 0, 0);
				} else {
					Padding = new Thickness (0, 17, 0, 0);
				}
			}

			if(!HasPagePadding)
			{
				cvContent.Padding = 0;
			}

		}

        public virtual void OnArrowBackButtonPressed()
        {
            // The pop is not awaited. Subclasses override this method to intercept the back
            // action.
            Navigation.PopAsync();
        }

        public void btnLeftButton_Clicked(object sender, EventArgs e)
        {
            OnArrowBackButtonPressed();
        }

        public void HideBackButton()
        {
            backLayout.IsVisible = false;
		}
    }
}
