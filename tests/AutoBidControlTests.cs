/*
 * Drives AutoBidControl through reflection to test adding words to a task, removing duplicates,
 * spreading tree check states, saving rank results, reporting a failed sync and handling
 * wrong-password token requests. One further test checks how the word cache re-reads storage. Each
 * test gets its own temp data folder. Load stores account 501 with its plan, units, four keywords
 * and a folder, builds the control, and pumps the message loop until the word tree is ready. Get
 * and Call reach private members. Dispose detaches the control's handlers from static and
 * singleton events, clears service callbacks, disposes the control, then clears the static task
 * and word caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SEM.Ajax.Supplier;
using SEM.Ajax.Supplier.AjaxModel;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Common;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Business;
using SEM.AutoBid.Engine;
using SEM.AutoBid.UI;
using SEM.AutoBid.UI.AutoBid;
using SEM.AutoBid.UI.AutoBid.Biding;
using SEM.AutoBid.UI.AutoBid.Logging;
using SEM.Common;
using SEM.CrawlerComm;
using SEM.MaterialDataAccess;
using Xunit;

namespace SEM.AutoBid.Tests
{
    /// <summary>
    /// The control over a local account (plan 10 with units 100 and 101, folder 5001) whose page
    /// is loaded, so its first task is focused and its account tree shown.
    /// </summary>
    public class AutoBidControlTests : IDisposable
    {
        /// <summary>
        /// The account every test stores, and the key Dispose uses to drop its cached tasks.
        /// </summary>
        private const long AccountId = 501;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "semdata_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Stays null in tests that never call Load, and Dispose then skips the detaching.
        /// </summary>
        private AutoBidControl control;

        public AutoBidControlTests()
        {
            DataAccessFactory.DataFolder = folder;
        }

        public void Dispose()
        {
            if (control != null)
            {
                // The control listens to engine-wide events; other tests raise them.
                Detach(typeof(AutoBidPool), null, "PlanCompleted", "AutoBidPool_PlanCompleted");
                Detach(typeof(AutoBidPool), null, "PlanCaneled", "AutoBidPool_PlanCaneled");
                Detach(typeof(AutoBidPool), null, "WordChanged", "AutoBidPool_WordChange");
                Detach(typeof(AutoBidPool), null, "WordCompleted", "AutoBidPool_WordCompleted");
                Detach(typeof(AutoBidPool), null, "PlanLog", "AutoBidPool_PlanLog");
                Detach(typeof(GettingPositionManager), null, "GetRankWordCompleted", "GetRank_WordCompleted");
                Detach(typeof(GettingPositionManager), GettingPositionManager.Instance, "RefreshPositionCompleted", "Instance_RefreshPositionCompleted");
                Detach(typeof(GettingPositionManager), GettingPositionManager.Instance, "RefreshChunkCompleted", "Instance_RefreshChunkCompleted");
                Detach(typeof(LoggingManager), LoggingManager.Instance, "LogStringPopRefresh", "Instance_LogStringPopRefresh");
                // These service callbacks are shared by all tests, so they are cleared before the
                // control is disposed.
                SEM.CrawlerEngine.Service.CrawlerService.GetInstance().GetNewCookieHandler = null;
                SEM.CrawlerEngine.Service.CrawlerService.GetInstance().GetCookieHandler = null;
                SEM.BaiduApiRank.Service.ApiRankCrawlerService.GetCurrentApiTokenHandler = null;
                control.Dispose();
            }
            // Both caches are static; without clearing them, the next test would start with this
            // test's tasks and words.
            AutoBidTaskCacheManager.RemoveTask(AccountId);
            AutoBidWordCacheManager.ResetWords(new[] { 1 });
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds a new delegate to the control's private handler and removes it from the event.
        /// Removal works because delegates with the same target and method compare equal. Pass null
        /// as source for static events.
        /// </summary>
        private void Detach(Type type, object source, string eventName, string handler)
        {
            var ev = type.GetEvent(eventName);
            var method = typeof(AutoBidControl).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            ev.RemoveEventHandler(source, Delegate.CreateDelegate(ev.EventHandlerType, control, method));
        }

        /// <summary>
        /// Every word lands in plan 10 at price 1; pcQScore is the value the duplicate test ranks
        /// by.
        /// </summary>
        private static KeywordEntity Word(long id, string name, long unitId, int pcQScore)
        {
            return new KeywordEntity { KeywordId = id, Keyword = name, PlanId = 10, UnitId = unitId, PcQScore = pcQScore, Price = 1f };
        }

        private void Load()
        {
            LocalDataBLL.Default.SaveBaiduTuiguangUser(new SEMAccountData { ID = AccountId, Name = "user" });
            var sync = DataAccessFactory.GetISyncMaterialDal();
            sync.SavePlan(AccountId, new[] { new PlanEntity { PlanId = 10, PlanName = "鲜花计划" } });
            sync.SaveUnit(AccountId, 10, new[] { new UnitEntity { UnitId = 100, UnitName = "玫瑰", PlanId = 10 }, new UnitEntity { UnitId = 101, UnitName = "百合", PlanId = 10 } });
            // Keywords 1001, 1003 and 1002 share one name across units 100 and 101. Folder 5001
            // holds 1001 and 1002, which the check-state test relies on.
            sync.SaveKeywords(AccountId, new[] { Word(1001, "鲜花", 100, 4), Word(1003, "鲜花", 100, 7), Word(1002, "鲜花", 101, 9), Word(1004, "百合", 101, 5) });
            sync.SaveMonitorFolder(AccountId, new[] { new MonitorFolderEntity { FolderId = 5001, FolderName = "重点词", KeywordIds = new long[] { 1001, 1002 } } });

            control = new AutoBidControl();
            control.LoadAutoBidPage();
            var tree = Get<TreeList>("treeListAddingWord");
            // Loading goes on in the background. The wait ends when two root nodes exist, the
            // reset flag is cleared and the word thread has completed.
            Pump(() => tree.Nodes.Count == 2 && !Get<bool>("IsResetingAddingTree") && Get<SEM.CrawlerComm.CustomThread>("wordThread").Status == SEM.CrawlerComm.ThreadWorkerStates.Completed);
        }

        private static void Pump(Func<bool> done)
        {
            // Polls for up to 30 seconds, calling Application.DoEvents so that work posted to the
            // UI thread runs on this test thread. The final assert reports a timeout.
            var until = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        private T Get<T>(string field)
        {
            // GetField returns null for a wrong name, so a typo shows up as a
            // NullReferenceException here.
            return (T)typeof(AutoBidControl).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        private object Call(string method, params object[] args)
        {
            // Picks the first private method with that name and argument count whose first
            // parameter accepts the first argument, which separates overloads. IsInstanceOfType is
            // false for null, so a null first argument never matches.
            return typeof(AutoBidControl).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length && (args.Length == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])))
                .Invoke(control, args);
        }

        private IEnumerable<long> StoredWords()
        {
            // Reads the current task's words back through TaskBll rather than the control, sorted
            // so assertions do not depend on storage order.
            return TaskBll.Instance.GetTaskKeyword(control.CurrentTask, AccountId).Select(w => w.KeywordId).OrderBy(id => id);
        }

        [WindowFact]
        public void WordsPastTheTaskLimitAreAddedOnlyUpToTheLimitWhenTheUserAgrees()
        {
            Load();
            // The limit is a shared config value, so it is saved here and restored in finally.
            var limit = CommonConfigManager.InternalConfig.MaxTaskWordsCount;
            CommonConfigManager.InternalConfig.MaxTaskWordsCount = 2;
            // Answers the question "该任务还可以添加2个词……是否继续添加到上限?" with Yes.
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            // A WinForms timer ticks on the UI thread even while the modal question runs its own
            // loop. Setting DialogResult closes each matching form, and ToList avoids changing
            // OpenForms while enumerating it.
            answer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Text == "提示").ToList())
                    form.DialogResult = DialogResult.Yes;
            };
            answer.Start();
            try
            {
                // All four stored keywords are offered against a limit of two. After Yes, only the
                // first two in save order, 1001 and 1003, are stored.
                Assert.True((bool)Call("AddWordsToTask", LocalDataBLL.Default.GetKeywordByCondition(AccountId, null, null), false));
            }
            finally
            {
                answer.Dispose();
                CommonConfigManager.InternalConfig.MaxTaskWordsCount = limit;
            }
            Assert.Equal(new long[] { 1001, 1003 }, StoredWords());
        }

        [WindowFact]
        public void RemovingDuplicatesKeepsTheWordWithTheHighestValue()
        {
            Load();
            Call("AddWordsToTask", LocalDataBLL.Default.GetKeywordByCondition(AccountId, null, null), false);

            // The method is generic in its key type, so MakeGenericMethod(int) binds it to the
            // type of PcQScore.
            Func<AutoBidKeyword, int> byPcQScore = w => w.Keyword.PcQScore;
            typeof(AutoBidControl).GetMethod("RemoveDuplicatedWordsByProperty", BindingFlags.Instance | BindingFlags.NonPublic)
                .MakeGenericMethod(typeof(int)).Invoke(control, new object[] { byPcQScore });

            // Of the three "鲜花" (PC quality 4, 7, 9) only the one with 9 stays; "百合" has no duplicate.
            Assert.Equal(new long[] { 1002, 1004 }, StoredWords());
        }

        [WindowFact]
        public void TickingAUnitChecksItAndLeavesItsPlanAccountAndSharedFolderPartlyChecked()
        {
            Load();
            var tree = Get<TreeList>("treeListAddingWord");
            // The node layout follows Load: root 0 is the account, then its plan, then units 100
            // and 101; root 1 holds folder 5001.
            TreeListNode account = tree.Nodes[0], plan = account.Nodes[0], rose = plan.Nodes[0], lily = plan.Nodes[1];
            TreeListNode folderRoot = tree.Nodes[1], folderNode = folderRoot.Nodes[0];

            rose.CheckState = CheckState.Checked;
            // The after-check handler is invoked directly with the ticked unit node to run its
            // processing.
            Call("treeListAccount_AfterCheckNode", tree, new NodeEventArgs(rose));

            Assert.Equal(new long[] { 1001, 1003 }, StoredWords());
            // Unit 100 holds 1001 and 1003, which become task words. The plan and account are only
            // partly checked because unit 101 is not. The folder is partly checked because it
            // holds 1001 but not 1002.
            Assert.Equal(new[] { CheckState.Checked, CheckState.Unchecked, CheckState.Indeterminate, CheckState.Indeterminate, CheckState.Indeterminate, CheckState.Indeterminate },
                new[] { rose.CheckState, lily.CheckState, plan.CheckState, account.CheckState, folderNode.CheckState, folderRoot.CheckState });
        }

        [WindowFact]
        public void RankChunksAreSavedWithEachDevicesOwnPositionTypeAndDistribution()
        {
            Load();
            var task = control.CurrentTask;
            Call("AddWordsToTask", LocalDataBLL.Default.GetKeywordByCondition(AccountId, null, null), false);
            var word = TaskBll.Instance.GetTaskKeyword(task, AccountId).First(w => w.KeywordId == 1001);
            // The PC crawl found no ad; BidData still holds the position type of an earlier fetch.
            word.BidData.PositionType = (int)PositionType.BaiduTop;
            word.PcCurrentPosition = PositionValue.NoShow;
            word.PcCurrentPositionType = 0;
            word.PcAdDistribution = new[] { 3, 2, 2 };
            word.MobiAdDistribution = new[] { 3, 1 };

            // The handler runs once per device with the same word object. The stored word must
            // keep PC position type 0 instead of BidData's BaiduTop. Each device's distribution
            // must also survive the other device's call.
            Call("Instance_RefreshChunkCompleted", task, new[] { word }, BidDevice.PC);
            Call("Instance_RefreshChunkCompleted", task, new[] { word }, BidDevice.Mobile);

            var stored = TaskBll.Instance.GetTaskKeyword(task, AccountId).First(w => w.KeywordId == 1001);
            Assert.Equal(0, stored.PcCurrentPositionType);
            Assert.Equal(new[] { 3, 1 }, stored.MobiAdDistribution);
            Assert.Equal(new[] { 3, 2, 2 }, stored.PcAdDistribution);
        }

        [WindowFact]
        public void SyncingTaskWordsWithoutASignedInAccountReportsAFailure()
        {
            Load();
            // Each timer tick records and closes every modal form so the click cannot block. The
            // test expects exactly one dialog, captioned 同步失败.
            var captions = new List<string>();
            var close = new System.Windows.Forms.Timer { Interval = 200 };
            close.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    captions.Add(form.Text);
                    form.Close();
                }
            };
            close.Start();
            try
            {
                // No login handler is set, so no cookie can be had for the account.
                Call("simpleButtonSync_Click", control, EventArgs.Empty);
            }
            finally
            {
                close.Dispose();
            }
            Assert.Equal(new[] { "同步失败" }, captions);
        }

        [WindowFact]
        public void AWrongPasswordForAnAccountWithoutCookieGivesNoTokenAndCanBeAskedAgain()
        {
            Load();
            // The second call must also return null, and the static waiting list must be empty
            // afterwards, so a failed request leaves no account marked as waiting.
            Assert.Null(Call("GetWrongPasswordTokenHandler", AccountId));
            Assert.Null(Call("GetWrongPasswordTokenHandler", AccountId));
            Assert.Empty((List<long>)typeof(AutoBidControl).GetField("WaitingLoginAccountIds", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        }

        [WindowFact]
        public void TaskWordsAreReadFromStorageOnceAndAgainAfterAReset()
        {
            // This test neither calls Load nor builds a control; it uses TaskBll and the static
            // caches directly.
            var task = TaskBll.Instance.SaveTask(new AutoBidTask { AccountId = AccountId, Name = "计划任务" });
            AutoBidTaskCacheManager.AddTask(AccountId, task);
            Func<long, AutoBidKeyword> word = id => new AutoBidKeyword { KeywordId = id, Keyword = new SEMWordData { ID = id, Name = "词" + id }, BidData = new BidData() };

            TaskBll.Instance.TaskAddKeyword(task.Id, AccountId, new[] { word(1) });
            // The first read fills the cache from storage, so word 2, added afterwards, is not
            // seen by the next read.
            Assert.Single(AutoBidWordCacheManager.GetTaskWords(task.Id));
            TaskBll.Instance.TaskAddKeyword(task.Id, AccountId, new[] { word(2) });
            Assert.Single(AutoBidWordCacheManager.GetTaskWords(task.Id));

            AutoBidWordCacheManager.ResetWords(new[] { task.Id });
            // After the reset, the next read loads both words from storage again.
            Assert.Equal(new long[] { 1, 2 }, AutoBidWordCacheManager.GetTaskWords(task.Id).Select(w => w.KeywordId));
        }
    }
}
