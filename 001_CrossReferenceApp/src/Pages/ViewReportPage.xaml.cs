/*
 * Report page whose submit button passes the request to the ReportViewModel it is bound to.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewReportPage : BasePage
    {
        public ViewReportPage()
        {
            InitializeComponent();
			ContentPageEx.InitLoadingControl (this, null);
        }

        /// <summary>
        /// Needs the BindingContext to be a ReportViewModel, or the call fails on null.
        /// </summary>
        void btnSubmit_Clicked (object sender, EventArgs e)
        {
			(this.BindingContext as ReportViewModel).SubmitReport ();
		}
    }
}
