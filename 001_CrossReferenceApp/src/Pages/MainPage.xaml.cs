/*
 * Home screen that sends the user to the app's other features. Click handlers push the lookup,
 * find, loyalty and contact pages onto the navigation stack, open external addresses through the
 * platform, or ask the shared view model to open a PDF. The page binds to MainViewModel.Current,
 * the same instance its appearance and catalog code use.
 */
#region Usings

using CrossReferenceApp.Controls;
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#endregion

namespace CrossReferenceApp.Pages
{
    public partial class MainPage : BasePage
    {
        #region Constructor

        public MainPage()
        {
            InitializeComponent ();

            this.InitLoadingControl (null);

            BindingContext = MainViewModel.Current;
        }

        #endregion

        #region Override Properties

        /// <summary>
        /// Overrides the base setting so this page reports no top-left button.
        /// </summary>
        public override bool HasTopLeftButton
        {
            get { return false; }
        }

        #endregion

        #region Base methods

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including when a pushed page is popped.
            MainViewModel.Current.RefreshBadge();
        }

        #endregion

        #region Event Handlers

        void btnCrossRefLookup_Clicked(object sender, System.EventArgs e)
        {
            // PushAsync is not awaited, so the handler returns before navigation completes.
            Navigation.PushAsync(new CRLookUpPage());
        }

        void btnFindDis_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new DisFindPage());
        }
        
        void btnLoyalty_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new LoyaltyPage());
        }

        void btn_catalog(object sender, System.EventArgs e)
        {
            MainViewModel.Current.OpenPdfFile();
        }

        void btn_website(object sender, System.EventArgs e)
        {
            // The Uri constructor throws if the constant is not a valid absolute URI.
            Device.OpenUri(new System.Uri(Constants.CompanyUrl));
        }

        void btnContactUs_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ContactUsPage());
        }

        void btnAgreementButton_Clicked(object sender, System.EventArgs e)
        {
            Device.OpenUri(new System.Uri(Constants.LegalUrl_Eula));
        }

        #endregion
    }
}
