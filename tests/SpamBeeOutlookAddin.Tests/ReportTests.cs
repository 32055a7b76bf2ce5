/*
 * Runs the report flows end to end. A ribbon or menu button opens a report view for the selected
 * mails, and its EML button shows the message text with the recipient hidden. Its report button
 * sends the mail to the service, and the test waits for the service's log line and for the mail to
 * move to Junk. Buttons are clicked inside Ui so they run on the add-in's thread, and forms are
 * found with WaitForForm. Before every test, the constructor turns one-click reporting off because
 * one test turns it on.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace SpamBeeOutlookAddin.Tests
{
    [Collection("Outlook")]
    public class ReportTests
    {
        readonly OutlookFixture f;

        public ReportTests(OutlookFixture fixture)
        {
            f = fixture;
            Settings.Default.OneClickReport = false;
        }

        [Fact]
        public void ReportButtonShowsTheMailSendsItMovesItToJunkAndListsIt()
        {
            MailItemClass mail = f.Mail("Luxury watches");
            f.ClickReport(mail);
            reportEmailView view = f.WaitForForm<reportEmailView>();
            Assert.Equal("Watch Outlet <offers@deals.example.com>", f.Ui(() => view.fromLabel.Text));
            Assert.Equal(mail.Subject, f.Ui(() => view.subjectLabel.Text));

            f.Ui(() => view.viewEML.PerformClick());
            singleEMLView emlView = f.WaitForForm<singleEMLView>();
            string eml = f.Ui(() => emlView.singleEMLContent.Text);
            Assert.Contains("Subject: Luxury watches", eml);
            // The recipient's address has to be replaced by this placeholder in the text that is
            // shown.
            Assert.Contains("UNDISCLOSEDFORPRIVACY@UNDISCLOSEDFORPRIVACY.TLD", eml);
            Assert.DoesNotContain("alex.martin@example.org", eml);

            f.Ui(() => view.reportButton.PerformClick());
            f.WaitForForm<singleReportSentView>();
            OutlookFixture.WaitForLog("from Watch Outlet <offers@deals.example.com>: Luxury watches");
            OutlookFixture.WaitFor(() => mail.Parent == f.App.Junk, "the mail moved to Junk E-mail");
            Assert.False(mail.UnRead);

            // adxRibbonButton2 opens the list of past reports, and the third column of each row
            // holds the subject.
            f.Ui(() => f.Control<ADXRibbonButton>("adxRibbonButton2").Click(f.Explorer));
            ReportsForm reports = f.WaitForForm<ReportsForm>();
            Assert.Contains(f.Ui(() => reports.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                .Select(i => i.SubItems[2].Text).ToList()), s => s == mail.Subject);
            f.Ui(() => reports.Close());
        }

        [Fact]
        public void ARecipientNameWithTwoSpacesIsAnonymisedWhole()
        {
            f.ClickReport(f.Mail("Monthly report"));
            reportEmailView view = f.WaitForForm<reportEmailView>();
            f.Ui(() => view.viewEML.PerformClick());
            string eml = f.Ui(() => f.WaitForForm<singleEMLView>().singleEMLContent.Text);
            Assert.Contains("Subject: Monthly report", eml);
            Assert.DoesNotContain("Martin", eml);
        }

        [Fact]
        public void SeveralMailsAreReportedThroughThePagerAndTheProgressBar()
        {
            MailItemClass first = f.Mail("Congratulations"), second = f.Mail("Team lunch");
            f.ClickReport(first, second);
            reportMultipleEmailsView view = f.WaitForForm<reportMultipleEmailsView>();
            // The numbering text starts with the count of selected mails.
            Assert.StartsWith("2 ", f.Ui(() => view.numbering.Text));

            f.Ui(() => view.viewEML.PerformClick());
            multipleEMLView pager = f.WaitForForm<multipleEMLView>();
            // The label is fetched once, and its Text is read again after each page turn.
            Label page = OutlookFixture.Field<Label>(pager, "pagerLabel");
            Assert.Equal("1 / 2", f.Ui(() => page.Text));
            Assert.Contains("Subject: Congratulations", f.Ui(() => pager.singleEMLContent.Text));
            f.Ui(() => OutlookFixture.Field<Button>(pager, "nextButton").PerformClick());
            Assert.Equal("2 / 2", f.Ui(() => page.Text));
            Assert.Contains("Subject: Team lunch", f.Ui(() => pager.singleEMLContent.Text));
            // On the last page the next button is disabled.
            Assert.False(f.Ui(() => OutlookFixture.Field<Button>(pager, "nextButton").Enabled));

            f.Ui(() => view.reportButton.PerformClick());
            f.WaitForForm<multipleReportSentView>();
            OutlookFixture.WaitFor(() => first.Parent == f.App.Junk && second.Parent == f.App.Junk, "both mails in Junk E-mail");
        }

        [Fact]
        public void AFailedReportSaysWhatFailed()
        {
            MailItemClass mail = f.Mail("Invoice 42");
            // The report is built by hand and passed straight to sendReport, and the test expects
            // the service to reject it with 400.
            var report = new userReport(null, DateTime.Now, false, true, "x", mail.Subject, "", false);
            bool? sent = null;
            // sent stays null if the callback never runs, and Assert.False on a nullable bool also
            // fails on null.
            f.Ui(() => f.Module.sendReport(report, f.Explorer, mail, ok => sent = ok));
            singleReportFailedView view = f.WaitForForm<singleReportFailedView>();
            Assert.False(sent);
            // BadRequest.ToString() gives the status name, and the texts of all the view's
            // controls are joined so one Contains searches them all.
            Assert.Contains(HttpStatusCode.BadRequest.ToString(),
                f.Ui(() => string.Join(" ", view.Controls.Cast<Control>().Select(c => c.Text))));
        }

        [Fact]
        public void OneClickReportFromAnOpenedMailSendsWithoutAsking()
        {
            MailItemClass mail = f.Mail("Your parcel");
            InspectorClass inspector = f.Ui(() => f.App.NewInspector(mail));
            // The options button opens ParametersForm modally, and Invoke would not return until
            // the form closed, so the click goes through BeginInvoke.
            f.UiLater(() => f.Control<ADXRibbonButton>("adxRibbonButton7").Click(f.Explorer));
            ParametersForm options = f.WaitForForm<ParametersForm>();
            f.Ui(() =>
            {
                OutlookFixture.Field<CheckBox>(options, "oneClickReport").Checked = true;
                OutlookFixture.Field<Button>(options, "okButton").PerformClick();
            });
            Assert.True(Settings.Default.OneClickReport);
            // Activating the inspector makes the one-click button act on the mail opened in it.
            f.Ui(() => f.App.SetActiveWindow(inspector));
            f.Ui(() => f.Control<ADXRibbonButton>("adxRibbonButton6").Click(inspector));
            f.WaitForForm<singleReportSentView>();
            // No visible reportEmailView means the report was sent without the confirming view.
            Assert.Empty(f.Ui(() => Application.OpenForms.OfType<reportEmailView>().Where(v => v.Visible).ToList()));
            OutlookFixture.WaitForLog("Parcel Service <tracking@parcel.example.com>: Your parcel");
            OutlookFixture.WaitFor(() => !mail.UnRead, "the mail marked read");
            OutlookFixture.WaitFor(() => mail.Parent == f.App.Junk, "the mail moved to Junk E-mail");
            f.Ui(() => f.App.CloseWindow(inspector));
        }

        [Fact]
        public void TheContextMenuReportsTheSelection()
        {
            MailItemClass mail = f.Mail("Your mailbox is full");
            f.Select(mail);
            // adxRibbonButton3 is the context menu entry, and it acts on the selection made just
            // before.
            f.Ui(() => f.Control<ADXRibbonButton>("adxRibbonButton3").Click(f.Explorer));
            reportEmailView view = f.WaitForForm<reportEmailView>();
            Assert.Equal(mail.Subject, f.Ui(() => view.subjectLabel.Text));
        }
    }
}
