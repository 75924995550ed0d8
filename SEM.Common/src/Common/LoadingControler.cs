/*
 * Covers a control with a white label that shows loading text. The label is added to the control
 * once, in the constructor, and is then shown and hidden as needed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SEM.Common
{
    /// <summary>
    /// 在控件上方盖一层“正在加载”的提示
    /// </summary>
    public class LoadingControler
    {
        private readonly Control _control;
        private readonly Label _label = new Label
        {
            BackColor = Color.White,
            ForeColor = Color.Gray,
            TextAlign = ContentAlignment.MiddleCenter,
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            Visible = false
        };

        private LoadingControler(Control control)
        {
            _control = control;
            _control.Controls.Add(_label);
        }

        /// <summary>
        /// Each call adds another label to the control, so keep one instance per control and reuse
        /// it.
        /// </summary>
        public static LoadingControler GetInstance(Control control)
        {
            return new LoadingControler(control);
        }

        public void SetLoadingText(string text)
        {
            _label.Text = text;
        }

        public void ShowLoading()
        {
            // The label is resized on each show to fill the control's current client area, and its
            // anchors keep it filling the control while the control resizes.
            _label.Bounds = _control.ClientRectangle;
            _label.Visible = true;
            // It is brought to the front so it sits above controls that were added later.
            _label.BringToFront();
        }

        public void HideLoading()
        {
            _label.Visible = false;
        }
    }
}
