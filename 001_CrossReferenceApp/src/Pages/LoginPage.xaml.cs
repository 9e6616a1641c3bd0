/*
 * Shows a login screen bound to a LoginViewModel and decides where to go after a successful login.
 * Every overload chains to the parameterless constructor, which builds the view model and binding
 * context, then sets one of navigateTo, OnComplete or IsModal. The other buttons push recovery or
 * sign-up pages, each with a new view model, or open web pages. The back arrow closes the page as
 * a modal or a pushed page, depending on IsModal.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CrossReferenceApp.Util;


namespace CrossReferenceApp.Pages
{
	public partial class LoginPage: BasePage
	{
		/// <summary>
		/// Message name sent after a modal login closes, so listeners can react to the updated
		/// token.
		/// </summary>
		public const string ON_TOKEN_UPDATED = "ON_TOKEN_UPDATED";

		Action _NavigateTo;
		Action NavigateTo {
			get {
				return _NavigateTo;
			}
			set {
				if (Equals (_NavigateTo, value))
					return;
				
				_NavigateTo = value;
				OnPropertyChanged ();
			}
		}

		ViewModels.LoginViewModel _LoginVM;

		public ViewModels.LoginViewModel LoginVM {
			get {
				return _LoginVM;
			}
			set {
				if (Equals (_LoginVM, value))
					return;

				_LoginVM = value;
				OnPropertyChanged ();
			}
		}

		public LoginPage()
		{
			InitializeComponent();
            ContentPageEx.InitLoadingControl(this);

			LoginVM = new ViewModels.LoginViewModel ();
			// Bindings and Login() both use this same view model instance.
			BindingContext = LoginVM;
            lblDescription.Text = "";
        }

		bool _IsModal;

		bool IsModal {
			get { return _IsModal; }
			set { 
				if (_IsModal == value)
					return;

				_IsModal = value;
				OnPropertyChanged ();
			}
		}

		/// <summary>
		/// The chained constructor runs first, so the view model exists before IsModal is set.
		/// </summary>
		public LoginPage (bool isModal) : this ()
		{
			IsModal = isModal;
		}

		ContentPage navigateTo;

		public LoginPage (ContentPage navigateTo): this()
		{
			this.navigateTo = navigateTo;
		}

		Action OnComplete;

		public LoginPage (Action onComplete): this()
		{
			this.OnComplete = onComplete;
		}

        public void BtnNavigateTo_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Constants.BaseWebUrl));
        }

        public async void btnLogin_Clicked(object sender, EventArgs e)
		{
			// A false result leaves the page open. The branch order sets priority: navigateTo
			// beats OnComplete, which beats IsModal, so a page given a target never pops itself.
			if (await LoginVM.Login ()) {
				ViewModels.MainViewModel.Current.CheckNewItems ();
				if (navigateTo != null) {
					await Navigation.PushAsync (navigateTo);
					LoginVM.RemovePreviousPage ();
				} else if (OnComplete != null) {
					OnComplete ();
				} else if (IsModal) {
					await Navigation.PopModalAsync ();
					// Sent only after the modal has been dismissed.
					MessageService.Current.SendMessage (ON_TOKEN_UPDATED);
				} else {
					await Navigation.PopAsync ();
				}
			}
		}

		public void btnForgotUsername_Clicked (object sender, EventArgs e)
		{
			Navigation.PushAsync (new ForgotUserNamePage () { BindingContext = new ViewModels.RestoreViewModel () });
		}

		public void btnReset_Clicked (object sender, EventArgs e)
		{
			Navigation.PushAsync (new ResetPasswordPage () { BindingContext = new ViewModels.RestoreViewModel () });
		}

		public void btnSignUp_Clicked (object sender, EventArgs e)
		{
			Navigation.PushAsync (new SignUpAccount () { BindingContext = new ViewModels.RegistrationViewModel() });
		}

		void btnAgreement_Clicked (object sender, EventArgs e)
		{
			Device.OpenUri(new Uri(Constants.LegalUrl_Loyalty));
		}

        public override void OnArrowBackButtonPressed()
        {
            // Uses the same modal or non-modal choice as a successful login, but sends no message.
            if (IsModal)
            {
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopAsync();
            }
        }
    }
}
