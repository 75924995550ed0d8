/*
 * Checks GettingPositionManager.Instance.RefreshPosiiton, which fills the position, competitor
 * domains and ad distribution of the given words and raises RefreshChunkCompleted per batch and
 * RefreshPositionCompleted at the end. Each test signs an account in through
 * CookieManager.LoginHandler and ApiRankCrawlerService.GetCurrentApiTokenHandler, and waits on
 * completed after every refresh. StandIn's busy switch forces the busy result or makes the rank
 * API the only source. Dispose undoes the constructor's subscriptions and clears both handlers,
 * since the manager instance and the handlers outlive each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using SEM.API.Service;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Cookie;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Business;
using SEM.AutoBid.UI.AutoBid;
using SEM.BaiduApiRank;
using SEM.BaiduApiRank.Service;
using SEM.Common;
using SEM.CrawlerComm;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class PositionTests : IClassFixture<StandIn>, IDisposable
    {
        private readonly StandIn standIn;
        /// <summary>
        /// Batch sizes reported by RefreshChunkCompleted; the handler may run on other threads,
        /// hence the lock.
        /// </summary>
        private readonly List<int> chunks = new List<int>();
        /// <summary>
        /// Each WaitOne consumes one completion, so every refresh has to be matched by exactly one
        /// wait.
        /// </summary>
        private readonly AutoResetEvent completed = new AutoResetEvent(false);
        /// <summary>
        /// These are kept as fields so that Dispose removes the same delegates the constructor
        /// added.
        /// </summary>
        private readonly Action<AutoBidTask, IEnumerable<AutoBidKeyword>, BidDevice> onChunk;
        private readonly Action<AutoBidTask> onCompleted;

        public PositionTests(StandIn standIn)
        {
            this.standIn = standIn;
            onChunk = (task, words, device) => { lock (chunks) chunks.Add(words.Count()); };
            onCompleted = task => completed.Set();
            GettingPositionManager.Instance.RefreshChunkCompleted += onChunk;
            GettingPositionManager.Instance.RefreshPositionCompleted += onCompleted;
        }

        public void Dispose()
        {
            GettingPositionManager.Instance.RefreshChunkCompleted -= onChunk;
            GettingPositionManager.Instance.RefreshPositionCompleted -= onCompleted;
            CookieManager.LoginHandler = null;
            ApiRankCrawlerService.GetCurrentApiTokenHandler = null;
        }

        private void Busy(bool on)
        {
            using (var client = new WebClient())
                client.DownloadString(standIn.Base + "/standin/busy?on=" + (on ? "1" : "0"));
        }

        private SEMAccountData SignedIn(long id, string name, string domain)
        {
            var account = new SEMAccountData { ID = id, Name = name, Password = "Passw0rd", Token = "T-" + id, AccountDomains = new[] { domain } };
            var cookie = standIn.SignIn(name);
            // The handler hands over the StandIn cookie, so EnsureCookie succeeds without a
            // dialog.
            CookieManager.LoginHandler = (info, owner) => { info.Cookie = cookie; return true; };
            Assert.True(CookieManager.EnsureCookie(account));
            // Supplies the API credentials the rank API path asks for, whatever account id it
            // passes.
            ApiRankCrawlerService.GetCurrentApiTokenHandler = accountId => new ApiTokenInfo { AccountId = id, AccountName = name, Password = account.Password, Token = account.Token };
            return account;
        }

        private static AutoBidKeyword Word(int taskId, long id, string name)
        {
            return new AutoBidKeyword { TaskId = taskId, KeywordId = id, Keyword = new SEMWordData { ID = id, Name = name }, BidData = new BidData() };
        }

        private void Refresh(SEMAccountData account, AutoBidTask task, params AutoBidKeyword[] words)
        {
            // The refresh finishes in the background; results are read only after completed fires,
            // which may take up to a minute.
            GettingPositionManager.Instance.RefreshPosiiton(account, task, words, BidDevice.PC);
            Assert.True(completed.WaitOne(TimeSpan.FromSeconds(60)));
        }

        [Fact]
        public void PcPositionsComeWithNeighboursDistributionAndEvents()
        {
            var account = SignedIn(10001, "standin-user", "www.flower-shop.com");
            var task = new AutoBidTask { Id = 71, AccountId = 10001 };
            var words = new[] { Word(71, 4001, "鲜花速递"), Word(71, 4002, "玫瑰花"), Word(71, 4006, "母亲节康乃馨"), Word(71, 4003, "百合花") };

            Refresh(account, task, words);

            // Type and place are compared as one pair: top block place 1 for 4001 here, and left
            // column place 3 for 4002 below.
            Assert.Equal(new[] { (int)PositionType.BaiduTop, 1 }, new[] { words[0].PcCurrentPositionType, words[0].PcCurrentPosition });
            Assert.Equal(new[] { "www.rose-only.com", "www.hua-cheng.com" }, words[0].PcCompetitorDomain);
            Assert.Equal(new[] { 3, 2, 2 }, words[0].PcAdDistribution);
            Assert.Equal(new[] { (int)PositionType.BaiduLeft, 3 }, new[] { words[1].PcCurrentPositionType, words[1].PcCurrentPosition });
            // 4006 is not shown; all four words still end Complete, and the batch sizes add up to
            // four.
            Assert.Equal(PositionValue.NoShow, words[2].PcCurrentPosition);
            Assert.Equal(4, chunks.Sum());
            Assert.All(words, w => Assert.Equal(AutoBidKeywordStatus.Complete, w.BidData.Status));

            // The mobile page's distribution (top, bottom) goes to the mobile field only.
            GettingPositionManager.Instance.RefreshPosiiton(account, task, new[] { words[0] }, BidDevice.Mobile);
            Assert.True(completed.WaitOne(TimeSpan.FromSeconds(60)));
            Assert.Equal(new[] { 3, 3 }, words[0].MobiAdDistribution);
            Assert.Equal(new[] { 3, 2, 2 }, words[0].PcAdDistribution);

            // A higher price at the platform lifts the ad from the second left place to the first.
            List<long> failed;
            // UploadPrice uses the cookie that CookieManager holds for account 10001 after
            // SignedIn.
            TaskBll.Instance.UploadPrice(account, CookieManager.GetCookie(10001).Cookie, new Dictionary<long, float> { { 4003, 2.0f } }, out failed);
            Refresh(account, task, words[3]);
            Assert.Equal(new[] { (int)PositionType.BaiduLeft, 1 }, new[] { words[3].PcCurrentPositionType, words[3].PcCurrentPosition });

            Busy(true);
            try
            {
                // With busy on, the position becomes VisitBusy instead of a place; Busy(false) in
                // finally keeps later refreshes from meeting busy pages.
                Refresh(account, task, words[0]);
            }
            finally
            {
                Busy(false);
            }
            Assert.Equal(PositionValue.VisitBusy, words[0].PcCurrentPosition);
        }

        [Fact]
        public void OtherRegionsUseTheRankApiAndFallBackToTheCrawlerWhenItAnswersNothing()
        {
            var account = SignedIn(10001, "standin-user", "www.flower-shop.com");
            // RegionParentApiId 1000 puts the task in another region, which sends its ranks to the
            // rank API.
            var task = new AutoBidTask { Id = 72, AccountId = 10001, RegionParentApiId = 1000 };
            var words = new[] { Word(72, 4001, "鲜花速递"), Word(72, 4002, "玫瑰花") };
            // The preview answers busy meanwhile, so these ranks can only come from the rank API.
            Busy(true);
            try
            {
                Refresh(account, task, words);
                // A mobile refresh of the same words also fills MobiAdDistribution from the rank
                // API.
                GettingPositionManager.Instance.RefreshPosiiton(account, task, words, BidDevice.Mobile);
                Assert.True(completed.WaitOne(TimeSpan.FromSeconds(60)));
            }
            finally
            {
                Busy(false);
            }
            // These are the same places and distributions the preview gave in the first test.
            Assert.Equal(new[] { (int)PositionType.BaiduTop, 1 }, new[] { words[0].PcCurrentPositionType, words[0].PcCurrentPosition });
            Assert.Equal(new[] { 3, 2, 2 }, words[0].PcAdDistribution);
            Assert.Equal(new[] { 3, 3 }, words[0].MobiAdDistribution);
            Assert.Equal(new[] { (int)PositionType.BaiduLeft, 3 }, new[] { words[1].PcCurrentPositionType, words[1].PcCurrentPosition });

            // This account has no rank quota left, so its ranks come from the crawler.
            account = SignedIn(10002, "question-user", "www.cake-house.com");
            task = new AutoBidTask { Id = 73, AccountId = 10002, RegionParentApiId = 1000 };
            // 4101 gets left place 2 from the crawler; 4199 appears nowhere and gets NoShow.
            words = new[] { Word(73, 4101, "生日蛋糕"), Word(73, 4199, "蛋糕") };
            Refresh(account, task, words);
            Assert.Equal(new[] { (int)PositionType.BaiduLeft, 2 }, new[] { words[0].PcCurrentPositionType, words[0].PcCurrentPosition });
            Assert.Equal(PositionValue.NoShow, words[1].PcCurrentPosition);
        }
    }
}
