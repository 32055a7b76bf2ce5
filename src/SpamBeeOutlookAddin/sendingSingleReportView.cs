/*
 * Outlook form whose constructor only builds the single docked status label from its designer
 * half.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class sendingSingleReportView : ADXOlForm
    {
        public sendingSingleReportView()
        {
            this.InitializeComponent();
        }
    }
}
