/*
 * Drives EditWordPcPriceForm through controls found by name. GetNewPrice applies the checked mode
 * (raise, cut or specified) to a current price and then any enabled limit. OK follows whether the
 * active mode has a positive amount.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.AutoBid.UI.AutoBid.Editing;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class EditWordPcPriceFormTests
    {
        /// <summary>
        /// Searches child controls recursively and casts the first match; a missing name or a
        /// different control type throws.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [WindowFact]
        public void NewPriceFollowsTheCheckedModeItsUnitAndLimits()
        {
            using (var form = new EditWordPcPriceForm())
            {
                // Raise by 10 % on 2.00 gives 2.20, capped by a 2.10 maximum but not by 5.00.
                Find<RadioButton>(form, "radioButtonUp").Checked = true;
                Find<TextBox>(form, "numericTextBoxUpValue").Text = "10";
                Find<CheckBox>(form, "checkBoxMaxLimit").Checked = true;
                Find<TextBox>(form, "numericTextBoxMaxLimit").Text = "2.1";
                // 2.00 × 1.10 = 2.20, which is above the 2.1 maximum, so the result is 2.1; the 4
                // compares to four decimal places.
                Assert.Equal(2.1, form.GetNewPrice(2f), 4);
                Find<TextBox>(form, "numericTextBoxMaxLimit").Text = "5";
                Assert.Equal(2.2, form.GetNewPrice(2f), 4);

                // Cut by 1.5 yuan on 2.00 gives 0.50, lifted to the 1.00 minimum.
                Find<RadioButton>(form, "radioButtonDown").Checked = true;
                // The second unit makes 1.5 a fixed amount; read as a percent it would give 2.00 ×
                // 0.985 = 1.97, which is above the minimum, instead of 1.0.
                Find<ComboBoxEdit>(form, "comboBoxEditDownType").SelectedIndex = 1;
                Find<TextBox>(form, "numericTextBoxDownValue").Text = "1.5";
                Find<CheckBox>(form, "checkBoxMinLimit").Checked = true;
                Find<TextBox>(form, "numericTextBoxMinLimit").Text = "1";
                Assert.Equal(1.0, form.GetNewPrice(2f), 4);

                // A specified price below 0.01 becomes 0.01.
                Find<RadioButton>(form, "radioButtonSpecified").Checked = true;
                Find<TextBox>(form, "numericTextBoxSpecifiedValue").Text = "0.001";
                Assert.Equal(0.01, form.GetNewPrice(2f), 4);
            }
        }

        [WindowFact]
        public void OkIsDisabledWhileTheActiveModeHasNoPositiveAmount()
        {
            using (var form = new EditWordPcPriceForm())
            {
                var ok = Find<SimpleButton>(form, "simpleButtonOK");
                Assert.False(ok.Enabled);

                // Specified is the active mode at start, so a positive specified amount alone
                // enables OK.
                Find<TextBox>(form, "numericTextBoxSpecifiedValue").Text = "3";
                Assert.True(ok.Enabled);

                // The specified amount does not count once the raise mode is active.
                Find<RadioButton>(form, "radioButtonUp").Checked = true;
                Assert.False(ok.Enabled);
                // Zero is not positive, so OK stays off until the raise amount becomes 10.
                Find<TextBox>(form, "numericTextBoxUpValue").Text = "0";
                Assert.False(ok.Enabled);
                Find<TextBox>(form, "numericTextBoxUpValue").Text = "10";
                Assert.True(ok.Enabled);
            }
        }
    }
}
