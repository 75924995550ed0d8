/*
 * Every call goes through Request, which POSTs the path and JSON parameters, with user ID and
 * token taken from the cookie, to the configured ajax URL and returns the data part of a
 * status-200 answer, throwing otherwise. Private classes mirror the response JSON and are mapped
 * onto the public entities. Reads use "GET/..." paths filtered by ID lists; writes use "MOD/..."
 * paths and get back an errors map, which Modify turns into an exception and UploadPrice hands to
 * its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SEM.Ajax.Supplier.AjaxModel;
using SEM.Autobid.Common;
using SEM.Common;
using SEM.CrawlerComm;

namespace SEM.Ajax.Supplier
{
    public static class AjaxServiceFactory
    {
        /// <summary>
        /// AjaxService has no instance fields, so the one shared instance keeps no state between
        /// calls.
        /// </summary>
        private static readonly IAjaxService Service = new AjaxService();

        public static IAjaxService GetIAjaxService()
        {
            return Service;
        }
    }

    /// <summary>
    /// 凤巢（百度推广网页）的ajax接口，用登录后的cookie访问
    /// </summary>
    public interface IAjaxService
    {
        List<PlanEntity> GetAllPlans(long accountId, string cookie, PerformanceTimeRange timeRange);

        void DownloadBaiduTuiguangMaterial(long accountId, string cookie, long planId, PerformanceTimeRange timeRange,
            out List<PlanEntity> planList, out List<UnitEntity> unitList, out List<KeywordEntity> keywordList);

        List<MonitorFolderEntity> GetMonitorFolder(long accountId, string cookie);

        IDictionary<long, int> GetPlanStatus(string cookie, IList<long> planIds);

        /// <summary>
        /// 取计划[状态]、单元[出价,状态]、关键词[出价,状态,暂停,匹配方式]及计划的推广地域；返回不存在的plan/unit/keyword的ID
        /// </summary>
        IDictionary<string, IEnumerable<long>> SyncAutoBidInfo(string cookie, long[] planIds, long[] unitIds, long[] keywordIds,
            ref IDictionary<long, float[]> planInfo, ref IDictionary<long, float[]> unitInfo, ref IDictionary<long, float[]> keywordInfo,
            ref IDictionary<long, string[]> planRegions);

        /// <summary>
        /// 提交出价，返回成功的关键词及其状态，errors为失败的关键词及原因
        /// </summary>
        IDictionary<long, int> UploadPrice(string cookie, IDictionary<long, float> keywordPrices, out IDictionary<long, string> errors);

        void UploadMPriceFactor(string cookie, long planId, float mPriceFactor);

        void UploadMatchType(string cookie, IEnumerable<long> keywordIds, WordMatchType matchType);
    }

    internal class AjaxService : IAjaxService
    {
        private class Plan { public long Id; public string Name; public int Status; public float MPriceFactor; public string[] Regions; }
        private class Unit { public long Id; public long PlanId; public string Name; public int Status; public float MaxPrice; }
        private class Word
        {
            public long Id; public long UnitId; public long PlanId; public string Name; public float Price; public int Status; public bool Pause;
            public int MatchType; public int PcQScore; public int MQScore; public long Impressions; public long Clicks; public float Cost;
        }
        private class Folder { public long Id; public string Name; public long[] KeywordIds; }

        public List<PlanEntity> GetAllPlans(long accountId, string cookie, PerformanceTimeRange timeRange)
        {
            // The parameters serialize to {}, so the plan list depends only on the account behind
            // the cookie.
            return Request<List<Plan>>(cookie, "GET/plan", new { }).Select(ToEntity).ToList();
        }

        public void DownloadBaiduTuiguangMaterial(long accountId, string cookie, long planId, PerformanceTimeRange timeRange,
            out List<PlanEntity> planList, out List<UnitEntity> unitList, out List<KeywordEntity> keywordList)
        {
            // One parameter object filters all three requests by the single plan.
            var planIds = new { planIds = new[] { planId } };
            planList = Request<List<Plan>>(cookie, "GET/plan", planIds).Select(ToEntity).ToList();
            unitList = Request<List<Unit>>(cookie, "GET/unit", planIds)
                .Select(u => new UnitEntity { UnitId = u.Id, PlanId = u.PlanId, UnitName = u.Name, Status = u.Status }).ToList();
            keywordList = Request<List<Word>>(cookie, "GET/word", planIds).Select(w => new KeywordEntity
            {
                KeywordId = w.Id, UnitId = w.UnitId, PlanId = w.PlanId, Keyword = w.Name, Price = w.Price, Status = w.Status, Pause = w.Pause,
                MatchType = w.MatchType, PcQScore = w.PcQScore, MQScore = w.MQScore, Impressions = w.Impressions, Clicks = w.Clicks, Cost = w.Cost
            }).ToList();
        }

        public List<MonitorFolderEntity> GetMonitorFolder(long accountId, string cookie)
        {
            return Request<List<Folder>>(cookie, "GET/folder", new { })
                .Select(f => new MonitorFolderEntity { FolderId = f.Id, FolderName = f.Name, KeywordIds = f.KeywordIds }).ToList();
        }

        public IDictionary<long, int> GetPlanStatus(string cookie, IList<long> planIds)
        {
            // ToDictionary throws if the response lists a plan ID twice.
            return Request<List<Plan>>(cookie, "GET/plan", new { planIds = planIds }).ToDictionary(p => p.Id, p => p.Status);
        }

        public IDictionary<string, IEnumerable<long>> SyncAutoBidInfo(string cookie, long[] planIds, long[] unitIds, long[] keywordIds,
            ref IDictionary<long, float[]> planInfo, ref IDictionary<long, float[]> unitInfo, ref IDictionary<long, float[]> keywordInfo,
            ref IDictionary<long, string[]> planRegions)
        {
            // All three requests finish before any dictionary is touched, so a failed request
            // leaves the ref dictionaries unchanged.
            var plans = Request<List<Plan>>(cookie, "GET/plan", new { planIds = planIds });
            var units = Request<List<Unit>>(cookie, "GET/unit", new { unitIds = unitIds });
            var words = Request<List<Word>>(cookie, "GET/word", new { keywordIds = keywordIds });
            foreach (var plan in plans)
            {
                // Entries are added or overwritten by ID; keys already in the dictionaries for
                // other IDs stay as they are.
                planInfo[plan.Id] = new float[] { plan.Status };
                planRegions[plan.Id] = plan.Regions;
            }
            foreach (var unit in units)
                unitInfo[unit.Id] = new[] { unit.MaxPrice, unit.Status };
            foreach (var word in words)
                keywordInfo[word.Id] = new[] { word.Price, word.Status, word.Pause ? 1 : 0, word.MatchType };

            // Lists requested IDs the response did not return: plan IDs {1, 2} with only plan 1
            // returned give "plan" → [2].
            return new Dictionary<string, IEnumerable<long>>
            {
                { "plan", planIds.Where(id => !plans.Any(p => p.Id == id)).ToList() },
                { "unit", unitIds.Where(id => !units.Any(u => u.Id == id)).ToList() },
                { "keyword", keywordIds.Where(id => !words.Any(w => w.Id == id)).ToList() }
            };
        }

        public IDictionary<long, int> UploadPrice(string cookie, IDictionary<long, float> keywordPrices, out IDictionary<long, string> errors)
        {
            var result = Request<JObject>(cookie, "MOD/word", new { items = keywordPrices.Select(p => new { Id = p.Key, Price = p.Value }) });
            errors = result["errors"].ToObject<Dictionary<long, string>>();
            // Only keywords the service accepted come back in items, each with its new status.
            return result["items"].ToObject<List<Word>>().ToDictionary(w => w.Id, w => w.Status);
        }

        public void UploadMPriceFactor(string cookie, long planId, float mPriceFactor)
        {
            Modify(cookie, "MOD/plan", new[] { new { Id = planId, MPriceFactor = mPriceFactor } });
        }

        public void UploadMatchType(string cookie, IEnumerable<long> keywordIds, WordMatchType matchType)
        {
            // The enum is sent as its integer value for each keyword.
            Modify(cookie, "MOD/word", keywordIds.Select(id => new { Id = id, MatchType = (int)matchType }));
        }

        /// <summary>
        /// Any non-empty errors map becomes one exception whose message joins "id:message" pairs
        /// with ";", e.g. {5:"a", 7:"b"} gives "5:a;7:b".
        /// </summary>
        private void Modify(string cookie, string path, object items)
        {
            var errors = Request<JObject>(cookie, path, new { items = items })["errors"].ToObject<Dictionary<long, string>>();
            if (errors.Any())
                throw new Exception(string.Join(";", errors.Select(e => e.Key + ":" + e.Value)));
        }

        private static PlanEntity ToEntity(Plan plan)
        {
            return new PlanEntity { PlanId = plan.Id, PlanName = plan.Name, Status = plan.Status, MPriceFactor = plan.MPriceFactor };
        }

        /// <summary>
        /// POST path、params、userid、token（从cookie中取）到凤巢ajax地址，返回data
        /// </summary>
        private static T Request<T>(string cookie, string path, object parameters)
        {
            // The path goes both in the query string and in the POST body.
            var request = (HttpWebRequest)WebRequest.Create(CrawlerConfig.PromotionLiveAjaxResponseUrl + "?path=" + path);
            request.Headers.Set(HttpRequestHeader.Cookie, cookie);
            request.Timeout = int.Parse(CrawlerConfig.HttpRequestTimeout);
            // userid and token are pulled from the cookie with the configured regex patterns;
            // every field is URL-encoded into a form body.
            var text = Helper.PostText(request, "application/x-www-form-urlencoded", string.Format("path={0}&params={1}&userid={2}&token={3}",
                HttpUtility.UrlEncode(path), HttpUtility.UrlEncode(JsonConvert.SerializeObject(parameters)),
                Helper.CookieValue(cookie, CrawlerConfig.PromotionLiveRegexUserIdPattern), Helper.CookieValue(cookie, CrawlerConfig.PromotionLiveRegexTokenPattern)));
            var answer = JObject.Parse(text);
            // Any status other than 200 throws with the full response text.
            if ((int)answer["status"] != 200)
                throw new Exception("凤巢请求失败：" + text);
            return answer["data"].ToObject<T>();
        }
    }
}
