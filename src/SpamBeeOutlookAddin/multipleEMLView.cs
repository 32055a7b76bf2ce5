/*
 * Pages through a list of user reports one at a time in an Outlook add-in form, showing a
 * shortened EML body and an "N / total" counter. reportsList must be set before displayReport is
 * called. The previous and next buttons move numberDisplayed by one and redraw through
 * displayReport, which also turns each button off at its end of the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using AddinExpress.OL;

namespace SpamBeeOutlookAddin
{
    public partial class multipleEMLView : ADXOlForm
    {
        string labelForPager = "__N__ / __Number__";
        /// <summary>
        /// Index the buttons step from; it starts at 0 and only the button handlers change it, not
        /// displayReport.
        /// </summary>
        private int numberDisplayed;

        internal List<userReport> reportsList;

        public multipleEMLView()
        {
            this.InitializeComponent();
        }

        private void multipleEMLView_ADXAfterFormShow()
        {
            this.Activate();
        }

        internal void displayReport(int number)
        {
            // check if the object has correctly been initialized
            if (reportsList == null)
            {
                // An unset list, or an index outside 0..Count-1, leaves the current text and
                // buttons as they are.
                return;
            }
            // check if a sensible value has been provided
            if (number < 0 || number >= reportsList.Count)
            {
                return;
            }
            // properly display the buttons and informations
            this.pagerLabel.Text = this.labelForPager.Replace("__N__", (number + 1).ToString()).Replace("__Number__", reportsList.Count.ToString());
            this.singleEMLContent.Text = AddinModule.cutEML(reportsList[number].eml);

            if (number + 1 == reportsList.Count)
            {
                this.nextButton.Enabled = false;
            }
            else
            {
                this.nextButton.Enabled = true;
            }

            if (number == 0)
            {
                this.prevButton.Enabled = false;
            }
            else
            {
                this.prevButton.Enabled = true;
            }
        }

        private void prevButton_Click(object sender, EventArgs e)
        {

            if (numberDisplayed > 0)
            {
                numberDisplayed--;
                displayReport(numberDisplayed);
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {

            if (numberDisplayed + 1 < reportsList.Count)
            {
                numberDisplayed++;
                displayReport(numberDisplayed);
            }
        }
    }
}
