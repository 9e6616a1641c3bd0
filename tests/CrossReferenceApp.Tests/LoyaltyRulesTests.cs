/*
 * Tests the loyalty view models in process by driving them directly and reading their properties.
 * Several tests change shared static state: the current user, the contractor flag, the fake
 * geolocator position and permission answer, and the API base URL. Each restores that state in a
 * finally block so later tests start from the same values. The cart test points the API at a local
 * AppHost.Server, whose reply depends on the request body. The badge test changes MainViewModel's
 * shared unread counters and counts the OnCheckedNewItems events they raise.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CrossReferenceApp.Models;
using CrossReferenceApp.ViewModels;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // The loyalty program: which scanned codes may be sent, the rewards cart, history lists and unread badges.
    public class LoyaltyRulesTests
    {
        [Fact]
        public async Task ScanAcceptsTenCharacterCodesStartingWithZero()
        {
            // Saves the four static values this test overwrites, so the finally block can put them
            // back even when an assertion fails part way through.
            var (user, fixedRole, position, answer) = (VMLocator.CurrentUser, Constants.FIXED_TO_CONTRACTOR_TYPE, CrossGeolocator.DevicePosition, CrossPermissions.Answer);
            try
            {
                VMLocator.CurrentUser = new UserData { Role = RoleType.Distributor };
                var vm = new ScanViewModel();
                // This code has ten characters but starts with '1', so it is rejected; the code at
                // the next check starts with '0' but has only nine characters.
                Assert.False(await vm.CheckResult("1O12345678"));
                Assert.Equal("Incorrect barcode. The barcode is on the \"Scan to Get Rewards\" card inside the product package", vm.MessageText);
                Assert.Equal(Color.Red, vm.MessageColor);
                Assert.False(await vm.CheckResult("0O1234567"));
                // Accepted while the contractor flag still has its starting value, so the
                // contractor-name field is shown and the plain distributor-name field is hidden.
                Assert.True(await vm.CheckResult("0A12345678"));
                Assert.Equal("Barcode is successfully scanned.", vm.MessageText);
                Assert.Equal(Color.Green, vm.MessageColor);
                Assert.True(vm.SendButtonVisibility && vm.DisNameForContractVisable && !vm.DisNameVisable);

                // With the flag off, the same ten-character code is refused with a different
                // message and the send button hides again. A five-character code gets only the
                // short "Incorrect barcode." text, so the message depends on which check failed.
                Constants.FIXED_TO_CONTRACTOR_TYPE = false;
                VMLocator.CurrentUser.Role = RoleType.Distributor;
                Assert.False(await vm.CheckResult("0A12345678"));
                Assert.Equal("Wrong barcode. Please scan barcode code found outside of the product package", vm.MessageText);
                Assert.False(vm.SendButtonVisibility);
                Assert.False(await vm.CheckResult("0O123"));
                Assert.Equal("Incorrect barcode.", vm.MessageText);

                // As a Rep, a valid code still fails while the fake geolocator has no position.
                // Once it has a position and the permission is granted, the code passes and the
                // field visibility flips to the distributor-name field.
                VMLocator.CurrentUser.Role = RoleType.Rep;
                CrossGeolocator.DevicePosition = null;
                Assert.False(await vm.CheckResult("0O12345678"));
                Assert.Equal("Sorry, your device doesn't support Geolocation.", vm.MessageText);
                CrossGeolocator.DevicePosition = new Position(40.7128, -74.006);
                CrossPermissions.Answer = PermissionStatus.Granted;
                Assert.True(await vm.CheckResult("0O12345678"));
                Assert.True(vm.DisNameVisable && !vm.DisNameForContractVisable);
            }
            finally
            {
                (VMLocator.CurrentUser, Constants.FIXED_TO_CONTRACTOR_TYPE) = (user, fixedRole);
                (CrossGeolocator.DevicePosition, CrossPermissions.Answer) = (position, answer);
            }
        }

        [Fact]
        public async Task CartMergesRepeatsAndTotalsPointsTimesQuantity()
        {
            // The view model makes real HTTP calls, so the app host is started before the local
            // server is used.
            await AppHost.Start();
            var api = Constants.BaseApiUrl;
            // Every request gets a success reply: 300 points when the body contains "ZB",
            // otherwise 500.
            using (var server = new AppHost.Server((path, body) => "{\"Result\":\"success\",\"Points\":" + (body.Contains("ZB") ? 300 : 500) + "}"))
                try
                {
                    // The view model builds its request URL from the static base URL, so it is
                    // redirected here and restored in finally.
                    Constants.BaseApiUrl = server.Url + "Loyalty";
                    // 800 is the budget against which the subtotal turns the ship button and the
                    // points error on or off.
                    var vm = new RewardsViewModel { Navigation = AppHost.Nav(), AvailablePoints = 800 };
                    // Each add first pushes a throwaway page and then runs the command. The later
                    // single-page assertion shows that each add returns from the page it was
                    // called on.
                    async Task Add(string name, int listed)
                    {
                        await vm.Navigation.PushAsync(new ContentPage());
                        await AppHost.Settle(() => vm.AddItemCommand.Execute(new PromotedItem(name, listed, vm)));
                    }
                    // Renders the whole cart as "name:pointsxquantity" entries, followed by
                    // subtotal and the subtotal, ship and error flags, so one string comparison
                    // checks all the state.
                    string Cart() => string.Join(" ", vm.ClaimedProductList.Select(s => $"{s.Name}:{s.Points}x{s.Quantity}"))
                        + $" = {vm.SubTotal} {vm.SubtotalVisibility} {vm.ShipButtonVisibility} {vm.PointsErrorVisibility}";

                    await Add("ZA", 500);
                    Assert.Equal("ZA:500x1 = 500 True True False", Cart());
                    // "ZA kit" is counted as a second ZA rather than a new line. 500×2 + 300 =
                    // 1300 exceeds the 800 available, so ship hides and the points error shows.
                    await Add("ZA kit", 500);
                    await Add("ZB", 300);
                    Assert.Equal("ZA:500x2 ZB:300x1 = 1300 True False True", Cart());
                    Assert.Single(vm.Navigation.NavigationStack);

                    // Editing the quantity text recomputes the cart: 500 + 300 = 800 equals the
                    // budget, and an exact match still allows shipping.
                    vm.ClaimedProductList[0].QuantityFormated = "1";
                    Assert.Equal("ZA:500x1 ZB:300x1 = 800 True True False", Cart());
                    // A quantity of zero, set through the text or the number, removes the line.
                    // The empty cart gives subtotal 0 with all three flags false.
                    vm.ClaimedProductList[1].QuantityFormated = "0";
                    vm.ClaimedProductList[0].Quantity = 0;
                    Assert.Equal(" = 0 False False False", Cart());
                }
                finally
                {
                    Constants.BaseApiUrl = api;
                }
        }

        [Fact]
        public void HistoryGroupsMessagesUnderTheirHeaders()
        {
            // Messages before the first Group header are dropped. A Separator entry is not listed
            // itself; it marks the message before it. So a2 carries 1, while a1, whose preceding
            // separator follows only a header, keeps 0.
            var vm = new MessagesViewModel(new MessageResponse
            {
                Title = "Claim History",
                ListOfMsg = new List<Message>
                {
                    new Message { Text = "before any header" },
                    new Message { Group = "April 2018" },
                    new Message { Separator = 1 },
                    new Message { Text = "a1" },
                    new Message { Text = "a2" },
                    new Message { Separator = 1 },
                    new Message { Group = "May 2018" },
                    new Message { Text = "m1" },
                }
            });
            Assert.Equal(new[] { "April 2018", "May 2018" }, vm.Messages.Select(g => g.Key));
            Assert.Equal(new[] { "a1 0", "a2 1" }, vm.Messages[0].Select(m => m.Text + " " + m.Separator));
            Assert.Equal("m1", Assert.Single(vm.Messages[1]).Text);
        }

        [Fact]
        public void UnreadCountsAddUpAndClearOneKindAtATime()
        {
            // Opens the home view model so that MainViewModel.Current and its shared unread
            // counters exist.
            AppHost.Home();
            var main = MainViewModel.Current;
            var unread = main.UnreadItems;
            var notified = 0;
            void Count(object s, System.EventArgs e) => notified++;
            main.OnCheckedNewItems += Count;
            try
            {
                // With no saved user the counts still add up to 2 + 3 + 4 = 9, and a fresh
                // UnreadItemsCount reports 9 too, so the counts live in shared storage. The
                // account badge stays off until a user with a name and token is saved.
                LoginViewModel.SaveUserData(null);
                (unread.PromotionUnreadItems, unread.MessagesUnreadItems, unread.LottoriesUnreadItems) = (2, 3, 4);
                Assert.Equal(9, new UnreadItemsCount().TotalCount);
                Assert.Equal(9, main.AccountNewItemsCount);
                Assert.False(main.HasNewItemsForAccount);
                LoginViewModel.SaveUserData(new UserData { UserName = "jo", Token = "t1" });
                Assert.True(main.HasNewItemsForAccount);

                // Each clear zeroes only its own kind and raises OnCheckedNewItems once; three
                // clears give the count of 3 checked below.
                main.ClearNewItemsFor(SettingItemType.Messages);
                Assert.Equal((2, 0, 4), (unread.PromotionUnreadItems, unread.MessagesUnreadItems, unread.LottoriesUnreadItems));
                main.ClearNewItemsFor(SettingItemType.Promotion);
                main.ClearNewItemsFor(SettingItemType.Lottories);
                Assert.Equal(0, main.AccountNewItemsCount);
                Assert.False(main.HasNewItemsForAccount);
                Assert.Equal(3, notified);
            }
            finally
            {
                // Detaches the handler and removes the saved user so the shared state does not
                // leak into other tests.
                main.OnCheckedNewItems -= Count;
                LoginViewModel.SaveUserData(null);
            }
        }
    }
}
