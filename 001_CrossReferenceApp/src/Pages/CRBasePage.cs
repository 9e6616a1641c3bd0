/*
 * A base page for product search that fills a StackLayout with link buttons for Acme part numbers
 * taken from its CrosRefViewModel binding context. The caller chooses between the OEM part list
 * and the single found result, and each button opens the product page for its text.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using CrossReferenceApp.ViewModels;
using CrossReferenceApp.Controls;
using CrossReferenceApp;

namespace CrossReferenceApp.Pages
{
    public class CRBasePage : BasePage
    {
        public CRBasePage()
        {
            HeaderTitle = "Search Products";
        }

        protected void LoadAmceResult(StackLayout acmeList, bool isOemResultPage)
        {
            //Loads Acme results as link buttons

            foreach (View item in acmeList.Children)
                ((LinkButton)item).Clicked -= Lnk_Clicked;

            acmeList.Children.Clear();

            // BindingContext must be a CrosRefViewModel; otherwise this is null and the next
            // access throws.
            CrosRefViewModel _viewModel = (BindingContext as CrosRefViewModel);

            if (isOemResultPage)
            {
                //OEM result view
                foreach (String partNumber in _viewModel.OemResult.AcmePartList)
                {
                    LinkButton linkButton = new LinkButton
                    {
                        Text = partNumber,
                        FontSize = Device.OnPlatform<double>(17, 17, 17),
                        TextColor = Color.FromHex("#FF325997")
                    };
                    // Every entry but the last gets a trailing comma, e.g. "A," "B," "C"; an
                    // earlier duplicate of the last number also gets none.
                    if (partNumber != _viewModel.OemResult.AcmePartList.Last())
                        linkButton.Text += ",";

                    linkButton.Clicked -= Lnk_Clicked;
                    linkButton.Clicked += Lnk_Clicked;

                    acmeList.Children.Add(linkButton);
                }
            }
            else
            {
                //ACME result view
                LinkButton linkButton = new LinkButton
                {
                    Text = _viewModel.FoundACMEResult,
                    FontSize = Device.OnPlatform<double>(17, 17, 17),
                    TextColor = Color.FromHex("#FF325997")
                };

                linkButton.Clicked -= Lnk_Clicked;
                linkButton.Clicked += Lnk_Clicked;

                acmeList.Children.Add(linkButton);
            }
        }

        private void Lnk_Clicked(object sender, EventArgs e)
        {
            //Acme Lnk
            CrosRefViewModel.OpenProductPage((sender as LinkButton).Text);
        }
    }
}
