/*
 * The work form: collects leads from the site's listings for a keyword and a category into one
 * session that lives as long as the form. A run reads list pages and their listings on a background
 * task and hands its copies of the results and logs to the session after each page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using static Obsalin.CommonClass;

namespace Obsalin
{
    /// <summary>
    /// Builds all its controls in code and keeps one session for its whole life, so results, known
    /// ids and counters carry over from one run to the next. Start copies the inputs into the
    /// session and starts Run on a pool thread without awaiting it. Run works on its own copies and
    /// publishes them to the session after each page, then posts ShowSession to the UI thread.
    /// </summary>
    public class FrmMuabanNet : Form
    {
        /// <summary>
        /// Static, so every form instance and every run reads through this one client.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        public readonly TextBox TxtKeyword = new TextBox();
        public readonly TextBox TxtCategory = new TextBox();
        /// <summary>
        /// The default Maximum is 100, so it is raised to hold any int. Start's cast to int cannot
        /// overflow, and the default Minimum of 0 keeps the limit from going negative.
        /// </summary>
        public readonly NumericUpDown NumTargetLimit = new NumericUpDown { Maximum = int.MaxValue };
        public readonly DataGridView GridResults = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };

        private readonly ListBox lstLogs = new ListBox { Dock = DockStyle.Bottom, Height = 120 };
        private readonly Label lblCount = new Label { Dock = DockStyle.Bottom };

        /// <summary>
        /// The log lines of the run in progress, which Start also writes to while a run goes on.
        /// </summary>
        private List<Log> logs;

        public Account Account { get; set; }
        public object FrmMenu { get; set; }
        public AppSession Session { get; set; }

        public FrmMuabanNet(Account account, object frmMenu)
        {
            this.Account = account;
            this.FrmMenu = frmMenu;
            this.Session = new AppSession(account.Code, "Muaban.net", new AppSettings());
            // A negative TargetLimit would throw here, because the box's Minimum is 0.
            this.NumTargetLimit.Value = this.Session.TargetLimit;
            var inputs = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            inputs.Controls.AddRange(new Control[]
            {
                new Label { Text = "Keyword", AutoSize = true }, this.TxtKeyword,
                new Label { Text = "Category", AutoSize = true }, this.TxtCategory,
                new Label { Text = "Target limit", AutoSize = true }, this.NumTargetLimit
            });
            // The grid edits the same settings object that Run reads at every wait and filter, so
            // a change takes effect even in the middle of a run.
            var settings = new PropertyGrid { Dock = DockStyle.Right, Width = 280, SelectedObject = this.Session.Cfg };
            // Docking runs from the last control added to the first. The inputs take the top, then
            // the label and the log list stack at the bottom, the settings take the right, and the
            // results grid fills what is left.
            this.Controls.AddRange(new Control[] { this.GridResults, settings, this.lstLogs, this.lblCount, inputs });
            this.Size = new System.Drawing.Size(900, 600);
            this.ShowSession();
        }

        public void Start()
        {
            // Only one run can go at a time. A second Start leaves the inputs and the running loop
            // alone and only adds a line to the current run's log, which that run's next Publish
            // carries to the session.
            if (this.Session.IsProcessing)
            {
                this.AddLog("A run is in progress; wait for it to end");
                return;
            }
            this.Session.SearchKeyword = this.TxtKeyword.Text;
            this.Session.Category = this.TxtCategory.Text;
            this.Session.TargetLimit = (int)this.NumTargetLimit.Value;
            // Every run starts again at page 1, so a repeated search reads the same listings again
            // and counts them as updates.
            this.Session.Page = 1;
            // The flag is set on the UI thread before the task starts, so a Start right after this
            // one already sees it.
            this.Session.IsProcessing = true;
            // The run adds to a copy of the earlier logs, so the old lines stay.
            this.logs = new List<Log>(this.Session.Logs);
            // Start returns at once and drops the task, so Run reports its own errors through its
            // catch.
            Task.Run(this.Run);
        }

        /// <summary>
        /// Only the counters are zeroed. Results, known ids and logs stay, so a known id is still
        /// counted as an update.
        /// </summary>
        public void ResetCount()
        {
            this.Session.JmlInsert = 0;
            this.Session.JmlUpdate = 0;
            this.Session.JmlIgnored = 0;
            this.ShowSession();
        }

        protected override void Dispose(bool disposing)
        {
            // A run in progress leaves its loop at its next check of the flag.
            this.Session.IsProcessing = false;
            base.Dispose(disposing);
        }

        private async Task Run()
        {
            AppSession session = this.Session;
            AppSettings cfg = session.Cfg;
            // Run works on a copy of the results, and the session sees the changes only through
            // Publish.
            var results = new List<Lead>(session.Results);
            // This counts only the leads this run inserted or updated; skipped listings do not
            // count. With a limit of 0 the loop never starts.
            int saved = 0;
            try
            {
                while (saved < session.TargetLimit && session.IsProcessing)
                {
                    // Page 1 waits on the list interval and later pages wait on the next-page
                    // interval.
                    await (session.Page == 1 ? WaitRandomSeconds(cfg.IntervalListMin, cfg.IntervalListMax) : WaitRandomSeconds(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax));
                    // The flag is checked again after every wait, so clearing it during a delay
                    // ends the run before any further request.
                    if (!session.IsProcessing)
                    {
                        break;
                    }
                    // Example: keyword "xe may", an empty category and page 2 give SiteUrl +
                    // "/listings?q=xe%20may&category=&page=2".
                    session.LastProcess = SiteUrl + "/listings?q=" + Uri.EscapeDataString(session.SearchKeyword) + "&category=" + Uri.EscapeDataString(session.Category) + "&page=" + session.Page;
                    session.Targets = await Read<List<LeadTarget>>(session.LastProcess);
                    this.AddLog("Page " + session.Page + ": " + session.Targets.Count + " listings");
                    // An empty page ends the run, and the results are still published after the
                    // loop.
                    if (session.Targets.Count == 0)
                    {
                        break;
                    }
                    foreach (LeadTarget target in session.Targets)
                    {
                        if (saved >= session.TargetLimit)
                        {
                            break;
                        }
                        // A listing whose url contains any filter entry is counted as ignored and
                        // is never fetched.
                        if (Split(cfg.FilterUrls).Any(filter => target.Url.Contains(filter)))
                        {
                            session.JmlIgnored++;
                            this.AddLog("Skipped by the url filter: " + target.Url);
                            continue;
                        }
                        await WaitRandomSeconds(cfg.IntervalDetailMin, cfg.IntervalDetailMax);
                        if (!session.IsProcessing)
                        {
                            break;
                        }
                        // Url is appended to SiteUrl unchanged, so it must begin with a slash.
                        session.LastProcess = SiteUrl + target.Url;
                        Lead lead = await Read<Lead>(session.LastProcess);
                        // The phone-prefix test uses an ordinal comparison.
                        if ((cfg.IsSaveOnlyHasPhone && string.IsNullOrEmpty(lead.Phone)) || Split(cfg.FilterPhoneInitial).Any(filter => lead.Phone.StartsWith(filter, StringComparison.Ordinal)))
                        {
                            session.JmlIgnored++;
                            this.AddLog("Skipped by the phone filter: " + lead.Url);
                            continue;
                        }
                        // A new id is appended to the results. A known id replaces the lead at its
                        // first position, so the results keep the order in which leads were first
                        // seen.
                        if (!session.ListIds.Contains(lead.Id))
                        {
                            session.ListIds.Add(lead.Id);
                            results.Add(lead);
                            session.JmlInsert++;
                            this.AddLog("Inserted: " + lead.Title);
                        }
                        else
                        {
                            results[results.FindIndex(r => r.Id == lead.Id)] = lead;
                            session.JmlUpdate++;
                            this.AddLog("Updated: " + lead.Title);
                        }
                        saved++;
                    }
                    session.Page++;
                    // Results are published after every page, so the grid fills while the run goes
                    // on.
                    this.Publish(results);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the run with one Error line, and the leads saved before it
                // are still published.
                this.AddLog("Error: " + ex.Message);
            }
            this.AddLog("Run ended: " + saved + " leads saved");
            this.Publish(results);
            // The flag is cleared only after the last Publish, so anyone waiting for it to turn
            // false finds the final results and logs in the session.
            session.IsProcessing = false;
        }

        private static async Task<T> Read<T>(string url)
        {
            // A status that is not a success makes GetStringAsync throw.
            return JsonConvert.DeserializeObject<T>(await Http.GetStringAsync(url));
        }

        /// <summary>
        /// A filter's entries: split at commas and line breaks, blanks dropped.
        /// </summary>
        private static IEnumerable<string> Split(string filter)
        {
            // Example: "/listings/2,,\r\n /listings/7" splits into five pieces, three of them
            // empty, and trimming leaves two entries. An empty filter yields no entries.
            return filter.Split(',', '\r', '\n').Select(entry => entry.Trim()).Where(entry => entry != "");
        }

        /// <summary>
        /// Start must have set logs first. The lock is needed because the in-progress message comes
        /// from the UI thread while Run appends from its task.
        /// </summary>
        private void AddLog(string message)
        {
            lock (this.logs)
            {
                this.logs.Add(new Log { Time = DateTime.Now, Message = message });
            }
        }

        private void Publish(List<Lead> results)
        {
            lock (this.logs)
            {
                // The copies are made under the AddLog lock, so the log snapshot never catches an
                // append halfway.
                this.Session.SetData(new List<Lead>(results), new List<Log>(this.logs));
            }
            // BeginInvoke needs a window handle, so before the form is shown or after it is
            // disposed the data is stored but not redrawn.
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.BeginInvoke(new Action(this.ShowSession));
            }
        }

        private void ShowSession()
        {
            this.GridResults.DataSource = this.Session.Results;
            this.lstLogs.DataSource = this.Session.Logs.Select(log => log.Time.ToString("HH:mm:ss") + "  " + log.Message).ToList();
            // The newest line is selected so it stays in view. With no logs the index is -1, which
            // clears the selection.
            this.lstLogs.SelectedIndex = this.lstLogs.Items.Count - 1;
            this.lblCount.Text = "Inserted: " + this.Session.JmlInsert + "   Updated: " + this.Session.JmlUpdate + "   Ignored: " + this.Session.JmlIgnored;
        }
    }
}
