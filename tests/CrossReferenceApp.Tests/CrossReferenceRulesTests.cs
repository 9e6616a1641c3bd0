/*
 * Exercises the cross-reference lookup in three ways. The part tables are read straight from the
 * database. Searches go through a new view model per test, whose navigation stack shows which page
 * a search opened. The web service is driven against a local server that answers by request path,
 * then against a port where nothing listens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CrossReferenceApp.Data;
using CrossReferenceApp.Droid.Services;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;
using CrossReferenceApp.ViewModels;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // The cross-reference lookup: how the part tables are built from the feed, how both fields search, and what
    // the web service makes of the server's replies.
    public class CrossReferenceRulesTests
    {
        // Rows added beside the seeded ones: more parts than points, list entries with spaces, and a part that is
        // listed alone in one row and inside a comma list in another.
        static readonly Lazy<Task> rows = new Lazy<Task>(async () =>
        {
            // The Lazy hands every test the same task, so the host starts and these rows are added
            // once per run, and any failure surfaces in each test that awaits it.
            await AppHost.Start();
            await CRDataBase.Database.AddCrossReffData(new List<CRModel>
            {
                new CRModel { OemName = "Testco", Oem = "TQ-100, TQ-110", Acme = "ZQ500,ZQ510 ,ZQ520", Points = "5,6", Type = "Relay" },
                new CRModel { OemName = "Testco", Oem = "TQ-200", Acme = "ZQ700", Points = "9", Type = "Relay" },
                new CRModel { OemName = "Othco", Oem = "OT-300", Acme = "ZQ700,ZQ710", Points = "9,8", Type = "Relay" },
                new CRModel { OemName = "Padco ", Oem = " PD-400", Acme = " ZQ600 ", Points = "4", Type = "Relay " },
            });
        });

        static async Task<CrosRefViewModel> LookUp()
        {
            await rows.Value;
            return new CrosRefViewModel { Navigation = AppHost.Nav() };
        }

        static Type Top(CrosRefViewModel vm) => vm.Navigation.NavigationStack.Last().GetType();

        [Fact]
        public async Task PartTablesSplitTheListsAndPairPointsByPosition()
        {
            await rows.Value;
            var db = CRDataBase.Database;
            var row = await db.CrossReferences.Where(s => s.Oem == "TQ-100, TQ-110").FirstAsync();
            var acme = (await db.AcmeParts.Where(s => s.CrossRefID == row.ID).ToListAsync()).OrderBy(s => s.ID);
            // Parts pair with points by position: ZQ500 takes 5, ZQ510 takes 6, and ZQ520, past
            // the end of "5,6", gets 0; the space in "ZQ510 " is trimmed.
            Assert.Equal(new[] { "ZQ500 5", "ZQ510 6", "ZQ520 0" }, acme.Select(s => s.Name + " " + s.Points));
            var oem = (await db.OemParts.Where(s => s.CrossRefID == row.ID).ToListAsync()).OrderBy(s => s.ID);
            Assert.Equal(new[] { "TQ-100", "TQ-110" }, oem.Select(s => s.Name));

            var count = await db.AcmeParts.CountAsync();
            await db.AddCrossReffData(new List<CRModel>());
            Assert.Equal(count, await db.AcmeParts.CountAsync());
        }

        [Fact]
        public async Task OemPartMatchesByPrefixWhileTypingAndExactlyOnSearch()
        {
            var vm = await LookUp();
            await AppHost.Settle(() => vm.Search());
            Assert.Equal("Please complete one of the fields in order to search Cross Reference data.", AppHost.TakeAlert());

            await AppHost.Settle(() => vm.OEMPart = "zq");
            Assert.False(vm.NotFound);
            // While typing, tq-9 begins no OEM part and sets NotFound, while tq-1 begins TQ-100
            // and TQ-110, letter case aside.
            await AppHost.Settle(() => vm.OEMPart = "tq-9");
            Assert.True(vm.NotFound);
            await AppHost.Settle(() => vm.OEMPart = "tq-1");
            Assert.False(vm.NotFound);

            // Search needs a whole part: tq-1 opens the no-result page, tq-110 finds the row
            // listing it, and the result keeps that row's full OEM text.
            await AppHost.Settle(() => vm.Search());
            Assert.Equal(typeof(CRNoResultPage), Top(vm));
            await AppHost.Settle(() => { vm.OEMPart = "tq-110"; vm.Search(); });
            Assert.Equal(typeof(CROemResultPage), Top(vm));
            Assert.Equal("TQ-100, TQ-110", vm.OemResult.Oem);
        }

        [Fact]
        public async Task LorbefenPartFindsEveryRowListingIt()
        {
            var vm = await LookUp();
            // Typing here checks prefixes too: zq9 starts nothing, zq7 starts ZQ700 and ZQ710.
            await AppHost.Settle(() => vm.ACMEPart = "zq9");
            Assert.True(vm.NotFound);
            await AppHost.Settle(() => vm.ACMEPart = "zq7");
            Assert.False(vm.NotFound);

            // Searching wants the whole part, so zq70 finds nothing while ZQ700 returns both rows
            // listing it, alone or in a comma list.
            await AppHost.Settle(() => { vm.ACMEPart = "zq70"; vm.Search(); });
            Assert.Equal(typeof(CRNoResultPage), Top(vm));
            await AppHost.Settle(() => { vm.ACMEPart = "ZQ700"; vm.Search(); });
            Assert.Equal(typeof(CRAcmeResultPage), Top(vm));
            Assert.Equal(new[] { "OT-300", "TQ-200" }, vm.AcmeResult.Select(s => s.Oem).OrderBy(s => s));

            // A suggestion text such as "ZQ510 (6pts)" is cut back to the part before searching,
            // and the field keeps the cut value.
            await AppHost.Settle(() => { vm.ACMEPart = "ZQ510 (6pts)"; vm.Search(); });
            Assert.Equal("ZQ510", vm.ACMEPart);
            Assert.Equal("TQ-100, TQ-110", Assert.Single(vm.AcmeResult).Oem);

            // The row stored as " ZQ600 " is found by the bare part and returns its OEM without
            // the leading space.
            await AppHost.Settle(() => { vm.ACMEPart = "ZQ600"; vm.Search(); });
            Assert.Equal("PD-400", Assert.Single(vm.AcmeResult).Oem);
        }

        [Fact]
        public async Task DidYouMeanDropsCharactersUntilSomethingMatches()
        {
            var vm = await LookUp();
            // TQ-19X matches nothing; the suggestions are what TQ-1 matches, the text with its
            // last two characters dropped, and the list is shown.
            await AppHost.Settle(() => { vm.OEMPart = "TQ-19X"; vm.Search(); });
            Assert.Equal(new[] { "TQ-100", "TQ-110" }, vm.DoYouMeanList);
            Assert.True(vm.DoYouMeanVisibility);

            await AppHost.Settle(() => { vm.OEMPart = "TQ"; vm.Search(); });
            Assert.Empty(vm.DoYouMeanList);
            Assert.False(vm.DoYouMeanVisibility);
        }

        [Fact]
        public async Task WebServiceRepliesBecomeSuccessOrAMessage()
        {
            const string failed = "Failed to communicate with the server. Please check your internet connection and try again.";
            var web = new AppWebService();
            // Replies by path: a flat array, an array with a nested array and a bracketed string,
            // an HTML page, an error object, and success for anything else.
            using (var server = new AppHost.Server((path, body) =>
                path == "/links" ? "[{\"Revision\":2},{\"Revision\":3}]"
                : path == "/nested" ? "[{\"Revision\":4,\"Tags\":[\"a\",\"b\"]},{\"Revision\":5,\"Note\":\"[x]\"}]"
                : path == "/html" ? "<!DOCTYPE html><html><body>Down for maintenance</body></html>"
                : path == "/error" ? "{\"Result\":\"error\",\"Message\":\"Invalid or expired token\"}"
                : "{\"Result\":\"success\"}"))
            {
                // A top-level array becomes the items of a successful list response, and nested
                // brackets don't disturb the items, as revisions 4 and 5 show.
                var links = await web.Get<ListResponse<DataRevisionResponse>>("links", server.Url);
                Assert.True(links.Success);
                Assert.Equal(new[] { 2, 3 }, links.Items.Select(s => s.Revision));
                Assert.Equal(new[] { 4, 5 }, (await web.Get<ListResponse<DataRevisionResponse>>("nested", server.Url)).Items.Select(s => s.Revision));

                // A reply that isn't JSON yields the generic connection message, while an error
                // result passes the server's message through.
                var html = await web.Post<ResponseBase>("html", new { action = "login" }, server.Url);
                Assert.False(html.Success);
                Assert.Equal(failed, html.Message);
                var error = await web.Post<ResponseBase>("error", new { action = "viewRewards" }, server.Url);
                Assert.False(error.Success);
                Assert.Equal("Invalid or expired token", error.Message);
                Assert.True((await web.Post<ResponseBase>("ok", new { action = "login" }, server.Url)).Success);
            }
            // With nothing listening, POST and GET both return the generic message rather than
            // throwing.
            var down = AppHost.FreeUrl();
            var post = await web.Post<ResponseBase>("", new { action = "login" }, down);
            Assert.False(post.Success);
            Assert.Equal(failed, post.Message);
            Assert.Equal(failed, (await web.Get<ListResponse<DataRevisionResponse>>("links", down)).Message);
        }
    }
}
