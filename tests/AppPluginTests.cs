/*
 * Runs the plug-in end to end against a local MuabanSite server, started once on a free loopback
 * port for the whole class. Each test gets a new plug-in and a shown form, with SiteUrl pointed at
 * the server and every wait set to zero. The Run helper fills the inputs, calls Start, then pumps
 * messages until IsProcessing is false. Each test then checks the session's results, counters and
 * logs.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class AppPluginTests : IDisposable
    {
        /// <summary>
        /// This static initializer starts the site the first time the class is used, and every test
        /// shares it.
        /// </summary>
        private static readonly int SitePort = StartSite();

        private readonly AppPlugin plugin = new AppPlugin(new Account { Id = 7, Code = "acc" }, null);

        private AppSession Session => this.plugin.FrmPlugin.Session;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh session.
        /// </summary>
        public AppPluginTests()
        {
            // SiteUrl is static, so this resets the site-down test's change before the next test.
            CommonClass.SiteUrl = "http://127.0.0.1:" + SitePort;
            // Showing the form creates the handle that Publish needs before it can post a redraw.
            this.plugin.PluginForm().Show();
            AppSettings cfg = this.Session.Cfg;
            // With min and max both 0, Random.Next(0, 1) always returns 0, so no wait is made.
            cfg.IntervalListMin = cfg.IntervalListMax = 0;
            cfg.IntervalNextPageMin = cfg.IntervalNextPageMax = 0;
            cfg.IntervalDetailMin = cfg.IntervalDetailMax = 0;
        }

        public void Dispose()
        {
            // Disposing the frame also disposes the work form inside it, and its Dispose clears
            // IsProcessing.
            this.plugin.PluginForm().Dispose();
        }

        [Fact]
        public void RunSavesLeadsForTheKeywordUpToTheLimit()
        {
            this.Run("ban", "", 6);

            Assert.Equal(new[] { "1", "2", "3", "5", "6", "7" }, this.Session.Results.Select(lead => lead.Id));
            Assert.Equal("0901234567", this.Session.Results[0].Phone);
            Assert.Equal(6, this.Session.JmlInsert);
        }

        [Fact]
        public void SecondRunOfTheSameSearchUpdatesUntilAnEmptyPage()
        {
            // The three matches are below the limit of 10, so each run ends on an empty second
            // page. The second run finds all three ids known and counts them as updates.
            this.Run("", "XE", 10);
            this.Run("", "XE", 10);

            Assert.Equal(new[] { "1", "3", "6" }, this.Session.Results.Select(lead => lead.Id));
            Assert.Equal(3, this.Session.JmlInsert);
            Assert.Equal(3, this.Session.JmlUpdate);
        }

        [Fact]
        public void FiltersSkipUrlsPhonePrefixesAndLeadsWithoutPhone()
        {
            // The blank entries and the spaces around entries must be dropped for the two urls to
            // match.
            this.Session.Cfg.FilterUrls = "/listings/2,,\r\n /listings/7";
            this.Session.Cfg.FilterPhoneInitial = "0933";
            this.Session.Cfg.IsSaveOnlyHasPhone = true;

            this.Run("ban", "", 10);

            Assert.Equal(new[] { "1", "6", "8" }, this.Session.Results.Select(lead => lead.Id));
            // Url skips and phone skips are counted together, and they do not use up the limit.
            Assert.Equal(4, this.Session.JmlIgnored);
        }

        [Fact]
        public void StartDuringARunOnlyLogs()
        {
            this.plugin.FrmPlugin.NumTargetLimit.Value = 2;
            this.plugin.Start();
            // Start sets the flag before it returns, so this second call is refused however fast
            // the task runs.
            this.plugin.Start();
            WaitFor(() => !this.Session.IsProcessing);

            Assert.Single(this.Session.Logs, log => log.Message.Contains("in progress"));
            Assert.Equal(2, this.Session.JmlInsert);
        }

        [Fact]
        public void SiteDownEndsTheRunWithItsError()
        {
            // Nothing listens on the freed port, so the first list request fails.
            CommonClass.SiteUrl = "http://127.0.0.1:" + FreePort();

            this.Run("ban", "", 10);

            Assert.Contains(this.Session.Logs, log => log.Message.StartsWith("Error: "));
            Assert.Empty(this.Session.Results);
        }

        [Fact]
        public void StopEndsARunInProgress()
        {
            // The one-second detail wait keeps the run from reaching a lead before Stop takes
            // effect.
            this.Session.Cfg.IntervalDetailMin = this.Session.Cfg.IntervalDetailMax = 1;
            this.plugin.Start();
            this.plugin.Stop();
            WaitFor(() => this.Session.Logs.Any(log => log.Message.StartsWith("Run ended")));

            Assert.False(this.Session.IsProcessing);
            Assert.Equal(0, this.Session.JmlInsert);
        }

        [Fact]
        public void ResetCountZeroesTheCounters()
        {
            // The filter gives the ignored counter a value, so all three counters are nonzero
            // before the reset.
            this.Session.Cfg.FilterUrls = "/listings/3";
            this.Run("xe", "", 10);
            this.Run("xe", "", 10);

            this.plugin.ResetCount();

            Assert.Equal(new[] { 0, 0, 0 }, new[] { this.Session.JmlInsert, this.Session.JmlUpdate, this.Session.JmlIgnored });
            Assert.Equal(2, this.Session.Results.Count);
        }

        [Fact]
        public void NameJoinsCodeAndIdWithOneCharacter()
        {
            string name = this.plugin.Name();

            Assert.Matches("^acc.7$", name);
        }

        private void Run(string keyword, string category, int limit)
        {
            this.plugin.FrmPlugin.TxtKeyword.Text = keyword;
            this.plugin.FrmPlugin.TxtCategory.Text = category;
            this.plugin.FrmPlugin.NumTargetLimit.Value = limit;
            this.plugin.Start();
            WaitFor(() => !this.Session.IsProcessing);
        }

        /// <summary>
        /// This pumps messages so that posted ShowSession calls run. After 30 seconds it gives up
        /// without failing and leaves the check to the asserts.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static int StartSite()
        {
            int port = FreePort();
            new MuabanSite().Start(port);
            return port;
        }

        /// <summary>
        /// Binding to port 0 lets the system choose an unused port, and the listener is stopped at
        /// once to free that port.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
