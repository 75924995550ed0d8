using System;
using System.Windows.Forms;

namespace SEM.Autobid.Common
{
    public static partial class CommonCenter
    {
        /// <summary>
        /// 主窗口（提示窗、消息框的 owner），由主窗口设置
        /// </summary>
        public static Form AppMainForm { get; set; }

        /// <summary>
        /// 在控件的界面线程上执行：已在界面线程（或控件还没有句柄）时直接执行；
        /// 否则 isWait 为 true 时等它执行完，为 false 时不等
        /// </summary>
        public static void RunInvokeAction(Action action, Control control, bool isWait = false)
        {
            if (!control.InvokeRequired)
                action();
            else if (isWait)
                control.Invoke(action);
            else
                control.BeginInvoke(action);
        }
    }
}
