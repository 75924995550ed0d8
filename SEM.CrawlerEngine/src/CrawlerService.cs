/*
 * Runs keyword crawls of the promotion-live page on a fixed pool of background threads that take
 * work from one bounded queue, and reports each outcome through a callback supplied by the caller.
 * CrawlAsync wraps the request in a new CrawlerItem and queues it. Each worker in Work takes a
 * job, calls Crawl, stores either Result or Error on the item, then invokes the callback with that
 * item. Crawl finds a cookie for the account and loops over Post and Check, retrying on busy
 * answers and swapping in a renewed cookie once on rejection; Parse then turns the returned markup
 * into ads and counts. All workers share lastVisits, through which WaitForTurn spaces out requests
 * made with the same cookie.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;
using SEM.AdParser;
using SEM.Autobid.Common.Cookie;
using SEM.BaiduApiRank;
using SEM.Common;
using SEM.CrawlerComm;
using SEM.CrawlerEngine.Entity;

namespace SEM.CrawlerEngine.Service
{
    /// <summary>
    /// 推广实况爬虫：请求排队，由CrawlerEngineMaxConcurrentJob个工作线程用账户的cookie抓取预览页，
    /// 解析出广告并找到账户自己的广告
    /// </summary>
    public class CrawlerService
    {
        private class Job
        {
            public Action<object> Callback;
            public CrawlerItem Item;
        }

        /// <summary>
        /// The single instance is built when the class is first used, and building it starts every
        /// worker; a config value that int.Parse cannot read makes that first use fail with a
        /// TypeInitializationException.
        /// </summary>
        private static readonly CrawlerService Instance = new CrawlerService();

        /// <summary>
        /// Holds at most CrawlerEngineMaxQueuedJob waiting jobs; when it is full, the Add in
        /// CrawlAsync blocks the caller until a worker takes one.
        /// </summary>
        private readonly BlockingCollection<Job> jobs = new BlockingCollection<Job>(int.Parse(CrawlerConfig.CrawlerEngineMaxQueuedJob));
        private readonly int workerCount = int.Parse(CrawlerConfig.CrawlerEngineMaxConcurrentJob);
        /// <summary>
        /// Maps each cookie string to the latest time slot reserved for it; all workers share it
        /// and touch it only inside lock (lastVisits).
        /// </summary>
        private readonly Dictionary<string, DateTime> lastVisits = new Dictionary<string, DateTime>();

        /// <summary>
        /// cookie被拒绝时取新的cookie（参数为旧cookie，取不到返回null）
        /// </summary>
        public Func<string, string> GetNewCookieHandler { get; set; }

        /// <summary>
        /// 账户没有cookie时让账户的cookie重新可用
        /// </summary>
        public Func<long, bool> GetCookieHandler { get; set; }

        /// <summary>
        /// Field initializers run before this body, so workerCount is already parsed here; the
        /// threads are background threads, so they do not keep the process alive.
        /// </summary>
        private CrawlerService()
        {
            for (var i = 0; i < workerCount; i++)
                new Thread(Work) { IsBackground = true, Name = "crawler " + i }.Start();
        }

        public static CrawlerService GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Returns at once; the crawl runs later on a worker thread and the callback receives the
        /// new CrawlerItem, so its Result or Error must be read there, not after this call.
        /// </summary>
        public void CrawlAsync(Action<object> callback, BaiduCrawlerRequest request)
        {
            jobs.Add(new Job { Callback = callback, Item = new CrawlerItem { Request = request } });
        }

        /// <summary>
        /// Result is internal, so code outside the assembly reads it here; it stays null when the
        /// crawl failed and Error was set instead.
        /// </summary>
        public CrawlerResult GetCrawlerResult(CrawlerItem item)
        {
            return item.Result;
        }

        /// <summary>
        /// Key：排队中的请求数；Value：工作线程数
        /// </summary>
        public KeyValuePair<int, int> CrawlerStateStatistics()
        {
            return new KeyValuePair<int, int>(jobs.Count, workerCount);
        }

        private void Work()
        {
            // GetConsumingEnumerable blocks while the queue is empty and removes each job as it
            // hands it out, so each job goes to exactly one worker.
            foreach (var job in jobs.GetConsumingEnumerable())
            {
                try
                {
                    job.Item.Result = Crawl(job.Item.Request);
                }
                catch (CrawlException ex)
                {
                    job.Item.Error = ex;
                }
                catch (Exception ex)
                {
                    // Any other failure, such as a NullReferenceException from a missing field in
                    // the answer, is wrapped as Network.UnknownError with the original as inner
                    // exception, so Error always carries an ErrorCode.
                    job.Item.Error = new CrawlException(ErrorCode.Network.UnknownError, ex.Message, ex);
                }
                // The callback runs in its own try so that an exception it throws is logged and
                // does not escape the worker thread, where an unhandled exception would bring down
                // the process.
                try
                {
                    job.Callback(job.Item);
                }
                catch (Exception ex)
                {
                    LogHandlerService.DefaultLogger.WriteLog(ex);
                }
            }
        }

        private CrawlerResult Crawl(BaiduCrawlerRequest request)
        {
            // The argument checks come before any cookie lookup or network call; an AreaCode of 0
            // passes, and only negative codes are refused.
            if (string.IsNullOrEmpty(request.Keyword))
                throw new CrawlException(ErrorCode.Argument.NullOrEmpty, "关键词为空");
            if (request.AreaCode < 0)
                throw new CrawlException(ErrorCode.Argument.InvalidAreaArgument, "地域不合法");

            var cookieInfo = CookieManager.GetCookie(request.AccountId);
            // GetCookieHandler is asked only when CookieManager has nothing; a true result means a
            // cookie should now be there, so the lookup is repeated. A false result or a missing
            // handler leads straight to AccessDenied.
            if (cookieInfo == null && GetCookieHandler != null && GetCookieHandler(request.AccountId))
                cookieInfo = CookieManager.GetCookie(request.AccountId);
            if (cookieInfo == null)
                throw new CrawlException(ErrorCode.Network.AccessDenied, "账户没有有效的cookie");

            var cookie = cookieInfo.Cookie;
            var busyTimes = 0;
            var renewed = false;
            while (true)
            {
                var page = Post(request, cookie);
                switch (Check(page))
                {
                    case PromotionLiveRes.IsPromotionHtml:
                        return Parse(request, (string)JObject.Parse(page)["data"]["html"]);
                    case PromotionLiveRes.VisitBusy:
                        // The post-increment compares the count from before this answer. With a
                        // retry setting of 2, the first busy answer sees 0 and the second sees 1,
                        // and both are retried; the third sees 2 and throws.
                        if (busyTimes++ >= int.Parse(CrawlerConfig.CrawlerEngineVisBusyRetrytimes))
                            throw new CrawlException(ErrorCode.Network.VisitBusy, "访问过于频繁");
                        break;
                    case PromotionLiveRes.AccessReject:
                        // A rejected cookie is renewed only once per crawl, and the handler
                        // receives the cookie currently in use; a second rejection, a missing
                        // handler or a null from it ends the crawl with AccessDenied.
                        var newCookie = renewed || GetNewCookieHandler == null ? null : GetNewCookieHandler(cookie);
                        if (newCookie == null)
                            throw new CrawlException(ErrorCode.Network.AccessDenied, "cookie已失效");
                        cookie = newCookie;
                        renewed = true;
                        break;
                    // Covers empty pages, pages that match the visit-error conditions, and
                    // anything unrecognised.
                    default:
                        throw new CrawlException(ErrorCode.Network.UnknownError, "推广实况返回错误");
                }
            }
        }

        /// <summary>
        /// 按推广实况的格式POST关键词、地域、设备；同一cookie每秒不超过CrawlerEngineCookieTps次
        /// </summary>
        private string Post(BaiduCrawlerRequest request, string cookie)
        {
            WaitForTurn(cookie);
            // The PC or mobile parameter template is filled with the keyword (double quotes
            // backslash-escaped), the area code and the device number. That whole string is
            // URL-encoded and placed into the live or preview body template together with the user
            // id and the token, both taken from the cookie by the configured patterns.
            var parameters = string.Format(request.DeviceType == DeviceType.Mobile ? CrawlerConfig.PromotionLiveMPostDataWithCodeParamsNoCode
                : CrawlerConfig.PromotionLivePostDataWithCodeParamsNoCode, request.Keyword.Replace("\"", "\\\""), request.AreaCode, (int)request.DeviceType);
            var body = string.Format(request.Islive ? CrawlerConfig.PromotionLivePostDataWithCodeFormatLive : CrawlerConfig.PromotionLivePostDataWithCodeFormatPreview,
                HttpUtility.UrlEncode(parameters), Helper.CookieValue(cookie, CrawlerConfig.PromotionLiveRegexUserIdPattern), Helper.CookieValue(cookie, CrawlerConfig.PromotionLiveRegexTokenPattern));
            try
            {
                var http = (HttpWebRequest)WebRequest.Create(request.Islive ? CrawlerConfig.PromotionLiveAjaxRequestRealTimeUrl : CrawlerConfig.PromotionLiveAjaxRequestPreviewUrl);
                http.UserAgent = CrawlerConfig.PromotionLiveUserAgent;
                http.Referer = string.Format(CrawlerConfig.PromotionLiveRefererUrlFormat, Helper.CookieValue(cookie, CrawlerConfig.PromotionLiveRegexUserIdPattern));
                http.Timeout = int.Parse(CrawlerConfig.HttpRequestTimeout);
                http.Headers.Set(HttpRequestHeader.Cookie, cookie);
                // The decoded text is what Check matches against the configured condition strings
                // and what Crawl parses as JSON.
                return Helper.PostText(http, "application/x-www-form-urlencoded", body).DecodeEncodedNonAsciiCharacters();
            }
            catch (WebException ex)
            {
                // Only WebException is translated here: a timeout becomes TimeoutError and any
                // other status becomes NetworkError; other exceptions reach Work and become
                // UnknownError.
                throw new CrawlException(ex.Status == WebExceptionStatus.Timeout ? ErrorCode.Network.TimeoutError : ErrorCode.Network.NetworkError, ex.Message, ex);
            }
        }

        /// <summary>
        /// Reserves the next free slot for this cookie under the lock and sleeps outside it, so a
        /// wait on one cookie does not hold up workers using other cookies. Example with
        /// CrawlerEngineCookieTps 2: the interval is 0.5 s, and three workers arriving together
        /// with the same idle cookie get the slots now, now+0.5 s and now+1 s, sleeping 0, 0.5 and
        /// 1 s.
        /// </summary>
        private void WaitForTurn(string cookie)
        {
            // A Tps of 0 makes the interval infinite, for which TimeSpan.FromSeconds throws
            // OverflowException, and Work reports that as UnknownError.
            var interval = TimeSpan.FromSeconds(1.0 / int.Parse(CrawlerConfig.CrawlerEngineCookieTps));
            TimeSpan wait;
            lock (lastVisits)
            {
                DateTime last;
                // When the last reserved slot has already passed, the new slot starts now, so a
                // cookie left idle builds up no credit for bursts.
                var next = lastVisits.TryGetValue(cookie, out last) && last + interval > DateTime.Now ? last + interval : DateTime.Now;
                lastVisits[cookie] = next;
                wait = next - DateTime.Now;
            }
            if (wait > TimeSpan.Zero)
                Thread.Sleep(wait);
        }

        /// <summary>
        /// 按PromotionLiveCheckResultCondition*判断返回内容
        /// </summary>
        private static PromotionLiveRes Check(string page)
        {
            // The checks run in this order and the first match wins, so a page containing the busy
            // text counts as busy even if it matches another condition too. The access-denied
            // setting needs all of its ';'-separated parts to be present; the visit-error setting
            // needs any one of them.
            if (string.IsNullOrEmpty(page))
                return PromotionLiveRes.HmtlIsEmpty;
            if (page.Contains(CrawlerConfig.PromotionLiveCheckResultConditionVisitBusy))
                return PromotionLiveRes.VisitBusy;
            if (CrawlerConfig.PromotionLiveCheckResultConditionAccessDenied.Split(';').All(page.Contains))
                return PromotionLiveRes.AccessReject;
            if (CrawlerConfig.PromotionLiveCheckResultConditionVisitError.Split(';').Any(page.Contains))
                return PromotionLiveRes.VisitError;
            if (page.Contains(CrawlerConfig.PromotionLiveCheckResultConditionResultIsHtml))
                return PromotionLiveRes.IsPromotionHtml;
            return PromotionLiveRes.UnknownRes;
        }

        private static CrawlerResult Parse(BaiduCrawlerRequest request, string html)
        {
            // Ads whose PostionType is none of the three Baidu positions stay in AdList but are
            // counted in no total.
            var ads = AdParserFactory.CreateParser(AdParserType.BaiduAutoBidAd).Parse(html).AdList;
            return new CrawlerResult
            {
                AdList = ads,
                AdPositionItem = ApiAdExtracter.GetMatchedItem(ads, request.DomainList ?? new List<string>(), request.MacthType),
                LeftCount = ads.Count(a => a.PostionType == PositionType.BaiduLeft),
                TopCount = ads.Count(a => a.PostionType == PositionType.BaiduTop),
                RightCount = ads.Count(a => a.PostionType == PositionType.BaiduRight)
            };
        }
    }
}
