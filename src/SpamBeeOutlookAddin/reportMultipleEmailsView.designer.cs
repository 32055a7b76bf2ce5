namespace SpamBeeOutlookAddin {
    using System;

    partial class reportMultipleEmailsView {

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
            this.titleLabel = new System.Windows.Forms.Label();
            this.numbering = new System.Windows.Forms.Label();
            this.privacy = new System.Windows.Forms.CheckBox();
            this.feedbackRequested = new System.Windows.Forms.CheckBox();
            this.viewEML = new System.Windows.Forms.Button();
            this.reportButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                                                            | System.Windows.Forms.AnchorStyles.Right;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.titleLabel.Location = new System.Drawing.Point(12, 9);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(536, 20);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "Report these emails to SPAMBEE as spam";
            // 
            // numbering
            // 
            this.numbering.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                                                           | System.Windows.Forms.AnchorStyles.Right;
            this.numbering.Location = new System.Drawing.Point(12, 38);
            this.numbering.Name = "numbering";
            this.numbering.Size = new System.Drawing.Size(536, 40);
            this.numbering.TabIndex = 1;
            this.numbering.Text = "__SELECTEDEMAILS__ emails are selected: they will be reported to SPAMBEE as spam.";
            // 
            // privacy
            // 
            this.privacy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                                                         | System.Windows.Forms.AnchorStyles.Right;
            this.privacy.Location = new System.Drawing.Point(15, 86);
            this.privacy.Name = "privacy";
            this.privacy.Size = new System.Drawing.Size(533, 24);
            this.privacy.TabIndex = 2;
            this.privacy.Text = "Anonymise the messages: remove my name and email address before they are sent";
            this.privacy.UseVisualStyleBackColor = true;
            // 
            // feedbackRequested
            // 
            this.feedbackRequested.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                                                                   | System.Windows.Forms.AnchorStyles.Right;
            this.feedbackRequested.Location = new System.Drawing.Point(15, 112);
            this.feedbackRequested.Name = "feedbackRequested";
            this.feedbackRequested.Size = new System.Drawing.Size(533, 24);
            this.feedbackRequested.TabIndex = 3;
            this.feedbackRequested.Text = "Tell me what SPAMBEE found about these emails";
            this.feedbackRequested.UseVisualStyleBackColor = true;
            // 
            // viewEML
            // 
            this.viewEML.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.viewEML.Location = new System.Drawing.Point(12, 148);
            this.viewEML.Name = "viewEML";
            this.viewEML.Size = new System.Drawing.Size(220, 28);
            this.viewEML.TabIndex = 4;
            this.viewEML.Text = "View the messages that will be sent";
            this.viewEML.UseVisualStyleBackColor = true;
            // 
            // reportButton
            // 
            this.reportButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.reportButton.Location = new System.Drawing.Point(398, 148);
            this.reportButton.Name = "reportButton";
            this.reportButton.Size = new System.Drawing.Size(150, 28);
            this.reportButton.TabIndex = 5;
            this.reportButton.Text = "Report to SPAMBEE";
            this.reportButton.UseVisualStyleBackColor = true;
            // 
            // reportMultipleEmailsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 188);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.numbering);
            this.Controls.Add(this.privacy);
            this.Controls.Add(this.feedbackRequested);
            this.Controls.Add(this.viewEML);
            this.Controls.Add(this.reportButton);
            this.Name = "reportMultipleEmailsView";
            this.Text = "SPAMBEE - report these emails";
            this.ADXAfterFormShow += new AddinExpress.OL.ADXOlForm.AfterFormShow_EventHandler(this.reportMultipleEmailsView_ADXAfterFormShow);
            this.ResumeLayout(false);

        }
        #endregion

        internal System.Windows.Forms.Label numbering;
        internal System.Windows.Forms.CheckBox privacy;
        internal System.Windows.Forms.CheckBox feedbackRequested;
        internal System.Windows.Forms.Button viewEML;
        internal System.Windows.Forms.Button reportButton;
        private System.Windows.Forms.Label titleLabel;
    }
}
