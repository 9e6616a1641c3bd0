/*
 * Supplies the navigation, busy-state and server-call helpers that the app's view models inherit.
 * Navigation and Page resolve against an assigned INavigation or the main page's, and the Remove*
 * and PopTo methods edit that stack by index. GetList, GetString and PostData wrap the IWebService
 * from DependencyService and set IsBusy around the await. They turn failures into alerts, or into
 * a modal LoginPage when HasTokenError matches the message. EnsureToken, LoadMessages and the
 * location checks build on these calls, and IsEmail validates addresses with a timed regular
 * expression.
 */
using CrossReferenceApp.Pages;
using CrossReferenceApp.Services;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CrossReferenceApp.Models;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Plugin.Geolocator.Abstractions;

namespace CrossReferenceApp.ViewModels
{
	public class BaseViewModel : ObservableObject
	{
		/// <summary>
		/// When null, Navigation falls back to Application.Current.MainPage.Navigation, so a view
		/// model works before any page assigns its own navigation.
		/// </summary>
		INavigation navigation;
		private string loadingtext = "Loading...";
		public INavigation Navigation
		{
			get
			{
				if (navigation != null)
					return navigation;
				else
					return Application.Current.MainPage.Navigation;
			}
			set
			{
				if (object.Equals(navigation, value))
				{
					return;
				}

				navigation = value;
				// Page is derived from Navigation, so both properties are announced when the
				// navigation changes.
				RaisePropertyChanged("Page");
				RaisePropertyChanged("Navigation");
			}
		}

		/// <summary>
		/// Top of the current stack. It is null when that page is not a ContentPage, and reading it
		/// on an empty stack throws.
		/// </summary>
		public ContentPage Page
		{
			get { return Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] as ContentPage; }
		}

		bool isBusy;
		public bool IsBusy
		{
			get
			{
				return isBusy;
			}

			set
			{
				if (isBusy == value)
				{
					return;
				}

				isBusy = value;
				RaisePropertyChanged("IsBusy");
				this.RaisePropertyChanged(v => v.IsBusy);
			}
		}

		public string LoadingText
		{
			get
			{
				return loadingtext;
			}

			set
			{
				if (object.Equals(loadingtext, value))
				{
					return;
				}

				loadingtext = value;
				RaisePropertyChanged("LoadingText");
				this.RaisePropertyChanged(v => v.LoadingText);
			}
		}

		/// <summary>
		/// Compares exact runtime types, so a page whose type is a subclass of T does not count.
		/// </summary>
		public bool NavigationHasPageOf<T>() where T : Page
		{
			var typeT = typeof(T);
			return Navigation.NavigationStack.Any(s => s.GetType() == typeT);
		}

		/// <summary>
		/// Count is read once and index 1 is removed on each pass, leaving the root and the top
		/// page. With [A, B, C, D] the loop runs twice, removing B then C, and leaves [A, D].
		/// </summary>
		public void RemovePrevsExceptRoot()
		{
			int count = Navigation.NavigationStack.Count;
			 for (int i = 1; i <= count - 2; i++)
			{
				Navigation.RemovePage(Navigation.NavigationStack[1]);
			}
		}

		/// <summary>
		/// Keeps the root and the last leaveLastPages pages. With [A, B, C, D, E] and 2, it removes
		/// 5 - 1 - 2 = 2 pages, B and C, leaving [A, D, E]; the loop does not run when
		/// leaveLastPages is count - 1 or more.
		/// </summary>
		public void RemovePrevsExceptRootAnd(int leaveLastPages)
		{
			int count = Navigation.NavigationStack.Count;
			for (int i = 1; i <= (count - 1 - leaveLastPages); i++)
			{
				Navigation.RemovePage(Navigation.NavigationStack[1]);
			}
		}

		/// <summary>
		/// count is the stack size minus two, and the inclusive loop removes index 0 count + 1
		/// times, so only the top page remains. [A, B, C] gives count 1, two removals, and leaves
		/// [C].
		/// </summary>
		public void RemoveAllPrevs()
		{
			int count = Navigation.NavigationStack.Count -2;
			 for (int i = 0; i <= count; i++)
			{
				Navigation.RemovePage(Navigation.NavigationStack[0]);
			}
		}

		/// <summary>
		/// Removes the page directly under the top, so the stack needs at least two pages.
		/// </summary>
		public void RemovePreviousPage()
		{
			Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
		}

		/// <summary>
		/// Count is re-read on each pass, so each removal takes the page that is then under the
		/// top. [A, B, C, D] with 2 removes C, then B, and leaves [A, D].
		/// </summary>
		public void RemovePrevPages(int pagesCount)
		{
			for (var i = 0; i < pagesCount; i++)
			{
				int count = Navigation.NavigationStack.Count - 1;
				Navigation.RemovePage(Navigation.NavigationStack[count - 1]);
			}
		}

		/// <summary>
		/// Removes the current top page removeCount times through RemovePage rather than PopAsync,
		/// and nothing is awaited.
		/// </summary>
		public void RemovePages(int removeCount)
		{
			for (var i = 1; i <= removeCount; i++)
			{
				Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
			}
		}

