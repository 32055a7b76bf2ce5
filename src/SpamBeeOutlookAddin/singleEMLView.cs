/*
 * Outlook form whose constructor only builds its scrolling panel and monospaced text label.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class singleEMLView : ADXOlForm
    {
        public singleEMLView()
        {
            this.InitializeComponent();
        }
    }
}
