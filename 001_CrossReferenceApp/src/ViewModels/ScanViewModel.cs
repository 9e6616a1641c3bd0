/*
 * Checks a scanned barcode against rules that depend on the user's role, then posts it to the
 * server with role-specific fields. CheckResult resets every message and visibility flag, stores
 * the code, and on success shows the send button. For Rep users it also requires a location check
 * and stores the current position, which Send later includes. SearchDistributerCommand lets the
 * user pick a distributor name, with a five-second limit on the nearby search. Send then shows the
 * server's message, coloured by outcome. The expected order of calls is CheckResult, then
 * optionally SearchDistributer, then Send.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace CrossReferenceApp.ViewModels
{
    public class ScanViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only to build the "Incorrect barcode." message.
        /// </summary>
        private string ScannedBarcodeName { get => "barcode"; }


        string label = "Scan barcode on Scan to Get Rewards card:";
        public string BarcodeLabel { get => label; }


        bool disNameVisable = false;
        public bool DisNameVisable
        {
            set
            {
                if (disNameVisable == value) return;
                disNameVisable = value;
                RaisePropertyChanged();
            }
            get { 
                return disNameVisable;
            }
        }


        bool disNameForContractVisable = false;
        public bool DisNameForContractVisable
        {
            set
            {
                if (disNameForContractVisable == value) return;
                disNameForContractVisable = value;
                RaisePropertyChanged();
            }
            get
            {
                return disNameForContractVisable;
            }
        }


        string distributerName = string.Empty;
        public string DistributerName
        {
            set
            {
                if (string.Equals(distributerName, value, StringComparison.Ordinal)) return;

                distributerName = value;
                RaisePropertyChanged();
            }
            get
            {
                return distributerName;
            }
        }

        string messageText;
        public string MessageText
        {
            set
            {
                if (string.Equals(messageText, value, StringComparison.Ordinal)) return;

                messageText = value;

                RaisePropertyChanged();
            }
            get
            {
                return messageText;
            }
        }
        Color messageColor = Color.Green;
        public Color MessageColor
        {
            set
            {
                if (object.Equals(messageColor, value)) return;

                messageColor = value;
                RaisePropertyChanged();
            }
            get
            {
                return messageColor;
            }
        }

        bool sendButtonVisibility;
        public bool SendButtonVisibility
        {
            set
            {
                if (sendButtonVisibility == value)
                    return;

                sendButtonVisibility = value;
                RaisePropertyChanged();
            }
            get
            {
                return sendButtonVisibility;
            }
        }

        bool successVisibility;
        public bool SuccessVisibility
        {
            set
            {
                if (successVisibility == value)
                    return;

                successVisibility = value;
                RaisePropertyChanged();
            }
            get
            {
                return successVisibility;
            }
        }
        bool failedVisibility;
        public bool FailedVisibility
        {
            set
            {
                if (failedVisibility == value)
                    return;

                failedVisibility = value;
                RaisePropertyChanged();
            }
            get
            {
                return failedVisibility;
            }
        }

        string scannedBarcode;
        private string ScannedBarcode
        {
            set
            {
                if (string.Equals(scannedBarcode, value, StringComparison.Ordinal)) return;

                scannedBarcode = value;
                RaisePropertyChanged();
            }
            get
            {
                return scannedBarcode;
            }
        }

        Plugin.Geolocator.Abstractions.Position currentPosition;
        Plugin.Geolocator.Abstractions.Position CurrentPosition
        {
            set
            {
                if (object.Equals(currentPosition, value)) return;

                currentPosition = value;
                RaisePropertyChanged();
            }
            get
            {
                return currentPosition;
            }
        }


        public async System.Threading.Tasks.Task<bool> CheckResult(string result)
        {
            // Everything is reset first so that no state from a previous scan stays on screen if
            // this one fails early.
            SendButtonVisibility = false;
            DisNameVisable = false;
            DisNameForContractVisable = false;
            MessageText = string.Empty;
            SuccessVisibility = false;
            FailedVisibility = false;
            MessageColor = Color.Green;

            ScannedBarcode = result;

            // When this constant is set, the shared current user is switched to Contractor before
            // any role check, so every rule below applies the contractor path.
            if (Constants.FIXED_TO_CONTRACTOR_TYPE)
            {
                VMLocator.CurrentUser.Role = Models.RoleType.Contractor;
            }

            // The pattern is anchored, so IsMatch is true only if every character is A-Z, 0-9 or a
            // hyphen.
            Regex regex = new Regex("^[A-Z0-9-]+$");

            // A code passes only with exactly 10 characters, every character A-Z, 0-9 or '-', and
            // a first character of '0'. For example, "0O12345678" passes, while a 9-character
            // code, a lowercase letter or a leading '1' fails.
            if (!( result.Length == 10 && regex.IsMatch(result) && result[0] == '0'))
            {
                MessageText = "Incorrect " + ScannedBarcodeName + ".";
                if (VMLocator.CurrentUser.Role == Models.RoleType.Contractor)
                {
                    // Only contractors get the hint about where the card is found.
                    MessageText += " The barcode is on the \"Scan to Get Rewards\" card inside the product package";
                }
                MessageColor = Color.Red;
                return false;
            }



            if (VMLocator.CurrentUser.Role != Models.RoleType.Contractor)
            {
                // For every non-contractor role, the second character must also be 'O'.
                if (result[1] != 'O')
                {
                    MessageText = "Wrong barcode. Please scan barcode code found outside of the product package";
                    MessageColor = Color.Red;
                    return false;
                }
            }

         
            if (VMLocator.CurrentUser.Role == Models.RoleType.Rep)
            {
                DisNameForContractVisable = false;
                IsBusy = true;
                // The first tuple item decides success, and the third is shown as the error text.
                // IsBusy is set only on this Rep path, and it is cleared on both exits.
                var geoCheck = await EnsureGEOPosition();
                if (!geoCheck.Item1)
                {
                    MessageText =  geoCheck.Item3;
                    MessageColor = Color.Red;
                    IsBusy = false;
                    return false;
                }
                // The stored position is what Send reports as latitude and longitude.
                CurrentPosition = await CrossGeolocator.Current.GetPositionAsync();
            }
            else
            {
                // Any role other than Rep gets the contractor-name field.
                DisNameForContractVisable = true;
            }

            MessageText = "Barcode is successfully scanned.";
            SendButtonVisibility = true;
            // The distributor-name field is shown only for Rep users, matching the
            // distributor_name that Send posts for them.
            DisNameVisable = VMLocator.CurrentUser.Role == Models.RoleType.Rep;
            IsBusy = false;
            return true;
        }


        public ICommand SearchDistributerCommand => new Xamarin.Forms.Command(SearchDistributer);

        async void SearchDistributer()
        {
            // vm is declared before assignment so the callback can refer to it and detach itself.
            ScanShowDistributerViewModel vm = null;
			vm = new ScanShowDistributerViewModel(
				(distibuter) =>
				{
					Navigation.PopAsync();
					DistributerName = distibuter.FullNameInOneLine;
                    // Clearing the callback makes any later selection from the same picker do
                    // nothing.
                    vm.OnComplete = null;
				}
			)
			{ ShouldShowNAoption = true };
			var TIMEOUT_TO_FIND_DISTRIBUTORLIST = 5000;
			var findDistributorTask = vm.FindNearByDistibutersByGeocode();

			// If the five-second delay finishes first, the name is cleared, an opened list page is
			// popped, and the callback is detached. A search that completes late then cannot set
			// the name; the search itself is not awaited further.
			if (await System.Threading.Tasks.Task.WhenAny(findDistributorTask,
				System.Threading.Tasks.Task.Delay(TIMEOUT_TO_FIND_DISTRIBUTORLIST)) != findDistributorTask)
			{
				DistributerName = string.Empty;
				if (vm.OpenedDistributorListPage) await Navigation.PopAsync();
				vm.OnComplete = null;
			}
		}


        public async void Send()
        {
            Models.ResponseBase result = null;
            if (VMLocator.CurrentUser.Role == Models.RoleType.Rep)
            {
                // For Rep users the payload adds the chosen distributor and the stored position.
                // If CheckResult has not stored a position, the coordinates are sent as null
                // through ?..
                result = await PostData<Models.ResponseBase>("", new
                {
                    action = "sendRepScan",
                    token = VMLocator.CurrentToken,
                    barcode = ScannedBarcode,
                    distributor_name = DistributerName,
                    latitude = CurrentPosition?.Latitude,
                    longitude = CurrentPosition?.Longitude
                }, true, false, false);
            }
            else if (VMLocator.CurrentUser.Role == Models.RoleType.Contractor)
            {
                // Contractors send the trimmed name as contractor_name, and other roles send only
                // the barcode.
                result = await PostData<Models.ResponseBase>("", new
                {
                    action = "sendScan",
                    token = VMLocator.CurrentToken,
                    barcode = ScannedBarcode,
                    contractor_name = DistributerName.Trim()
                }, true, false, false);
            }
            else
            {
                result = await PostData<Models.ResponseBase>("", new
                {
                    action = "sendScan",
                    token = VMLocator.CurrentToken,
                    barcode = ScannedBarcode
                }, true, false, false);
            }



            // The send button is hidden after any response. Only a success also hides the
            // contractor-name field.
            SendButtonVisibility = false;
            if (result.Success)
            {
                DisNameForContractVisable = false;
                SuccessVisibility = true;
                MessageColor = Color.Green;
            }
            else
            {
                FailedVisibility = true;
                MessageColor = Color.Red;
            }
            MessageText = result.Message;
        }
    }
}
