/*
 * Shows a small topmost window with an icon and text in the bottom-right corner of the primary
 * screen's working area. A five-second timer closes it, and so does a click on the text. Calls
 * made from another thread are first re-posted to the owner's thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SEM.Common
{
    /// <summary>
    /// 屏幕右下角的提示窗，几秒后自动关闭，点击也会关闭
    /// </summary>
    public static class Notifier
    {
        private const int ShowMilliseconds = 5000;

        /// <summary>
        /// 可从任何线程调用：owner 不在当前线程时转到 owner 的线程显示。
        /// </summary>
        public static void Show(Form owner, string title, string text, Image image)
        {
            if (owner != null && owner.InvokeRequired)
            {
                // BeginInvoke returns at once, and the window appears later on the owner's thread.
                owner.BeginInvoke(new Action(() => Show(owner, title, text, image)));
                return;
            }
            var form = new Form
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                ClientSize = new Size(280, 80)
            };
            var picture = new PictureBox { Image = image, Location = new Point(12, 14), Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.Zoom };
            var label = new Label { Text = text, Location = new Point(36, 14), Size = new Size(232, 56) };
            form.Controls.Add(picture);
            form.Controls.Add(label);
            var area = Screen.PrimaryScreen.WorkingArea;
            // The window keeps an 8-pixel margin from the right and bottom edges of the working
            // area, which excludes the taskbar.
            form.Location = new Point(area.Right - form.Width - 8, area.Bottom - form.Height - 8);

            // A Windows Forms timer ticks on the thread that shows the window, so closing the
            // window from Tick needs no invoke.
            var timer = new Timer { Interval = ShowMilliseconds };
            timer.Tick += delegate { form.Close(); };
            // Only the text label closes the window on click; the icon does not.
            label.Click += delegate { form.Close(); };
            // The timer is disposed however the window closes, so it does not tick again.
            form.FormClosed += delegate { timer.Dispose(); };
            timer.Start();
            form.Show(owner);
        }
    }
}
