namespace SpamBeeOutlookAddin {
    using System;

    partial class multipleEMLView {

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(multipleEMLView));
            this.singleEMLLayout = new System.Windows.Forms.TableLayoutPanel();
            this.singleEMLContent = new System.Windows.Forms.Label();
            this.prevButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.pagerLabel = new System.Windows.Forms.Label();
            this.singleEMLLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // singleEMLLayout
            // 
            this.singleEMLLayout.AutoScroll = true;
            this.singleEMLLayout.AutoSize = true;
            this.singleEMLLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.singleEMLLayout.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this.singleEMLLayout.ColumnCount = 3;
            this.singleEMLLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, (float)(25)));
            this.singleEMLLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, (float)(50)));
            this.singleEMLLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, (float)(25)));
            this.singleEMLLayout.Controls.Add(this.singleEMLContent, 0, 1);
            this.singleEMLLayout.Controls.Add(this.prevButton, 0, 0);
            this.singleEMLLayout.Controls.Add(this.nextButton, 2, 0);
            this.singleEMLLayout.Controls.Add(this.pagerLabel,1,0);
            this.singleEMLLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.singleEMLLayout.Location = new System.Drawing.Point(0, 0);
            this.singleEMLLayout.Margin = new System.Windows.Forms.Padding(4);
            this.singleEMLLayout.Name = "singleEMLLayout";
            this.singleEMLLayout.RowCount = 2;
            this.singleEMLLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30));
            this.singleEMLLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            
            this.singleEMLLayout.Size = new System.Drawing.Size(875, 490);
            this.singleEMLLayout.TabIndex = 0;
            // 
            // singleEMLContent
            // 
            this.singleEMLContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                                                                   | System.Windows.Forms.AnchorStyles.Left
                                                                                   | System.Windows.Forms.AnchorStyles.Right;
            this.singleEMLContent.AutoSize = true;
            this.singleEMLContent.BackColor = System.Drawing.SystemColors.Window;
            this.singleEMLLayout.SetColumnSpan(this.singleEMLContent, 3);
            this.singleEMLContent.Font = new System.Drawing.Font("Lucida Console", 8F);
            this.singleEMLContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.singleEMLContent.Location = new System.Drawing.Point(5, 32);
            this.singleEMLContent.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.singleEMLContent.Name = "singleEMLContent";
            
            this.singleEMLContent.Size = new System.Drawing.Size(865, 457);
            this.singleEMLContent.TabIndex = 0;
            this.singleEMLContent.Text = "...";
            // 
            // prevButton
            // 
            this.prevButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.prevButton.Location = new System.Drawing.Point(140, 4);
            this.prevButton.Name = "prevButton";
            this.prevButton.Size = new System.Drawing.Size(75, 24);
            this.prevButton.TabIndex = 1;
            this.prevButton.Text = "<";
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.nextButton.Location = new System.Drawing.Point(658, 4);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(75, 24);
            this.nextButton.TabIndex = 2;
            this.nextButton.Text = ">";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // pagerLabel
            // 
			this.pagerLabel.AutoSize = true;
			this.pagerLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pagerLabel.Location = new System.Drawing.Point(222, 1);
            this.pagerLabel.Name = "pagerLabel";
            
            this.pagerLabel.Size = new System.Drawing.Size(429, 30);
            this.pagerLabel.TabIndex = 3;
            this.pagerLabel.Text = "__N__ / __Number__";
			this.pagerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // multipleEMLView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(875, 490);
            this.Controls.Add(this.singleEMLLayout);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "multipleEMLView";
            this.ShowInTaskbar = true;
            this.Text = "SPAMBEE - report details";
            this.TopMost = true;
            this.ADXAfterFormShow += new AddinExpress.OL.ADXOlForm.AfterFormShow_EventHandler(this.multipleEMLView_ADXAfterFormShow);
            this.singleEMLLayout.ResumeLayout(false);
            this.singleEMLLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        internal System.Windows.Forms.Label singleEMLContent;
        private System.Windows.Forms.TableLayoutPanel singleEMLLayout;
        private System.Windows.Forms.Button prevButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Label pagerLabel;
    }
}
