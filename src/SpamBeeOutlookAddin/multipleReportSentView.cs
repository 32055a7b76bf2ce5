/*
 * A pane with no behaviour beyond the controls set up in InitializeComponent.
 */
using System;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class multipleReportSentView : ADXOlForm
    {
        public multipleReportSentView()
        {
            this.InitializeComponent();
        }
    }
}
