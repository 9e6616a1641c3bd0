/*
 * Page whose submit button forwards to the bound RestoreViewModel's SetNewPasswordRequest, after
 * setting up a loading control at construction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CrossReferenceApp.Controls;

namespace CrossReferenceApp.Pages
{
    public partial class ResetPasswordCodePage : BasePage
    {
        public ResetPasswordCodePage()
        {
            InitializeComponent();

            ContentPageEx.InitLoadingControl(this, null);

        }

        /// <summary>
        /// The BindingContext must be a RestoreViewModel, because the as-cast otherwise yields null
        /// and the call throws.
        /// </summary>
        void btnSubmit_Clicked(object sender, EventArgs e)
        {
            (BindingContext as ViewModels.RestoreViewModel).SetNewPasswordRequest();
        }
    }
}
