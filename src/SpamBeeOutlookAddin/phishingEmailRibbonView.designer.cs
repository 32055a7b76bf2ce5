namespace SpamBeeOutlookAddin {
    using System;

    partial class phishingEmailRibbonView {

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
            this.warningLabel = new System.Windows.Forms.Label();
            this.notPhishingButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // warningLabel
            // 
            this.warningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.warningLabel.ForeColor = System.Drawing.Color.DarkRed;
            this.warningLabel.Location = new System.Drawing.Point(0, 0);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.warningLabel.Size = new System.Drawing.Size(640, 48);
            this.warningLabel.TabIndex = 0;
            this.warningLabel.Text = "Warning: this email holds a link to a known phishing site. Do not click its links and do not give any password or personal information.";
            this.warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // notPhishingButton
            // 
            this.notPhishingButton.BackColor = System.Drawing.SystemColors.Control;
            this.notPhishingButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.notPhishingButton.Location = new System.Drawing.Point(640, 0);
            this.notPhishingButton.Name = "notPhishingButton";
            this.notPhishingButton.Size = new System.Drawing.Size(160, 48);
            this.notPhishingButton.TabIndex = 1;
            this.notPhishingButton.Text = "This is not phishing";
            this.notPhishingButton.UseVisualStyleBackColor = false;
            this.notPhishingButton.Click += new System.EventHandler(this.notPhishingButton_Click);
            // 
            // phishingEmailRibbonView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(160)))));
            this.ClientSize = new System.Drawing.Size(800, 48);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.notPhishingButton);
            this.Name = "phishingEmailRibbonView";
            this.Text = "SPAMBEE - phishing warning";
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label warningLabel;
        private System.Windows.Forms.Button notPhishingButton;
    }
}
