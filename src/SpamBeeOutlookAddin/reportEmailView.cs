/*
 * Report panel shown in Outlook through Add-in Express; it holds two handler delegates that other
 * code in the assembly can set.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class reportEmailView : ADXOlForm
    {
        internal EventHandler previousViewDetailsHandler;
        internal EventHandler previousReportButtonHandler;

        public reportEmailView()
        {
            // Builds the designer controls; the view and report buttons start with no click
            // handlers attached.
            this.InitializeComponent();
        }
    }
}
