/*
 * Page code-behind whose send button hands the work to the RestoreViewModel in its BindingContext
 * by calling ResetUsername.
 */
using System;
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;

namespace CrossReferenceApp.Pages
{
    public partial class ForgotUserNamePage : BasePage
    {
        public ForgotUserNamePage()
        {
            InitializeComponent();

            this.InitLoadingControl();
        }

        /// <summary>
        /// The BindingContext must be a RestoreViewModel; otherwise the as-cast gives null and the
        /// call throws NullReferenceException.
        /// </summary>
        void btnSend_Clicked(object sender, EventArgs e)
        {
            (BindingContext as RestoreViewModel).ResetUsername();
        }
    }
}
