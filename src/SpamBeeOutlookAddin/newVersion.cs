/*
 * Offers a newer add-in version. The caller sets newVersionUrl before the form is shown, Load
 * displays it, and Download opens it before closing.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace SpamBeeOutlookAddin
{
    public partial class newVersion : Form
    {
        internal string newVersionUrl;

        public newVersion()
        {
            this.InitializeComponent();
        }

        private void newVersion_Load(object sender, EventArgs e)
        {
            this.urlLabel.Text = this.newVersionUrl;
        }

        private void downloadButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start with a URL hands it to the shell's default handler. Failures are
                // only logged, so the dialog still closes.
                Process.Start(this.newVersionUrl);
            }
            catch (Exception ex)
            {
                AddinModule.DebugWriteLine("newVersion - Exception:" + ex.Message + " " + ex.StackTrace, true);
            }
            this.Close();
        }

        private void laterButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
