/*
 * Runs the bidding engine end to end for account 10001 against the StandIn fixture. Each test
 * instance signs in and makes CookieManager hand out that cookie. It also subscribes to
 * AutoBidPool's static events to record completed words and plans and to signal when a plan
 * completes or is cancelled. Start follows the main window's sequence, and PlatformPrice downloads
 * material to read the price held by the platform. The tests cover raising words to the desired
 * position within the max bid, the over-limit strategy, and stopping a run with QuitBid. Dispose
 * unsubscribes so later runs are not recorded here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SEM.Ajax.Supplier;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Cookie;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Business;
using SEM.AutoBid.Engine;
using SEM.CrawlerComm;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class AutoBidEngineTests : IClassFixture<StandIn>, IDisposable
    {
        private readonly StandIn standIn;
        private readonly SEMAccountData account = new SEMAccountData
        {
            ID = 10001, Name = "standin-user", Password = "Passw0rd", Token = "T-10001", AccountDomains = new[] { "www.flower-shop.com" }
        };
        /// <summary>
        /// The fixture's sign-in cookie, reused by the login handler, the word sync and the
        /// material downloads.
        /// </summary>
        private readonly string cookie;
        private readonly List<long> wordsCompleted = new List<long>();
        private readonly List<int> plansCompleted = new List<int>();
        /// <summary>
        /// Set on either plan completion or cancellation, so every wait ends on both outcomes.
        /// </summary>
        private readonly ManualResetEvent ended = new ManualResetEvent(false);
        /// <summary>
        /// The handlers are kept in fields so that Dispose removes exactly the delegates that were
        /// added.
        /// </summary>
        private readonly AutoBidPool.WordCompletedEvent onWord;
        private readonly AutoBidPool.PlanCompletedEvent onPlan;
        private readonly AutoBidPool.PlanCaneledEvent onCanceled;

        public AutoBidEngineTests(StandIn standIn)
        {
            this.standIn = standIn;
            cookie = standIn.SignIn("standin-user");
            // The login handler fills the requested info with the fixture cookie and reports
            // success.
            CookieManager.LoginHandler = (info, owner) => { info.Cookie = cookie; return true; };
            Assert.True(CookieManager.EnsureCookie(account));
            // Completed words can be reported from several threads, so the list is locked.
            onWord = (task, word) => { lock (wordsCompleted) wordsCompleted.Add(word.KeywordId); };
            onPlan = task => { plansCompleted.Add(task.Id); ended.Set(); };
            onCanceled = task => ended.Set();
            AutoBidPool.WordCompleted += onWord;
            AutoBidPool.PlanCompleted += onPlan;
            AutoBidPool.PlanCaneled += onCanceled;
        }

        public void Dispose()
        {
            AutoBidPool.WordCompleted -= onWord;
            AutoBidPool.PlanCompleted -= onPlan;
            AutoBidPool.PlanCaneled -= onCanceled;
            CookieManager.LoginHandler = null;
        }

        private static AutoBidKeyword Word(int taskId, long id, string name, long planId, long unitId)
        {
            return new AutoBidKeyword
            {
                TaskId = taskId, KeywordId = id, BidData = new BidData(),
                Keyword = new SEMWordData { ID = id, Name = name, PlanID = planId, ParentID = unitId, MPriceFactor = 1.2f }
            };
        }

        /// <summary>
        /// A PC task at middle speed aiming for left position 1, with the given max bid and a fixed
        /// price step. With a step of 0.5, a price of 1.80 goes to 2.30 and then 2.80.
        /// </summary>
        private AutoBidTask Task(int id, float leftMaxBid, float precision)
        {
            return new AutoBidTask
            {
                Id = id, AccountId = 10001, BidDevice = BidDevice.PC, BidSpeed = BidSpeed.MiddleSpeed, LeftDesiredPosition = 1, LeftMaxBid = leftMaxBid,
                IsAssignPrecisionEnable = true, AssignedPrecision = precision
            };
        }

        /// <summary>
        /// Starts bidding the way the main window does: the task starts, then the pool syncs the words and bids.
        /// </summary>
        private void Start(AutoBidTask task, List<AutoBidKeyword> words)
        {
            task.StartAutoBid(words);
            AutoBidPool.Start(task, words, account, () => TaskBll.Instance.SyncAutoBidInfo(account, task, words, cookie, false, true));
        }

        private float PlatformPrice(long keywordId)
        {
            List<PlanEntity> plans;
            List<UnitEntity> units;
            List<KeywordEntity> keywords;
            // Compares against what the platform holds rather than local data, so the assertions
            // see the price that was actually uploaded.
            AjaxServiceFactory.GetIAjaxService().DownloadBaiduTuiguangMaterial(10001, cookie, 2001, PerformanceTimeRange.LastMonth, out plans, out units, out keywords);
            return keywords.Single(k => k.KeywordId == keywordId).Price;
        }

        [Fact]
        public void KeywordsBelowTheirDesiredPositionEndAtItWithinTheMaxBid()
        {
            var task = Task(81, 5f, 0.5f);
            var words = new List<AutoBidKeyword> { Word(81, 4002, "玫瑰花", 2001, 3001), Word(81, 4003, "百合花", 2001, 3002) };

            Start(task, words);

            // The wait is capped at 90 seconds. ended fires on completion and on cancellation
            // alike, so the next assertion tells the two apart.
            Assert.True(ended.WaitOne(TimeSpan.FromSeconds(90)));
            Assert.Equal(new[] { 81 }, plansCompleted);
            Assert.Equal(new long[] { 4002, 4003 }, wordsCompleted.OrderBy(id => id));
            Assert.Equal(TaskStatus.Idle, task.TaskStatus);
            foreach (var word in words)
            {
                Assert.Equal(AutoBidKeywordStatus.Complete, word.BidData.Status);
                Assert.Equal(new[] { (int)PositionType.BaiduLeft, 1 }, new[] { word.PcCurrentPositionType, word.PcCurrentPosition });
                Assert.True(word.BidData.BidPric <= 5f);
                Assert.Equal(word.BidData.BidPric, PlatformPrice(word.KeywordId));
            }
            // 1.80 rose to 2.80 (2.30 only reached the second place) and 1.20 to 1.70.
            Assert.Equal(new[] { 2.8f, 1.7f }, words.Select(w => w.BidData.BidPric));
            // UpPriceCount counts raised words, not price steps: the rose took two steps and the
            // lily one, yet the count is 2.
            Assert.Equal(2, task.Summary.UpPriceCount);
        }

        [Fact]
        public void MaxBidTooLowEndsSkippedWithTheOverLimitStrategy()
        {
            var task = Task(82, 3f, 0.5f);
            // The 3.00 max bid is below the price needed, so the word ends skipped and keeps 2.50
            // both locally and on the platform.
            task.StrategyOverlimitedPrice = StrategyOverlimitedPrice.RestoreOriginal;
            var words = new List<AutoBidKeyword> { Word(82, 4001, "鲜花速递", 2001, 3001) };

            Start(task, words);

            Assert.True(ended.WaitOne(TimeSpan.FromSeconds(60)));
            Assert.Equal(AutoBidKeywordStatus.Skipped, words[0].BidData.Status);
            Assert.Equal(DetailInfo.OverMaxBid, words[0].BidData.DetailInfoCode);
            Assert.Equal(2.5f, words[0].BidData.BidPric);
            Assert.Equal(2.5f, PlatformPrice(4001));
        }

        [Fact]
        public void QuitBidStopsTheRunAndRaisesPlanCaneled()
        {
            // A max bid of 50 with a 0.01 step keeps the run going long enough to interrupt it
            // after two uploads.
            var task = Task(83, 50f, 0.01f);
            var words = new List<AutoBidKeyword> { Word(83, 4004, "同城送花", 2001, 3002) };
            var uploads = 0;
            // Counts changes that report Uploading; they arrive from worker threads, hence
            // Interlocked.
            AutoBidPool.WordChangedEvent onChange = (t, w) => { if (w.BidData.Status == AutoBidKeywordStatus.Uploading) Interlocked.Increment(ref uploads); };
            AutoBidPool.WordChanged += onChange;
            try
            {
                Start(task, words);
                Assert.True(SpinWait.SpinUntil(() => uploads >= 2, TimeSpan.FromSeconds(30)));
                AutoBidPool.QuitBid(task);
                // Neither left 排队中, 竞价中 or 上传出价中 nor ended as 异常 by the interrupt.
                Assert.Equal(AutoBidKeywordStatus.Waiting, words[0].BidData.Status);

                Assert.True(ended.WaitOne(TimeSpan.FromSeconds(10)));
                Assert.Empty(plansCompleted);
                Assert.Equal(TaskStatus.Idle, task.TaskStatus);
                // Price and upload count are sampled once the plan has ended. They must be the
                // same three seconds later, so no upload goes on after QuitBid.
                var price = PlatformPrice(4004);
                var changes = uploads;
                Thread.Sleep(3000);
                Assert.Equal(changes, uploads);
                Assert.Equal(price, PlatformPrice(4004));
            }
            finally
            {
                AutoBidPool.WordChanged -= onChange;
            }
        }
    }
}
