/*
 * Drives the add-in end to end through the shared OutlookFixture. Each test clicks ribbon
 * controls, raises Outlook events or calls the module's private handlers, then waits for the
 * forms, settings, mail state or service log that should follow. Form controls are read and
 * clicked inside f.Ui, and private fields and handlers are reached by reflection through
 * OutlookFixture.Field and Call. All tests share Settings.Default and f.Module, so the first and
 * third tests set MoveReportsToJunk back to true and Reminder back to false at their end.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace SpamBeeOutlookAddin.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these tests never change
    /// Settings.Default or the module at the same moment.
    /// </summary>
    [Collection("Outlook")]
    public class AddinTests
    {
        readonly OutlookFixture f;

        public AddinTests(OutlookFixture fixture)
        {
            f = fixture;
            // xUnit builds a new AddinTests for each test, so this runs before every one of them;
            // the report tests below then expect reportEmailView to open after ClickReport.
            Settings.Default.OneClickReport = false;
        }

        /// <summary>
        /// Invokes a non-public instance handler of AddinModule by name on the fixture's module,
        /// passing the module as sender and EventArgs.Empty, as if its event had fired; a wrong
        /// name makes GetMethod return null and the Invoke call then throws NullReferenceException.
        /// </summary>
        void Call(string method) =>
            typeof(AddinModule).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(f.Module, new object[] { f.Module, EventArgs.Empty });

        [Fact]
        public void TheOptionsShowTheSavedValuesAndAChangeDecidesTheNextReport()
        {
            // Set to true first, so the check below proves the options form loads the saved value
            // rather than a default.
            Settings.Default.MoveReportsToJunk = true;
            f.UiLater(() => f.Control<ADXRibbonButton>("adxRibbonButton1").Click(f.Explorer));
            ParametersForm options = f.WaitForForm<ParametersForm>();
            // The checkbox is a private field of the form, read by reflection.
            CheckBox move = OutlookFixture.Field<CheckBox>(options, "moveReportsToJunk");
            Assert.True(f.Ui(() => move.Checked));
            f.Ui(() =>
            {
                move.Checked = false;
                OutlookFixture.Field<Button>(options, "okButton").PerformClick();
            });
            // Pressing OK must already have written the unchecked box into the setting.
            Assert.False(Settings.Default.MoveReportsToJunk);

            MailItemClass mail = f.Mail("Monthly report");
            f.ClickReport(mail);
            reportEmailView view = f.WaitForForm<reportEmailView>();
            f.Ui(() => view.reportButton.PerformClick());
            f.WaitForForm<singleReportSentView>();
            // With moving turned off, a sent report only marks the mail read, and the mail must
            // stay in the Inbox.
            OutlookFixture.WaitFor(() => !mail.UnRead, "the mail marked read");
            Assert.Same(f.App.Inbox, mail.Parent);
            // Sets the value back to true, so later tests start with reports moved to Junk.
            Settings.Default.MoveReportsToJunk = true;
        }

        [Fact]
        public void FeedbackOnAReportUpdatesItsStatusAndNotifies()
        {
            MailItemClass mail = f.Mail("Invoice 42");
            f.ClickReport(mail);
            reportEmailView view = f.WaitForForm<reportEmailView>();
            f.Ui(() =>
            {
                view.feedbackRequested.Checked = true;
                view.reportButton.PerformClick();
            });
            f.WaitForForm<singleReportSentView>();
            // Each call queries the reports stored in the last five minutes on the UI thread and
            // takes the first whose subject matches this mail.
            Func<userReport> report = () => f.Ui(() => AddinModule.reportsDB.GetReports(DateTime.Now.AddMinutes(-5))
                .First(r => r.subject == mail.Subject));
            OutlookFixture.WaitFor(() => report().status == "phishing", "the status pushed by the service");
            // A status change must also make the notify icon visible.
            Assert.True(f.Ui(() => f.Module.notifyIcon1.Visible));

            f.Ui(() => Call("notifyIcon1_Click"));
            ReportsForm reports = f.WaitForForm<ReportsForm>();
            // Each list row is joined as sub-item 2 and sub-item 3 with a space, so this mail's
            // row must read "Invoice 42 phishing".
            Assert.Contains(f.Ui(() => reports.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                .Select(i => i.SubItems[2].Text + " " + i.SubItems[3].Text).ToList()), s => s == mail.Subject + " phishing");
            f.Ui(() => reports.Close());
        }

        [Fact]
        public void TheReminderShowsOnceWhenDue()
        {
            Settings.Default.Reminder = true;
            Settings.Default.ReminderFrequency = 7;
            // A last reminder 8 days ago against a 7-day frequency makes the reminder due, since 8
            // > 7.
            Settings.Default.LastReminder = DateTime.UtcNow.AddDays(-8);
            f.Ui(() => f.Events.RaiseExplorerActivate(f.Explorer));
            ReminderWindow reminder = f.WaitForForm<ReminderWindow>();
            f.Ui(() => reminder.Close());
            // A second activation right after the first must not open the reminder again.
            f.Ui(() => f.Events.RaiseExplorerActivate(f.Explorer));
            Assert.Empty(f.Ui(() => Application.OpenForms.OfType<ReminderWindow>().ToList()));
            // Only Reminder is turned off here; ReminderFrequency stays 7.
            Settings.Default.Reminder = false;
        }

        [Fact]
        public void ANewerVersionOpensItsDownloadPage()
        {
            // The test expects the newer-version icon to be visible already, before it does
            // anything itself.
            Assert.True(f.Ui(() => OutlookFixture.Field<NotifyIcon>(f.Module, "notifyIcon2").Visible));
            f.Ui(() => Call("notifyIcon2_BalloonTipClicked"));
            newVersion window = f.WaitForForm<newVersion>();
            // The window must carry this exact download URL.
            Assert.Equal("http://localhost:5080/download/SpamBee-1.1.0.0.msi", window.newVersionUrl);
            f.Ui(() => window.Close());
        }

        [Fact]
        public void AnErrorReachesTheService()
        {
            // The Guid makes each message unique, but the wait matches only the fixed part of the
            // text, preceded by "exception".
            AddinModule.DebugWriteLine("test error " + Guid.NewGuid(), true);
            OutlookFixture.WaitForLog("exception test error ");
        }

        [Fact]
        public void TheReportButtonFollowsTheSelection()
        {
            ADXRibbonSplitButton report = f.Control<ADXRibbonSplitButton>("adxRibbonSplitButton2");
            f.Select();
            // With no mail selected, the report split button must be disabled.
            Assert.False(report.Enabled);
            f.Select(f.Mail("Team lunch"));
            // Selecting one mail must enable it, through the control's Enabled setter.
            Assert.True(report.Enabled);
        }
    }
}
