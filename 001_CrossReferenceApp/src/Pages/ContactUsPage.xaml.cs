/*
 * Shows fixed contact details and lets the user call, email or open web pages through platform
 * services. The constructor fills the labels once, and each click handler passes a fixed number,
 * address or URL to a dependency service or the device browser.
 */
using CrossReferenceApp.Controls;
using CrossReferenceApp.Services;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
	public partial class ContactUsPage : BasePage
	{
		public ContactUsPage()
		{
			// Must run first, because the named labels below only exist after the XAML is loaded.
			this.InitializeComponent();

			this.lblAddress.Text = "Northwind Controls Corp\n100 Example Street\nSpringfield, NY 00000\nUnited States";
			this.lblEmail.Text = "info@northwindcontrols.example";
			this.lblTechPhone.Text = "1-800-555-0100";

			// Each data-set version falls back to 1 when no setting has been stored yet.
			int crossRefVersion = CrossSettings.Current.GetValueOrDefault("productxref", 1);
			int distributorVersion = CrossSettings.Current.GetValueOrDefault("distributors", 1);
			int pointsVersion = CrossSettings.Current.GetValueOrDefault(Constants.POINTS_VERSION, 1);
			int pdfVersion = CrossSettings.Current.GetValueOrDefault(Constants.PDF_VERSION, 1);

			// For example, if AppVersion were "2.0" and no settings were stored, this would read
			// "App Version: 2.0-R1D1P1C1".
			this.lblAppVersion.Text = "App Version: " + Constants.AppVersion + "-R" + crossRefVersion + "D" + distributorVersion + "P" + pointsVersion + "C" + pdfVersion;
		}

		private void btnCall_clicked(object sender, EventArgs e)
		{
			DependencyService.Get<IDialService>().DialNumber("1-800-555-0100");
		}

		private void btnEmail_clicked(object sender, EventArgs e)
		{
			DependencyService.Get<IEmailService>().ComposeEmail("info@northwindcontrols.example", "", "", null);
		}

		private void btnLink_Clicked(object sender, EventArgs e)
		{
			// The button's own text is the link, so it must be an absolute URI or the Uri
			// constructor throws.
			var button = sender as Button;
			Device.OpenUri(new Uri(button.Text));
		}

		private void btnFacebook_Clicked(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("https://www.facebook.com/pages/Northwind-Controls/000000000000000"));
		}

		private void btnTwitter_Clicked(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("https://twitter.com/northwindcontrols"));
		}

		private void btnLinkedIn_Clicked(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("https://www.linkedin.com/company/northwind-controls"));
		}
	}
}
