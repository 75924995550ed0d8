/*
 * A shared instance runs an action in the background behind a modal message window over the main
 * form, and returns only when the action is done. Set DisplayMessage before calling RunAction.
 */
using SEM.Autobid.Common;

namespace SEM.Common
{
    /// <summary>
    /// 在后台线程执行操作，期间以模态提示窗（DisplayMessage）挡住主窗口；操作结束后 RunAction 才返回
    /// </summary>
    public class AsyncMaskRunner
    {
        public static AsyncMaskRunner TaskRunnerInstance { get; } = new AsyncMaskRunner();

        public string DisplayMessage { get; set; }

        public void RunAction(System.Action action)
        {
            AsyncRunner.Run(CommonCenter.AppMainForm, "mask runner", DisplayMessage, action, false);
        }
    }
}
