/*
 * Calls static parts of AddinModule and StopPhishing directly rather than through the UI. Taking
 * the fixture puts this class in the Outlook collection, so its tests run one at a time with the
 * others and only after the add-in has loaded.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace SpamBeeOutlookAddin.Tests
{
    [Collection("Outlook")]
    public class RulesTests
    {
        public RulesTests(OutlookFixture fixture)
        {
        }

        [Fact]
        public void ALongMessageIsCutInTheMiddle()
        {
            // For 18000 characters, cutEML keeps the first 7000 and the last 7000 with the marker
            // between. For 11000 it keeps the first 7000 and b from index 500, which is 3500
            // characters. For 7001 it keeps 7000 and nothing after, and null gives an empty
            // string.
            string a = new string('a', 7000), b = new string('b', 4000), c = new string('c', 7000), cut = "\r\n[...]\r\n";
            Assert.Equal(a + cut + c, AddinModule.cutEML(a + b + c));
            Assert.Equal(a + cut + b.Substring(500), AddinModule.cutEML(a + b));
            Assert.Equal(a + cut, AddinModule.cutEML(a + "b"));
            Assert.Equal("short", AddinModule.cutEML("short"));
            Assert.Equal("", AddinModule.cutEML(null));
        }

        [Fact]
        public void TheLastReportsAreThoseOfTheLastTenDays()
        {
            string old = Guid.NewGuid().ToString(), recent = Guid.NewGuid().ToString();
            // One report is 11 days old and one is 9 days old, on either side of the 10-day
            // cutoff. GUID ids keep them apart from other reports in the shared database.
            AddinModule.reportsDB.AddReport(new userReport(old, DateTime.Now.AddDays(-11), false, true, "s", "old", "", false));
            AddinModule.reportsDB.AddReport(new userReport(recent, DateTime.Now.AddDays(-9), false, true, "s", "recent", "", false));
            AddinModule.reportsDB.UpdateStatus(recent, "spam");
            var reports = AddinModule.reportsDB.GetReports(DateTime.Now.AddDays(-10));
            Assert.DoesNotContain(reports, r => r.UID == old);
            Assert.Equal("spam", reports.Single(r => r.UID == recent).status);
        }

        [Fact]
        public void TheQueueGoesOnAfterAFailedAction()
        {
            var done = new ManualResetEventSlim();
            // The first action throws, and the second runs only if the queue keeps working after
            // that exception; the test gives it 10 seconds.
            StopPhishing.BlockingCollectionQueue.Enqueue(() => throw new InvalidOperationException("test queue"));
            StopPhishing.BlockingCollectionQueue.Enqueue(done.Set);
            Assert.True(done.Wait(10000));
        }
    }
}
