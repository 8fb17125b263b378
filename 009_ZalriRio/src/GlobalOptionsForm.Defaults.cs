/*
 * Gives the options form its reset actions and the links between its controls. Reset helpers put
 * icon and type combos back to fixed indexes and paint the colour-band buttons in a default or
 * all-gray scheme. Threshold handlers keep each second threshold above the first and show the
 * lowest value allowed for the next step. Show checkboxes switch on their matching collect
 * checkbox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalriRio;

namespace ZalriRio
{
    public partial class GlobalOptionsForm : Form
    {
        /// <summary>
        /// Gives combo N the item at index N, so each of the twelve slots starts on its own icon.
        /// </summary>
        private void SetDefaultIconValues()
        {
            cbQTIcon0.SelectedIndex = 0;
            cbQTIcon1.SelectedIndex = 1;
            cbQTIcon2.SelectedIndex = 2;
            cbQTIcon3.SelectedIndex = 3;
            cbQTIcon4.SelectedIndex = 4;
            cbQTIcon5.SelectedIndex = 5;
            cbQTIcon6.SelectedIndex = 6;
            cbQTIcon7.SelectedIndex = 7;
            cbQTIcon8.SelectedIndex = 8;
            cbQTIcon9.SelectedIndex = 9;
            cbQTIcon10.SelectedIndex = 10;
            cbQTIcon11.SelectedIndex = 11;
            // The fallback icon combo starts on index 5, the same item as slot 5.
            cbQTIconDefault.SelectedIndex = 5;
        }

        /// <summary>
        /// Only the type combos 2 to 6 and 9 to 11 get reset to their first item. Types 0, 1, 7 and
        /// 8 are left as they are.
        /// </summary>
        private void SetDefaultQTypeCombos()
        {
            cbQType2Name.SelectedIndex = 0;
            cbQType3Name.SelectedIndex = 0;
            cbQType4Name.SelectedIndex = 0;
            cbQType5Name.SelectedIndex = 0;
            cbQType6Name.SelectedIndex = 0;
            cbQType9Name.SelectedIndex = 0;
            cbQType10Name.SelectedIndex = 0;
            cbQType11Name.SelectedIndex = 0;
        }

        /// <summary>
        /// Types 0, 1, 7 and 8 get their own colours and every other listed type shares gray.
        /// btnCBDefault keeps its current colour.
        /// </summary>
        private void SetDefaultColorBandValues()
        {
            btnCBType0.BackColor = Color.Red;
            btnCBType1.BackColor = Color.Green;
            btnCBType7.BackColor = Color.Yellow;
            btnCBType8.BackColor = Color.Orange;
            btnCBType2.BackColor = btnCBType3.BackColor = btnCBType4.BackColor = btnCBType5.BackColor = btnCBType6.BackColor = btnCBType9.BackColor = btnCBType10.BackColor = btnCBType11.BackColor = Color.Gray;
        }

        /// <summary>
        /// Unlike the default scheme, this also turns btnCBDefault gray.
        /// </summary>
        private void SetGrayscaleColorBandValues()
        {
            btnCBType0.BackColor = btnCBType1.BackColor = btnCBType2.BackColor = btnCBType3.BackColor = btnCBType4.BackColor = btnCBType5.BackColor = btnCBType6.BackColor = btnCBType7.BackColor = btnCBType8.BackColor = btnCBType9.BackColor = btnCBType10.BackColor = btnCBType11.BackColor = btnCBDefault.BackColor = Color.Gray;
        }

        private void btnColorBandDefault_Click(object sender, EventArgs e)
        {
            SetDefaultColorBandValues();
        }

        private void btnColorbandGrayScale_Click(object sender, EventArgs e)
        {
            SetGrayscaleColorBandValues();
        }

        /// <summary>
        /// Each colour button passes itself by ref to ChangeColor, which is not shown here.
        /// </summary>
        private void btnCBDefault_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBDefault);
        }

        private void btnMovementArrowColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnMovementArrowColor);
        }

        private void btnpMovementArrowColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnpMovementArrowColor);
        }

        private void tpChartViewerOptions_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Threshold 2 must be at least threshold 1 plus 0.01. For example, a value of 1.50 shows
        /// "1.51" and makes 1.51 the new minimum. If threshold 2 is below that, WinForms raises it
        /// to the minimum, which fires its own ValueChanged handler.
        /// </summary>
        private void nudRE1and2Threshold1_ValueChanged(object sender, EventArgs e)
        {
            // The sum is worked out as a double and then cast back to decimal.
            double MinValueDec = (double)nudRE1and2Threshold1.Value + .01;
            lblRE1and2Threshold2Min.Text = MinValueDec.ToString("F2");

            nudRE1and2Threshold2.Minimum = (decimal)MinValueDec;
        }

        /// <summary>
        /// This only updates the label showing the lowest value for threshold 3. It sets no minimum
        /// on another control.
        /// </summary>
        private void nudRE1and2Threshold2_ValueChanged(object sender, EventArgs e)
        {
            double MinValueDec = (double)nudRE1and2Threshold2.Value + .01;
            lblRE1and2Threshold3Min.Text = MinValueDec.ToString("F2");
        }
        /// <summary>
        /// This follows the same chain as the RE thresholds, for the VR thresholds.
        /// </summary>
        private void nudVRThreshold1_ValueChanged(object sender, EventArgs e)
        {
            double MinValueDec = (double)nudVRThreshold1.Value + .01;
            lblVRThreshold2Min.Text = MinValueDec.ToString("F2");

            nudVRThreshold2.Minimum = (decimal)MinValueDec;
        }
        private void nudVRThreshold2_ValueChanged(object sender, EventArgs e)
        {
            double MinValueDec = (double)nudVRThreshold2.Value + .01;
            lblVRThreshold3Min.Text = MinValueDec.ToString("F2");
        }

        /// <summary>
        /// Checking Show also checks Collect. Unchecking Show leaves Collect as it is.
        /// </summary>
        private void cbShowPupil_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowPupil.Checked)
            {
                cbCollectPupil.Checked = true;
            }
        }

        private void cbShowBlink_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowBlink.Checked)
            {
                cbCollectBlink.Checked = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit dispose. The base Form is always given
            // the call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
