/*
 * A pane for reporting several selected mails.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class reportMultipleEmailsView : ADXOlForm
    {
        string labelForNumbering = "__SELECTEDEMAILS__ emails are selected: they will be reported to SPAMBEE as spam.";

        internal EventHandler previousViewDetailsHandler;
        internal EventHandler previousReportButtonHandler;

        public reportMultipleEmailsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs after every showing, so its label is reset to the template text and any text set
        /// during an earlier showing does not carry over.
        /// </summary>
        private void reportMultipleEmailsView_ADXAfterFormShow()
        {
            this.numbering.Text = this.labelForNumbering;
        }
    }
}
