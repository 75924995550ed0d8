/*
 * Drives the sync, pricing, login and config classes against the StandIn fixture shared by this
 * class, using the accounts it signs in. SyncMaterial stores plans, units, keywords and monitor
 * folders that LocalDataBLL then reads. TaskBll checks a task's words against the platform and
 * uploads prices. BaiduTuiguangLoginHelper walks the sign-in steps, and CrawlerConfigUpgrader
 * serves newer crawler settings. Prices uploaded by one test stay changed in the shared fixture
 * for the tests that follow.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SEM.Ajax.Supplier;
using SEM.Autobid.Common;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Business;
using SEM.Common;
using SEM.WebAutoLogin;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class PlatformTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public PlatformTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        private static SEMAccountData Account(long id, string name)
        {
            return new SEMAccountData { ID = id, Name = name, Password = "Passw0rd", Token = "T-" + id };
        }

        /// <summary>
        /// Plan and unit ids go in as PlanID and ParentID, and the empty BidData is filled by
        /// SyncAutoBidInfo.
        /// </summary>
        private static AutoBidKeyword Word(long id, long planId, long unitId)
        {
            return new AutoBidKeyword { KeywordId = id, Keyword = new SEMWordData { ID = id, PlanID = planId, ParentID = unitId }, BidData = new BidData() };
        }

        [Fact]
        public void WholeAccountSyncStoresMaterialReportsPlansAndDropsRemovedPlans()
        {
            var cookie = standIn.SignIn("standin-user");
            // Plan 2999 is stored locally first; the sync must drop it because the platform's plan
            // list for the account lacks it.
            SEM.MaterialDataAccess.DataAccessFactory.GetISyncMaterialDal().SavePlan(10001, new[] { new PlanEntity { PlanId = 2999, PlanName = "已删除" } });

            var planIds = SyncMaterial.Default.GetAllPlan(10001, cookie, PerformanceTimeRange.LastMonth).Select(p => p.PlanId).ToList();
            var completed = new List<long>();
            // The callback runs on download workers, as the next test shows, hence the lock.
            SyncMaterial.Default.DownloadBaiduSemMaterial(true, 10001, cookie, planIds, PerformanceTimeRange.LastMonth, p => { lock (completed) completed.Add(p.PlanId); }, null);
            SyncMaterial.Default.DownloadMonitorFolder(10001, cookie);

            // Plans 2001 and 2002 each report completion, and 2999 is gone from the local plans.
            Assert.Equal(new long[] { 2001, 2002 }, completed.OrderBy(id => id));
            var bll = LocalDataBLL.Default;
            Assert.Equal(new long[] { 2001, 2002 }, bll.GetAllPlan(10001).Select(p => p.ID).OrderBy(id => id));
            Assert.Equal(new long[] { 3001, 3002, 3003 }, bll.GetAllUnit(10001).Select(u => u.ID).OrderBy(id => id));
            var words = bll.GetAllKeyword(10001).ToDictionary(w => w.ID);
            Assert.Equal(6, words.Count);
            Assert.Equal(2.5f, words[4001].Price);
            Assert.Equal(WordMatchType.PhraseCore, words[4002].MatchType);
            // DownloadMonitorFolder stores one folder that holds keywords 4001 and 4003.
            Assert.Equal(new long[] { 4001, 4003 }, bll.GetMonitorFolders(10001).Single().KeywordIds);
        }

        [Fact]
        public void PlanDownloadWaitsForItsOwnWorkersWhileAnotherDownloadRuns()
        {
            var cookie = standIn.SignIn("standin-user");
            var entered = new ManualResetEvent(false);
            var gate = new ManualResetEvent(false);
            // The first download sets entered from its callback and then blocks there until gate
            // is set.
            var first = new Thread(() => SyncMaterial.Default.DownloadBaiduSemMaterial(false, 10001, cookie, new List<long> { 2001 },
                PerformanceTimeRange.LastMonth, p => { entered.Set(); gate.WaitOne(); }, null));
            first.Start();
            Assert.True(entered.WaitOne(10000));
            // The second download, of plan 2002, runs to its end while the first is still held.
            SyncMaterial.Default.DownloadBaiduSemMaterial(false, 10001, cookie, new List<long> { 2002 }, PerformanceTimeRange.LastMonth, null, null);

            // The first download's worker is still held in its callback, so its call must not have returned.
            Assert.False(first.Join(1500));
            // Releasing the gate lets the first download's worker finish, so its call returns and
            // Join succeeds.
            gate.Set();
            first.Join();
        }

        [Fact]
        public void SyncAutoBidInfoKeepsAProvinceTaskOnAPlanTargetingOneOfItsCities()
        {
            // Task 2 bids in region 4000, while plan 2101 at the platform targets one of that
            // region's cities.
            var task = new AutoBidTask { Id = 2, AccountId = 10002, BidDevice = BidDevice.PC, RegionParentApiId = 4000 };
            var words = new[] { Word(4101, 2101, 3101) };

            Assert.True(TaskBll.Instance.SyncAutoBidInfo(Account(10002, "question-user"), task, words, standIn.SignIn("question-user"), false));

            // The word stays Normal and the task keeps region 4000, so the province task is
            // accepted on the city-targeted plan.
            Assert.Equal(AutoBidKeywordStatus.Normal, words[0].BidData.Status);
            Assert.Equal(4000, task.RegionParentApiId);
        }

        [Fact]
        public void SyncAutoBidInfoMarksPausedPlanAndDeletedKeywordAndRefreshesPrices()
        {
            var cookie = standIn.SignIn("standin-user");
            var account = Account(10001, "standin-user");
            List<long> failed;
            // Keyword 4003 is raised to 2.9 at the platform first, so the sync has to pull the new
            // price.
            TaskBll.Instance.UploadPrice(account, cookie, new Dictionary<long, float> { { 4003, 2.9f } }, out failed);
            // 4005 lies in plan 2002, which the platform reports paused, and no platform unit
            // holds 4999.
            var words = new[] { Word(4003, 2001, 3002), Word(4005, 2002, 3003), Word(4999, 2001, 3001) };
            var task = new AutoBidTask { Id = 1, AccountId = 10001, BidDevice = BidDevice.PC };

            // The call returns true even though two of the three words end with error codes.
            Assert.True(TaskBll.Instance.SyncAutoBidInfo(account, task, words, cookie, false, true));

            Assert.Equal(5000, account.AccountBalance);
            Assert.Equal(2.9f, words[0].Keyword.Price);
            Assert.Equal(AutoBidKeywordStatus.NormalWaitBid, words[0].BidData.Status);
            Assert.Equal(2.9f, words[0].BidData.OriginalBid);
            Assert.Equal(DetailInfo.PlanPaused, words[1].BidData.DetailInfoCode);
            Assert.Equal(DetailInfo.KeywordNotExit, words[2].BidData.DetailInfoCode);
            Assert.Equal(AutoBidKeywordStatus.Exception, words[2].BidData.Status);

            var poorWords = new[] { Word(4301, 2301, 3301) };
            // For poor-user the call returns false and the word gets the BalanceInsufficient code.
            Assert.False(TaskBll.Instance.SyncAutoBidInfo(Account(10004, "poor-user"), task, poorWords, standIn.SignIn("poor-user"), false));
            Assert.Equal(DetailInfo.BalanceInsufficient, poorWords[0].BidData.DetailInfoCode);
        }

        [Fact]
        public void UploadPriceSendsWhatTheAjaxCallRefusedThroughTheApi()
        {
            var cookie = standIn.SignIn("standin-user");
            List<long> failed;
            // Ids the platform does not know, here 4999, come back in failed and not among the
            // status keys.
            var status = TaskBll.Instance.UploadPrice(Account(10001, "standin-user"), cookie,
                new Dictionary<long, float> { { 4002, 2.2f }, { 4004, 3.6f }, { 4999, 1f } }, out failed);

            Assert.Equal(new long[] { 4002, 4004 }, status.Keys.OrderBy(id => id));
            Assert.Equal(new long[] { 4999 }, failed);
            List<PlanEntity> plans;
            List<UnitEntity> units;
            List<KeywordEntity> keywords;
            // Reads plan 2001's material straight from the Ajax service to see the prices now held
            // at the platform.
            AjaxServiceFactory.GetIAjaxService().DownloadBaiduTuiguangMaterial(10001, cookie, 2001, PerformanceTimeRange.LastMonth, out plans, out units, out keywords);
            Assert.Equal(2.2f, keywords.Single(k => k.KeywordId == 4002).Price);
            Assert.Equal(3.6f, keywords.Single(k => k.KeywordId == 4004).Price);
        }

        [Fact]
        public void LoginHelperWalksCaptchaPasswordQuestionAndSmsBranches()
        {
            var helper = new BaiduTuiguangLoginHelper();
            // Each BaiduLogin follows a GetCode, and Secret reads the captcha answer StandIn
            // issued to this helper.
            helper.GetCode();
            Assert.False(helper.BaiduLogin("standin-user", "Passw0rd", "????"));
            // Error codes tell the failures apart: 30007 for a wrong captcha and 30008 for a wrong
            // password.
            Assert.Equal("30007", helper.Error.ErrorCode);
            helper.GetCode();
            Assert.False(helper.BaiduLogin("standin-user", "wrong", standIn.Secret(helper, "captcha")));
            Assert.Equal("30008", helper.Error.ErrorCode);
            helper.GetCode();
            Assert.True(helper.BaiduLogin("standin-user", "Passw0rd", standIn.Secret(helper, "captcha")));
            Assert.Equal(WebLoginStatus.LoginSuccess, helper.LoginResult);

            helper = new BaiduTuiguangLoginHelper();
            helper.GetCode();
            Assert.True(helper.BaiduLogin("question-user", "Passw0rd", standIn.Secret(helper, "captcha")));
            // For question-user, BaiduLogin returns true but LoginResult asks for the security
            // question, whose id and text QuestionList holds.
            Assert.Equal(WebLoginStatus.RequestPasswordProtection, helper.LoginResult);
            var question = helper.QuestionList.Single();
            Assert.Equal("您的出生地是？", question.Value);
            Assert.False(helper.CheckPasswordProtection(question.Key, "上海"));
            Assert.Equal("30011", helper.Error.ErrorCode);
            Assert.True(helper.CheckPasswordProtection(question.Key, "北京"));

            helper = new BaiduTuiguangLoginHelper();
            helper.GetCode();
            Assert.True(helper.BaiduLogin("sms-user", "Passw0rd", standIn.Secret(helper, "captcha")));
            Assert.Equal(WebLoginStatus.RequestMobileProtection, helper.LoginResult);
            // Asks for the SMS code to the given number; 000000 is refused with 30017, and the
            // code StandIn sent finishes the login.
            Assert.True(helper.GetMobileVCode(13800138000));
            Assert.False(helper.PostAndValidateMobileVCode("000000"));
            Assert.Equal("30017", helper.Error.ErrorCode);
            Assert.True(helper.PostAndValidateMobileVCode(standIn.Secret(helper, "sms")));
            Assert.Equal(WebLoginStatus.LoginSuccess, helper.LoginResult);
        }

        [Fact]
        public void CrawlerConfigUpgraderAnswersOnlyAnOlderVersion()
        {
            var configs = CrawlerConfigUpgrader.Instance.GetCrawlerConfig(1);

            // Asked with version 1, the upgrader returns version 2's settings, with URLs under
            // StandIn's Base; asked with 2, it returns null.
            Assert.Equal("2", configs["CrawlerConfigVersion"]);
            Assert.Equal(standIn.Base + "/cas.baidu.com/?action=login", configs["BaiduTuiguangAutoLoginPostUrl"]);
            Assert.Null(CrawlerConfigUpgrader.Instance.GetCrawlerConfig(2));
        }
    }
}
