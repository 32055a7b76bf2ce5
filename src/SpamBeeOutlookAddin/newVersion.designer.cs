namespace SpamBeeOutlookAddin {
    using System;

    partial class newVersion {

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
            this.urlLabel = new System.Windows.Forms.Label();
            this.downloadButton = new System.Windows.Forms.Button();
            this.laterButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(456, 40);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "A new version of SPAMBEE is available. You can download it from:";
            // 
            // urlLabel
            // 
            this.urlLabel.AutoEllipsis = true;
            this.urlLabel.Location = new System.Drawing.Point(12, 56);
            this.urlLabel.Name = "urlLabel";
            this.urlLabel.Size = new System.Drawing.Size(456, 20);
            this.urlLabel.TabIndex = 1;
            this.urlLabel.Text = "...";
            // 
            // downloadButton
            // 
            this.downloadButton.Location = new System.Drawing.Point(272, 92);
            this.downloadButton.Name = "downloadButton";
            this.downloadButton.Size = new System.Drawing.Size(100, 28);
            this.downloadButton.TabIndex = 2;
            this.downloadButton.Text = "Download";
            this.downloadButton.UseVisualStyleBackColor = true;
            this.downloadButton.Click += new System.EventHandler(this.downloadButton_Click);
            // 
            // laterButton
            // 
            this.laterButton.Location = new System.Drawing.Point(378, 92);
            this.laterButton.Name = "laterButton";
            this.laterButton.Size = new System.Drawing.Size(90, 28);
            this.laterButton.TabIndex = 3;
            this.laterButton.Text = "Later";
            this.laterButton.UseVisualStyleBackColor = true;
            this.laterButton.Click += new System.EventHandler(this.laterButton_Click);
            // 
            // newVersion
            // 
            this.AcceptButton = this.downloadButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.laterButton;
            this.ClientSize = new System.Drawing.Size(480, 132);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.urlLabel);
            this.Controls.Add(this.downloadButton);
            this.Controls.Add(this.laterButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "newVersion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SPAMBEE - New version";
            this.Load += new System.EventHandler(this.newVersion_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Label urlLabel;
        private System.Windows.Forms.Button downloadButton;
        private System.Windows.Forms.Button laterButton;
    }
}
