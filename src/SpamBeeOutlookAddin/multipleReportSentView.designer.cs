namespace SpamBeeOutlookAddin {
    using System;

    partial class multipleReportSentView {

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
            this.messageLabel = new System.Windows.Forms.Label();
            this.privacy = new System.Windows.Forms.Label();
            this.feedbackRequested = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                                                              | System.Windows.Forms.AnchorStyles.Right;
            this.messageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(536, 24);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "Your reports have been sent to SPAMBEE. Thank you!";
            // 
            // privacy
            // 
            this.privacy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                                                         | System.Windows.Forms.AnchorStyles.Right;
            this.privacy.Location = new System.Drawing.Point(12, 40);
            this.privacy.Name = "privacy";
            this.privacy.Size = new System.Drawing.Size(536, 18);
            this.privacy.TabIndex = 1;
            this.privacy.Text = "Your name and email address were removed from the messages before they were sent.";
            // 
            // feedbackRequested
            // 
            this.feedbackRequested.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                                                                   | System.Windows.Forms.AnchorStyles.Right;
            this.feedbackRequested.Location = new System.Drawing.Point(12, 60);
            this.feedbackRequested.Name = "feedbackRequested";
            this.feedbackRequested.Size = new System.Drawing.Size(536, 18);
            this.feedbackRequested.TabIndex = 2;
            this.feedbackRequested.Text = "SPAMBEE will tell you what it found about these emails.";
            // 
            // multipleReportSentView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 88);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.privacy);
            this.Controls.Add(this.feedbackRequested);
            this.Name = "multipleReportSentView";
            this.Text = "SPAMBEE - reports sent";
            this.ResumeLayout(false);

        }
        #endregion

        internal System.Windows.Forms.Label privacy;
        internal System.Windows.Forms.Label feedbackRequested;
        private System.Windows.Forms.Label messageLabel;
    }
}
