/*
 * A plain notice window whose only action, its OK button, closes it.
 */
using System;
using System.Windows.Forms;

namespace SpamBeeOutlookAddin
{
    public partial class ReminderWindow : Form
    {
        public ReminderWindow()
        {
            this.InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
