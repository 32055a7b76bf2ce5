/*
 * A pane whose one button passes the pane to the module's reportFalsePositive and then hides it
 * rather than closing it, so the same instance can be shown again.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class phishingEmailRibbonView : ADXOlForm
    {
        public phishingEmailRibbonView()
        {
            this.InitializeComponent();
        }

        private void notPhishingButton_Click(object sender, EventArgs e)
        {
            AddinModule.CurrentInstance.reportFalsePositive(this, null, false);
            this.Hide();
        }
    }
}
