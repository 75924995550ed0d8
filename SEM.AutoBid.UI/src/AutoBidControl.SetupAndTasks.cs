/*
 * Sets up the auto-bid control and manages its task tree: one flat list of account nodes and their
 * task nodes, bound to treeListTask, whose focused node decides which account and task every other
 * panel shows. The constructor builds the controls, subscribes to bidding-engine, rank, log and
 * cookie callbacks, then prepares the trees, word grid and log view; LoadAutoBidPage later fills
 * the tree from the valid accounts and their saved tasks. Focus changes run through
 * treeListTask_FocusedNodeChanged into RefreshAutoBid, which raises TaskTreeSelectedChanged and
 * refreshes each panel for the focused task. When an account node gains focus, the handler moves
 * focus to its first task or creates one. Creating a task updates the source list,
 * AutoBidTaskCacheManager and TaskBll; removing an account drops its nodes from the list and its
 * tasks from the cache.
 */
namespace SEM.AutoBid.UI
{
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using SEM.AutoBid.Business;
    using SEM.AutoBid.Engine;
    using SEM.AutoBid.UI.AutoBid;
    using SEM.AutoBid.UI.AutoBid.Biding;
    using SEM.AutoBid.UI.AutoBid.Logging;
    using SEM.AutoBid.UI.AutoBid.Nodes;
    using SEM.Autobid.Common;
    using SEM.Autobid.Common.Cookie;
    using SEM.Autobid.Common.KeywordModel;
    using SEM.Autobid.Common.TaskModel;
    using SEM.BaiduApiRank;
    using SEM.BaiduApiRank.Service;
    using SEM.Common;
    using SEM.CrawlerEngine.Entity;
    using SEM.CrawlerEngine.Service;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms;

    public partial class AutoBidControl : XtraUserControl
    {
        private int StartRowHandle = -1;
        private int CurrentRowHandle = -1;
        private System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
        /// <summary>
        /// Flat list that backs treeListTask, holding account nodes and task nodes together.
        /// ResetTaskTreeData binds this same instance, and AddAccount, RemoveAccount and CreateTask
        /// edit it in place and then call RefreshDataSource so the tree rereads it.
        /// </summary>
        private List<CustomTaskNode> taskTreeSource = new List<CustomTaskNode>();
        private List<CustomAddingTreeNode> accountTreeSource = new List<CustomAddingTreeNode>();
        private Dictionary<long, List<CustomAddingTreeNode>> dicAddingTreeSourse = new Dictionary<long, List<CustomAddingTreeNode>>();
        private List<AutoBidKeyword> wordSource = new List<AutoBidKeyword>();
        private int NewAutoBidUIVersion = 2;
        private string mainGridLayoutFolder = "layout";
        private object logLocker = new object();
        private Dictionary<int, List<string>> dicTaskLogs = new Dictionary<int, List<string>>();
        private BidDevice LastLayoutDevice = BidDevice.None;
        /// <summary>
        /// Task nodes sit one level below their account node, so a focused task yields its parent
        /// and a focused account yields itself. A focused node is required, because CurrentTaskNode
        /// is dereferenced without a null check.
        /// </summary>
        public TreeListNode CurrentAccountTreeNode
        {
            get
            {
                if (CurrentTaskNode.IsAccountNode)
                {
                    return treeListTask.FocusedNode;
                }
                return treeListTask.FocusedNode.ParentNode;
            }
        }
        /// <summary>
        /// Null when nothing suitable is focused or the focused record is not a CustomTaskNode; the
        /// other Current* properties build on this value.
        /// </summary>
        public CustomTaskNode CurrentTaskNode
        {
            get
            {
                return treeListTask.GetDataRecordByNode(treeListTask.FocusedNode) as CustomTaskNode;
            }
        }
        /// <summary>
        /// Takes the Account from the focused account node, or from the parent node's record when a
        /// task is focused. For example, focusing any task under account 42 returns account 42's
        /// data.
        /// </summary>
        public SEMAccountData CurrentAccount
        {
            get
            {
                if (CurrentTaskNode.IsAccountNode)
                {
                    return CurrentTaskNode.Account;
                }
                else
                {
                    CustomTaskNode nodeParent = treeListTask.GetDataRecordByNode(treeListTask.FocusedNode.ParentNode) as CustomTaskNode;
                    return nodeParent.Account;
                }
            }
        }
        /// <summary>
        /// Returns null for an account node, so callers such as IsCurrentTask can tell "no task
        /// selected" apart from a real task.
        /// </summary>
        public AutoBidTask CurrentTask
        {
            get
            {
                if (CurrentTaskNode.IsAccountNode)
                {
                    return null;
                }
                return CurrentTaskNode.Task;
            }
        }

