using System.Drawing;
using System.Windows.Forms;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "SEM 自动竞价";
            ClientSize = new Size(1200, 760);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
