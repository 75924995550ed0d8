/*
 * Holds the data passed through a crawl. Create builds a BaiduCrawlerRequest from an account's
 * domain settings. CrawlerService wraps that request in a CrawlerItem, whose Result or Error a
 * worker fills before calling back. CrawlerResult keeps the parsed ads, the counts per position,
 * and the account's own ad found among them.
 */
using System.Collections.Generic;
using System.Linq;
using SEM.Autobid.Common;
using SEM.Autobid.Common.TaskModel;
using SEM.CrawlerComm;

namespace SEM.CrawlerEngine.Entity
{
    /// <summary>
    /// 推广实况抓取请求
    /// </summary>
    public class BaiduCrawlerRequest
    {
        public string Keyword { get; set; }

        /// <summary>
        /// 凤巢地域代码
        /// </summary>
        public int AreaCode { get; set; }

        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// 账户的域名，用来在广告中找到自己的广告
        /// </summary>
        public List<string> DomainList { get; set; }

        public Matchtype MacthType { get; set; }

        public SearchEngineType SearchEngineType { get; set; }

        /// <summary>
        /// 是否查实时实况（否则查预览）
        /// </summary>
        public bool Islive { get; set; }

        public int TaskId { get; set; }

        public long AccountId { get; set; }

        /// <summary>
        /// 账户在推广实况中查一个词的抓取请求（查排名、竞价、实时排名和定位关键词共用）
        /// </summary>
        public static BaiduCrawlerRequest Create(SEMAccountData account, int areaCode, string keyword, bool isLive, BidDevice device)
        {
            var request = new BaiduCrawlerRequest();
            request.AreaCode = areaCode;
            // Any device other than Mobile maps to Pc.
            request.DeviceType = device == BidDevice.Mobile ? DeviceType.Mobile : DeviceType.Pc;
            request.Keyword = keyword;
            // With IsSpecifiedDomains, only the user-set domains are used and matched exactly.
            // Otherwise the account's and the user's domains are merged without duplicates and
            // matched loosely: {a.com, b.com} and {b.com, c.com} give {a.com, b.com, c.com}. Null
            // arrays count as empty.
            request.DomainList = account.IsSpecifiedDomains ?
                (account.UserSettingDomain ?? new string[0]).ToList() :
                ((account.AccountDomains ?? new string[0]).Union(account.UserSettingDomain ?? new string[0])).ToList();
            request.SearchEngineType = SearchEngineType.Baidu;
            request.MacthType = account.IsSpecifiedDomains ? Matchtype.ExactMatch : Matchtype.LikeMatch;
            request.Islive = isLive;
            request.AccountId = account.ID;
            return request;
        }
    }

    /// <summary>
    /// 一次抓取：请求、结果和错误
    /// </summary>
    public class CrawlerItem
    {
        public BaiduCrawlerRequest Request { get; set; }

        public CrawlException Error { get; set; }

        /// <summary>
        /// Internal, so callers outside the assembly read it through
        /// CrawlerService.GetCrawlerResult.
        /// </summary>
        internal CrawlerResult Result { get; set; }
    }

    /// <summary>
    /// 抓取结果：自己的广告及前后的广告，各位置的广告数
    /// </summary>
    public class CrawlerResult
    {
        public AdPositionItem AdPositionItem { get; set; }

        public List<AdInformation> AdList { get; set; }

        public int LeftCount { get; set; }

        public int TopCount { get; set; }

        public int RightCount { get; set; }
    }

    /// <summary>
    /// 自己的广告（Value）和排在它前后的广告
    /// </summary>
    public class AdPositionItem
    {
        public AdInformation Value { get; set; }

        public AdInformation LastItem { get; set; }

        public AdInformation NextItem { get; set; }
    }
}
