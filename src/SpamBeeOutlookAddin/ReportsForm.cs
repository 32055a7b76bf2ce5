/*
 * Shows the reports in the add-in's report store from the last ten days. It rebuilds the list when
 * the form is created and again each time the form is activated, so status changes made in the
 * meantime appear.
 */
using System;
using System.Windows.Forms;

namespace SpamBeeOutlookAddin
{
    public partial class ReportsForm : Form
    {
        public ReportsForm()
        {
            this.InitializeComponent();
            this.loadReports();
        }

        internal void loadReports()
        {
            // BeginUpdate stops the list redrawing after every added row. EndUpdate still runs
            // when the store is null, which leaves the list empty.
            this.reportsList.BeginUpdate();
            this.reportsList.Items.Clear();
            if (AddinModule.reportsDB != null)
            {
                foreach (userReport report in AddinModule.reportsDB.GetReports(DateTime.Now.AddDays(-10)))
                {
                    ListViewItem row = new ListViewItem(report.dateTime.ToString("g"));
                    row.SubItems.Add(report.sender ?? "");
                    row.SubItems.Add(report.subject ?? "");
                    row.SubItems.Add(report.status ?? "");
                    this.reportsList.Items.Add(row);
                }
            }
            this.reportsList.EndUpdate();
        }

        private void ReportsForm_Activated(object sender, EventArgs e)
        {
            this.loadReports();
        }
    }
}
