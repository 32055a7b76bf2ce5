/*
 * A pane that reports a batch result by filling two placeholders in a fixed sentence.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class multipleReportFailedView : ADXOlForm
    {
        string labelForResult = "__SENT__ of your reports have been sent, __FAILED__ could not be sent. Please try again later.";

        public multipleReportFailedView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// With "3" and "1", the label reads "3 of your reports have been sent, 1 could not be
        /// sent."
        /// </summary>
        internal void updateResult(string sent, string failed)
        {
            this.messageLabel.Text = this.labelForResult.Replace("__SENT__", sent).Replace("__FAILED__", failed);
        }
    }
}
