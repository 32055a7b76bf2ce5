/*
 * Starts the add-in once for all tests in the Outlook collection. The constructor resets the saved
 * settings, deletes the local URL database and copies the mails of the mailbox and data folders
 * into a new temporary folder. It then starts an STA thread whose form, once shown, builds the
 * application over that folder, connects the AddinModule and signals readiness. The constructor
 * blocks on that signal and then until the database has been downloaded again. Tests reach the
 * add-in's thread only through Ui and UiLater, poll with WaitFor, and Dispose disconnects the
 * module on that same thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using SpamBeeOutlookAddin;
using Xunit;

namespace SpamBeeOutlookAddin.Tests
{
    // The add-in loaded as the Outlook stand-in loads it, on a UI thread of its own, with the sample mailbox
    // and the test mails; the SpamBee service stand-in runs on loopback (see .ci/run).
    public sealed class OutlookFixture : IDisposable
    {
        /// <summary>
        /// App, Module, Explorer and Events are assigned on the UI thread inside the Shown handler,
        /// so the test thread may read them only after ready.Wait in the constructor has returned.
        /// </summary>
        public ApplicationClass App;
        public AddinModule Module;
        public ExplorerClass Explorer;
        public ADXOutlookAppEvents Events;
        public readonly string DbFile = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')) + "/" +
                                        Path.GetFileName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')) + "\\urldb.bin";
        Form window;

        public OutlookFixture()
        {
            // Deleting the file and setting latestTimeStamp to -1 makes the WaitForDatabase call
            // at the end wait for a fresh download, because that call needs both a positive
            // timestamp and the file.
            File.Delete(DbFile);
            Settings.Default.latestTimeStamp = -1;
            Settings.Default.stopPhishing = true;
            Settings.Default.OneClickReport = false;
            Settings.Default.MoveReportsToJunk = true;
            Settings.Default.Reminder = false;
            Settings.Default.Save();
            // A GUID names a new folder on each run, so files from an earlier run never collide
            // with the copies, but File.Copy throws if the mailbox and data folders share a file
            // name.
            string mailbox = Path.Combine(Path.GetTempPath(), "spambee-mailbox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mailbox);
            foreach (string eml in Directory.GetFiles("mailbox").Concat(Directory.GetFiles("data")))
                File.Copy(eml, Path.Combine(mailbox, Path.GetFileName(eml)));

            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                window = new Form { Text = "Outlook" };
                // The setup runs in Shown because by then the form has a handle for the explorer
                // and its message loop is running, which Invoke and BeginInvoke need.
                window.Shown += (o, e) =>
                {
                    App = new ApplicationClass(mailbox);
                    Explorer = App.NewExplorer();
                    Explorer.Handle = window.Handle;
                    App.SetActiveWindow(Explorer);
                    Module = new AddinModule();
                    Module.ConnectToHost(App);
                    // Single throws unless the module holds exactly one ADXOutlookAppEvents
                    // component, and Select raises its selection events through that component.
                    Events = Module.GetComponents<ADXOutlookAppEvents>().Single();
                    ready.Set();
                };
                Application.Run(window);
            });
            // Windows Forms needs an STA thread, and IsBackground lets the test process exit even
            // though the message loop is never ended.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            WaitForDatabase();
        }

        /// <summary>
        /// Invoke runs the action on the form's thread and blocks until it returns, rethrowing any
        /// exception on the calling thread.
        /// </summary>
        public void Ui(Action action) => window.Invoke(action);

        public T Ui<T>(Func<T> func) => (T)window.Invoke(func);

        // a handler that opens a modal dialog does not return until it is closed
        public void UiLater(Action action) => window.BeginInvoke(action);

        /// <summary>
        /// The condition is checked before the deadline, so a condition that becomes true on the
        /// last poll still passes; a timeout fails the test through Assert.True with the given
        /// description.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }

        public T WaitForForm<T>() where T : Form
        {
            T form = null;
            // Each poll asks the UI thread for the most recently opened visible form of type T,
            // and the assignment inside the lambda keeps it for the return.
            WaitFor(() => (form = Ui(() => Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible))) != null,
                typeof(T).Name);
            return form;
        }

        /// <summary>
        /// Finds public or non-public, instance or static fields by name; GetField returns null for
        /// an unknown name, so a misspelt name ends in a NullReferenceException.
        /// </summary>
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic |
                                              BindingFlags.Public).GetValue(owner);

        public T Control<T>(string name) => Field<T>(Module, name);

        /// <summary>
        /// Junk is searched as well as Inbox because reporting moves mails there; Single fails when
        /// no subject, or more than one, starts with the text.
        /// </summary>
        public MailItemClass Mail(string subject) =>
            App.Inbox.Items.Concat(App.Junk.Items).Single(m => m.Subject.StartsWith(subject));

        // Outlook raises SelectionChange for the list and again for the reading pane
        public void Select(params MailItem[] mails) => Ui(() =>
        {
            App.SetActiveWindow(Explorer);
            Explorer.Select(mails);
            Events.RaiseExplorerSelectionChange(Explorer);
            Events.RaiseExplorerSelectionChange(Explorer);
        });

        // the REPORT button of the Mail ribbon, with these mails selected
        public void ClickReport(params MailItem[] mails)
        {
            Select(mails);
            Ui(() => Control<ADXRibbonSplitButton>("adxRibbonSplitButton2").Click(Explorer));
        }

        /// <summary>
        /// True only when the third item of the forms manager has a current form and that form is
        /// visible; a null form counts as not shown.
        /// </summary>
        public bool PhishingAlertShown() =>
            Ui(() => Module.regionsFormsManager.Items[2].GetCurrentForm()?.Visible == true);

        /// <summary>
        /// The service's data folder, from SPAMBEE_DATA or a fallback path; tests edit phishing.txt
        /// in it.
        /// </summary>
        public static readonly string ServerData = Environment.GetEnvironmentVariable("SPAMBEE_DATA") ?? "/tmp/spambee-data";

        public static string ServerLog() =>
            File.ReadAllText(Environment.GetEnvironmentVariable("SPAMBEE_SERVER_LOG") ?? "/tmp/spambee-server.log");

        /// <summary>
        /// Rereads the whole log file on every poll until the text appears.
        /// </summary>
        public static void WaitForLog(string text) => WaitFor(() => ServerLog().Contains(text), "service line " + text);

        public void WaitForDatabase() =>
            WaitFor(() => Settings.Default.latestTimeStamp > 0 && File.Exists(DbFile), "phishing database", 60);

        public void Dispose()
        {
            // Disconnects on the same thread that ConnectToHost ran on.
            Ui(() => Module.DisconnectFromHost());
        }
    }

    /// <summary>
    /// Every class marked Collection("Outlook") shares this one fixture, and xUnit runs the tests
    /// of a collection one at a time, so they never use the add-in at the same time.
    /// </summary>
    [CollectionDefinition("Outlook")]
    public class OutlookCollection : ICollectionFixture<OutlookFixture>
    {
    }
}
