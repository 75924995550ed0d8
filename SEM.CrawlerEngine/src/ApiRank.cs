/*
 * Fetches keyword ad rankings through Baidu's rank API and finds an account's own ad among them.
 * Callers enqueue an ApiRankRequest with IntoAysncApiCrawler. One background thread, started on
 * the first request, takes requests in order and gets the account's credentials from
 * GetCurrentApiTokenHandler. It calls RankService/getRank, stores ApiAdResult lists or an error in
 * Result, then invokes RequestCallBack on that thread. ApiAdExtracter.GetMatchedItem picks the ad
 * whose display URL matches the account's domains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SEM.API.Service;
using SEM.BaiduApiRank.Service;
using SEM.Common;
using SEM.CrawlerComm;
using SEM.CrawlerEngine.Entity;

namespace SEM.BaiduApiRank
{
    /// <summary>
    /// The numeric values are sent as the device field of the getRank call.
    /// </summary>
    public enum ApiRankDevice
    {
        PC = 1,
        M = 2
    }

    /// <summary>
    /// 账户的API认证信息
    /// </summary>
    public class ApiTokenInfo
    {
        public long AccountId { get; set; }

        public string AccountName { get; set; }

        public string Password { get; set; }

        public string Token { get; set; }

        public double Cost { get; set; }

        public bool IsAssistValid { get; set; }
    }

    /// <summary>
    /// 一批关键词的排名请求；结果填入Result后调用RequestCallBack
    /// </summary>
    public class ApiRankRequest
    {
        public long AccountId { get; set; }

        public int TaskId { get; set; }

        public List<string> Keywords { get; set; }

        public ApiRankDevice DeviceCode { get; set; }

        /// <summary>
        /// API地域代码
        /// </summary>
        public int RegionApiCode { get; set; }

        public Action<ApiRankRequest> RequestCallBack { get; set; }

        /// <summary>
        /// Set by the worker before RequestCallBack runs. Either ApiAdResults or Error is filled.
        /// </summary>
        public ApiRankResult Result { get; set; }
    }

    public class ApiRankResult
    {
        public CrawlException Error { get; set; }

        public List<ApiAdResult> ApiAdResults { get; set; }
    }

    /// <summary>
    /// 一个关键词的全部广告
    /// </summary>
    public class ApiAdResult
    {
        public string Keyword { get; set; }

        public List<AdInformation> AllAdItems { get; set; }

        public int LeftCount { get; set; }

        public int TopCount { get; set; }

        public int RightCount { get; set; }
    }

    /// <summary>
    /// 在广告中按账户域名找到自己的广告（抓取和API排名共用）
    /// </summary>
    public static class ApiAdExtracter
    {
        /// <summary>
        /// 精确匹配：显示URL的域名与账户域名相同；宽泛匹配：显示URL的域名包含账户域名（去掉www.）
        /// </summary>
        public static AdPositionItem GetMatchedItem(List<AdInformation> items, List<string> domains, Matchtype matchType)
        {
            // Domains are normalized the same way as display URLs. Empty ones are dropped, since
            // an empty string would be contained in every host.
            var hosts = domains.Select(Host).Where(d => d.Length > 0).ToList();
            var index = items.FindIndex(ad =>
            {
                var host = Host(ad.DisplayUrl);
                return hosts.Any(d => matchType == Matchtype.ExactMatch ? host == d
                    : host.Contains(d.StartsWith("www.") ? d.Substring(4) : d));
            });
            if (index < 0)
                return null;
            // Only the first matching ad is used. Its neighbours in list order are returned, null
            // at either end.
            return new AdPositionItem
            {
                Value = items[index],
                LastItem = index > 0 ? items[index - 1] : null,
                NextItem = index < items.Count - 1 ? items[index + 1] : null
            };
        }

        private static string Host(string url)
        {
            url = (url ?? string.Empty).Trim().ToLower();
            var scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
                url = url.Substring(scheme + 3);
            var end = url.IndexOfAny(new[] { '/', ' ' });
            return end >= 0 ? url.Substring(0, end) : url;
        }
    }
}

namespace SEM.BaiduApiRank.Service
{
    /// <summary>
    /// 排名API：请求排队，由一个后台线程逐个调用API
    /// </summary>
    public static class ApiRankCrawlerService
    {
        private class RankItem
        {
            public string keyword { get; set; }
            public List<RankAd> ads { get; set; }
        }

        private class RankAd
        {
            public string position { get; set; }
            public int rank { get; set; }
            public string domain { get; set; }
            public string title { get; set; }
        }

        /// <summary>
        /// Uses the account's API credentials to post the keywords, device number and region code
        /// to getRank.
        /// </summary>
        private class RankApi : BaiduTuiguangApiService
        {
            public RankApi(ApiAuthHeader header) : base(header)
            {
            }

            public List<RankItem> GetRank(ApiRankRequest request)
            {
                return Call<RankItem>("RankService/getRank", new { keywords = request.Keywords, device = (int)request.DeviceCode, region = request.RegionApiCode });
            }
        }

        private static readonly Queue<ApiRankRequest> Requests = new Queue<ApiRankRequest>();
        private static Thread worker;

        /// <summary>
        /// 取账户的API认证信息
        /// </summary>
        public static Func<long, ApiTokenInfo> GetCurrentApiTokenHandler;

        public static void IntoAysncApiCrawler(ApiRankRequest request)
        {
            lock (Requests)
            {
                Requests.Enqueue(request);
                // The worker is created lazily under the same lock, so at most one thread ever
                // runs. Pulse wakes it if it is waiting on an empty queue.
                if (worker == null)
                {
                    worker = new Thread(Work) { IsBackground = true, Name = "api rank" };
                    worker.Start();
                }
                Monitor.Pulse(Requests);
            }
        }

        /// <summary>
        /// 排队中的关键词数
        /// </summary>
        public static int GetPendingKeywordCount()
        {
            lock (Requests)
                return Requests.Sum(r => r.Keywords.Count);
        }

        private static void Work()
        {
            // The loop never ends. The thread is a background thread, so it does not keep the
            // process alive.
            while (true)
            {
                ApiRankRequest request;
                lock (Requests)
                {
                    // Wait releases the lock while idle, and the loop rechecks the count after
                    // each wake-up.
                    while (Requests.Count == 0)
                        Monitor.Wait(Requests);
                    request = Requests.Dequeue();
                }
                request.Result = new ApiRankResult();
                try
                {
                    // If the handler is unset or returns null, the resulting exception is caught
                    // below and reported like any other failure.
                    var token = GetCurrentApiTokenHandler(request.AccountId);
                    var items = new RankApi(new ApiAuthHeader { UserName = token.AccountName, Password = token.Password, Token = token.Token }).GetRank(request);
                    request.Result.ApiAdResults = items.Select(item =>
                    {
                        var ads = item.ads.Select(ad => new AdInformation
                        {
                            PostionType = ad.position == "left" ? PositionType.BaiduLeft : ad.position == "top" ? PositionType.BaiduTop : PositionType.BaiduRight,
                            Rank = ad.rank,
                            DisplayUrl = ad.domain,
                            Title = ad.title
                        }).ToList();
                        return new ApiAdResult
                        {
                            Keyword = item.keyword,
                            AllAdItems = ads,
                            LeftCount = ads.Count(a => a.PostionType == PositionType.BaiduLeft),
                            TopCount = ads.Count(a => a.PostionType == PositionType.BaiduTop),
                            RightCount = ads.Count(a => a.PostionType == PositionType.BaiduRight)
                        };
                    }).ToList();
                }
                catch (Exception ex)
                {
                    // Every failure is reported with the network error code, whatever its cause,
                    // and ApiAdResults stays null.
                    request.Result.Error = new CrawlException(ErrorCode.Network.NetworkError, ex.Message, ex);
                }
                try
                {
                    // The callback runs after both success and failure. Its exceptions are only
                    // logged, so the worker keeps serving the queue.
                    request.RequestCallBack(request);
                }
                catch (Exception ex)
                {
                    LogHandlerService.DefaultLogger.WriteLog(ex);
                }
            }
        }
    }
}
