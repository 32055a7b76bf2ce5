namespace SpamBeeOutlookAddin {
    using System;

    partial class singleEMLView {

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
            this.singleEMLPanel = new System.Windows.Forms.Panel();
            this.singleEMLContent = new System.Windows.Forms.Label();
            this.singleEMLPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // singleEMLPanel
            // 
            this.singleEMLPanel.AutoScroll = true;
            this.singleEMLPanel.BackColor = System.Drawing.SystemColors.Window;
            this.singleEMLPanel.Controls.Add(this.singleEMLContent);
            this.singleEMLPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.singleEMLPanel.Location = new System.Drawing.Point(0, 0);
            this.singleEMLPanel.Name = "singleEMLPanel";
            this.singleEMLPanel.Size = new System.Drawing.Size(875, 490);
            this.singleEMLPanel.TabIndex = 0;
            // 
            // singleEMLContent
            // 
            this.singleEMLContent.AutoSize = true;
            this.singleEMLContent.BackColor = System.Drawing.SystemColors.Window;
            this.singleEMLContent.Font = new System.Drawing.Font("Lucida Console", 8F);
            this.singleEMLContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.singleEMLContent.Location = new System.Drawing.Point(4, 4);
            this.singleEMLContent.Name = "singleEMLContent";
            this.singleEMLContent.Size = new System.Drawing.Size(21, 11);
            this.singleEMLContent.TabIndex = 0;
            this.singleEMLContent.Text = "...";
            // 
            // singleEMLView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(875, 490);
            this.Controls.Add(this.singleEMLPanel);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F);
            this.Name = "singleEMLView";
            this.ShowInTaskbar = true;
            this.Text = "SPAMBEE - report details";
            this.TopMost = true;
            this.singleEMLPanel.ResumeLayout(false);
            this.singleEMLPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        internal System.Windows.Forms.Label singleEMLContent;
        private System.Windows.Forms.Panel singleEMLPanel;
    }
}
