using System.Globalization;
using System.Windows.Forms;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// A text box that accepts only a number typed with digits (and one decimal point unless
    /// IsIntegerInput); a MaxValue above 0 rejects keys that would make the number larger.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public bool IsIntegerInput { get; set; }

        public double MaxValue { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar))
            {
                return;
            }
            bool isPoint = e.KeyChar == '.' && !IsIntegerInput && !Text.Contains(".");
            if (!char.IsDigit(e.KeyChar) && !isPoint)
            {
                e.Handled = true;
                return;
            }
            string text = Text.Substring(0, SelectionStart) + e.KeyChar + Text.Substring(SelectionStart + SelectionLength);
            double value;
            if (MaxValue > 0 && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value > MaxValue)
            {
                e.Handled = true;
            }
        }
    }
}