        /// <summary>
        /// Whether the task with this id is the one on screen; false while no task is selected.
        /// CurrentTask is read once, because the engine and log handlers call this off the UI
        /// thread while the focus may change.
        /// </summary>
        private bool IsCurrentTask(int taskId)
        {
            AutoBidTask currentTask = this.CurrentTask;
            return currentTask != null && currentTask.Id == taskId;
        }

        /// <summary>
        /// InitializeComponent has to run first, because the later steps bind image lists, the
        /// loading overlay and the search prompt to controls it creates.
        /// </summary>
        public AutoBidControl()
        {
            this.InitializeComponent();
            this.InitialzeCommon();
            this.InitializeControl();
            this.searchTextBoxAddWords.NullValuePrompt = "搜索计划/单元";
        }

        /// <summary>
        /// Wires the control into shared managers: rank refresh, bid pool plan/word/log events,
        /// rank word completion and log refresh are all subscribed with +=. The cookie and API
        /// token lookups are installed as single callbacks that the crawler and rank services
        /// invoke.
        /// </summary>
        private void InitialzeCommon()
        {
            SEM.AutoBid.UI.AutoBid.GettingPositionManager.Instance.RefreshPositionCompleted += new Action<SEM.Autobid.Common.TaskModel.AutoBidTask>(this.Instance_RefreshPositionCompleted);
            SEM.AutoBid.UI.AutoBid.GettingPositionManager.Instance.RefreshChunkCompleted += new Action<SEM.Autobid.Common.TaskModel.AutoBidTask, IEnumerable<SEM.Autobid.Common.KeywordModel.AutoBidKeyword>, SEM.Autobid.Common.TaskModel.BidDevice>(this.Instance_RefreshChunkCompleted);
            AutoBidPool.PlanCompleted += new AutoBidPool.PlanCompletedEvent(this.AutoBidPool_PlanCompleted);
            AutoBidPool.PlanCaneled += new AutoBidPool.PlanCaneledEvent(this.AutoBidPool_PlanCaneled);
            AutoBidPool.WordChanged += new AutoBidPool.WordChangedEvent(this.AutoBidPool_WordChange);
            AutoBidPool.WordCompleted += new AutoBidPool.WordCompletedEvent(this.AutoBidPool_WordCompleted);
            SEM.AutoBid.UI.AutoBid.GettingPositionManager.GetRankWordCompleted += new SEM.AutoBid.UI.AutoBid.GettingPositionManager.GetRankWordCompletedEvent(this.GetRank_WordCompleted);
            AutoBidPool.PlanLog += new AutoBidPool.PlanLogEvent(this.AutoBidPool_PlanLog);
            LoggingManager.Instance.LogStringPopRefresh += new Action<SEM.Autobid.Common.TaskModel.AutoBidTask, IEnumerable<string>>(this.Instance_LogStringPopRefresh);
            // These three are plain assignments, not +=, so a newly constructed control replaces
            // the callbacks installed by any earlier instance, whereas the event subscriptions
            // above add up.
            SEM.CrawlerEngine.Service.CrawlerService.GetInstance().GetNewCookieHandler = new Func<string, string>(this.GetNewCookieHandler);
            SEM.CrawlerEngine.Service.CrawlerService.GetInstance().GetCookieHandler = new Func<long, bool>(this.GetCookieHandler);
            SEM.BaiduApiRank.Service.ApiRankCrawlerService.GetCurrentApiTokenHandler = new Func<long, ApiTokenInfo>(this.GetTokenHandler);
        }

