/*
 * Builds the grouped rows of the account screen and turns a tapped row into an action. The
 * constructor fills SettingList with three titled groups of SettingItem rows and keeps the logout
 * callback. CheckNewItems copies unread counts from MainViewModel.Current onto the matching rows.
 * GoToAccountItem dispatches on ItemType to a message load, a report page, a pushed settings page,
 * the logout confirmation or an external link. Message loads go through the inherited LoadMessages
 * and then clear that type's unread count on MainViewModel.Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {
        /// <summary>
        /// navigateToOnLogout runs only after the user confirms logout and LoginViewModel.LogOut
        /// has run. Null is allowed, because it is invoked null-conditionally.
        /// </summary>
        public AccountViewModel(Action navigateToOnLogout)
        {
            // Promotion, Messages and Lottories each appear exactly once across the groups, which
            // MarkHasNewItems relies on when it looks a row up by type.
            SettingList = new List<GroupedItemList<SettingItem>>
            {
                new GroupedItemList<SettingItem>("Messages")
                {
                    new SettingItem(){ItemName = "Promotions", ItemImage = "promotions.png", ItemType = SettingItemType.Promotion},
                    new SettingItem(){ItemName = "Messages", ItemImage = "messages.png", ItemType = SettingItemType.Messages},
                    new SettingItem(){ItemName = "Monthly Lottery", ItemImage = "monthlyLottery.png", ItemType = SettingItemType.Lottories}
                },
                new GroupedItemList<SettingItem>("Account settings")
                {
                    new SettingItem(){ItemName = "Logout", ItemImage = "logout.png", ItemType = SettingItemType.LogOut},
                    new SettingItem(){ItemName = "Change Email", ItemImage = "changeEmail.png", ItemType = SettingItemType.ChangeEmail},
                    new SettingItem(){ItemName = "Change Password", ItemImage = "changePassword.png", ItemType = SettingItemType.ChangePassword},
                    new SettingItem(){ItemName = "Change Profile", ItemImage = "changeProfile.png", ItemType = SettingItemType.ChangeProfile},
                },
                new GroupedItemList<SettingItem>("Legal")
                {
                    new SettingItem(){ItemName = "Legal Agreements", ItemImage = "agreement.png", ItemType = SettingItemType.Agreement}
                }
            };
            NavigateToOnLogout = navigateToOnLogout;
        }

        Action logoutNavigation;
        /// <summary>
        /// Private, so only the constructor sets it. The setter ignores an equal delegate and
        /// otherwise raises a change for "NavigateToOnLogout".
        /// </summary>
        Action NavigateToOnLogout
        {
            get
            {
                return logoutNavigation;
            }

            set
            {
                if (object.Equals(logoutNavigation, value))
                {
                    return;
                }

                logoutNavigation = value;
                RaisePropertyChanged("NavigateToOnLogout");
            }
        }

        List<GroupedItemList<SettingItem>> settingList;
        public List<GroupedItemList<SettingItem>> SettingList
        {
            get
            {
                return settingList;
            }

            set
            {
                if (object.Equals(settingList, value))
                {
                    return;
                }

                settingList = value;
                RaisePropertyChanged("SettingList");
            }
        }

        /// <summary>
        /// Reads the three unread counters on MainViewModel.Current and writes each to the row of
        /// the same type. That raises the row's NewItemsCount and HasNewItems changes.
        /// </summary>
        public void CheckNewItems()
        {
            this.MarkHasNewItems(SettingItemType.Promotion, MainViewModel.Current.UnreadItems.PromotionUnreadItems);
            this.MarkHasNewItems(SettingItemType.Messages, MainViewModel.Current.UnreadItems.MessagesUnreadItems);
            this.MarkHasNewItems(SettingItemType.Lottories, MainViewModel.Current.UnreadItems.LottoriesUnreadItems);
        }

        /// <summary>
        /// Flattens all groups with SelectMany and sets the count on the first row whose ItemType
        /// matches. A row of that type is expected to be present in SettingList.
        /// </summary>
        void MarkHasNewItems(SettingItemType type, int count)
        {
            SettingList.SelectMany(s => s).FirstOrDefault(s => s.ItemType == type).NewItemsCount = count;
        }

        /// <summary>
        /// Demo returns at once and Help does nothing. The settings pages are pushed without
        /// awaiting, so this method returns before the push finishes.
        /// </summary>
        public void GoToAccountItem(SettingItem item)
        {
            switch (item.ItemType)
            {
                case SettingItemType.Demo:
                    return;
                case SettingItemType.Promotion:
                    LoadPromotionData();
                    break;
                case SettingItemType.Messages:
                    LoadMessagesData();
                    break;
                case SettingItemType.Lottories:
                    LoadLottoriesData();
                    break;
                case SettingItemType.PendingReports:
                    GoToReportPage(ispending: true);
                    break;
                case SettingItemType.ReportHistory:
                    GoToReportPage(ispending: false);
                    break;
                case SettingItemType.LogOut:
                    LoginLogOut();
                    break;
                case SettingItemType.ChangeEmail:
                    Navigation.PushAsync(new ChangeEmailPage());
                    break;
                case SettingItemType.ChangePassword:
                    Navigation.PushAsync(new ChangePasswordPage());
                    break;
                case SettingItemType.ChangeProfile:
                    Navigation.PushAsync(new ChangeProfilePage());
                    break;
                case SettingItemType.Help:
                    break;
                case SettingItemType.ContactUs:
                    Navigation.PushAsync(new ContactUsPage());
                    break;
                case SettingItemType.Agreement:
                    Device.OpenUri(new System.Uri(Constants.LegalUrl_Loyalty));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// async void, so GoToAccountItem does not wait for it. The confirmation is shown on Page,
        /// the top ContentPage of the current stack, and answering "No" leaves the session as it
        /// is.
        /// </summary>
        async void LoginLogOut()
        {
            if (await Page.DisplayAlert("Confirm", "Are you sure you want to log out?", "Yes", "No"))
            {
                LoginViewModel.LogOut();

                NavigateToOnLogout?.Invoke();
            }
        }

        /// <summary>
        /// The promotions unread count is cleared once LoadMessages completes, whether or not the
        /// request succeeded and a page was pushed; the two loaders below follow the same order.
        /// </summary>
        public async void LoadPromotionData()
        {
            await LoadMessages("", "viewPromotions", "Promotions");
            MainViewModel.Current.ClearNewItemsFor(SettingItemType.Promotion);
        }

        public async void LoadMessagesData()
        {
            await LoadMessages("", "viewMessages", "Messages");
            MainViewModel.Current.ClearNewItemsFor(SettingItemType.Messages);
        }

        public async void LoadLottoriesData()
        {
            await LoadMessages("", "viewLotteries", "Monthly Lottery");
            MainViewModel.Current.ClearNewItemsFor(SettingItemType.Lottories);
        }

        /// <summary>
        /// The report view model is bound before the push, and LoadReport starts only after the
        /// push completes, so loading runs against a page already on the stack.
        /// </summary>
        async void GoToReportPage(bool ispending)
        {
            var reportVM = new ReportViewModel(ispending);
            await Navigation.PushAsync(new ReportListPage { BindingContext = reportVM });
            reportVM.LoadReport();
        }
    }
}
