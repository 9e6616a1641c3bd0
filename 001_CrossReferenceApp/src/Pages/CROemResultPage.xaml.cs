/*
 * Page that passes acmeList and true to the inherited LoadAmceResult each time it appears.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CrossReferenceApp.Models;

namespace CrossReferenceApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]    
	public partial class CROemResultPage : CRBasePage
	{
		public CROemResultPage ()
		{
			InitializeComponent ();
		}


		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Runs after base.OnAppearing, so the load repeats on every return to this page.
			LoadAmceResult (acmeList, true);
		}
	}
}
