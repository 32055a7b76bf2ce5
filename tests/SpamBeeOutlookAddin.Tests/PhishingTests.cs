/*
 * Exercises the phishing check by selecting mails and reading whether the alert is visible, and by
 * editing the service's phishing list and waiting for the local database file to change size.
 * xUnit builds a new instance for each test, so the constructor turns the check back on before
 * every test.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace SpamBeeOutlookAddin.Tests
{
    [Collection("Outlook")]
    public class PhishingTests
    {
        readonly OutlookFixture f;

        public PhishingTests(OutlookFixture fixture)
        {
            f = fixture;
            Settings.Default.stopPhishing = true;
        }

        [Fact]
        public void AListedLinkAlertsAndNotPhishingSendsAFalsePositive()
        {
            f.Select(f.Mail("Team lunch"));
            Assert.False(f.PhishingAlertShown());
            f.Select(f.Mail("Your mailbox is full"));
            Assert.True(f.PhishingAlertShown());
            f.Select(f.Mail("Your parcel"));
            Assert.True(f.PhishingAlertShown());

            phishingEmailRibbonView alert = f.WaitForForm<phishingEmailRibbonView>();
            // The alert's single button gives the not-phishing answer, after which the service
            // must log a false positive for the link.
            f.Ui(() => alert.Controls.OfType<Button>().Single().PerformClick());
            OutlookFixture.WaitForLog("falsepositive http://phish.example.net/login/verify.html");
            Assert.False(f.PhishingAlertShown());
            // Switching to another mail and back checks that the answer still holds on a new
            // selection, not just that the current alert closed.
            f.Select(f.Mail("Team lunch"));
            f.Select(f.Mail("Your parcel"));
            Assert.False(f.PhishingAlertShown());
        }

        [Fact]
        public void OnlyTheListedFullLinksOfAGreyListedHostAlert()
        {
            f.Select(f.Mail("Monthly report"));
            Assert.False(f.PhishingAlertShown());
            f.Select(f.Mail("Invoice 42"));
            Assert.True(f.PhishingAlertShown());
        }

        [Fact]
        public void ALinkAddedToTheServiceListAlertsWithoutARestart()
        {
            // The current size is the baseline, and the add-in has to fetch the pushed line and
            // write it to urldb.bin while it keeps running.
            long size = new FileInfo(f.DbFile).Length;
            File.AppendAllText(Path.Combine(OutlookFixture.ServerData, "phishing.txt"), "\npushed.example.com/card/\n");
            OutlookFixture.WaitFor(() => new FileInfo(f.DbFile).Length > size, "the pushed record in urldb.bin");
            f.Select(f.Mail("Confirm your card"));
            Assert.True(f.PhishingAlertShown());
        }

        [Fact]
        public void ALinkRemovedFromTheServiceListTakesAllItsIdsAlong()
        {
            string list = Path.Combine(OutlookFixture.ServerData, "phishing.txt"), text = File.ReadAllText(list);
            long size = new FileInfo(f.DbFile).Length;
            File.WriteAllText(list, text + "\ntwice.example.com/\ntwice.example.com/ twice.example.com/x\n");
            // Waiting for exactly 16 more bytes pins the state where both ids of the link are
            // stored.
            OutlookFixture.WaitFor(() => new FileInfo(f.DbFile).Length == size + 16, "two ids of one link in urldb.bin");
            File.WriteAllText(list, text + "\ntwice.example.com/ twice.example.com/x\n");
            // The wait ends on any shrink, and the assert then requires all 16 bytes to be gone,
            // not only part of them.
            OutlookFixture.WaitFor(() => new FileInfo(f.DbFile).Length < size + 16, "the removal in urldb.bin");
            Assert.Equal(size, new FileInfo(f.DbFile).Length);
        }

        [Fact]
        public void NoCheckIsMadeWithTheOptionOff()
        {
            // If the assert fails, the reset at the end is skipped, and the constructor of the
            // next test turns the check back on.
            Settings.Default.stopPhishing = false;
            f.Select(f.Mail("Invoice 42"));
            Assert.False(f.PhishingAlertShown());
            Settings.Default.stopPhishing = true;
        }
    }
}
