/*
 * Edits the add-in's stored options. The constructor copies each setting into its control, OK
 * writes every control back and saves, and Cancel closes without changing any setting. The
 * reminder frequency box is enabled only while the reminder box is checked, both on load and after
 * each toggle.
 */
using System;
using System.Windows.Forms;

namespace SpamBeeOutlookAddin
{
    public partial class ParametersForm : Form
    {
        public ParametersForm()
        {
            this.InitializeComponent();
            this.feedbackRequested.Checked = Settings.Default.feedbackRequested;
            this.privacy.Checked = Settings.Default.privacy;
            this.moveReportsToJunk.Checked = Settings.Default.MoveReportsToJunk;
            this.oneClickReport.Checked = Settings.Default.OneClickReport;
            this.stopPhishing.Checked = Settings.Default.stopPhishing;
            this.reminder.Checked = Settings.Default.Reminder;
            // Setting a NumericUpDown value outside Minimum..Maximum throws, so the stored value
            // is clamped first; if the range were 1 to 30, a saved 0 would show as 1 and a saved
            // 45 as 30.
            this.reminderFrequency.Value = Math.Max(this.reminderFrequency.Minimum,
                Math.Min(this.reminderFrequency.Maximum, Settings.Default.ReminderFrequency));
            this.reminderFrequency.Enabled = this.reminder.Checked;
        }

        private void reminder_CheckedChanged(object sender, EventArgs e)
        {
            this.reminderFrequency.Enabled = this.reminder.Checked;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Settings.Default.feedbackRequested = this.feedbackRequested.Checked;
            Settings.Default.privacy = this.privacy.Checked;
            Settings.Default.MoveReportsToJunk = this.moveReportsToJunk.Checked;
            Settings.Default.OneClickReport = this.oneClickReport.Checked;
            Settings.Default.stopPhishing = this.stopPhishing.Checked;
            Settings.Default.Reminder = this.reminder.Checked;
            // The int cast drops any fraction, so a value of 7.9 would be stored as 7.
            Settings.Default.ReminderFrequency = (int)this.reminderFrequency.Value;
            // Until Save runs, the new values exist only in memory for this session.
            Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
