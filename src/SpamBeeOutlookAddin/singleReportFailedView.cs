/*
 * A pane that explains why one report failed by inserting the given error text into a fixed
 * sentence.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class singleReportFailedView : ADXOlForm
    {
        string labelForError = "Your report could not be sent: __ERROR__. Please try again later.";

        public singleReportFailedView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// For example, "timeout" yields "Your report could not be sent: timeout. Please try again
        /// later."
        /// </summary>
        internal void updateError(string error)
        {
            this.messageLabel.Text = this.labelForError.Replace("__ERROR__", error);
        }
    }
}
