using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Windows.Input;
using CrossReferenceApp.Data;
using CrossReferenceApp.Pages;
using CrossReferenceApp.Util;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
    /// <summary>
    /// View model for the distributor search, either by device location or by typed city/ZIP. The
    /// result and detail pages are bound to this same instance, so they see the same Result and
    /// SelectedDistributor.
    /// </summary>
    public class DistributorViewModel : BaseViewModel
    {
        private int selectedStateIndex = -1;
        public int SelectedStateIndex
        {
            get
            {
                return selectedStateIndex;
            }
            set
            {
                if (selectedStateIndex == value)
                    return;
                selectedStateIndex = value;
                RaisePropertyChanged(() => SelectedStateIndex);
            }
        }

        private string cityOrZip = string.Empty;
        public string CityOrZip
        {
            get
            {
                return cityOrZip;
            }
            set
            {
                // The comparison ignores case, so a change of letter case alone keeps the old text
                // and raises no change.
                if (string.Equals(cityOrZip, value, StringComparison.OrdinalIgnoreCase))
                    return;
                cityOrZip = value;
                RaisePropertyChanged(() => CityOrZip);
            }
        }

        private List<Distributor> result = new List<Distributor>();
        public List<Distributor> Result
        {
            get
            {
                return result;
            }
            set
            {
                if (Equals(result, value))
                    return;
                result = value;
                RaisePropertyChanged(() => Result);
            }
        }

        private Distributor selectedDistributor;
        public Distributor SelectedDistributor
        {
            get
            {
                return selectedDistributor;
            }
            set
            {
                if (object.Equals(selectedDistributor, value))
                    return;
                selectedDistributor = value;
                RaisePropertyChanged(() => SelectedDistributor);
            }
        }

        private bool noresult = false;
        public bool Noresult
        {
            get
            {
                return noresult;
            }
            set
            {
                if (noresult == value)
                    return;
                noresult = value;
                RaisePropertyChanged(() => Noresult);
            }
        }

        private string noResultText = "No distributors found nearby";

        public string NoResultText
        {
            get
            {
                return noResultText;
            }
            set
            {
                if (string.Equals(noResultText, value, StringComparison.OrdinalIgnoreCase))
                    return;
                noResultText = value;
                RaisePropertyChanged(() => NoResultText);
            }
        }


        private bool loadingDistributers = false;
        public bool LoadingDistributers
        {
            get
            {
                return loadingDistributers;
            }
            set
            {
                if (loadingDistributers == value)
                    return;
                loadingDistributers = value;
                RaisePropertyChanged(() => LoadingDistributers);
            }
        }

        private bool shouldShowNAoption;
        public bool ShouldShowNAoption
        {
            get
            {
                return shouldShowNAoption;
            }
            set
            {
                if (shouldShowNAoption == value)
                    return;

                shouldShowNAoption = value;
                RaisePropertyChanged(() => ShouldShowNAoption);
            }
        }

        /// <summary>
        /// Searches only when EnsureGEOPosition reports success in Item1. Otherwise Item2 and Item3
        /// become the alert's title and message.
        /// </summary>
        public async System.Threading.Tasks.Task FindNearByDistibutersByGeocode()
        {
            var result = await EnsureGEOPosition();
            if (result.Item1)
            {
                await SearchDistributers();
            }
            else
            {
                await Page.DisplayAlert(result.Item2, result.Item3, "Close");
            }
        }

        public void FindNearByDistibutersByZipCode()
        {
            // Connectivity is checked only on iOS and other platforms count as connected. A failed
            // request there ends up in the catch inside SearchDistributers.
            bool hasConnection = Device.RuntimePlatform == Device.iOS ? CrossConnectivity.Current.IsConnected : true;
            if (!hasConnection)
            {
                Page.DisplayAlert("Connection Error", "Not connected to the internet. Please check your network settings.", "Close");
                return;
            }
            if (!ValidateData())
            {
                Page.DisplayAlert("Error", "Please complete at least one of the fields in order to search Distributor.", "Close");
                return;
            }
            // Not awaited, so this method returns while the geocode and search are still running.
            SearchDistributers(false).DoNotAwait();
        }

        private bool openedDistributorListPage = false;

        public bool OpenedDistributorListPage
        {
            get
            {
                return openedDistributorListPage;
            }
            set
            {
                if (openedDistributorListPage == value)
                    return;
                openedDistributorListPage = value;
                RaisePropertyChanged(() => OpenedDistributorListPage);
            }
        }

        /// <summary>
        /// Result is cleared and the result page pushed before any awaiting, so the page opens
        /// empty with the loading flag on instead of showing the previous search.
        /// </summary>
        private async System.Threading.Tasks.Task SearchDistributers(bool useGeoPosition = true)
        {
            Noresult = false;
            Result = new List<Distributor>();
            Navigation.PushAsync(new DisResultPage() { BindingContext = this }).DoNotAwait();
            OpenedDistributorListPage = true;
            LoadingDistributers = true;
            RaisePropertyChanged(() => LoadingDistributers);

            // Distributors are listed only from an origin this search found.
            bool hasOrigin = useGeoPosition;
            if (useGeoPosition)
            {
                // A cached location is preferred, and a fresh fix is requested only when none is
                // cached.
                var position = await CrossGeolocator.Current.GetLastKnownLocationAsync();
                if (position == null)
                {
                    position = await CrossGeolocator.Current.GetPositionAsync(null, null, false);
                }
                // OriginGeoPostion is set on the Distributor type, not on one instance, so every
                // distributor read afterwards sees this origin.
                Distributor.OriginGeoPostion = new GeoPosition { Latitude = position.Latitude, Longitude = position.Longitude };
            }
            else
            {

                CityOrZip = CityOrZip.Trim();
                // Exactly five digits is sent as a US ZIP, e.g. "90210". Any other text, such as
                // "M5V 2T6" or any city name, is sent with "Canada".
                bool matchingZip = Regex.IsMatch(CityOrZip, @"^\d{5}$");
                string countryName = matchingZip ? "US" : "Canada";
                string finalUrl = Constants.GeocodeApiUrl + "?address=" + CityOrZip + "," + countryName + "&key=YOUR_GOOGLE_MAPS_API_KEY";
                var httpClient = new HttpClient();
                try
                {
                    var jsText = await httpClient.GetStringAsync(finalUrl);
                    if (jsText != null && jsText.Length > 0)
                    {
                        JObject jObject = JObject.Parse(jsText);
                        if (jObject["status"].ToString() == "OK")
                        {
                            // Only the first geocode result's location is used.
                            var location = jObject["results"][0]["geometry"]["location"];
                            double lat = location["lat"].Value<double>();
                            double lng = location["lng"].Value<double>();
                            Distributor.OriginGeoPostion = new GeoPosition { Latitude = lat, Longitude = lng };
                            // hasOrigin becomes true only here. ZERO_RESULTS, other statuses, an
                            // empty body or an exception all leave Result empty, so Noresult ends
                            // true.
                            hasOrigin = true;
                        }
                        else if (jObject["status"].ToString() == "ZERO_RESULTS")
                        {
                            await Page.DisplayAlert("Error", "Sorry we could not recognize entered zip/postal code, please ensure that you entered correct zip/postal code.", "Close");
                        }
                        else
                        {
                            await Page.DisplayAlert("Error", "Oops something went wrong. We're working on getting this fixed as soon as we can. Please try again later. ", "Close");
                        }
                    }

                }
                catch (Exception)
                {
                    await Page.DisplayAlert("Error", "Search failed. Please ensure you are connected to the Internet.", "Close");
                }

            }

            if (hasOrigin)
                await ShowDistributersNearBy();
            LoadingDistributers = false;
            RaisePropertyChanged(() => LoadingDistributers);

            // Computed after loading ends, so the empty-state text never shows while the search is
            // still running.
            Noresult = Result.Count == 0;
            RaisePropertyChanged(() => Noresult);

        }

        private async System.Threading.Tasks.Task ShowDistributersNearBy()
        {
            var allDistributors = await CRDataBase.Database.Distributors.ToListAsync();
            // Only distributors with a positive CalculateDistance are kept. The list is then
            // sorted by Distance and cut to the 20 closest.
            Result.AddRange(allDistributors.Where(s => s.CalculateDistance > 0));
            Result = Result.OrderBy(s => s.Distance).Take(20).ToList();
            // When the closest distributor is in Canada, the first stored distributor is put on
            // top as well. The list can then hold 21 entries, and that entry may also appear
            // further down.
            if (Result.Count > 0 && Result.FirstOrDefault().Country.ToLower() == "canada")
                Result.Insert(0, allDistributors.FirstOrDefault());
            RaisePropertyChanged(() => Result);
        }

        public virtual void OnSelectDistributer(Distributor selected)
        {
            SelectedDistributor = selected;
            Navigation.PushAsync(new DisItemPage() { BindingContext = this });
        }

        public ICommand UnknownDisCommand
        {
            get
            {
                return new Command(SelectUnknownDis);
            }
        }

        private void SelectUnknownDis()
        {
            // A placeholder with only a Name, so the user can carry on when their distributor is
            // not listed.
            OnSelectDistributer(new Distributor { Name = "Unknown/Not on list" });
        }

        private bool ValidateData()
        {
                         // Either a chosen state or any city/ZIP text is enough. Whitespace-only
                         // text passes here and is trimmed to empty just before geocoding.
                         if (SelectedStateIndex == -1 && string.IsNullOrEmpty(CityOrZip))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A static cache shared by all instances. LoadStates queries only while it is empty, so
        /// with no distributors stored, the query runs again on every call.
        /// </summary>
        public static List<string> StateList { get; set; } = new List<string>();

        public async System.Threading.Tasks.Task LoadStates()
        {
            if (StateList.Count == 0)
            {
                StateList = (await CRDataBase.Database.Query<Distributor>("SELECT DISTINCT State from Distributor")).OrderBy(s => s.State).Select(s => s.State).ToList();

            }

        }
    }

    public class GeoPosition
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
