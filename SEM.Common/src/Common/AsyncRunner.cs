/*
 * Runs actions on a background thread while a small message window with no control box is shown.
 * It counts how many actions are still running, so callers can wait on AllCompleted. The window's
 * Shown handler starts the work. The completion callback logs any exception, closes the window and
 * lowers the count.
 */
using System.Drawing;
using System.Windows.Forms;
using SEM.CrawlerComm;

namespace SEM.Common
{
    /// <summary>
    /// 在后台线程执行操作，执行期间显示提示窗
    /// </summary>
    public static class AsyncRunner
    {
        /// <summary>
        /// 已开始、还没有完成的操作数（只在界面线程上变化）
        /// </summary>
        private static int runningCount;

        /// <summary>
        /// 操作全部完成时（界面线程上）发生
        /// </summary>
        public static event System.Action AllCompleted;

        /// <summary>
        /// 是否还有操作没有完成
        /// </summary>
        public static bool IsRunning
        {
            get { return runningCount > 0; }
        }

        /// <summary>
        /// isAsync 为 false 时以模态提示窗等待，操作完成后才返回；为 true 时立即返回，操作完成后关闭提示窗。
        /// 操作抛出的异常只记入日志。
        /// </summary>
        public static void Run(IWin32Window owner, string name, string message, System.Action action, bool isAsync = true)
        {
            var form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedSingle,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent,
                ClientSize = new Size(260, 60)
            };
            form.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            // 窗口显示后才开始执行，完成回调回到界面线程关闭窗口
            form.Shown += delegate
            {
                // The work starts from Shown rather than before the window is shown, so the window
                // is already up before the work can finish and close it.
                CustomThread.Start(name, action, result =>
                {
                    if (result.Exception != null)
                        LogHandlerService.DefaultLogger.WriteLog(result.Exception);
                    form.Close();
                    // The event fires only when the last outstanding action finishes, not after
                    // each one.
                    if (--runningCount == 0 && AllCompleted != null)
                        AllCompleted();
                });
            };
            // The count is raised before the window is shown, because ShowDialog blocks until the
            // window closes.
            runningCount++;
            if (isAsync)
                form.Show(owner);
            else
                form.ShowDialog(owner);
        }
    }
}
