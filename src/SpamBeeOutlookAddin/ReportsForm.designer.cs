namespace SpamBeeOutlookAddin {
    using System;

    partial class ReportsForm {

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
            this.reportsList = new System.Windows.Forms.ListView();
            this.dateColumn = new System.Windows.Forms.ColumnHeader();
            this.senderColumn = new System.Windows.Forms.ColumnHeader();
            this.subjectColumn = new System.Windows.Forms.ColumnHeader();
            this.statusColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLabel.Location = new System.Drawing.Point(0, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.titleLabel.Size = new System.Drawing.Size(760, 30);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "The emails you reported to SPAMBEE in the last 10 days:";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // reportsList
            // 
            this.reportsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.dateColumn,
            this.senderColumn,
            this.subjectColumn,
            this.statusColumn});
            this.reportsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportsList.FullRowSelect = true;
            this.reportsList.Location = new System.Drawing.Point(0, 30);
            this.reportsList.MultiSelect = false;
            this.reportsList.Name = "reportsList";
            this.reportsList.Size = new System.Drawing.Size(760, 370);
            this.reportsList.TabIndex = 1;
            this.reportsList.UseCompatibleStateImageBehavior = false;
            this.reportsList.View = System.Windows.Forms.View.Details;
            // 
            // dateColumn
            // 
            this.dateColumn.Text = "Date";
            this.dateColumn.Width = 120;
            // 
            // senderColumn
            // 
            this.senderColumn.Text = "Sender";
            this.senderColumn.Width = 220;
            // 
            // subjectColumn
            // 
            this.subjectColumn.Text = "Subject";
            this.subjectColumn.Width = 300;
            // 
            // statusColumn
            // 
            this.statusColumn.Text = "Status";
            this.statusColumn.Width = 100;
            // 
            // ReportsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 400);
            this.Controls.Add(this.reportsList);
            this.Controls.Add(this.titleLabel);
            this.Name = "ReportsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SPAMBEE - Your last reports";
            this.Activated += new System.EventHandler(this.ReportsForm_Activated);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.ListView reportsList;
        private System.Windows.Forms.ColumnHeader dateColumn;
        private System.Windows.Forms.ColumnHeader senderColumn;
        private System.Windows.Forms.ColumnHeader subjectColumn;
        private System.Windows.Forms.ColumnHeader statusColumn;
    }
}
