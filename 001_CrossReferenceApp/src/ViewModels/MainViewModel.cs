using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using CrossReferenceApp.Data;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;
using CrossReferenceApp.Services;
using CrossReferenceApp.Util;
using Plugin.Settings;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
	/// <summary>
	/// A shared view model reached through Current. It pulls newer data revisions from the server
	/// into the local database and settings, and tracks the unread counts shown on the badge.
	/// </summary>
	public class MainViewModel : BaseViewModel
	{
		public MainViewModel()
		{
			UnreadItems = new UnreadItemsCount();
		}

		public UnreadItemsCount UnreadItems
		{
			get
			{
				return unreadItems;
			}
			set
			{
				if (object.Equals(unreadItems, value))
					return;
				// AccountNewItemsCount, HasNewItemsForAccount and HasAccount all read from
				// UnreadItems, so they are raised together with it.
				unreadItems = value;
				RaisePropertyChanged(() => AccountNewItemsCount);
				RaisePropertyChanged(() => HasNewItemsForAccount);
				RaisePropertyChanged(() => HasAccount);
				RaisePropertyChanged(() => UnreadItems);
			}
		}

		private UnreadItemsCount unreadItems;

		public event EventHandler<EventArgs> DatabaseUpdated;

		public event EventHandler<EventArgs> OnCheckedNewItems;

		public static MainViewModel Current
		{
			get
			{
				if (current == null)
				{
					current = new MainViewModel();
				}
				return current;
			}
		}

		public int AccountNewItemsCount
		{
			get
			{
				return UnreadItems.TotalCount;
			}
		}

		public bool HasAccount
		{
			get
			{
				// True only when no account was ever saved on this device and there is no unread
				// badge to show.
				return !LoginViewModel.HasAccount && !HasNewItemsForAccount;
			}
		}

		public bool HasNewItemsForAccount
		{
			get
			{
				return LoginViewModel.LogedIn && UnreadItems.TotalCount > 0;
			}
		}

		public void RefreshBadge()
		{
			RaisePropertyChanged(() => HasAccount);
			RaisePropertyChanged(() => HasNewItemsForAccount);
		}

		private static MainViewModel current;

		/// <summary>
		/// Keeps overlapping calls of CheckDataUpdates from running at the same time. A second call
		/// while one is running does nothing.
		/// </summary>
		bool isChecking = false;

		public async void CheckDataUpdates()
		{
			if (!isChecking)
			{
				isChecking = true;
				bool isDataUpdated = false;
				await CRDataBase.Database.Init();

				var response = await GetList<ListResponse<DataRevisionResponse>>("links", false, false, Constants.BaseLinkUrl);
				// Items are read by position: [0] cross-reference, [1] distributors, [2] PDF
				// catalog if present, [3] redeem points if present. Fewer than two items skips
				// every update.
				if (response.Success && response.Items.Count >= 2)
				{
					var crServerRevison = response.Items[0];
					var localRevision = await CRDataBase.Database.RecordVersions.FirstOrDefaultAsync();
					if (crServerRevison.Revision > localRevision.CRVersion)
					{
						IsBusy = true;
						LoadingText = "Updating cross reference data...";
						var crResponse = await GetList<ListResponse<CRModel>>("productxref", false, false, Constants.BaseLinkUrl);
						if (crResponse.Success)
						{
							// The table is cleared, then refilled, and only then is the version
							// stored. If a step before the version write fails, the next check
							// sees the old version and tries again.
							await CRDataBase.Database.ClearData<CRModel>();
							await CRDataBase.Database.AddCrossReffData(crResponse.Items);
							await CRDataBase.Database.UpdateCrossRefDataVersion(crServerRevison.Revision);
							CrossSettings.Current.AddOrUpdateValue(Constants.CREFERENCE_DATA, crServerRevison.Revision);
							isDataUpdated = true;
						}
					}

					var disServerRevision = response.Items[1];
					if (disServerRevision.Revision > localRevision.DisVersion)
					{
						IsBusy = true;
						LoadingText = "Updating distributors data...";
						var disResponse = await GetList<ListResponse<Distributor>>("distributors", false, false, Constants.BaseLinkUrl);
						if (disResponse.Success)
						{
							await CRDataBase.Database.ClearData<Data.Distributor>();
							await CRDataBase.Database.InsertAll(disResponse.Items);
							await CRDataBase.Database.UpdateDistributerDataVersion(disServerRevision.Revision);
							CrossSettings.Current.AddOrUpdateValue(Constants.DISTRIBUTOR_DATA, disServerRevision.Revision);
							isDataUpdated = true;
						}
					}

					if (response.Items.Count > 2)
					{
						var pdfServerRevison = response.Items[2];
						// The PDF and points versions live only in settings and default to 1, so a
						// server revision of 1 never triggers a download.
						var pdfLocalRevison = CrossSettings.Current.GetValueOrDefault(Constants.PDF_VERSION, 1);
						if (pdfServerRevison.Revision > pdfLocalRevison)
						{
							IsBusy = true;
							LoadingText = "Updating catalog...";
							await SyncPdfFile(pdfServerRevison.Revision);
						}
					}

					if (response.Items.Count > 3)
					{
						var pointsServerRevision = response.Items[3];
						var pointsLocalRevision = CrossSettings.Current.GetValueOrDefault(Constants.POINTS_VERSION, 1);
						// Points data is fetched only once the server revision also passes
						// REDEEM_STARTING_REV.
						if (pointsServerRevision.Revision > Constants.REDEEM_STARTING_REV && pointsServerRevision.Revision > pointsLocalRevision)
						{
							IsBusy = true;
							LoadingText = "Updating redeem data...";
							var newDataResponse = await GetList<ListResponse<PointsData>>("redeempoints", false, false, Constants.BaseLinkUrl);
							if (newDataResponse.Success)
							{
								await CRDataBase.Database.ClearData<PointsData>();
								await CRDataBase.Database.InsertAll(newDataResponse.Items);
								// isDataUpdated is not set here, so a points-only update does not
								// raise DatabaseUpdated.
								CrossSettings.Current.AddOrUpdateValue(Constants.POINTS_VERSION, pointsServerRevision.Revision);
							}
						}
					}

					IsBusy = false;
				}
				if (isDataUpdated)
				{
					DatabaseUpdated?.Invoke(null, EventArgs.Empty);
				}
				isChecking = false;
			}
		}

		private async System.Threading.Tasks.Task SyncPdfFile(int pdfServerRevision)
		{
			var uri = new Uri(Constants.CatalogPdfFileUrl);
			var client = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = uri };
			try
			{
				var resultBytes = await client.GetByteArrayAsync(uri);
				var disk = DependencyService.Get<ISaveToDisk>();
				// A payload of 1000 bytes or fewer is not saved and the version does not advance,
				// so the next check retries. Any exception is swallowed with the same effect.
				if (resultBytes.Length > 1000)
				{
					string filePath = disk.SaveFile(resultBytes);
					CrossSettings.Current.AddOrUpdateValue(Constants.PDF_VERSION, pdfServerRevision);
					CrossSettings.Current.AddOrUpdateValue(Constants.PDF_FILE_PATH, filePath);
				}
			}
			catch { }

		}

		public void OpenPdfFile()
		{
			// With no saved path, the embedded Catalog.pdf is written to disk once and its path
			// remembered, so later calls reuse it.
			var pdfFilePath = CrossSettings.Current.GetValueOrDefault(Constants.PDF_FILE_PATH, string.Empty);
			if (string.IsNullOrEmpty(pdfFilePath))
			{
				var disk = DependencyService.Get<ISaveToDisk>();
				var resultBytes = ResourceLoader.GetEmbeddedResourceBytes(typeof(ResourceLoader).GetTypeInfo().Assembly, "Catalog.pdf");
				pdfFilePath = disk.SaveFile(resultBytes);
				CrossSettings.Current.AddOrUpdateValue(Constants.PDF_FILE_PATH, pdfFilePath);
			}

			// Android shows the file on an in-app page. Other platforms pass the path to IOpenPdf.
			if (Device.RuntimePlatform == Device.Android)
			{
				Navigation.PushAsync(new PdfViewerPage());
			}
			else
			{
				DependencyService.Get<IOpenPdf>().OpenPdfFile(pdfFilePath);
			}
		}


		public async void CheckNewItems()
		{
			// The counts are zeroed before the request, so the badge shows zero when no user is
			// logged in or the request fails.
			UnreadItems.PromotionUnreadItems = 0;
			UnreadItems.MessagesUnreadItems = 0;
			UnreadItems.LottoriesUnreadItems = 0;
			if (VMLocator.CurrentUser != null)
			{
				var result = await PostData<NewItemsResponse>(string.Empty, new { action = "checkNewMessages", token = VMLocator.CurrentToken }, true, false, false);
				if (result.Success)
				{
					UnreadItems.PromotionUnreadItems = result.Promotions;
					UnreadItems.MessagesUnreadItems = result.Messages;
					UnreadItems.LottoriesUnreadItems = result.Lotteries;
				}
			}
			NotifyNewItems();
		}

		private void NotifyNewItems()
		{

			RaisePropertyChanged(() => AccountNewItemsCount);
			RaisePropertyChanged(() => HasNewItemsForAccount);
			RaisePropertyChanged(() => HasAccount);
			OnCheckedNewItems?.Invoke(null, EventArgs.Empty);
		}

		public void ClearNewItemsFor(SettingItemType settingType)
		{
			if (settingType == SettingItemType.Promotion)
				UnreadItems.PromotionUnreadItems = 0;
			else if (settingType == SettingItemType.Messages)
				UnreadItems.MessagesUnreadItems = 0;
			else if (settingType == SettingItemType.Lottories)
				UnreadItems.LottoriesUnreadItems = 0;
			NotifyNewItems();
		}
	}


	/// <summary>
	/// The counts are kept in settings so they survive restarts. Every read goes to settings, and
	/// nothing is cached in memory.
	/// </summary>
	public class UnreadItemsCount
	{
		public int PromotionUnreadItems
		{
			get
			{
				return CrossSettings.Current.GetValueOrDefault("PromotionUnreadItems", 0);
			}
			set
			{
				CrossSettings.Current.AddOrUpdateValue("PromotionUnreadItems", value);
			}
		}
		public int MessagesUnreadItems
		{
			get
			{
				return CrossSettings.Current.GetValueOrDefault("MessagesUnreadItems", 0);
			}
			set
			{
				CrossSettings.Current.AddOrUpdateValue("MessagesUnreadItems", value);
			}
		}
		public int LottoriesUnreadItems
		{
			get
			{
				return CrossSettings.Current.GetValueOrDefault("LottoriesUnreadItems", 0);
			}
			set
			{
				CrossSettings.Current.AddOrUpdateValue("LottoriesUnreadItems", value);
			}
		}

		public int TotalCount
		{
			get
			{
				return PromotionUnreadItems + MessagesUnreadItems + LottoriesUnreadItems;
			}
		}
	}

}
