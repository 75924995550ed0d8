/*
 * Lets the user pick one of the cached valid accounts, loads that account's plans from the remote
 * service on a worker thread into a checkbox tree, and then downloads material for the whole
 * account, the checked plans, or the monitor folder. Changing the account or pressing refresh goes
 * through LoadPlans; the two plan sync buttons pass CheckAccountSyncEnable and then SyncPlans,
 * whose download reports each plan back through PlanCompleted or PlanFailed. Those callbacks
 * update rows in planSource, the list bound to the tree, and redraw it across threads. Accounts
 * that finish a sync are collected in SyncedIds for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using SEM.Common;
using SEM.CrawlerComm;
using DevExpress.XtraTreeList.Nodes;
using SEM.Autobid.Common;
using SEM.AutoBid.Business;
using SEM.AutoBid.UI.Properties;
using SEM.Autobid.Common.Cookie;
using SEM.Autobid.Common.Common;
using System.Linq;
using DevExpress.XtraEditors;
using SEM.Ajax.Supplier;
using SEM.Autobid.Common.TaskModel;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 用于同步账户任务，计划关键词数据
    /// </summary>
    public partial class SyncDataForm : XtraForm
    {
        /// <summary>
        /// Without a default account, the first account in the combo box ends up selected.
        /// </summary>
        public SyncDataForm(List<AutoBidTask> allTasks)
            : this(null, allTasks)
        {
        }

        /// <summary>
        /// 已经正常完成同步的账户的Id集合
        /// </summary>
        public List<long> SyncedIds = new List<long>();

        /// <summary>
        /// Bidding tasks checked only by CheckAccountSyncEnable; null or empty means no account is
        /// blocked from syncing.
        /// </summary>
        List<AutoBidTask> tasks;
        /// <summary>
        /// Matched against the cached accounts by ID, not by reference.
        /// </summary>
        SEMAccountData _defaultAcount;
        // Dictionary<ComboBoxEdit 下拉框的选中项，账户对象>，用于寻找当前选中的账户
        Dictionary<int, SEMAccountData> dicAccount = new Dictionary<int, SEMAccountData>();
        /// <summary>
        /// The running plan load, if any; a new load cancels it first so that only the latest load
        /// binds the tree.
        /// </summary>
        CustomThread planThread;
        LoadingControler loader;
        // 从百度账户中同步得到的计划列表，treelist绑定的数据源
        List<SyncPlanData> planSource = new List<SyncPlanData>();
        /// <summary>
        /// The running sync, if any; it is cancelled when a new sync starts or the form closes.
        /// </summary>
        CustomThread syncThread;

        public SyncDataForm(SEMAccountData defaultAccount, List<AutoBidTask> allTasks)
        {
            InitializeComponent();
            _defaultAcount = defaultAccount;
            tasks = allTasks;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Control setup runs here, after the constructor has stored the default account and
            // tasks, because selecting an account starts loading plans.
            InitializeControl();
        }

        // 获取当前选中的账户
        SEMAccountData SelectedAccount
        {
            // Requires an item to be selected: with SelectedIndex at -1 or no accounts, the
            // dictionary lookup throws KeyNotFoundException.
            get { return dicAccount[comboBoxAccount.SelectedIndex]; }
        }

        // 在treelist中获取当前用户选中的计划列表
        List<SyncPlanData> SelectedPlans
        {
            get
            {
                var items = new List<SyncPlanData>();
                // Only top-level nodes are visited, which covers the flat plan list bound in
                // LoadPlans.
                foreach (TreeListNode node in treeListPlan.Nodes)
                {
                    if (node.Checked)
                    {
                        var plan = treeListPlan.GetDataRecordByNode(node) as SyncPlanData;
                        items.Add(plan);
                    }
                }
                return items;
            }
        }

        // 初始化页面
        private void InitializeControl()
        {
            // treelist的左侧状态图标资源
            var images = new ImageList();
            // Image order matters: index 0 is the running icon and index 1 the paused icon,
            // matching the imageIndex chosen per plan in LoadPlans.
            images.Images.Add(Resources.ObjectPlan_16);             // 投放中
            images.Images.Add(Resources.ObjectPlan_Paused_16);      // 暂停中
            treeListPlan.SelectImageList = images;
            // The loader has to exist before SelectedIndex is set below, since that raises
            // SelectedIndexChanged, which calls LoadPlans and shows the loader.
            loader = LoadingControler.GetInstance(treeListPlan);
            loader.SetLoadingText("正在加载推广计划...");

            // 初始化账户下拉列表，并根据当前账户使默认选中当前账户
            int defaultAccountIndex = 0;
            foreach (var account in AccountCacheManager.ValidAccounts)
            {
                // Items.Add returns the new item's position, and that position becomes the key
                // that SelectedAccount later looks up.
                var index = comboBoxAccount.Properties.Items.Add(account.Name);     // 将账户作为ComboBoxEdit控件的物项添加
                dicAccount.Add(index, account);

                if (_defaultAcount != null && account.ID == _defaultAcount.ID)
                {
                    defaultAccountIndex = index;
                }
            }
            // If no default account was given or none matched its ID, index 0 stays chosen.
            comboBoxAccount.SelectedIndex = defaultAccountIndex;
        }

        private void comboBoxAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadPlans();
        }

        // 根据指定账户获取用户所有计划
        private void LoadPlans()
        {
            // Cancelling marks the old load so its completion callback skips binding and
            // re-enabling buttons; the newer load's callback does both.
            if (planThread != null && planThread.Status == ThreadWorkerStates.Running)
            {
                planThread.Cancel();
            }

            // The tree keeps this same list instance as its data source, so clearing it empties
            // the visible rows once the tree is next refreshed.
            planSource.Clear();
            SetButtonEnable(false);
            loader.ShowLoading();

            // The account ID is read on the UI thread and captured, so a later combo change does
            // not alter which account this load queries.
            var accountId = SelectedAccount.ID;
            var isCookieValid = CookieManager.EnsureCookie(SelectedAccount);    // 检测该账户的cookie是否有效

            // The plans are read into a list of this load on a worker thread; only the completion
            // callback of a load that was not cancelled copies them into planSource and binds the
            // tree, so a stale load never touches planSource. If the cookie check failed, the
            // list stays empty and the tree shows no plans.
            var loadedPlans = new List<SyncPlanData>();
            planThread = CustomThread.Start("load plans", () =>
            {
                if (!isCookieValid)
                    return;

                var cookieData = CookieManager.GetCookie(accountId);
                var cookie = cookieData.Cookie;

                // 获取账户下所有计划
                var plans = SyncMaterial.Default.GetAllPlan(accountId, cookie, PerformanceTimeRange.LastMonth);

                if (plans != null && plans.Any())
                {
                    foreach (var plan in plans)
                    {
                        var imageIndex = 0;
                        // A paused plan picks image index 1, the paused icon; every other status
                        // uses index 0.
                        if (plan.Status == (int)PlanStatus.Pause)
                        {
                            imageIndex = 1;
                        }
                        loadedPlans.Add(new SyncPlanData(plan, imageIndex));
                    }
                }

            }, arg =>
            {
                if (!arg.IsCancelled)
                {
                    if (arg.Exception == null)
                    {
                        planSource.AddRange(loadedPlans);
                        // Re-assigning the same list and calling RefreshDataSource makes the tree
                        // show the rows just added.
                        treeListPlan.DataSource = planSource;
                        treeListPlan.RefreshDataSource();
                    }
                    else
                    {
                        LogHandlerService.DefaultLogger.WriteLog(arg.Exception);
                    }
                    loader.HideLoading();
                    SetButtonEnable(true);
                }
            });
        }

        #region 同步

        /// <summary>
        /// While busy, the close button reads as cancel, but clicking it still closes the form, and
        /// OnClosing then cancels any running work.
        /// </summary>
        private void SetButtonEnable(bool isEnable)
        {
            buttonSyncAccount.Enabled = isEnable;
            buttonSyncPlan.Enabled = isEnable;
            buttonSyncFolder.Enabled = isEnable;
            buttonRefreshPlans.Enabled = isEnable;

            buttonCancel.Text = isEnable ? "关闭" : "取消";
        }

        // CheckedChanged事件会将选中状态赋值给treelist中所有的checkbox
        // 使treelist中包含的每一个checkbox都选中
        private void checkBoxSelect_CheckedChanged(object sender, EventArgs e)
        {
            foreach (TreeListNode node in treeListPlan.Nodes)
            {
                if (node.Checked != checkBoxSelect.Checked)
                {
                    node.Checked = checkBoxSelect.Checked;
                }
            }
        }

        //同步:接收isAllAccount：true则同步账户，false则同步选中计划
        private void SyncPlans(List<SyncPlanData> plans, bool isAllAccount)
        {
            // An empty selection returns silently, with no message and no change to the buttons.
            if (plans == null || !plans.Any())
            {
                return;
            }

            if (syncThread != null && syncThread.Status == ThreadWorkerStates.Running)
            {
                syncThread.Cancel();
            }

            // Disabling the combo keeps SelectedAccount and planSource fixed while the sync runs,
            // since an account change would reload planSource.
            comboBoxAccount.Enabled = false;
            SetButtonEnable(false);

            var accountId = SelectedAccount.ID;
            // Plan IDs are taken on the UI thread before the worker starts; for a whole-account
            // sync they are every loaded plan's ID.
            var planIds = plans.Select(p => p.ID).ToList();
            var isCookieValid = CookieManager.EnsureCookie(SelectedAccount);    // 获取账户cookie

            syncThread = CustomThread.Start("sync plans", () =>
            {
                if (!isCookieValid)
                {
                    // With an invalid cookie, every requested plan is marked Failed, and the
                    // completion callback reports the sync as failed.
                    plans.ForEach(p => p.Status = SyncPlanStatus.Failed);
                    return;
                }

                var cookieData = CookieManager.GetCookie(accountId);
                var cookie = cookieData.Cookie;
                plans.ForEach(p => p.Status = SyncPlanStatus.Syncing);
                // Called from the worker thread here, so RefreshPlanStatus marshals the redraw to
                // the UI thread.
                RefreshPlanStatus();
                // PlanCompleted and PlanFailed are handed over as per-plan callbacks, so
                // individual rows change status while the download is still running.
                SyncMaterial.Default.DownloadBaiduSemMaterial(isAllAccount, accountId, cookie, planIds,
                                                                CommonConfigManager.CommonConfig.PerformanceTimeRange,
                                                                PlanCompleted, PlanFailed);
            }, arg =>
           {
               if (!arg.IsCancelled)
               {
                   // Success needs both no exception and a valid cookie; an invalid cookie ends
                   // the worker normally but still counts as a failure.
                   if (arg.Exception == null && isCookieValid)
                   {
                       // The check keeps SyncedIds free of duplicate account IDs across repeated
                       // syncs.
                       if (!SyncedIds.Contains(accountId))
                           SyncedIds.Add(accountId);
                       XtraMessageBox.Show(this, "同步完成", "消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                   }
                   else
                   {
                       if (arg.Exception != null) LogHandlerService.DefaultLogger.WriteLog(arg.Exception);
                       XtraMessageBox.Show(this, "同步失败", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                   }
                   SetButtonEnable(true);
                   comboBoxAccount.Enabled = true;
               }


           });
        }

        private void PlanCompleted(PlanEntity plan)
        {
            // The row is looked up by ID in planSource; an ID that is not in the loaded list is
            // ignored.
            var planData = planSource.Find(p => p.ID == plan.PlanId);
            if (planData != null)
            {
                planData.Status = SyncPlanStatus.Completed;
                RefreshPlanStatus();
            }
        }

        private void PlanFailed(long planId)
        {
            var planData = planSource.Find(p => p.ID == planId);
            if (planData != null)
            {
                planData.Status = SyncPlanStatus.Failed;
                RefreshPlanStatus();
            }
        }

        private void RefreshPlanStatus()
        {
            // The per-plan callbacks and the sync worker can arrive off the UI thread; Invoke
            // waits until the redraw has run on the UI thread.
            if (treeListPlan.InvokeRequired)
            {
                treeListPlan.Invoke(new Action(() =>
                    {
                        treeListPlan.RefreshDataSource();
                    }));
            }
            else
            {
                treeListPlan.RefreshDataSource();
            }
        }

        private bool CheckAccountSyncEnable()
        {
            // 账户正在投放的物料时，无法同步物料
            if (tasks == null || !tasks.Any())
            {
                return true;
            }

            // Any task on the selected account in a status other than Idle blocks the sync and
            // shows a warning.
            if (tasks.Any(t => t.AccountId == SelectedAccount.ID && t.TaskStatus != TaskStatus.Idle))
            {
                XtraMessageBox.Show(this, "该账户物料正在参与竞价，请停止竞价后再同步物料。", "同步失败", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        //整账户同步
        private void buttonSyncAccount_Click(object sender, EventArgs e)
        {
            if (CheckAccountSyncEnable())
            {
                // A whole-account sync passes every loaded plan; if loading produced no plans,
                // SyncPlans does nothing.
                SyncPlans(planSource, true);
            }
        }
        //选中计划同步
        private void buttonSyncPlan_Click(object sender, EventArgs e)
        {
            if (CheckAccountSyncEnable())
            {
                SyncPlans(SelectedPlans, false);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close tells the caller the dialog ended by cancel; the
            // caller can still read SyncedIds.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Both threads are cancelled so their completion callbacks, which check IsCancelled,
            // skip updating controls on a closing form.
            if (planThread != null && planThread.Status == ThreadWorkerStates.Running)
            {
                planThread.Cancel();
            }
            if (syncThread != null && syncThread.Status == ThreadWorkerStates.Running)
            {
                syncThread.Cancel();
            }
        }
        #endregion

        private void treeListPlan_AfterCheckNode(object sender, NodeEventArgs e)
        {
        }
        /// <summary>
        /// 同步监控文件夹
        /// </summary>
        private void buttonSyncFolder_Click(object sender, EventArgs e)
        {
            long accountId = SelectedAccount.ID;
            var isCookieValid = CookieManager.EnsureCookie(SelectedAccount);
            // An invalid cookie returns without any message to the user.
            if (!isCookieValid)
                return;

            var cookieData = CookieManager.GetCookie(accountId);
            Exception error = null;
            var cookie = cookieData.Cookie;
            // Exceptions from the download are caught into error inside the action, and only a
            // download that did not throw adds the account to SyncedIds; the result check below
            // reads error once Run returns.
            AsyncRunner.Run(this, "sync folder", "正在同步监控文件夹...", () =>
            {
                try
                {
                    SyncMaterial.Default.DownloadMonitorFolder(accountId, cookie);
                }
                catch (Exception ex)
                {
                    error = ex;
                    return;
                }

                if (!SyncedIds.Contains(accountId))
                    SyncedIds.Add(accountId);
            }, false);

            if (error == null)
            {
                XtraMessageBox.Show(this, "同步完成", "消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                LogHandlerService.DefaultLogger.WriteLog(error);
                // The failure message adds the exception's own text on a new line after the
                // generic message.
                XtraMessageBox.Show(this, "同步失败" + Environment.NewLine + error.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonRefreshPlans_Click(object sender, EventArgs e)
        {
            LoadPlans();
        }

        // 选择已下载计划按钮，获取本下载计划，并遍历列表，收到选中的勾选
        private void checkBoxSelectLocalhost_CheckedChanged(object sender, EventArgs e)
        {
            var plansIds = new List<long>();
            // Plans already stored locally for the selected account, read from local data rather
            // than from the remote service.
            var plans = LocalDataBLL.Default.GetAllPlan(SelectedAccount.ID);    // 获取该账户本地已下载的计划
            if (plans != null && plans.Any())        // 遍历获取到的计划，将计划Id添加到plansIds集合
            {
                foreach (var item in plans)
                {
                    plansIds.Add(item.ID);
                }
            }

            // The selection is replaced, not merged: with local plan IDs {5, 7} and rows 5 and 6
            // checked, ticking the box leaves only 5 checked, and unticking it clears every row.
            foreach (TreeListNode node in treeListPlan.Nodes)
            {
                var plan = treeListPlan.GetDataRecordByNode(node) as SyncPlanData;
                if (plansIds.Contains(plan.ID))
                {
                    node.Checked = checkBoxSelectLocalhost.Checked;
                }
                else
                {
                    node.Checked = false;
                }
            }
        }

       
    }
}
