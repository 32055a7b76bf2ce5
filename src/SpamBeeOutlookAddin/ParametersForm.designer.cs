namespace SpamBeeOutlookAddin {
    using System;

    partial class ParametersForm {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose ( bool disposing ) {
            if ( disposing && ( this.components != null ) ) {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ( ) {
            this.feedbackRequested = new System.Windows.Forms.CheckBox();
            this.privacy = new System.Windows.Forms.CheckBox();
            this.moveReportsToJunk = new System.Windows.Forms.CheckBox();
            this.oneClickReport = new System.Windows.Forms.CheckBox();
            this.stopPhishing = new System.Windows.Forms.CheckBox();
            this.reminder = new System.Windows.Forms.CheckBox();
            this.everyLabel = new System.Windows.Forms.Label();
            this.reminderFrequency = new System.Windows.Forms.NumericUpDown();
            this.daysLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.reminderFrequency)).BeginInit();
            this.SuspendLayout();
            // 
            // feedbackRequested
            // 
            this.feedbackRequested.Location = new System.Drawing.Point(12, 12);
            this.feedbackRequested.Name = "feedbackRequested";
            this.feedbackRequested.Size = new System.Drawing.Size(436, 24);
            this.feedbackRequested.TabIndex = 0;
            this.feedbackRequested.Text = "Tell me what SPAMBEE found about the emails I report";
            this.feedbackRequested.UseVisualStyleBackColor = true;
            // 
            // privacy
            // 
            this.privacy.Location = new System.Drawing.Point(12, 38);
            this.privacy.Name = "privacy";
            this.privacy.Size = new System.Drawing.Size(436, 24);
            this.privacy.TabIndex = 1;
            this.privacy.Text = "Anonymise my reports: remove my name and email address from the messages";
            this.privacy.UseVisualStyleBackColor = true;
            // 
            // moveReportsToJunk
            // 
            this.moveReportsToJunk.Location = new System.Drawing.Point(12, 64);
            this.moveReportsToJunk.Name = "moveReportsToJunk";
            this.moveReportsToJunk.Size = new System.Drawing.Size(436, 24);
            this.moveReportsToJunk.TabIndex = 2;
            this.moveReportsToJunk.Text = "Move the emails I report to the Junk E-mail folder";
            this.moveReportsToJunk.UseVisualStyleBackColor = true;
            // 
            // oneClickReport
            // 
            this.oneClickReport.Location = new System.Drawing.Point(12, 90);
            this.oneClickReport.Name = "oneClickReport";
            this.oneClickReport.Size = new System.Drawing.Size(436, 24);
            this.oneClickReport.TabIndex = 3;
            this.oneClickReport.Text = "Report in one click, without asking me to confirm";
            this.oneClickReport.UseVisualStyleBackColor = true;
            // 
            // stopPhishing
            // 
            this.stopPhishing.Location = new System.Drawing.Point(12, 116);
            this.stopPhishing.Name = "stopPhishing";
            this.stopPhishing.Size = new System.Drawing.Size(436, 24);
            this.stopPhishing.TabIndex = 4;
            this.stopPhishing.Text = "Warn me when an email holds a link to a phishing site";
            this.stopPhishing.UseVisualStyleBackColor = true;
            // 
            // reminder
            // 
            this.reminder.Location = new System.Drawing.Point(12, 142);
            this.reminder.Name = "reminder";
            this.reminder.Size = new System.Drawing.Size(436, 24);
            this.reminder.TabIndex = 5;
            this.reminder.Text = "Remind me to report the unwanted emails I receive";
            this.reminder.UseVisualStyleBackColor = true;
            this.reminder.CheckedChanged += new System.EventHandler(this.reminder_CheckedChanged);
            // 
            // everyLabel
            // 
            this.everyLabel.Location = new System.Drawing.Point(30, 174);
            this.everyLabel.Name = "everyLabel";
            this.everyLabel.Size = new System.Drawing.Size(40, 20);
            this.everyLabel.TabIndex = 6;
            this.everyLabel.Text = "every";
            // 
            // reminderFrequency
            // 
            this.reminderFrequency.Location = new System.Drawing.Point(72, 172);
            this.reminderFrequency.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.reminderFrequency.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.reminderFrequency.Name = "reminderFrequency";
            this.reminderFrequency.Size = new System.Drawing.Size(60, 20);
            this.reminderFrequency.TabIndex = 7;
            this.reminderFrequency.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // daysLabel
            // 
            this.daysLabel.Location = new System.Drawing.Point(138, 174);
            this.daysLabel.Name = "daysLabel";
            this.daysLabel.Size = new System.Drawing.Size(60, 20);
            this.daysLabel.TabIndex = 8;
            this.daysLabel.Text = "days";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(282, 214);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 28);
            this.okButton.TabIndex = 9;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(368, 214);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 28);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ParametersForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(460, 254);
            this.Controls.Add(this.feedbackRequested);
            this.Controls.Add(this.privacy);
            this.Controls.Add(this.moveReportsToJunk);
            this.Controls.Add(this.oneClickReport);
            this.Controls.Add(this.stopPhishing);
            this.Controls.Add(this.reminder);
            this.Controls.Add(this.everyLabel);
            this.Controls.Add(this.reminderFrequency);
            this.Controls.Add(this.daysLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ParametersForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SPAMBEE - Your preferences";
            ((System.ComponentModel.ISupportInitialize)(this.reminderFrequency)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.CheckBox feedbackRequested;
        private System.Windows.Forms.CheckBox privacy;
        private System.Windows.Forms.CheckBox moveReportsToJunk;
        private System.Windows.Forms.CheckBox oneClickReport;
        private System.Windows.Forms.CheckBox stopPhishing;
        private System.Windows.Forms.CheckBox reminder;
        private System.Windows.Forms.Label everyLabel;
        private System.Windows.Forms.NumericUpDown reminderFrequency;
        private System.Windows.Forms.Label daysLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
