/*
 * Hosts the bidding control with a toolbar for adding an account, syncing data and editing
 * settings, and wires the scheduled runs. The constructor subscribes to the scheduler and to the
 * bid pool before starting AutoRunTaskManager, so no trigger arrives without a handler. Tasks
 * started by the schedule are kept in scheduledTaskIds. When their plan completes they are put
 * back to Running to wait for the next run; when it is cancelled they are only dropped from the
 * list. Adding an account logs in, saves through SaveNewAccount, then loads the page or adds a
 * tree node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Cookie;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Business;
using SEM.AutoBid.Engine;
using SEM.AutoBid.UI.AutoBid.Biding;
using SEM.AutoBid.UI.AutoBid.Nodes;
using SEM.Common;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 主窗口：工具栏和竞价页（AutoBidControl）
    /// </summary>
    public class MainForm : Form
    {
        private readonly AutoBidControl autoBidControl = new AutoBidControl { Dock = DockStyle.Fill };

        /// <summary>
        /// 按计划运行中的任务：竞价结束后回到 Running，等计划的下一次运行
        /// </summary>
        private readonly List<int> scheduledTaskIds = new List<int>();

        public MainForm()
        {
            Text = "SEM 自动竞价";
            ClientSize = new Size(1200, 760);
            StartPosition = FormStartPosition.CenterScreen;
            CommonCenter.AppMainForm = this;
            var toolStrip = new ToolStrip();
            toolStrip.Items.Add("添加账户", null, delegate { AddAccount(); });
            toolStrip.Items.Add("同步数据", null, delegate { ShowSyncData(); });
            toolStrip.Items.Add("设置", null, delegate { ShowSetting(); });
            Controls.Add(autoBidControl);
            // Docking lays out the last-added control first, so the top toolbar claims its strip
            // before the Fill control takes the rest.
            Controls.Add(toolStrip);
            // 选中任务时换成该任务设备的列表布局（布局在关闭时按设备保存）
            autoBidControl.TaskTreeSelectedChanged += node =>
            {
                if (node.Task != null)
                    autoBidControl.LoadLayoutForBidDeviceChanged(node.Task.BidDevice);
            };
            Shown += delegate { autoBidControl.LoadAutoBidPage(); };
            // A false result from OnAppClosing keeps the window open.
            FormClosing += (s, e) => e.Cancel = !autoBidControl.OnAppClosing();
            AutoRunTaskManager.RunTaskBySchedule += RunTaskBySchedule;
            // 竞价页的处理（EndAutoBid 置为 Idle 并保存）先订阅，所以这里在它之后执行
            AutoBidPool.PlanCompleted += task =>
            {
                // Remove is true only for tasks started by RunTaskBySchedule; tasks run by hand
                // keep the status EndAutoBid gave them.
                if (scheduledTaskIds.Remove(task.Id))
                    task.TaskStatus = TaskStatus.Running;
            };
            AutoBidPool.PlanCaneled += task => scheduledTaskIds.Remove(task.Id);
            // Runs last so that RunTaskBySchedule and the pool handlers are already subscribed.
            AutoRunTaskManager.RunAutoTask();
        }

        private void AddAccount()
        {
            var cookieInfo = new BaiduAccountCookie { Account = new SEMAccountData() };
            // A failed or cancelled login leaves everything unchanged.
            if (!CookieManager.ManualLogin(cookieInfo, this))
                return;
            // Checked before saving, so it tells whether this ID was known before the login; a
            // re-logged-in account is not added to the tree a second time.
            bool isNew = AccountCacheManager.GetAccount(cookieInfo.Account.ID) == null;
            string error = null;
            // The lambda stores the message from SaveNewAccount in error; null means the save
            // succeeded.
            AsyncRunner.Run(this, "add account", "正在读取账户信息...", () => error = SaveNewAccount(cookieInfo.Account), false);
            if (error != null)
            {
                XtraMessageBox.Show(this, error, "添加账户失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // 第一个账户时加载整个竞价页，之后新账户加入任务树
            if (!autoBidControl.IsAutoBidPageLoaded)
                autoBidControl.LoadAutoBidPage();
            else if (isNew)
                autoBidControl.AddAccount(new CustomTaskNode(0L, cookieInfo.Account, 0));
        }

        /// <summary>
        /// 通过API读取新账户的余额、消费、域名和推广地域后保存；读取失败时不保存，返回错误信息
        /// </summary>
        public static string SaveNewAccount(SEMAccountData account)
        {
            try
            {
                // SyncAccountData 读不到账户信息时抛出异常，读到后才写入账户（DAL 的 Update 对未保存的账户是新增）
                TaskBll.Instance.SyncAccountData(account);
            }
            catch (Exception ex)
            {
                LogHandlerService.DefaultLogger.WriteLog(ex);
                return ex.Message;
            }
            // Reached only when SyncAccountData did not throw, so the account is saved only after
            // its data was read.
            LocalDataBLL.Default.SaveBaiduTuiguangUser(account);
            return null;
        }

        /// <summary>
        /// The page loads only once an account exists; until then the user gets a notice and the
        /// caller stops.
        /// </summary>
        private bool CheckPageLoaded(string caption)
        {
            if (!autoBidControl.IsAutoBidPageLoaded)
                XtraMessageBox.Show(this, "请先添加账户。", caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return autoBidControl.IsAutoBidPageLoaded;
        }

        private void ShowSyncData()
        {
            if (!CheckPageLoaded("同步数据"))
                return;
            using (var form = new SyncDataForm(autoBidControl.CurrentAccount, autoBidControl.GetTasksFromTaskTree()))
            {
                form.ShowDialog(this);
                // Runs whether or not anything was synced, using the IDs the dialog reports.
                autoBidControl.RefreshAfterSyncing(form.SyncedIds);
            }
        }

        private void ShowSetting()
        {
            if (!CheckPageLoaded("设置"))
                return;
            // The task is captured before the dialog opens, so the banned-word refresh targets the
            // task the settings were edited for.
            var task = autoBidControl.CurrentTask;
            using (var form = new SettingForm(autoBidControl.CurrentAccount, task))
            {
                // 禁止词改变后重新标出禁止词：列表中隐藏，竞价时不参与
                if (form.ShowDialog(this) == DialogResult.OK)
                    autoBidControl.RefreshBannedWords(task, true);
            }
        }

        /// <summary>
        /// AutoRunTaskManager 只为 Running 且开启了计划的任务触发（计划任务在两次运行之间就处于 Running），
        /// 而 RunAutoBid 的检查（CheckTaskBeforeRunning）拒绝 Running 的任务：所以先把任务置为 Idle 再运行，
        /// 没有运行起来时还原为 Running，计划继续。正在竞价的任务（本次竞价结果还没有结束时间）不再运行。
        /// 在界面线程上执行，等它返回（间隔计划在它返回后才记下次数）。
        /// </summary>
        private void RunTaskBySchedule(AutoBidTask task)
        {
            CommonCenter.RunInvokeAction(() =>
            {
                if (task.Summary != null && task.Summary.EndTime == DateTime.MinValue)
                    return;
                task.TaskStatus = TaskStatus.Idle;
                // On success the ID is remembered so that PlanCompleted puts the task back to
                // Running.
                if (autoBidControl.RunAutoBidBySchedule(AccountCacheManager.GetAccount(task.AccountId), task))
                    scheduledTaskIds.Add(task.Id);
                else
                    task.TaskStatus = TaskStatus.Running;
            }, this, true);
        }
    }
}