        private void InitializeControl()
        {
            this.InitializeTaskTree();
            this.InitializeTaskMenu();
            this.InitializeAddingWordTree();
            this.InitializeWordGrid();
            this.InitializeGridMenu();
            this.InitilazeLogControl();
        }

        /// <summary>
        /// Image indexes follow the order of Add: 0 ObjectAccount_16, 1 Task_Nomal_16, 2
        /// Task_Run_16, 3 Task_TimerStatus_16. Any code that picks a node's image by index depends
        /// on this order.
        /// </summary>
        private void InitializeTaskTree()
        {
            ImageList images = new ImageList();
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.ObjectAccount_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.Task_Nomal_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.Task_Run_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.Task_TimerStatus_16);
            this.treeListTask.SelectImageList = images;
        }

        /// <summary>
        /// Indexes by order of Add: 0 account, 1 plan, 2 paused plan, 3 unit, 4 paused unit, 5
        /// monitor root folder, 6 monitor folder. Reordering these changes which icon each node
        /// shows.
        /// </summary>
        private void InitializeAddingWordTree()
        {
            ImageList images = new ImageList();
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.ObjectAccount_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.ObjectPlan_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.ObjectPlan_Paused_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.ObjectUnit_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.ObjectUnit_Paused_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.Monitor_Folder_Root_16);
            images.Images.Add(SEM.AutoBid.UI.Properties.Resources.Monitor_Folder_16);
            this.treeListAddingWord.SelectImageList = images;
        }

        private void InitializeWordGrid()
        {
            // The loading overlay is attached to the right-hand panel of splitContainerTask, so it
            // covers only the word side while data loads. The grid layout is loaded once it
            // exists.
            this.wordLoading = LoadingControler.GetInstance(this.splitContainerTask.Panel2);
            this.wordLoading.SetLoadingText("正在加载数据...");
            this.LoadLayout();
        }

        /// <summary>
        /// Gathers the tasks of every synced account from the tree, clears cached words only for
        /// tasks that are idle, and force-refreshes the panels when the focused account was among
        /// those synced.
        /// </summary>
        public void RefreshAfterSyncing(List<long> syncedIds)
        {
            List<AutoBidTask> allTasksBySyncIds = new List<AutoBidTask>();
            List<AutoBidTask> tasks;
            foreach (long syncId in syncedIds)
            {
                tasks = this.GetTasksFromTaskTree(syncId);
                if ((tasks != null) && tasks.Any<AutoBidTask>())
                {
                    allTasksBySyncIds.AddRange(tasks);
                }
            }
            // Running or otherwise busy tasks keep their cached words. Example: if synced account
            // 5 has idle task A and running task B, only A's id reaches ResetWords. The query is
            // lazy and is evaluated when ResetWords enumerates it.
            AutoBidWordCacheManager.ResetWords(from t in allTasksBySyncIds
                where t.TaskStatus == SEM.Autobid.Common.TaskModel.TaskStatus.Idle
                select t.Id);
            // Reads CurrentAccount, so a focused node must exist here.
            if (syncedIds.Contains(this.CurrentAccount.ID))
            {
                this.RefreshAutoBid(true);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Runs only once per control: it needs at least one valid account, and IsAutoBidPageLoaded
        /// is set only after the tree is bound. With no valid accounts nothing changes, so a later
        /// call can try again.
        /// </summary>
        public void LoadAutoBidPage()
        {
            if ((AccountCacheManager.ValidAccounts != null) && AccountCacheManager.ValidAccounts.Any<SEMAccountData>() && !this.IsAutoBidPageLoaded)
            {
                List<CustomTaskNode> taskSource = new List<CustomTaskNode>();
                AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在初始化调词数据...";
                // Database reads run under the mask runner with its progress message. The calls
                // after it read taskSource, so the action has to have filled the list by the time
                // RunAction returns.
                AsyncMaskRunner.TaskRunnerInstance.RunAction(delegate {
                    foreach (SEMAccountData account in AccountCacheManager.ValidAccounts)
                    {
                        // Account nodes are built with 0 as the first argument and task nodes with
                        // the owning account's ID. Each task is also registered in
                        // AutoBidTaskCacheManager, which later lookups by account read from.
                        taskSource.Add(new CustomTaskNode(0L, account, 0));
                        IEnumerable<AutoBidTask> tasks = TaskBll.Instance.GetAllTasks(account.ID);
                        if ((tasks != null) && tasks.Any<AutoBidTask>())
                        {
                            foreach (AutoBidTask task in tasks)
                            {
                                AutoBidTaskCacheManager.AddTask(account.ID, task);
                                taskSource.Add(new CustomTaskNode(account.ID, task, 1));
                            }
                        }
                    }
                });
                this.ResetTaskTreeData(taskSource);
                this.IsAutoBidPageLoaded = true;
            }
        }

        /// <summary>
        /// Callback used by the crawler when a cookie stops working. It looks up the stored cookie
        /// record, lets it refresh itself, and checks it. If that fails, it logs and falls back to
        /// a manual login prompt owned by this control. It returns null only when both attempts
        /// fail; otherwise it returns the record's current cookie string.
        /// </summary>
        private string GetNewCookieHandler(string cookie)
        {
            BaiduAccountCookie cookieInfo = CookieManager.FindCookie(cookie);
            cookieInfo.AutoRefresh();
            bool success = cookieInfo.CheckCookie();
            if (!success)
            {
                LogHandlerService.DefaultLogger.WriteLog(cookieInfo.Account.Name + "：竞价中cookie失效，自动登陆失败。");
                success = CookieManager.ManualLogin(cookieInfo, this);
            }
            if (!success)
            {
                return null;
            }
            return cookieInfo.Cookie;
        }

        /// <summary>
        /// Passes straight through to CookieManager to force-enable the account's cookie, and
        /// returns its result to the crawler.
        /// </summary>
        private bool GetCookieHandler(long accountId)
        {
            return CookieManager.ForceSetCookieEnable(accountId);
        }

        /// <summary>
        /// Builds the API credentials for the rank service from the cached account. IsAssistValid
        /// is taken from IsSpeedAccount.
        /// </summary>
        private ApiTokenInfo GetTokenHandler(long accountId)
        {
            SEMAccountData account = AccountCacheManager.GetAccount(accountId);
            return new ApiTokenInfo {
                AccountId = account.ID,
                AccountName = account.Name,
                Cost = account.AccountCost,
                Password = account.Password,
                Token = account.Token,
                IsAssistValid = account.IsSpeedAccount
            };
        }

        /// <summary>
        /// Asks for a manual login when the API reports a wrong password, and returns fresh
        /// credentials on success or null otherwise.
        /// </summary>
        private ApiTokenInfo GetWrongPasswordTokenHandler(long accountId)
        {
            // If a login for the same account is already pending, the call returns null right away
            // instead of opening a second prompt.
            if (!WaitingLoginAccountIds.Contains(accountId))
            {
                WaitingLoginAccountIds.Add(accountId);
            }
            else
            {
                return null;
            }
           
            
            ApiTokenInfo apiTokenInfo;
            BaiduAccountCookie cookieInfo = CookieManager.FindCookie(accountId);
            string accountName = cookieInfo != null ? cookieInfo.Account.Name : accountId.ToString();
            LogHandlerService.DefaultLogger.WriteLog(accountName + "：竞价中API密码错误");
            if (cookieInfo != null)
            {
                bool success = CookieManager.ManualLogin(cookieInfo, this);
                if (success)
                {
                    apiTokenInfo = new ApiTokenInfo {
                        AccountId = cookieInfo.Account.ID,
                        AccountName = cookieInfo.Account.Name,
                        Cost = cookieInfo.Account.AccountCost,
                        Password = cookieInfo.Account.Password,
                        Token = cookieInfo.Account.Token,
                        IsAssistValid = cookieInfo.Account.IsSpeedAccount
                    };
                    // The id is removed on both the success path and the failure path below, so
                    // the next wrong-password report for this account can prompt again.
                    WaitingLoginAccountIds.Remove(accountId); 
                    return apiTokenInfo;
                }
            }
            LogHandlerService.DefaultLogger.WriteLog(accountName + "：竞价中API密码错误，并且没有获取到正确密码。");
            WaitingLoginAccountIds.Remove(accountId);
            return null;
        }

        /// <summary>
        /// Rebinds the task tree to a new node set, then focuses the first task, or creates one for
        /// the focused account if no task can be selected.
        /// </summary>
        public void ResetTaskTreeData(List<CustomTaskNode> nodes)
        {
            this.treeListTask.BeginUpdate();
            // Clear plus AddRange keeps the same list object that the tree is bound to, instead of
            // swapping in the caller's list.
            this.taskTreeSource.Clear();
            this.taskTreeSource.AddRange(nodes);
            // The focus handler is detached while the data source is rebound, so focus moves
            // during binding do not trigger RefreshAutoBid or create tasks. It is attached again
            // before the deliberate selection below, which then refreshes the panels.
            this.treeListTask.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(this.treeListTask_FocusedNodeChanged);
            this.treeListTask.DataSource = this.taskTreeSource;
            this.treeListTask.RefreshDataSource();
            this.treeListTask.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.treeListTask_FocusedNodeChanged);
            this.treeListTask.ExpandAll();
            this.treeListTask.EndUpdate();
            bool isNodeSelectSuccess = this.SelectFirstTaskNode(true);
            if (!isNodeSelectSuccess)
            {
                // Here isTriggerEvent is true, so the new task is selected after the handler is
                // reattached and the panels refresh for it.
                this.CreateTask(CurrentAccount.ID, true, null);
            }
           
        }

        /// <summary>
        /// Adds only the account node; its tasks are not loaded here.
        /// </summary>
        public void AddAccount(CustomTaskNode node)
        {
            this.taskTreeSource.Add(node);
            this.treeListTask.RefreshDataSource();
        }

        /// <summary>
        /// Removes the account node with this ID and every task node whose task belongs to the
        /// account, and drops those tasks from the task cache.
        /// </summary>
        public void RemoveAccount(long accountId)
        {
            List<CustomTaskNode> waitDelNodes = new List<CustomTaskNode>();
            foreach (CustomTaskNode node in this.taskTreeSource)
            {
                if (node.IsAccountNode)
                {
                    if (node.ID == accountId)
                    {
                        waitDelNodes.Add(node);
                    }
                }
                else if (node.Task.AccountId == accountId)
                {
                    waitDelNodes.Add(node);
                }
            }
            // Nodes are collected first and removed in a second pass, because removing from
            // taskTreeSource inside the foreach over it would throw InvalidOperationException. The
            // tree is refreshed even when nothing matched.
            if (waitDelNodes.Any<CustomTaskNode>())
            {
                waitDelNodes.ForEach(delegate (CustomTaskNode n) {
                    this.taskTreeSource.Remove(n);
                    if (!n.IsAccountNode)
                    {
                        AutoBidTaskCacheManager.RemoveTask(n.Task.AccountId, n.Task);
                    }
                });
            }
            this.treeListTask.RefreshDataSource();
           
        }

        /// <summary>
        /// True as soon as any task node of the account has Running status. Idle, scheduled or
        /// other statuses do not count, and account nodes are skipped.
        /// </summary>
        public bool IsRunning(long accountId)
        {
            foreach (CustomTaskNode node in this.taskTreeSource)
            {
                if (!node.IsAccountNode && ((node.Task.AccountId == accountId) && (node.Task.TaskStatus == SEM.Autobid.Common.TaskModel.TaskStatus.Running)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lock-free subscription: it reads the current delegate, combines it with the new handler,
        /// and stores the result with CompareExchange only if the field still holds what was read.
        /// If another thread changed the field in between, the loop retries with the newer value,
        /// so concurrent subscribers are not lost.
        /// </summary>
        public event Action<CustomTaskNode> TaskTreeSelectedChanged
        {
            add
            {
                Action<CustomTaskNode> seen;
                Action<CustomTaskNode> current = this.taskTreeSelectedChanged;
                do
                {
                    seen = current;
                    Action<CustomTaskNode> combined = (Action<CustomTaskNode>) Delegate.Combine(seen, value);
                    current = Interlocked.CompareExchange<Action<CustomTaskNode>>(ref this.taskTreeSelectedChanged, combined, seen);
                }
                while (current != seen);
            }
            // Same compare-and-swap retry as add, using Delegate.Remove; removing a handler that
            // is not subscribed leaves the list unchanged.
            remove
            {
                Action<CustomTaskNode> seen;
                Action<CustomTaskNode> current = this.taskTreeSelectedChanged;
                do
                {
                    seen = current;
                    Action<CustomTaskNode> reduced = (Action<CustomTaskNode>) Delegate.Remove(seen, value);
                    current = Interlocked.CompareExchange<Action<CustomTaskNode>>(ref this.taskTreeSelectedChanged, reduced, seen);
                }
                while (current != seen);
            }
        }

        /// <summary>
        /// When an account node gains focus, focus moves to its first task. If the account has no
        /// tasks, one is created without re-triggering this handler, since CreateTask with false
        /// selects the task while the handler is detached.
        /// </summary>
        private void treeListTask_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            CustomTaskNode customNode = this.GetCustomNodeByTreeNode(e.Node);
            if ((customNode != null) && (customNode.IsAccountNode))
            {
                if (e.Node.Nodes.Count > 0)
                {
                    this.SelectNode(e.Node.Nodes[0], false);
                }
                else
                {
                    this.CreateTask(customNode.Account.ID, false, null);
                }
            }
            // Focusing a node clears its IsWaitingChckedUp flag before the panels refresh.
            if (this.CurrentTaskNode != null)
            {
                this.CurrentTaskNode.IsWaitingChckedUp = false;
            }
            this.RefreshAutoBid(false);
        }

        /// <summary>
        /// Does nothing when no node is focused. Otherwise it notifies subscribers, refreshes the
        /// buttons, adding tree, word grid, log and progress for the focused task, then reloads the
        /// adding tree and word data. isForceRefresh is passed only to ResetAddingTreeData.
        /// </summary>
        public void RefreshAutoBid(bool isForceRefresh = false)
        {
            if (this.treeListTask.FocusedNode != null)
            {
                if (this.taskTreeSelectedChanged != null)
                {
                    this.taskTreeSelectedChanged(this.CurrentTaskNode);
                }
                AutoBidTask task = this.CurrentTaskNode.Task;
                this.RefreshTaskTreeControl(task);
                this.RefreshAddingTreeControl(task);
                this.RefreshAutoBidWordControl(task);
                this.RefreshAutoBidLogControl(task);
                this.RefreshTaskProgressControl(task);
                // The waiting count is computed for the focused account and task and applied
                // through CommonCenter.RunInvokeAction with this control. It uses task.Id, so the
                // focused node must carry a task.
                Action act = delegate {
                    int realWatingGetCount = new GetingPositionInfo(this.CurrentAccount, task).GetTaskWaitingGetRankCount(task.Id);
                    this.RefreshWaitingGetRank(realWatingGetCount);
                };
                CommonCenter.RunInvokeAction(act, this, false);
                this.ResetAddingTreeData(isForceRefresh);
                this.ResetAutoBidWordsData();
            }
        }

        /// <summary>
        /// Delete and Edit are enabled only for a selected task in Idle status. Running or other
        /// states disable both, and so does having no task.
        /// </summary>
        private void RefreshTaskTreeControl(AutoBidTask currentTask)
        {
            this.buttonDeleteTask.Enabled = (currentTask != null) && (currentTask.TaskStatus == SEM.Autobid.Common.TaskModel.TaskStatus.Idle);
            this.buttonEditTask.Enabled = (currentTask != null) && (currentTask.TaskStatus == SEM.Autobid.Common.TaskModel.TaskStatus.Idle);
            this.RefreshTaskTree();
        }

        /// <summary>
        /// Creates, saves and caches a new task (a copy of copyTask when one is given), adds its
        /// node, and focuses it. isTriggerEvent decides whether focusing it fires the focus handler
        /// and so refreshes the panels.
        /// </summary>
        private void CreateTask(long accountId, bool isTriggerEvent, AutoBidTask copyTask = null)
        {
            CustomTaskNode newNode;
            AutoBidTask task = null;
            if (copyTask != null)
            {
                AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在复制任务数据...";
                AsyncMaskRunner.TaskRunnerInstance.RunAction(delegate {
                    task = this.GetNewInitializeTask(accountId, copyTask);
                    // SaveTask's return value replaces the local task, and the keywords copied
                    // from copyTask's cached words are attached to that saved task's Id.
                    task = TaskBll.Instance.SaveTask(task);
                    IEnumerable<AutoBidKeyword> taskWords = AutoBidWordCacheManager.GetTaskWords(copyTask.Id);
                    if ((taskWords != null) && taskWords.Any<AutoBidKeyword>())
                    {
                        TaskBll.Instance.TaskAddKeyword(task.Id, task.AccountId, taskWords);
                    }
                });
            }
            else
            {
                task = this.GetNewInitializeTask(accountId, copyTask);
                task = TaskBll.Instance.SaveTask(task);
            }
            newNode = new CustomTaskNode(task.AccountId, task, 1);
            this.taskTreeSource.Add(newNode);
            AutoBidTaskCacheManager.AddTask(accountId, task);
            // The handler is detached for the data refresh. With isTriggerEvent false the new task
            // is also selected inside this window, so no refresh runs; with true it is selected
            // after reattaching, so the handler runs once for it.
            this.treeListTask.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(this.treeListTask_FocusedNodeChanged);
            this.treeListTask.RefreshDataSource();
            if (!isTriggerEvent)
            {
                this.SelectTaskNode(task.Id);
            }
            this.treeListTask.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.treeListTask_FocusedNodeChanged);
            this.CurrentAccountTreeNode.ExpandAll();
            if (isTriggerEvent)
            {
                this.SelectTaskNode(task.Id);
            }
        }

        /// <summary>
        /// Builds an unsaved task from defaults or from copyTask's settings. Schedule fields,
        /// CreateTime, Idle status, CycleTimes 1 and IntervalMinuteTime 10 are reset every time,
        /// even for a copy.
        /// </summary>
        private SEM.Autobid.Common.TaskModel.AutoBidTask GetNewInitializeTask(long accountId, SEM.Autobid.Common.TaskModel.AutoBidTask copyTask = null)
        {
            SEM.Autobid.Common.TaskModel.AutoBidTask newTask = new SEM.Autobid.Common.TaskModel.AutoBidTask {
                AccountId = (copyTask == null) ? accountId : copyTask.AccountId,
                Name = "竞价任务",
                BidSpeed = (copyTask == null) ? SEM.Autobid.Common.TaskModel.BidSpeed.MiddleSpeed : copyTask.BidSpeed,
                RegionParentApiId = (copyTask == null) ? SEMRegion.CurrentRegion.ApiId : copyTask.RegionParentApiId,
                RegionChildAjaxId = (copyTask == null) ? 0 : copyTask.RegionChildAjaxId,
                BidDevice = (copyTask == null) ? SEM.Autobid.Common.TaskModel.BidDevice.PC : copyTask.BidDevice,
                CreateTime = DateTime.Now,
                IsAutoBidScheduleEnabled = false,
                IsForbidKeywordFilterEnabled = (copyTask == null) ? false : copyTask.IsForbidKeywordFilterEnabled,
                IsReview = (copyTask == null) ? false : copyTask.IsReview,
                IsStopAccountException = (copyTask == null) ? true : copyTask.IsStopAccountException,
                StrategyOverlimitedPrice = (copyTask == null) ? SEM.Autobid.Common.TaskModel.StrategyOverlimitedPrice.ContinueUse : copyTask.StrategyOverlimitedPrice,
                StrategyReachedPosition = (copyTask == null) ? SEM.Autobid.Common.TaskModel.StrategyReachedPosition.Adjust : copyTask.StrategyReachedPosition,
                TaskStatus = SEM.Autobid.Common.TaskModel.TaskStatus.Idle,
                CycleTimes = 1,
                AssignedPrecision = (copyTask == null) ? 1f : copyTask.AssignedPrecision,
                ForbidKeywords = (copyTask == null) ? new string[0] : copyTask.ForbidKeywords,
                IntervalMinuteTime = 10,
                IsAssignPrecisionEnable = (copyTask == null) ? false : copyTask.IsAssignPrecisionEnable,
                IsMinPriceEnable = (copyTask == null) ? false : copyTask.IsMinPriceEnable,
                IsShowForbidKeyword = (copyTask == null) ? false : copyTask.IsShowForbidKeyword,
                IsShowForbidKeywordRank = (copyTask == null) ? false : copyTask.IsShowForbidKeywordRank,
                LeftDesiredPosition = (copyTask == null) ? 1 : copyTask.LeftDesiredPosition,
                LeftMaxBid = (copyTask == null) ? 50f : copyTask.LeftMaxBid,
                MinPrice = (copyTask == null) ? 0.1f : copyTask.MinPrice,
                RightDesiredPosition = (copyTask == null) ? 1 : copyTask.RightDesiredPosition,
                RightMaxBid = (copyTask == null) ? 20f : copyTask.RightMaxBid,
                ScheduleEndTime = DateTime.Now,
                ScheduleStartTime = DateTime.Now,
                TaskScheduleType = SEM.Autobid.Common.TaskModel.TaskScheduleType.Keep,
                TopDesiredPosition = (copyTask == null) ? 1 : copyTask.TopDesiredPosition,
                TopMaxBid = (copyTask == null) ? 50f : copyTask.TopMaxBid,
                IsGroupAutoBidEnabled = (copyTask == null) ? false : copyTask.IsGroupAutoBidEnabled,
                GroupBidType = (copyTask == null) ? SEM.Autobid.Common.TaskModel.GroupBidType.Normal : copyTask.GroupBidType,
                GroupDomain = (copyTask == null) ? new string[0] : copyTask.GroupDomain
            };
            // Picks the first numbered name not already used by one of the account's tasks,
            // comparing without regard to case. Example: with names _1 and _2 taken, i reaches 3
            // and the new name ends in _3. Copies use the copy prefix plus the source task's name.
            List<AutoBidTask> taskList = this.GetTasksFromTaskTree(accountId);
            int i = 0;
            string taskName = string.Empty;
            do
            {
                i++;
                taskName = (copyTask == null) ? string.Format("竞价任务_{0}", i) : string.Format("复制_{0}_{1}", copyTask.Name, i);
                // With no task list for the account, the first candidate (i = 1) is used without
                // checking.
                if (taskList == null)
                {
                    break;
                }
            }
            while (taskList.Any<AutoBidTask>(t => t.Name.Equals(taskName, StringComparison.InvariantCultureIgnoreCase)));
            newTask.Name = taskName;
            return newTask;
        }

        private CustomTaskNode GetCustomNodeByTreeNode(TreeListNode node)
        {
            return (this.treeListTask.GetDataRecordByNode(node) as CustomTaskNode);
        }

        /// <summary>
        /// Searches two levels only: it finds the top-level account node whose ID matches
        /// task.AccountId, then looks through that node's direct children for ID == task.Id. It
        /// returns null when either match is missing.
        /// </summary>
        private CustomTaskNode GetCustomNodeByTask(AutoBidTask task)
        {
            foreach (TreeListNode treeNode in this.treeListTask.Nodes)
            {
                CustomTaskNode customNode = this.treeListTask.GetDataRecordByNode(treeNode) as CustomTaskNode;
                if (customNode.ID == task.AccountId)
                {
                    foreach (TreeListNode taskTreeNode in treeNode.Nodes)
                    {
                        CustomTaskNode customTaskNode = this.treeListTask.GetDataRecordByNode(taskTreeNode) as CustomTaskNode;
                        if ((customTaskNode != null) && (customTaskNode.ID == task.Id))
                        {
                            return customTaskNode;
                        }
                    }
                }
            }
            return null;
        }
    }
}
