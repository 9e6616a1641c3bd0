/*
 * Forwards button taps to a RestoreViewModel held in the binding context, and opens the code-entry
 * page bound to that same view model.
 */
using CrossReferenceApp.ViewModels;
using System;
using Xamarin.Forms;

namespace CrossReferenceApp.Pages
{
    public partial class ResetPasswordPage : BasePage
    {
        public ResetPasswordPage()
        {
            InitializeComponent();

            ContentPageEx.InitLoadingControl(this);
        }

        void btnRequest_Clicked(object sender, System.EventArgs e)
        {
            (BindingContext as RestoreViewModel).ResetPasswordRequest();
        }

        void btnGoToReset_Clicked(object sender, EventArgs e)
        {
            var viewModel = (BindingContext as RestoreViewModel);
            // Sharing one instance carries the view model's state into the next page.
            Navigation.PushAsync(new ResetPasswordCodePage { BindingContext = viewModel });
        }
    }
}
