/*
 * Checks that EditWordMFactorForm enables OK only while the factor text lies between 0.1 and 10,
 * with 10 itself accepted, and that GetNewMFactor returns the typed value.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.AutoBid.UI.AutoBid.Editing;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class EditWordMFactorFormTests
    {
        [WindowFact]
        public void OkIsRefusedForAFactorOutsideZeroPointOneToTen()
        {
            using (var form = new EditWordMFactorForm("鲜花计划"))
            {
                var ok = (SimpleButton)form.Controls.Find("simpleButtonOK", true)[0];
                var factor = (TextBox)form.Controls.Find("numericTextBoxFactor", true)[0];
                // With the factor text still empty, OK starts disabled.
                Assert.False(ok.Enabled);

                // 0.05 is under the 0.1 lower bound and 10.5 is over the upper one.
                factor.Text = "0.05";
                Assert.False(ok.Enabled);
                factor.Text = "10.5";
                Assert.False(ok.Enabled);

                factor.Text = "1.5";
                Assert.True(ok.Enabled);
                Assert.Equal(1.5f, form.GetNewMFactor());
                factor.Text = "10";
                Assert.True(ok.Enabled);
            }
        }
    }
}
