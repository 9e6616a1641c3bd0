/*
 * Drives the rewards cart. It fills autocomplete names from the local database, loads the user's
 * points and promoted lists from the server, adds claimed products priced by a server lookup, and
 * sends the claim. Every change to the claimed list, and each non-zero quantity change on a line,
 * recomputes SubTotal as the sum of Points × Quantity. That in turn refreshes the visibility flags
 * that compare SubTotal with AvailablePoints. Lines added through OnAddNewProduct are watched so
 * that a quantity of zero removes them. Server calls pass the current token from VMLocator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using CrossReferenceApp.Controls;
using CrossReferenceApp.Data;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
    public class RewardsViewModel : BaseViewModel
    {
        /// <summary>
        /// Subtotal tracking depends on the constructor subscribing to this initial instance. Code
        /// that assigns a new collection through the setter must subscribe that collection as well.
        /// </summary>
        ObservableCollection<ClaimedProduct> claimedProductList= new ObservableCollection<ClaimedProduct>();
        public ObservableCollection<ClaimedProduct> ClaimedProductList
        {
            set
            {
                if (Equals(claimedProductList, value)) return;

                claimedProductList = value;
                RaisePropertyChanged();
            }
            get
            {
                return claimedProductList;
            }
        }


        List<AutoCompleteModel> acmeAutoCompleteSource;
        public List<AutoCompleteModel> AcmeAutoCompleteSource
        {
            set
            {
                if (Equals(acmeAutoCompleteSource, value)) return;

                acmeAutoCompleteSource = value;
                RaisePropertyChanged();
            }
            get
            {
                return acmeAutoCompleteSource;
            }
        }

        int subtotal;
        public int SubTotal
        {
            set
            {
                if (subtotal == value)
                    return;

                subtotal = value;
                // These three flags are computed from SubTotal, so they are signalled whenever it
                // changes. UpdatedSubTotal signals them again even when the sum is unchanged.
                RaisePropertyChanged("ShipButtonVisibility");
                RaisePropertyChanged("SubtotalVisibility");
                RaisePropertyChanged("PointsErrorVisibility");
                RaisePropertyChanged();
            }
            get
            {
                return subtotal;
            }
        }


        int earnedPoints;
        public int EarnedPoints
        {
            set
            {
                if (earnedPoints == value)
                    return;

                earnedPoints = value;
                RaisePropertyChanged();
            }
            get
            {
                return earnedPoints;
            }
        }

        int claimedProductCount;
        public int ClaimedProductCount
        {
            set
            {
                if (claimedProductCount == value)
                    return;

                claimedProductCount = value;
                RaisePropertyChanged();
            }
            get
            {
                return claimedProductCount;
            }
        }

        int availablePoints;
        public int AvailablePoints
        {
            set
            {
                if (availablePoints == value)
                    return;

                availablePoints = value;
                // SubtotalVisibility does not read AvailablePoints, so only the two flags that
                // compare it with SubTotal are signalled.
                RaisePropertyChanged("ShipButtonVisibility");
                RaisePropertyChanged("PointsErrorVisibility");
                RaisePropertyChanged();
            }
            get
            {
                return availablePoints;
            }
        }
        string newProductName;
        public string NewProductName
        {
            set
            {
                if (string.Equals(newProductName, value, StringComparison.Ordinal)) return;

                newProductName = value;
                RaisePropertyChanged();
            }
            get
            {
                return newProductName;
            }
        }
        bool isAgreeToTerms;
        public bool IsAgreeToTerms
        {
            set
            {
                if (isAgreeToTerms == value)
                    return;

                isAgreeToTerms = value;
                RaisePropertyChanged();
            }
            get
            {
                return isAgreeToTerms;
            }
        }


        /// <summary>
        /// Starts empty rather than null because HasFeatured reads Count before LoadPoints has run;
        /// the same holds for recentPurchases.
        /// </summary>
        List<PromotedItem> featuredItems = new List<PromotedItem> { };
        public List<PromotedItem> FeaturedItems
        {
            set
            {
                if (Equals(featuredItems, value)) return;

                featuredItems = value;
                RaisePropertyChanged("HasFeatured");
                RaisePropertyChanged();
            }
            get
            {
                return featuredItems;
            }
        }
        List<PromotedItem> recentPurchases= new List<PromotedItem> { };
        public List<PromotedItem> RecentPurchases
        {
            set
            {
                if (Equals(recentPurchases, value)) return;

                recentPurchases = value;
                RaisePropertyChanged("HasRecentPurchases");
                RaisePropertyChanged();
            }
            get
            {
                return recentPurchases;
            }
        }
        public bool HasFeatured { get => FeaturedItems.Count > 0; }
        public bool HasRecentPurchases { get => RecentPurchases.Count > 0; }

        /// <summary>
        /// LoadAutoCompleteData is async void, so the constructor returns before the query
        /// finishes, and AcmeAutoCompleteSource stays null until then.
        /// </summary>
        public RewardsViewModel() {
            LoadAutoCompleteData();
            //Subscriver for any updates to the claimed product list
            ClaimedProductList.CollectionChanged += ClaimedProductList_CollectionChanged;
        }
        /// <summary>
        /// Only Quantity changes matter here. For zero, the handler is detached before removal, so
        /// the duplicate Quantity signal from QuantityFormated is not handled again. The removal
        /// raises CollectionChanged, which recomputes the subtotal. Any other value, including a
        /// negative one, recomputes the subtotal directly.
        /// </summary>
        void NewClaimProduct_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ClaimedProduct claimedProduct = sender as ClaimedProduct;
            if (e.PropertyName == "Quantity")
            {
                if (claimedProduct.Quantity == 0)
                {
                    claimedProduct.PropertyChanged -= NewClaimProduct_PropertyChanged;
                    ClaimedProductList.Remove(claimedProduct);
                }
                else
                {
                    UpdatedSubTotal();
                }
            }
        }
        void ClaimedProductList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdatedSubTotal();
        }
        public async void LoadAutoCompleteData()
        {
            // Reads every stored part and maps each to an AutoCompleteModel of its Name and
            // OriginalName. Assigning the new list raises the property change.
            var acmeParts = await CRDataBase.Database.AcmeParts.ToListAsync();
            AcmeAutoCompleteSource = acmeParts.Select(s => new AutoCompleteModel(s.Name, s.OriginalName)).ToList();
        }


        public async Task LoadPoints()
        {
            var response = await PostData<RewardResponse>("", new
            {
                action = "viewRewards",
                token = VMLocator.CurrentToken,
            }, withLoading: true);
            // On failure the counts and lists keep their previous values.
            if (response.Success)
            {
                ClaimedProductCount = response.TotalClaimedProducts;
                EarnedPoints = response.TotalEarnedPoints;
                AvailablePoints = response.AvailablePoints;
                FeaturedItems = response.FeaturedProducts.Select(s => new PromotedItem(s.Name, s.Points, this)).ToList();
                RecentPurchases = response.RecentPurchases.Select(s => new PromotedItem(s.Name, s.Points, this)).ToList();
            }
            // Signalled even when the request failed or the setters saw an unchanged list, so
            // bindings to the two flags always re-read.
            this.RaisePropertyChanged(m => m.HasFeatured);
            this.RaisePropertyChanged(m => m.HasRecentPurchases);
        }
        /// <summary>
        /// Both history loaders are async void wrappers around LoadMessages with an action name and
        /// a page title, so callers cannot await them.
        /// </summary>
        public async void LoadPointsHistory()
        {
            await LoadMessages("", "viewPointHistory", "Points History");
        }
        public async void LoadClaimHistory()
        {
            await LoadMessages("", "viewClaimHistory", "Claim History");
        }
        /// <summary>
        /// Each read of the property builds a new Command around OnAddNewProduct.
        /// </summary>
        public ICommand AddItemCommand => new Xamarin.Forms.Command(OnAddNewProduct);

        async void OnAddNewProduct(object arg)
        {
            if (arg != null && !string.IsNullOrEmpty(arg.ToString()))
            {
                // The name is taken from OriginalName and cut at the first space that is not
                // leading. For example, "AB-12 Kit" becomes "AB-12". A name with no space gives an
                // index of -1 and is kept whole, and a leading space at index 0 is also left as
                // is.
                var cachedProduct = arg as IRewardProgram;
                NewProductName = cachedProduct.OriginalName;
                var index = NewProductName.IndexOf(" ");
                if (index > 0)
                {
                    NewProductName = NewProductName.Substring(0, index).Trim();
                }
                var result = await PostData<ProductPointsResponse>("", new
                {
                    action = "getProductPoints",
                    data = NewProductName,
                    token = VMLocator.CurrentToken,
                }, withLoading: true);


                if (!result.Success)
                {
                    // On failure it returns silently, leaving NewProductName set and the page
                    // still open.
                    return;
                }
                var points = result.Points;

                // A match needs the same name and stored Points equal to the server's points.
                // Otherwise a second line with the same name is added.
                if (ClaimedProductList.Any(s => s.Name == NewProductName && s.Points == points))
                {
                    // Raising Quantity also fires the line's PropertyChanged handler, which
                    // recomputes the subtotal too.
                    ClaimedProductList.First(s => s.Name == NewProductName).Quantity += 1;
                    UpdatedSubTotal();
                }
                else
                {
                    // The initializer runs before the handler is attached, so setting Quantity to
                    // 1 does not trigger it. Add then raises CollectionChanged, which updates
                    // SubTotal.
                    var newClaimProduct = new ClaimedProduct { Name = NewProductName, Quantity = 1, Points = points };
                    newClaimProduct.PropertyChanged += NewClaimProduct_PropertyChanged;
                    ClaimedProductList.Add(newClaimProduct);
                }

                // The page is popped and the name cleared only after a line was added or
                // incremented.
                await Navigation.PopAsync();
                NewProductName = string.Empty;

            }
            else
            {
                await Page.DisplayAlert("Error", "Please enter product name", "Close");
            }
        }
        public ICommand ViewItemCommand => new Xamarin.Forms.Command(OnViewItem);

        async void OnViewItem(object arg)
        {
            // Only records with positive points are searched. A case-insensitive exact match on
            // Acme is tried first.
            var pointsDatas = (await CRDataBase.Database.PointsData.ToListAsync()).Where(s => s.Points > 0);
            var searchPointsData = pointsDatas.Where(s => s.Acme.ToLower().Equals(arg.ToString().ToLower())).FirstOrDefault();
            if (searchPointsData == null)
            {
                // The fallback takes the first Acme containing the text followed by a space. For
                // example, "ab-12" matches "AB-12 KIT" but not "AB-123".
                searchPointsData = pointsDatas.Where(s => s.Acme.ToLower().Contains(arg.ToString().ToLower() + " ")).FirstOrDefault();
            }

            // A datasheet link opens the product page. A missing or empty link falls through to
            // the alert.
            if (searchPointsData != null && searchPointsData.Datasheet != null)
            {
                var url = searchPointsData.Datasheet;
                if (!string.IsNullOrEmpty(url))
                {
                    CrosRefViewModel.OpenProductPage(url);
                    return;
                }
            }
            await new BaseViewModel().Page.DisplayAlert("Error", "Please enter product name", "Close");

        }


        private void UpdatedSubTotal()
        {
            // For example, lines of 50 pts × 2 and 30 pts × 1 give 130. The flags are signalled
            // here as well, because the SubTotal setter skips them when the sum is unchanged.
            SubTotal = ClaimedProductList.Sum(s => (s.Points * s.Quantity));
            this.RaisePropertyChanged(m => m.ShipButtonVisibility);
            this.RaisePropertyChanged(m => m.SubtotalVisibility);
            this.RaisePropertyChanged(m => m.PointsErrorVisibility);
        }
        /// <summary>
        /// With AvailablePoints 100 and SubTotal 130, the ship button is hidden and the points
        /// error is shown. With SubTotal 0, both the ship button and the subtotal are hidden.
        /// </summary>
        public bool ShipButtonVisibility => AvailablePoints >= SubTotal && SubtotalVisibility;
        public bool SubtotalVisibility => SubTotal != 0;
        public bool PointsErrorVisibility => AvailablePoints < SubTotal;

        public void GoToConfirmation()
        {
            // Applies the same rules as the flags below. The alerts and the page push are not
            // awaited.
            if (SubTotal == 0)
            {
                Page.DisplayAlert("Products not chosen", "Please add products to be shipped.", "Close");
                return;
            }
            if (AvailablePoints >= SubTotal)
            {
                Navigation.PushAsync(new RewardsConfirmationPage());
            }
            else
            {
                Page.DisplayAlert("Not enough Points", "You don't have enough points to redeem selected products.", "Close");
            }
        }
        public async void ShipProducts()
        {
            if (IsAgreeToTerms)
            {
                IsBusy = true;
                // Only each line's Name and Quantity are sent; points are not included.
                var result = await PostData<ResponseBase>("", new
                {
                    action = "sendClaim",
                    token = VMLocator.CurrentToken,
                    data = ClaimedProductList.Select(s => new { s.Name, s.Quantity })
                });
                if (result.Success)
                {
                    // Clearing raises CollectionChanged, which resets SubTotal to 0, and
                    // LoadPoints then refreshes the balances from the server.
                    ClaimedProductList.Clear();
                    await LoadPoints();
                }
                // Busy is cleared and the page is popped whether or not the claim succeeded.
                IsBusy = false;
                await Navigation.PopAsync();
            }
            else
            {
                await Page.DisplayAlert("Error", "Please indicate that you have read and agree to the Terms and Conditions.", "Close");
            }
        }
    }
}
