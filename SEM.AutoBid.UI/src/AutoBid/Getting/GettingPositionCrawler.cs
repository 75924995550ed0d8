/*
 * Gets the current ad position of bid keywords and writes the position, position type,
 * neighbouring competitor display URLs and ad counts onto each keyword object. AsyncGetPosition
 * picks the route: one crawler request per word, or batches of up to five words sent to the API
 * rank service. The crawler route ends in GetPositionCallBack and then the CrawlAsyncCompleted
 * event; the API route ends in GetRankByApiCompleted and then ApiAsyncCompleted. If an API batch
 * fails or comes back empty, its words are marked failed and sent again one by one through the
 * crawler route, so they raise CrawlAsyncCompleted instead.
 */
using SEM.AutoBid.Engine;
using SEM.Autobid.Common;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.BaiduApiRank;
using SEM.BaiduApiRank.Service;
using SEM.Common;
using SEM.CrawlerComm;
using SEM.CrawlerEngine.Entity;
using SEM.CrawlerEngine.Service;
using SEM.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SEM.AutoBid.UI.AutoBid.Getting
{
    public sealed class GettingPositionCrawler
    {
        /// <summary>
        /// Largest number of keywords put into one API rank request. For example, 12 words become
        /// batches of 5, 5 and 2.
        /// </summary>
        private int MaxRankWordCount = 5;
        /// <summary>
        /// Returns the shared object created when the type is first initialized. Event subscribers
        /// attached to it see completions from every caller that uses this property.
        /// </summary>
        public static GettingPositionCrawler Instance
        {
            get
            {
                return _crawler;
            }
        }
        private static readonly GettingPositionCrawler _crawler = new GettingPositionCrawler();
        /// <summary>
        /// Returns at once on a null or empty list, so no request is made and no completion event
        /// fires.
        /// </summary>
        public void AsyncGetPosition(GetingPositionInfo info, List<AutoBidKeyword> words, BidDevice device)
        {
            if (words == null || words.Count == 0)
            {
                return;
            }
            // When the task's region has the same API id as SEMRegion.CurrentRegion, every word
            // goes through the crawler and the API path is never tried.
            var region = CommonCenter.GetSEMRegionById(info.Task.RegionParentApiId, info.Task.RegionChildAjaxId);
            if (region.ApiId == SEMRegion.CurrentRegion.ApiId)
            {
                foreach (var word in words)
                {
                    this.AsyncGetPositionByCookieCrawler(info, word, device);
                }
                return;
            }
            // Compares the API service's pending keyword count with the value from the crawler
            // service's state statistics, which is used here as the crawler thread count.
            var api_count = ApiRankCrawlerService.GetPendingKeywordCount();
            var cookie_thread_count = CrawlerEngine.Service.CrawlerService.GetInstance().CrawlerStateStatistics().Value;
            // The crawler is used when there is at most one crawler thread, at most one word, or
            // an API backlog above 1.2 times the thread count. With 10 threads and 4 words, 13
            // pending API keywords sends the words to the crawler, while 12 sends them to the API
            // in batches.
            if (cookie_thread_count <= 1 || words.Count <= 1 || api_count > cookie_thread_count * 1.2)
            {
                foreach (var word in words)
                {
                    this.AsyncGetPositionByCookieCrawler(info, word, device);
                }
                return;
            }
            // Steps through the list in strides of MaxRankWordCount, and the inner bound stops the
            // last batch at the end of the list.
            for (var i = 0; i < words.Count; i += MaxRankWordCount)
            {
                // Declared inside the loop so each callback captures its own batch. One list
                // shared across iterations would hand every callback the last batch.
                var rank_words = new List<AutoBidKeyword>(MaxRankWordCount);
                for (var j = i; j < Math.Min(i + MaxRankWordCount, words.Count); j++)
                {
                    rank_words.Add(words[j]);
                }
                // The API request carries each word's Name, never ReplaceKeyword, and maps every
                // device other than Mobile to the PC code.
                var rankRequest = new ApiRankRequest()
                {
                    AccountId = info.Account.ID,
                    DeviceCode = device == BidDevice.Mobile ? ApiRankDevice.M : ApiRankDevice.PC,
                    TaskId = info.Task.Id,
                    Keywords = rank_words.Select(w => w.Name).ToList(),
                    RegionApiCode = CommonCenter.GetSEMRegionById(info.Task.RegionParentApiId, info.Task.RegionChildAjaxId).ApiId,
                    RequestCallBack = (ApiRankRequest request) =>
                    {
                        // Runs when the API service finishes this batch, with the same info and
                        // device the batch was sent with.
                        this.GetRankByApiCompleted(request, info, rank_words, device);
                    }
                };
                // Only queues the request; results arrive later through RequestCallBack, not as a
                // return value.
                ApiRankCrawlerService.IntoAysncApiCrawler(rankRequest);
            }
        }
        /// <summary>
        /// Sends one keyword to the crawler service. The position is written onto the word in the
        /// callback, not returned.
        /// </summary>
        public void AsyncGetPositionByCookieCrawler(GetingPositionInfo info, AutoBidKeyword word, BidDevice device)
        {
            // The crawled term is ReplaceKeyword when it is set and Name otherwise. The region is
            // passed by its AjaxId here, while the API path uses ApiId.
            var request = BaiduCrawlerRequest.Create(info.Account, CommonCenter.GetSEMRegionById(info.Task.RegionParentApiId, info.Task.RegionChildAjaxId).AjaxId,
                string.IsNullOrEmpty(word.ReplaceKeyword) ? word.Name : word.ReplaceKeyword, word.IsHealthWord, device);
            request.TaskId = info.Task.Id;
            // GetPositionCallBack runs first, so subscribers to CrawlAsyncCompleted see the word
            // already updated.
            CrawlerService.GetInstance().CrawlAsync((object state) =>
            {
                this.GetPositionCallBack(state, info, word, device);
                // The event fires even when the callback logged an exception, because
                // GetPositionCallBack catches its own exceptions. It does not fire when
                // AsyncGetPosition returns early.
                if (this.CrawlAsyncCompleted != null)
                {
                    this.CrawlAsyncCompleted(info, word, device);
                }

            }, request);


        }
        /// <summary>
        /// 抓取回调
        /// </summary>
        /// <param name="state"></param>
        /// <param name="info"></param>
        /// <param name="word"></param>
        /// <param name="device"></param>
        private void GetPositionCallBack(object state, GetingPositionInfo info, AutoBidKeyword word, BidDevice device)
        {
            // If the state is not a CrawlerItem, nothing is written and the word keeps its earlier
            // values.
            var item = state as CrawlerItem;
            try
            {
                if (item != null)
                {
                    if (item.Error == null)
                    {
                        // Only a null result or a result without a matched ad takes the no-show
                        // branch below. The distribution lines after it need a result.
                        var crawlResult = CrawlerService.GetInstance().GetCrawlerResult(item);
                        if (crawlResult != null && crawlResult.AdPositionItem != null)
                        {
                            // BidData receives the position for every device. The per-device
                            // fields below hold one copy for mobile and one for PC.
                            word.BidData.PositionType = (int)crawlResult.AdPositionItem.Value.PostionType;
                            word.BidData.CurrentPosition = crawlResult.AdPositionItem.Value.Rank;
                            // For PCAndMobile this else branch is taken, so only the PC position
                            // fields get the crawled rank.
                            if (device == BidDevice.Mobile)
                            {
                                word.MoblieCurrentPositionType = (int)crawlResult.AdPositionItem.Value.PostionType;
                                word.MoblieCurrentPosition = crawlResult.AdPositionItem.Value.Rank;
                            }
                            else
                            {
                                word.PcCurrentPositionType = (int)crawlResult.AdPositionItem.Value.PostionType;
                                word.PcCurrentPosition = crawlResult.AdPositionItem.Value.Rank;
                            }
                            // Holds the display URLs of the ads just before and just after the
                            // matched one, with an empty string where there is no neighbour. It is
                            // written to the PC field whatever the device.
                            word.PcCompetitorDomain = new string[] { crawlResult.AdPositionItem.LastItem == null ? string.Empty : crawlResult.AdPositionItem.LastItem.DisplayUrl, crawlResult.AdPositionItem.NextItem == null ? string.Empty : crawlResult.AdPositionItem.NextItem.DisplayUrl };
                        }
                        else
                        {
                            // Unlike the match branch above, this branch leaves BidData unchanged
                            // and writes only the device fields.
                            word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                            if (device == BidDevice.Mobile)
                            {
                                word.MoblieCurrentPositionType = 0;
                                word.MoblieCurrentPosition = PositionValue.NoShow;
                            }
                            else
                            {
                                word.PcCurrentPositionType = 0;
                                word.PcCurrentPosition = PositionValue.NoShow;
                            }

                        }
                        // The distribution is recorded whenever a result exists, even if no ad of
                        // the account matched. PC stores left, top and right counts in that order.
                        if (crawlResult != null && (device == BidDevice.PC || device == BidDevice.PCAndMobile))
                        {
                            word.PcAdDistribution = new[] { crawlResult.LeftCount, crawlResult.TopCount, crawlResult.RightCount };
                        }
                        if (crawlResult != null && (device == BidDevice.Mobile || device == BidDevice.PCAndMobile))
                        {
                            // Mobile stores only the top and right counts. PCAndMobile fills both
                            // arrays.
                            word.MobiAdDistribution = new[] { crawlResult.TopCount, crawlResult.RightCount };
                        }
                    }
                    else
                    {
                        // A crawl error fills the position fields with a status code from
                        // GetErrorPositionCode in place of a rank. PCAndMobile fills both the PC
                        // and the mobile fields.
                        if (device == BidDevice.PC || device == BidDevice.PCAndMobile)
                        {
                            word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                            word.PcCurrentPosition = GetErrorPositionCode(item.Error.ErrorCode);
                        }
                        if (device == BidDevice.Mobile || device == BidDevice.PCAndMobile)
                        {
                            word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                            word.MoblieCurrentPosition = GetErrorPositionCode(item.Error.ErrorCode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception marks the device's positions as GetFailed. Other fields keep
                // whatever was written before the throw.
                LogHandlerService.DefaultLogger.WriteLog(ex);
                if (device == BidDevice.PC || device == BidDevice.PCAndMobile)
                {
                    word.PcCurrentPosition = PositionValue.GetFailed;
                }
                if (device == BidDevice.Mobile || device == BidDevice.PCAndMobile)
                {
                    word.MoblieCurrentPosition = PositionValue.GetFailed;
                }
            }
        }
        /// <summary>
        /// Raised once per word sent through the crawler route, after the result or status has been
        /// written.
        /// </summary>
        public event Action<GetingPositionInfo, AutoBidKeyword, BidDevice> CrawlAsyncCompleted;

        /// <summary>
        /// Maps a crawler error code to the status value stored in the position field. Several
        /// codes share one status, and any code not listed, including null, falls to GetFailed.
        /// </summary>
        private int GetErrorPositionCode(string errorCode)
        {
            switch (errorCode)
            {
                case ErrorCode.Network.VisitBusy:
                    return PositionValue.VisitBusy;
                case ErrorCode.Network.AccessDenied:
                    return PositionValue.TokenInvalid;
                case ErrorCode.Network.Unaccessible:
                case ErrorCode.Network.TimeoutError:
                case ErrorCode.Network.NetworkError:
                case ErrorCode.Argument.InvalidAreaArgument:
                    return PositionValue.NetWorkError;
                case ErrorCode.Network.UnknownError:
                    return PositionValue.InvalidArea;
                case ErrorCode.Argument.InvalidArgument:
                case ErrorCode.Argument.NullOrEmpty:
                default:
                    return PositionValue.GetFailed;
            }
        }

        /// <summary>
        /// Raised only after a successful API batch has been written onto its words. Failed batches
        /// hand their words to the crawler route instead.
        /// </summary>
        public event Action<ApiRankRequest, GetingPositionInfo, List<AutoBidKeyword>, BidDevice> ApiAsyncCompleted;

        /// <summary>
        /// 接口关键词排名抓取
        /// </summary>
        /// <param name="rankInfo"></param>
        /// <param name="info"></param>
        /// <param name="keywords"></param>
        /// <param name="device"></param>
        private void GetRankByApiCompleted(ApiRankRequest rankInfo, GetingPositionInfo info, List<AutoBidKeyword> keywords, BidDevice device)
        {
            // Success needs no error and at least one ad result. Anything else goes to the failure
            // branch at the end.
            if (rankInfo.Result.Error == null && rankInfo.Result.ApiAdResults != null && rankInfo.Result.ApiAdResults.Any())
            {
                // With IsSpecifiedDomains only the user-set domains count, and they are matched
                // exactly. Otherwise account and user domains are merged without duplicates and
                // matched loosely. Null lists count as empty.
                var domains = info.Account.IsSpecifiedDomains ?
              (info.Account.UserSettingDomain ?? new string[0]).ToList() :
              ((info.Account.AccountDomains ?? new string[0]).Union(info.Account.UserSettingDomain ?? new string[0])).ToList();
                for (var i = 0; i < keywords.Count; i++)
                {
                    var word = keywords[i];
                    ApiAdResult rankAd = null;
                    // Matches by Name ignoring case and takes the first hit. A word missing from
                    // the results is marked NoShow further down.
                    rankAd = rankInfo.Result.ApiAdResults.FirstOrDefault(r => r.Keyword.Equals(word.Name, StringComparison.InvariantCultureIgnoreCase));
                    if (rankAd != null)
                    {
                        #region 为关键词对象赋值排名等
                        // Looks for the account's own ad among all ads returned for the keyword,
                        // using the domain list and match type chosen above.
                        var positionItem = ApiAdExtracter.GetMatchedItem(rankAd.AllAdItems, domains, info.Account.IsSpecifiedDomains ?
                            SEM.CrawlerComm.Matchtype.ExactMatch : SEM.CrawlerComm.Matchtype.LikeMatch);
                        if (positionItem != null && positionItem.Value != null)
                        {
                            word.BidData.PositionType = (int)positionItem.Value.PostionType;
                            word.BidData.CurrentPosition = positionItem.Value.Rank;
                            // As in the crawler callback, PCAndMobile writes only the PC position
                            // fields here.
                            if (device == BidDevice.Mobile)
                            {
                                word.MoblieCurrentPositionType = (int)positionItem.Value.PostionType;
                                word.MoblieCurrentPosition = positionItem.Value.Rank;
                            }
                            else
                            {
                                word.PcCurrentPositionType = (int)positionItem.Value.PostionType;
                                word.PcCurrentPosition = positionItem.Value.Rank;
                            }
                            word.PcCompetitorDomain = new string[] { positionItem.LastItem == null ? string.Empty : positionItem.LastItem.DisplayUrl, positionItem.NextItem == null ? string.Empty : positionItem.NextItem.DisplayUrl };
                        }
                        else
                        {
                            // No matched ad means NoShow. Both device fields are set for
                            // PCAndMobile, and BidData is left unchanged.
                            if (device == BidDevice.PC || device == BidDevice.PCAndMobile)
                            {
                                word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                                word.PcCurrentPosition = PositionValue.NoShow;
                            }
                            if (device == BidDevice.Mobile || device == BidDevice.PCAndMobile)
                            {
                                word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                                word.MoblieCurrentPosition = PositionValue.NoShow;
                            }
                        }
                        #endregion
                        #region 为关键词分布赋值
                        // The distribution comes from the keyword's API result, whether or not the
                        // account's ad was found.
                        if (device == BidDevice.PC || device == BidDevice.PCAndMobile)
                        {
                            word.PcAdDistribution = new[] { rankAd.LeftCount, rankAd.TopCount, rankAd.RightCount };
                        }
                        if (device == BidDevice.Mobile || device == BidDevice.PCAndMobile)
                        {
                            word.MobiAdDistribution = new[] { rankAd.TopCount, rankAd.RightCount };
                        }
                        #endregion
                    }
                    else
                    {
                        // The keyword has no entry in the API results, so it gets NoShow and no
                        // distribution.
                        if (device == BidDevice.PC || device == BidDevice.PCAndMobile)
                        {
                            word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                            word.PcCurrentPosition = PositionValue.NoShow;
                        }
                        if (device == BidDevice.Mobile || device == BidDevice.PCAndMobile)
                        {
                            word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                            word.MoblieCurrentPosition = PositionValue.NoShow;
                        }
                    }
                }
            }
            else
            {
                // Each word is first marked GetFailed, so it holds a status even if the crawler
                // retry never reports back.
                for (var i = 0; i < keywords.Count; i++)
                {
                    var word = keywords[i];
                    if (device == BidDevice.PC || device == BidDevice.PCAndMobile)
                    {
                        word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                        word.PcCurrentPosition = PositionValue.GetFailed;
                    }
                    if (device == BidDevice.Mobile || device == BidDevice.PCAndMobile)
                    {
                        word.PcCompetitorDomain = new string[] { string.Empty, string.Empty };
                        word.MoblieCurrentPosition = PositionValue.GetFailed;
                    }
                    // Retries the word through the crawler, which later overwrites the failure
                    // status and raises CrawlAsyncCompleted.
                    this.AsyncGetPositionByCookieCrawler(info, word, device);
                }
                // Returns before the event below, so ApiAsyncCompleted is not raised for a failed
                // batch.
                return;
            }
            // Reached only after the success branch has written every word in the batch.
            if (this.ApiAsyncCompleted != null)
            {
                this.ApiAsyncCompleted(rankInfo, info, keywords, device);
            }
        }

    }
}
