/*
 * Manages two DevExpress tree lists on this control: the task tree, where each root is an account
 * and its children are bid tasks, and the adding-word tree, which holds an account, its plans and
 * units, and a monitor-folder root with its folders. Task-tree code collects tasks, and a
 * right-click menu drives add, copy, delete, rename and run. Programmatic focus changes often
 * detach treeListTask_FocusedNodeChanged first, so they don't run the selection handler.
 * ResetAddingTreeData loads the adding tree on a CustomThread, caches the nodes per account in
 * dicAddingTreeSourse, and only publishes them if the account is still current. Check handling
 * toggles a node's state, adds or removes its words, then ResetSEMNodeCheckState and
 * ResetFolderNodeCheckState recompute root, plan, unit and folder check states from word counts
 * and wordSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using SEM.Common;
using SEM.CrawlerComm;
using SEM.Autobid.Common;
using SEM.AutoBid.Business;
using SEM.Autobid.Common.KeywordModel;
using SEM.AutoBid.UI.AutoBid.Biding;
using DevExpress.Data;
using System.Windows.Forms;
using System.Security.Policy;
using DevExpress.XtraTreeList.Nodes;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.UI.AutoBid;
using DevExpress.XtraBars;
using SEM.API.Service;
using SEM.AutoBid.UI.Properties;
using SEM.Autobid.Common.SEMModelExtension;
using SEM.AutoBid.UI.AutoBid.Nodes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace SEM.AutoBid.UI
{
    public partial class AutoBidControl : XtraUserControl
    {
        #region Callees

        /// <summary>
        /// 获取指定账户下的竞价任务节点
        /// </summary>
        public List<AutoBidTask> GetTasksFromTaskTree(long? accountId)
        {
            // Roots are read as account records and their children as task records; the result
            // keeps tree order.
            List<AutoBidTask> tasks = new List<AutoBidTask>();
            foreach (TreeListNode node in treeListTask.Nodes)
            {
                var accountNode = treeListTask.GetDataRecordByNode(node) as CustomTaskNode;

                // A null accountId matches every root; a value matches only the root whose ID
                // equals it.
                if (!accountId.HasValue || accountNode.ID == accountId.Value)
                {
                    foreach (TreeListNode subNode in node.Nodes)
                    {

                        var task = treeListTask.GetDataRecordByNode(subNode) as CustomTaskNode;

                        // Children whose record is not a CustomTaskNode are skipped.
                        if (task != null)
                        {
                            tasks.Add(task.Task);
                        }
                    }
                    // With a specific account, scanning stops after the first matching root.
                    if (accountId.HasValue)
                    {
                        break;
                    }
                }
            }
            return tasks;
        }

        /// <summary>
        /// 所有账户下的竞价任务节点
        /// </summary>
        public List<AutoBidTask> GetTasksFromTaskTree()
        {
            // Passing null gathers the tasks of every account root.
            return GetTasksFromTaskTree(null);
        }

        #endregion Callees

        #region Privates

        /// <summary>
        /// 删除当前选中的“竞价任务”
        /// </summary>
        private void RemoveTask()
        {
            // CurrentTask and CurrentTaskNode are read before anything is removed, because the
            // steps below change the tree. The order is: remote delete, cache, then the bound
            // list.
            var task = CurrentTask;
            //删除远程任务及缓存中的任务
            TaskBll.Instance.DelTask(task.Id, task.AccountId);
            AutoBidTaskCacheManager.RemoveTask(task.AccountId, task);
            taskTreeSource.Remove(CurrentTaskNode);

            // The handler is detached around the refresh, so removing the focused row does not run
            // treeListTask_FocusedNodeChanged; the code below picks the next focus itself.
            treeListTask.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(treeListTask_FocusedNodeChanged);
            treeListTask.RefreshDataSource();
            treeListTask.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeListTask_FocusedNodeChanged);

            CustomTaskNode node = null;
            // Finds the first remaining task of the same account, in source order.
            foreach (CustomTaskNode taskNode in taskTreeSource)
            {
                if (!taskNode.IsAccountNode && taskNode.Task.AccountId == task.AccountId)
                {
                    node = taskNode;
                    break;
                }
            }
            // When the account has no task left, CreateTask is called for it instead of selecting
            // a node.
            if (node == null)
            {
                CreateTask(task.AccountId, true, null);
            }
            else
            {
                // SelectTaskNode focuses with the event raised, so the normal focus handling runs
                // for the chosen task.
                SelectTaskNode(node.Task.Id);
            }
        }
        /// <summary>
        /// 编辑当前选中的“竞价任务”
        /// </summary>
        private void EditTask(TaskProperty property,object value)
        {
            // The enum member name is sent as the property name together with the raw value. Only
            // the remote task is updated here.
            TaskBll.Instance.UpdateTaskBaseProperty(CurrentTask.Id, property.ToString(), value);
        }
        private void buttonAddTask_Click(object sender, EventArgs e)
        {
            // A null template makes CreateTask build a new task rather than a copy.
            CreateTask(CurrentAccount.ID, true, null);
        }
        private void buttonDeleteTask_Click(object sender, EventArgs e)
        {
            RemoveTask();
        }
        private void buttonEditTask_Click(object sender, EventArgs e)
        {

            // Inline editing is only for task rows; treeListTask_ShowingEditor also rejects
            // account rows.
            if (CurrentTaskNode != null && !CurrentTaskNode.IsAccountNode)
            {
                treeListTask.ShowEditor();
            }

        }
        private void treeListTask_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Cancels the inline editor on account rows, however the editor was opened.
            if (CurrentTaskNode.IsAccountNode)
            { e.Cancel = true; }
        }
        //选中第一个任务
        private bool SelectFirstTaskNode(bool isTriggerEvent)
        {
            // Returns true only when a task node was found and it differs from the previously
            // focused node. For example, if the first task is already focused, it returns false.
            TreeListNode preNode = treeListTask.FocusedNode;
            TreeListNode node = null;

            foreach (TreeListNode accountNode in treeListTask.Nodes)
            {
                // Account roots without tasks are skipped; the first child of the first non-empty
                // root is chosen.
                if (accountNode.Nodes.Count > 0)
                {
                    node = accountNode.Nodes[0];
                    SelectNode(accountNode.Nodes[0], isTriggerEvent);
                    break;
                }
            }
            return node != null && node != preNode;
        }
        private void SelectNode(TreeListNode node, bool isTriggerEvent)
        {
            // With isTriggerEvent false, the handler is removed so SetFocusedNode changes focus
            // silently, then it is attached again.
            if (!isTriggerEvent)
            {
                treeListTask.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(treeListTask_FocusedNodeChanged);
            }
            treeListTask.SetFocusedNode(node);
            if (!isTriggerEvent)
            {
                treeListTask.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeListTask_FocusedNodeChanged);
            }
        }
        private void treeListTask_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        { }
        /// <summary>
        /// 选中当前操作的任务(如添加一个任务的时候)
        /// </summary>
        private bool SelectTaskNode(int taskId)
        {
            // Searches every account's children for the task ID and focuses it with the event
            // raised. Returns true only when it is found and focus actually moved.
            TreeListNode preNode = treeListTask.FocusedNode;
            TreeListNode node = null;

            foreach (TreeListNode accountNode in treeListTask.Nodes)
            {
                foreach (TreeListNode taskNode in accountNode.Nodes)
                {
                    var customeNode = treeListTask.GetDataRecordByNode(taskNode) as CustomTaskNode;
                    if (customeNode.ID == taskId)
                    {
                        node = taskNode;
                        SelectNode(taskNode, true);
                        // This break leaves the task loop; the check below leaves the account
                        // loop.
                        break;
                    }
                }
                if (node != null)
                {
                    break;
                }
            }

            return node != null && node != preNode;
        }

        private void treeListTask_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // A null value is neither validated nor saved.
            if (e.Value == null)
            { return; }
            // An empty name marks the edit invalid and shows the error text; any other name is
            // saved remotely at once through EditTask.
            if (string.IsNullOrEmpty(e.Value.ToString()))
            {
                e.Valid = false;
                e.ErrorText = "竞价任务名称不能为空。";
                return;
            }
            EditTask(TaskProperty.TaskName, e.Value);
        }
        /// <summary>
        /// 刷新“竞价任务”
        /// </summary>
        /// <param name="isAffectEvent"></param>
        public void RefreshTaskTreeDataSource(bool isAffectEvent = false)
        {
            // By default the refresh does not raise FocusedNodeChanged; passing true lets the
            // handler run.
            if (!isAffectEvent)
            {
                treeListTask.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(treeListTask_FocusedNodeChanged);
            }
            treeListTask.RefreshDataSource();
            if (!isAffectEvent)
            {
                treeListTask.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeListTask_FocusedNodeChanged);
            }
        }

        private void treeListTask_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Focus moves to the clicked row first, with the handler attached, so CurrentTask
                // is the clicked task when the menu state is computed.
                var hitInfo = treeListTask.CalcHitInfo(e.Location);
                if (hitInfo.Node != null)
                {
                    treeListTask.FocusedNode = hitInfo.Node;
                    RefreshTaskMenuState(CurrentTask);
                    OpenTaskMenu(Control.MousePosition);
                }
            }
        }
        /// <summary>
        /// 初始化竞价任务菜单
        /// </summary>
        private void InitializeTaskMenu()
        {
            // Menu order is Add, Copy, Delete, Rename, then Run, which begins a new group.
            popupMenuTask.Manager = this.barManager;
            popupMenuTask.LinksPersistInfo.AddRange(new LinkPersistInfo[]{
                new LinkPersistInfo(this.barButtonAddTask),new LinkPersistInfo(this.barButtonCopyTask),
                new LinkPersistInfo(this.barButtonDeleteTask),
                new LinkPersistInfo(this.barButtonRenameTask),
                new LinkPersistInfo(this.barButtonRunTask,true)
            });

            this.barButtonAddTask.Glyph = Resources.Task_Add_16;
            // Copy reuses the Add icon.
            this.barButtonCopyTask.Glyph = Resources.Task_Add_16;
            this.barButtonDeleteTask.Glyph = Resources.Task_Delete_16;
            this.barButtonRenameTask.Glyph = Resources.Task_Edit_16;
            this.barButtonRunTask.Glyph = Resources.Run_16;

            this.barButtonCopyTask.ItemClick += barButtonCopyTask_ItemClick;
            this.barButtonAddTask.ItemClick += new ItemClickEventHandler(barButtonAddTask_ItemClick);
            this.barButtonDeleteTask.ItemClick += new ItemClickEventHandler(barButtonDeleteTask_ItemClick);
            this.barButtonRenameTask.ItemClick += new ItemClickEventHandler(barButtonRenameTask_ItemClick);
            this.barButtonRunTask.ItemClick += new ItemClickEventHandler(barButtonRunTask_ItemClick);
        }

        void barButtonCopyTask_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The current task is passed as the template, so the new task under the current
            // account is a copy of it.
            CreateTask(CurrentAccount.ID, true, CurrentTask);
        }

        void barButtonRunTask_ItemClick(object sender, ItemClickEventArgs e)
        {
            var task = CurrentTask;
            // The item toggles: Idle starts bidding and Running cancels the task; any other status
            // does nothing here.
            if (task.TaskStatus == TaskStatus.Idle)
            {
                RunAutoBid();
            }
            else if (task.TaskStatus == TaskStatus.Running)
            {
                CancelAutoBid(task);
            }
        }

        void barButtonRenameTask_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentTaskNode != null && !CurrentTaskNode.IsAccountNode)
            {
                treeListTask.ShowEditor();
            }
        }

        void barButtonDeleteTask_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemoveTask();
        }

        void barButtonAddTask_ItemClick(object sender, ItemClickEventArgs e)
        {
            CreateTask(CurrentAccount.ID, true, null);
        }

        private void RefreshTaskMenuState(AutoBidTask task)
        {
            // Delete and rename are enabled only for an Idle task.
            barButtonDeleteTask.Enabled =
            barButtonRenameTask.Enabled = null != task && task.TaskStatus == TaskStatus.Idle;


            // Run is enabled whenever a task exists. It shows "start" for Idle and "stop" for
            // every other status, while the click handler acts only on Idle or Running.
            if (null != task && task.TaskStatus == TaskStatus.Idle)
            {
                barButtonRunTask.Enabled = true;
                barButtonRunTask.Glyph = Resources.Run_16;
                barButtonRunTask.Caption = "开始调词";
            }
            else if (null != task && task.TaskStatus != TaskStatus.Idle)
            {
                barButtonRunTask.Enabled = true;
                barButtonRunTask.Glyph = Resources.Stop_16;
                barButtonRunTask.Caption = "停止调词";
            }
            else
            {
                barButtonRunTask.Enabled = false;
            }
            // Copy is enabled whenever there is a task, whatever its status.
            barButtonCopyTask.Enabled = !(null == task);
        }
        private void OpenTaskMenu(Point point)
        {
            popupMenuTask.ShowPopup(point);
        }

        private void treeListTask_KeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down are marked handled, so arrow keys do not move focus in the task tree.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                e.Handled = true;
            }
        }

        #endregion Privates

        #region

        private void treeListTask_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            //已完成任务以粗体加载
            if (e.Column == this.treeListTaskColumnName)
            {
                // Only task rows in the name column change. The font is rebuilt from the current
                // appearance font, with only the style set: bold when IsWaitingChckedUp, otherwise
                // regular.
                CustomTaskNode taskNode = this.treeListTask.GetDataRecordByNode(e.Node) as CustomTaskNode;
                if (taskNode != null && !taskNode.IsAccountNode)
                {
                    if (taskNode.IsWaitingChckedUp)
                    {
                        e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                    }
                    else
                    {
                        e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Regular);
                    }
                }

            }
        }

        /// <summary>
        /// 根据任务状态刷新添加关键词树数据
        /// </summary>
        /// <param name="currentTask"></param>
        public void RefreshAddingTreeControl(AutoBidTask currentTask)
        {
            // A running task collapses the split container and disables Panel1. With no task,
            // Panel1 is disabled but the collapse state is left as it is. Any other task expands
            // and enables it.
            if (currentTask != null && currentTask.TaskStatus == TaskStatus.Running)
            {
                this.splitContainerAccount.Collapsed = true;
                this.splitContainerAccount.Panel1.Enabled = false;
            }
            else if (currentTask == null)
            {
                this.splitContainerAccount.Panel1.Enabled = false;
            }
            else
            {
                this.splitContainerAccount.Collapsed = false;
                this.splitContainerAccount.Panel1.Enabled = true;

            }
        }
        /// <summary>
        /// 重置添加关键词选择树数据
        /// </summary>
        /// <param name="isForeRefresh">是否重新加载账户树数据，为false时，将优先使用缓存数据</param>
        public void ResetAddingTreeData(bool isForeRefresh = false)
        {
            // A repeat call for the same account returns early unless forced. lastTreeAccountId is
            // updated before the load, so callbacks of earlier loads see a different ID and ignore
            // their results.
            if (!isForeRefresh && this.CurrentAccount.ID == this.lastTreeAccountId)
            {
                return;
            }
            lastTreeAccountId = this.CurrentAccount.ID;

            // A load still running is cancelled; its callback also checks IsCancelled.
            if (accountTreeThread != null && accountTreeThread.Status == ThreadWorkerStates.Running)
            {
                accountTreeThread.Cancel();
            }

            // Set here and cleared only in the callback of the load that is still current.
            this.IsResetingAddingTree = true;

            // Makes sure the cache entry exists, so the worker can index it without a lookup
            // failure.
            if (dicAddingTreeSourse.ContainsKey(lastTreeAccountId) == false)
            {
                dicAddingTreeSourse.Add(lastTreeAccountId, new List<CustomAddingTreeNode>());
            }
            // The bound list is emptied now and refilled only by a successful, current callback.
            this.accountTreeSource.Clear();

            // The account and its id are captured here, so the completion callback can detect an
            // account switch that happened during the load. The worker builds its own list; only
            // the callback of the current load copies it into accountTreeSource on the UI thread.
            long currentAccountId = lastTreeAccountId;
            SEMAccountData currentAccount = this.CurrentAccount;
            List<CustomAddingTreeNode> nodes = new List<CustomAddingTreeNode>();
            this.accountTreeThread = CustomThread.Start("load account tree", () =>
            {

                // Unless forced, a non-empty cached list is reused and the worker returns without
                // querying or rewriting the cache.
                if (isForeRefresh == false
                    && dicAddingTreeSourse[currentAccountId].Any())
                {
                    nodes.AddRange(dicAddingTreeSourse[currentAccountId]);
                    return;
                }

                var planList = LocalDataBLL.Default.GetAllPlan(currentAccountId);
                // The account and plan nodes are added only when plans exist. Units are added
                // after all plans, with WordsCount taken from the per-unit keyword counts.
                if (planList != null && planList.Any())
                {
                    nodes.Add(new CustomAddingTreeNode(currentAccount, 0));
                    foreach (var plan in planList)
                    {
                        nodes.Add(new CustomAddingTreeNode(plan, 1));
                    }
                    var allUnit = LocalDataBLL.Default.GetAllUnit(currentAccountId);
                    var dicWordCountGroups = LocalDataBLL.Default.GetUnitKeywordCount(currentAccountId);
                    if (allUnit != null && allUnit.Any())
                    {
                        foreach (var unit in allUnit)
                        {
                            var customItem = new CustomAddingTreeNode(unit, 3);
                            // A unit missing from the count dictionary keeps the WordsCount it was
                            // constructed with.
                            if (dicWordCountGroups != null && dicWordCountGroups.ContainsKey(unit.ID))
                            {
                                customItem.WordsCount = dicWordCountGroups[unit.ID];
                            }
                            nodes.Add(customItem);
                        }
                    }
                }

                //监控文件夹
                var monitorRoot = new SEMMonitorFolderRoot();
                // The monitor root's Id is the negated account ID, for example account 1234 gives
                // -1234. Folder nodes receive semMonitor.ID as their second constructor argument.
                monitorRoot.Id = -currentAccountId;
                monitorRoot.Name = "监控文件夹";
                var monitorFolderes = LocalDataBLL.Default.GetMonitorFolders(currentAccountId);
                // The monitor root is added only when the account has at least one folder.
                if (monitorFolderes != null && monitorFolderes.Any())
                {
                    var semMonitor = new CustomAddingTreeNode(monitorRoot, 0, 5);
                    nodes.Add(semMonitor);

                    foreach (var monitor in monitorFolderes)
                    {
                        nodes.Add(new CustomAddingTreeNode(monitor, semMonitor.ID, 6));
                    }

                }


                // The cache entry is replaced with the freshly built list on the worker thread.
                dicAddingTreeSourse[currentAccountId].Clear();
                dicAddingTreeSourse[currentAccountId].AddRange(nodes);
            }, (arg) =>
            {
                //任务已经取消或者账户已经发生切换,则不会加载树
                if (!arg.IsCancelled && currentAccountId == this.lastTreeAccountId)
                {
                    // On error the exception is logged and the tree is left empty.
                    // IsResetingAddingTree is cleared in both cases, but not for a cancelled or
                    // outdated load.
                    if (arg.Exception == null)
                    {
                        this.accountTreeSource.AddRange(nodes);
                        // The data source is reassigned and refreshed on every load, then every
                        // root is expanded.
                        this.treeListAddingWord.DataSource = accountTreeSource;
                        this.treeListAddingWord.RefreshDataSource();
                        foreach (TreeListNode item in this.treeListAddingWord.Nodes)
                        {
                            item.Expanded = true;
                        }
                    }
                    else
                    {
                        LogHandlerService.DefaultLogger.WriteLog(arg.Exception);
                    }
                    this.IsResetingAddingTree = false;

                }
            });
        }

        #endregion

        /// <summary>
        /// 刷新 “关键词选择树”状态
        /// </summary>
        private void RefreshAddingTreeNodeCheckState()
        {

            // Each root is recomputed by the method that matches its kind: the SEM account root or
            // the monitor-folder root.
            foreach (TreeListNode accountNode in this.treeListAddingWord.Nodes)
            {
                var currentAccountNode = treeListAddingWord.GetDataRecordByNode(accountNode) as CustomAddingTreeNode;
                if (currentAccountNode.isSEMObject)
                {
                    this.ResetSEMNodeCheckState(accountNode);
                }
                else
                {
                    this.ResetFolderNodeCheckState(accountNode);
                }
            }
        }
        private void ResetSEMNodeCheckState(TreeListNode accountNode)
        {
            // A unit's WordsCount, loaded with the tree, is compared with its entry from
            // GetWordCountGroups. With WordsCount 10: count 10 or more checks the unit, 4 makes it
            // indeterminate, and 0 or a missing entry unchecks it.
            var dicWordCounts = GetWordCountGroups();

            var semNodeAllCheck = 0;
            var semNodeNoCheck = 0;
            foreach (TreeListNode plan in accountNode.Nodes)
            {
                //层 2、计划
                if (plan.Nodes.Count > 0)
                {
                    var unitAllCheck = 0;
                    var unitNoCheck = 0;

                    foreach (TreeListNode unit in plan.Nodes)
                    {
                        //层 3、单元
                        var customUnit = this.treeListAddingWord.GetDataRecordByNode(unit) as CustomAddingTreeNode;
                        if (dicWordCounts != null && dicWordCounts.ContainsKey(customUnit.ID))
                        {
                            //如果单元关键词数等于实际关键词数 则 单元 勾选
                            if (customUnit.WordsCount == 0 || dicWordCounts[customUnit.ID] == 0)
                            {
                                unit.Checked = false;
                                unitNoCheck++;
                            }
                            else if (dicWordCounts[customUnit.ID] >= customUnit.WordsCount)
                            {
                                unit.Checked = true;
                                unitAllCheck++;
                            }
                            else //模糊选择状态
                            {
                                // Indeterminate units are counted in neither tally, so their plan
                                // cannot come out fully checked or unchecked.
                                unit.CheckState = CheckState.Indeterminate;
                            }
                        }
                        else
                        {
                            //一个单元关键词都没有
                            unit.Checked = false;
                            unitNoCheck++;
                        }
                    }
                    //如果计划下选中 则计划 勾选
                    if (unitAllCheck == plan.Nodes.Count)
                    {
                        plan.Checked = true;
                        semNodeAllCheck++;
                    }
                    else if (unitNoCheck == plan.Nodes.Count)
                    {
                        plan.Checked = false;
                        semNodeNoCheck++;
                    }
                    else
                    {
                        plan.CheckState = CheckState.Indeterminate;
                    }
                }
                else
                {
                    // A plan with no units counts as unchecked.
                    plan.Checked = false;
                    semNodeNoCheck++;
                }
            }

            //账户节点
            if (accountNode.Nodes.Count == 0)
            {
                // An account root without plans is unchecked; otherwise it follows the same all,
                // none or mixed rule as a plan.
                accountNode.Checked = false;
            }
            else if (semNodeAllCheck == accountNode.Nodes.Count)
            {
                accountNode.Checked = true;
            }
            else if (semNodeNoCheck == accountNode.Nodes.Count)
            {
                accountNode.Checked = false;
            }
            else
            {
                accountNode.CheckState = CheckState.Indeterminate;
            }
        }

        private void ResetFolderNodeCheckState(TreeListNode folderRootNode)
        {

            //关键词个数分组
            var dicWordCounts = GetWordCountGroups();

            // A folder is checked when each of its keyword IDs is in wordSource. For a folder with
            // 5 IDs: 5 found checks it, 0 found unchecks it, and 3 found makes it indeterminate.
            var folderNodeAllCheck = 0;
            var folderNodeNoCheck = 0;

            foreach (TreeListNode folderNode in folderRootNode.Nodes)
            {
                var customFolder = this.treeListAddingWord.GetDataRecordByNode(folderNode) as CustomAddingTreeNode;

                // Children that are SEM objects are skipped and counted in neither tally, which
                // leaves the root indeterminate when it has other children.
                if (customFolder.isSEMObject == false)//代表监控文件夹
                {

                    // 监控文件夹 中关键词记录数
                    int customFolderAllCheck = 0, customFolderNoCheck = 0;
                    var folderWordCount = customFolder.MonitorFolder.KeywordIds == null ? 0 : customFolder.MonitorFolder.KeywordIds.Count();
                    if (folderWordCount > 0)
                    {

                        foreach (var customFolderKeyWord in customFolder.MonitorFolder.KeywordIds)
                        {

                            // Each keyword ID is looked up with a linear scan of wordSource.
                            if (wordSource.Any(w => w.KeywordId == customFolderKeyWord))
                            {
                                customFolderAllCheck++;
                            }
                            else
                            {
                                customFolderNoCheck++;
                            }
                        }
                        if (customFolderAllCheck == folderWordCount)
                        {
                            folderNode.Checked = true;
                            folderNodeAllCheck++;
                        }
                        else if (customFolderNoCheck == folderWordCount)
                        {
                            folderNode.Checked = false;
                            folderNodeNoCheck++;
                        }
                        else
                        {
                            folderNode.CheckState = CheckState.Indeterminate;
                        }
                    }
                    else
                    {
                        // A folder without keyword IDs counts as unchecked.
                        folderNode.Checked = false;
                        folderNodeNoCheck++;
                    }
                }
            }

            //账户节点
            if (folderRootNode.Nodes.Count == 0)
            {
                // An empty folder root is unchecked; otherwise the all, none or mixed rule applies
                // to the counted folders.
                folderRootNode.Checked = false;
            }
            else if (folderNodeAllCheck == folderRootNode.Nodes.Count)
            {
                folderRootNode.Checked = true;
            }
            else if (folderNodeNoCheck == folderRootNode.Nodes.Count)
            {
                folderRootNode.Checked = false;
            }
            else
            {
                folderRootNode.CheckState = CheckState.Indeterminate;
            }




        }



        private void treeListAccount_AfterCheckNode(object sender, NodeEventArgs e)
        {
            // The new state comes from the toggle in treeListAccount_BeforeCheckNode. A checked
            // node adds its words, and if AddWordsToTask reports false, the saved previous state
            // is put back.
            bool isResetWords = true;
            //变更子节点函时状态,   变更父节点状态
            if (e.Node.CheckState != CheckState.Unchecked)
            {
                isResetWords = AddWordsFromAccountTree(e.Node);
                if (isResetWords == false)
                {
                    e.Node.CheckState = this.previousCheckState;
                }
            }
            else
            {
                // Unchecking removes the node's words, pushes Unchecked down to its children and
                // up to its ancestors, then recomputes the roots of the other kind (SEM or
                // folder), whose states are derived from the same word lists.
                this.RemoveWordsFromAccountTree(e.Node);
                SetCheckedChildNodes(e.Node, e.Node.CheckState);
                SetCheckedParentNodes(e.Node, e.Node.CheckState);

                //重置所有账户节点树上的选据状态
                CustomAddingTreeNode clickedNode = treeListAddingWord.GetDataRecordByNode(e.Node) as CustomAddingTreeNode;
                foreach (TreeListNode node in this.treeListAddingWord.Nodes)
                {
                    var rootNode = this.treeListAddingWord.GetDataRecordByNode(node) as CustomAddingTreeNode;
                    if (clickedNode.isSEMObject != rootNode.isSEMObject)
                    {
                        if (rootNode.isSEMObject)
                        {
                            this.ResetSEMNodeCheckState(node);
                        }
                        else
                        {
                            this.ResetFolderNodeCheckState(node);
                        }
                    }
                }
            }    
        }
        private void treeListAccount_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            // The previous state is kept for the rollback in treeListAccount_AfterCheckNode, and
            // the toggle has two states: Checked becomes Unchecked, while Unchecked or
            // Indeterminate becomes Checked.
            previousCheckState = e.PrevState;

            e.State = e.PrevState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
        }

        /// <summary>
        /// 子节点跟着父节点变
        /// </summary>
        /// <param name="node"></param>
        /// <param name="check"></param> 
        private void SetCheckedChildNodes(TreeListNode node, CheckState check)
        {
            // It recurses only into children whose state differs, so a child already in the target
            // state is not descended into.
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                if (node.Nodes[i].CheckState != check)
                {
                    node.Nodes[i].CheckState = check;
                    SetCheckedChildNodes(node.Nodes[i], check);
                }
            }

          }

        /// <summary>
        ///  父节点跟着子节点变
        /// </summary>
        /// <param name="node"></param>
        /// <param name="check"></param>
        private void SetCheckedParentNodes(TreeListNode node, CheckState check)
        {
            if (node.ParentNode != null)
            {
                // The parent becomes indeterminate if any sibling differs from check; otherwise it
                // takes check. The walk goes up with the same check value, not the parent's new
                // state. For example, unchecking one of two checked units makes the plan
                // indeterminate, and the account is then compared against Unchecked.
                bool isMixed = false;
                for (int i = 0; i < node.ParentNode.Nodes.Count; i++)
                {
                    CheckState state = node.ParentNode.Nodes[i].CheckState;
                    if (!check.Equals(state))
                    {
                        // isMixed starts false, so after this it is true and the loop exits.
                        isMixed = !isMixed;
                        break;
                    }
                }
                node.ParentNode.CheckState = isMixed ? CheckState.Indeterminate : check;
                SetCheckedParentNodes(node.ParentNode, check);
            }
        }

        /// <summary>
        /// 添加关键词账户树上的关键词
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool AddWordsFromAccountTree(TreeListNode node)
        {
            // The query depends on the node kind: a plan queries by plan ID, a unit by unit ID,
            // and the account fetches all of CurrentAccount's words. A folder queries by its
            // keyword IDs, and the monitor root by the IDs of all its children, concatenated as
            // they are.
            var nodeObj = treeListAddingWord.GetDataRecordByNode(node) as CustomAddingTreeNode;

            List<SEMWordData> words = null;
            if (nodeObj.isSEMObject && nodeObj.SEMObject is SEMPlanData)
            {
                words = LocalDataBLL.Default.GetKeywordByCondition(
                    CurrentAccount.ID, new List<long> { nodeObj.ID }, null);
            }
            else if (nodeObj.isSEMObject && nodeObj.SEMObject is SEMUnitData)
            {
                words = LocalDataBLL.Default.GetKeywordByCondition(
                    CurrentAccount.ID, null, new List<long> { nodeObj.ID });
            }
            else if (nodeObj.isSEMObject && nodeObj.SEMObject is SEMAccountData)
            {
                words = LocalDataBLL.Default.GetKeywordByCondition(
                    CurrentAccount.ID, null, null);
            }
            else if (nodeObj.isSEMObject == false && nodeObj.MonitorFolder is SEMMonitorFolderRoot == false)
            {
                var keywordIds = new List<long>();
                if (nodeObj.MonitorFolder.KeywordIds != null && nodeObj.MonitorFolder.KeywordIds.Any())
                {
                    keywordIds.AddRange(nodeObj.MonitorFolder.KeywordIds);
                }
                // With no keyword IDs, no query runs and words stays null.
                if (keywordIds.Any())
                {
                    words = LocalDataBLL.Default.GetKeywordByCondition(
                        CurrentAccount.ID, keywordIds);
                }
            }
            else if (nodeObj.isSEMObject == false && nodeObj.MonitorFolder is SEMMonitorFolderRoot)
            {
                var keywordIds = new List<long>();
                foreach (TreeListNode childNode in node.Nodes)
                {
                    var child = treeListAddingWord.GetDataRecordByNode(childNode) as CustomAddingTreeNode;
                    if (child != null
                        && child.MonitorFolder.KeywordIds != null && child.MonitorFolder.KeywordIds.Any())
                    {
                        keywordIds.AddRange(child.MonitorFolder.KeywordIds);
                    }
                }
                if (keywordIds.Any())
                {
                    words = LocalDataBLL.Default.GetKeywordByCondition(
                        CurrentAccount.ID, keywordIds);
                }
            }
            // words is null when no branch queried. The result of AddWordsToTask decides whether
            // treeListAccount_AfterCheckNode keeps the new check state.
            return AddWordsToTask(words, true);
        }
    }
}
