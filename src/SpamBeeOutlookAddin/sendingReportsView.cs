/*
 * Outlook form whose constructor only builds the label and progress bar set up in its designer
 * half.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class sendingReportsView : ADXOlForm
    {
        public sendingReportsView()
        {
            this.InitializeComponent();
        }
    }
}
