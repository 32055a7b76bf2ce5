/*
 * Outlook form whose constructor only builds the docked label that thanks the user.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class singleReportSentView : ADXOlForm
    {
        public singleReportSentView()
        {
            this.InitializeComponent();
        }
    }
}