		public void PopTo<T>()
		{
			// Pops back to the first page of type T already on the stack, removing the pages
			// between. If there is none, or it is on top, nothing happens.
			var targetPage = Navigation.NavigationStack.FirstOrDefault(s => s.GetType() == typeof(T));
			if (targetPage != null && targetPage != Navigation.NavigationStack.Last())
			{
				// With [A, T, B, C] the page under the top is B, so B is removed. T is then under
				// C, and PopAsync leaves [A, T].
				while (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] != targetPage)
					RemovePreviousPage();
				Navigation.PopAsync();
			}
		}

		/// <summary>
		/// IsBusy is cleared only when withLoading set it. The response is returned in every case,
		/// so callers still check Success after any alert or login prompt.
		/// </summary>
		public async Task<TResponce> GetList<TResponce>(string resource, bool withLoading = true, bool shouldDisplayError = true, string baseUrl = "") where TResponce : ResponseBase, IResponse
		{
			if (withLoading)
				IsBusy = true;

			var response = await DependencyService.Get<IWebService>().Get<TResponce>(resource, baseUrl);

			if (withLoading)
				IsBusy = false;

			if (!response.Success & shouldDisplayError)
			{
				if (HasTokenError(response.Message))
				{
					ShowLoginPage();
				}
				else
				{
					await Page.DisplayAlert("Error", response.Message, "Close");
				}
			}
			return response;
		}

		/// <summary>
		/// timeOut is passed through to the web service, and its default comes from
		/// Constants.REQUEST_TIMEOUT.
		/// </summary>
		public async Task<string> GetString(string resource, string baseUrl = "", bool withLoading = true, int timeOut = Constants.REQUEST_TIMEOUT, bool shouldDisplayError = true)
		{
			if (withLoading)
				IsBusy = true;

			var incomingData = await DependencyService.Get<IWebService>().GetString(resource, baseUrl, timeOut);

			if (withLoading)
				IsBusy = false;

			// Text without a brace that is not an array is treated as an error message: it is
			// shown when shouldDisplayError is set, and an empty string is returned.
			if (incomingData.Contains("{") || incomingData.StartsWith("["))
				return incomingData;

			if (shouldDisplayError)
				await Page.DisplayAlert("Error", incomingData, "Close");
			return string.Empty;
		}

		public async Task<Tout> PostData<Tout>(string resource, object postObject = null, bool withLoading = true, bool shouldDisplayError = true, bool displayServerMessage = true, bool simulateTokenError = false, string baseUrl = "") 
			where Tout : ResponseBase
		{ 
			if (withLoading)
				IsBusy = true;

			var response = await DependencyService.Get<IWebService>().Post<Tout>(resource, postObject, baseUrl);

			if (withLoading)
				IsBusy = false;

			bool messageDisplayed = false;
			// With simulateTokenError the block is always entered and the login page opens.
			// Otherwise it needs a failure, shouldDisplayError and a non-empty message.
			if (((!response.Success & shouldDisplayError) | simulateTokenError) && (!string.IsNullOrEmpty(response.Message) | simulateTokenError))
			{
				messageDisplayed = true;
				if (HasTokenError(response.Message) | simulateTokenError)
				{
					ShowLoginPage();
				}
				else
				{
					await Page.DisplayAlert(DlgTitle(response.Message), response.Message, "Close");
				}
			}

			// Any remaining server message, including one on success, is shown with no title; only
			// a failure's opens the login page. messageDisplayed prevents a second alert for the
			// same message.
			if (!string.IsNullOrEmpty(response.Message) & displayServerMessage & !messageDisplayed)
			{
				// Example: a failure with shouldDisplayError false, displayServerMessage true and
				// a message that HasTokenError matches skips the block above. It shows this
				// untitled alert, then opens the login page.
				await Page.DisplayAlert("", response.Message, "Close");
				if (!response.Success && HasTokenError(response.Message))
				{
					ShowLoginPage();
				}
			}

			return response;
		}

		/// <summary>
		/// async void, so callers carry on without waiting for the modal push to finish.
		/// </summary>
		async void ShowLoginPage()
		{
			await Navigation.PushModalAsync(new LoginPage(isModal: true));
		}

		public bool HasTokenError(string message)
		{
			// Case-insensitive substring test, so any message mentioning "token" or "login"
			// counts. A null message counts as none.
			if (message != null && (message.ToLower().Contains(Constants.SERVER_TOKEN_ERROR_WORDS_1) || message.ToLower().Contains(Constants.SERVER_TOKEN_ERROR_WORDS_2)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses VMLocator.CurrentToken when it is set; otherwise it requests a token with action
		/// "getToken", and PostData's alerts apply to that request. onSuccess is not called when
		/// the request fails, and because the method is async void the caller cannot await the
		/// callback.
		/// </summary>
		public async void EnsureToken(Action<string> onSuccess)
		{
			if (string.IsNullOrEmpty(VMLocator.CurrentToken))
			{
				var result = await PostData<TokenResponse>("", new { action = "getToken" });
				if (result.Success)
				{
					onSuccess?.Invoke(result.Token);
				}
			}
			else
			{
				onSuccess?.Invoke(VMLocator.CurrentToken);
			}
		}

		/// <summary>
		/// Returns the title "Error" for any message.
		/// </summary>
		string DlgTitle(string errMsg)
		{
			return "Error";
		}

		/// <summary>
		/// The local part is either quoted, or starts and ends with a letter or digit with no two
		/// dots in a row. The domain is either a bracketed dotted-quad or dotted labels ending in a
		/// label of 2 to 24 characters. A match that runs past 250 ms makes Regex.IsMatch throw
		/// RegexMatchTimeoutException.
		/// </summary>
		public static bool IsEmail(string value)
		{
			var patternStrict = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
				@"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

			if (string.IsNullOrEmpty(value))
				return false;

			return Regex.IsMatch(value, patternStrict, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
		}

		/// <summary>
		/// Returns (ok, title, message). ok is true only when permission is granted, either already
		/// or after a request, and geolocation is enabled; every false result carries an alert
		/// title and text.
		/// </summary>
		public async Task<Tuple<bool, string, string>> EnsureGEOPosition()
		{
			var locationAvailable = IsLocationAvailable();
			if (locationAvailable)
			{
				var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
				if (status == PermissionStatus.Disabled)
				{
					return new Tuple<bool, string, string>(false, "Location setting is disabled", "Please enable Location in your phone settings.");
				}
				else if (status == PermissionStatus.Granted)
				{
					var isGeolocationEnabled = CrossGeolocator.Current.IsGeolocationEnabled;
					if (!isGeolocationEnabled)
					{
						return new Tuple<bool, string, string>(false, "Location setting is disabled", "Please enable Location in your phone settings.");
					}
					return new Tuple<bool, string, string>(true, string.Empty, string.Empty);
				}
				else
				{
					// Any request result other than Granted, Disabled or Denied falls through to
					// the final "doesn't support Geolocation" tuple, as does an unavailable
					// location service.
					var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Location });
					if (results[Permission.Location] == PermissionStatus.Granted)
					{
						var isGeolocationEnabled = CrossGeolocator.Current.IsGeolocationEnabled;
						if (!isGeolocationEnabled)
						{
							return new Tuple<bool, string, string>(false, "Location setting is disabled", "Please enable Location in your phone settings.");
						}
						return new Tuple<bool, string, string>(true, string.Empty, string.Empty);
					}
					else if (results[Permission.Location]== PermissionStatus.Disabled)
					{
                        return new Tuple<bool, string, string>(false, "Location setting is disabled", "Please enable Location in your phone settings.");
                    }
                    else if (results[Permission.Location] == PermissionStatus.Denied)
					{
						return new Tuple<bool, string, string>(false, "Access Denied", "Please give permission to access Location.");
					}										
				}
			}
			return new Tuple<bool, string, string>(false, "Error", "Sorry, your device doesn't support Geolocation.");
		}

		/// <summary>
		/// IsSupported is checked first, so CrossGeolocator.Current is read only on platforms that
		/// have an implementation.
		/// </summary>
		public bool IsLocationAvailable()
		{

			if (!CrossGeolocator.IsSupported)
				return false;

			return CrossGeolocator.Current.IsGeolocationAvailable;
		}

		/// <summary>
		/// Posts the action name with the current token. On failure PostData has already alerted,
		/// so the method returns without navigating; otherwise it pushes a MessagesPage bound to
		/// the response.
		/// </summary>
		protected async Task LoadMessages(string resource, string actionName, string mockTitle)
		{
			var result = await PostData<MessageResponse>(resource, new { action = actionName, token = VMLocator.CurrentToken});

			if (!result.Success)
				return;

			var messageVm = new MessagesViewModel(result);
			await Navigation.PushAsync(new MessagesPage { BindingContext = messageVm });
		}

		/// <summary>
		/// Builds a fixed MessageResponse locally, with a group header row, text rows and separator
		/// rows. It pushes the response the same way LoadMessages does, without any server call.
		/// </summary>
		protected async Task MockHistoryPage(string title)
		{
			var response = new MessageResponse
			{

				ListOfMsg = new System.Collections.Generic.List<Message>
				{
					new Message {Group = "April 2018"},
					new Message{Text = "04/03/2018 - ABC123 Qty:1 Point Earned: 43"},
					new Message{Text = "04/25/2018 – DEF456 Qty:3 Point Earned: 69"},
					new Message{Separator = 1},
					new Message{Text = "04/03/2018 - SFD334 Qty:2 Point Earned: 14"},
					new Message{Text = "04/25/2018 – FGD456 Qty:5 Point Earned: 57"},
					new Message{Separator = 1},
				},
				Title = title
			};
			var vm = new MessagesViewModel(response);
			await Navigation.PushAsync(new MessagesPage { BindingContext = vm });
		}
	}
}
