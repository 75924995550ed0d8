using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SEM.Common;
using SEM.CrawlerComm;

namespace SEM.API.Service
{
    /// <summary>
    /// 百度推广API的认证信息
    /// </summary>
    public class ApiAuthHeader
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Token { get; set; }
    }

    public static class BaiduApiAccountService
    {
        public class AccountInfoType
        {
            public long userId { get; set; }
            public double balance { get; set; }
            public double cost { get; set; }
            public string[] openDomains { get; set; }
            public int[] regionTarget { get; set; }
        }
    }

    public static class BaiduApiKeywordService
    {
        public class KeywordType
        {
            public long keywordId { get; set; }
            public float price { get; set; }
            public int matchType { get; set; }
            public bool pause { get; set; }
            public int status { get; set; }
        }
    }

    /// <summary>
    /// 百度推广API（JSON）：POST {BaiduApiUrl}/{服务}/{方法}，header为认证信息，body为参数
    /// </summary>
    public class BaiduTuiguangApiService
    {
        private static string apiUrl;

        /// <summary>
        /// API地址，默认取 App.config 的 BaiduApiUrl 设置
        /// </summary>
        public static string ApiUrl
        {
            get { return apiUrl ?? (apiUrl = ConfigurationManager.AppSettings["BaiduApiUrl"] ?? "http://127.0.0.1:18080/api.baidu.com/json/sms/service"); }
            set { apiUrl = value; }
        }

        private readonly ApiAuthHeader header;

        public BaiduTuiguangApiService(ApiAuthHeader header)
        {
            this.header = header;
        }

        public BaiduApiAccountService.AccountInfoType GetAccountInfo()
        {
            return Call<BaiduApiAccountService.AccountInfoType>("AccountService/getAccountInfo", new { }).FirstOrDefault();
        }

        public BaiduApiKeywordService.KeywordType[] UpdateKeywordPrice(IDictionary<long, float> keywordPrices)
        {
            return UpdateWords(keywordPrices.Select(p => new { keywordId = p.Key, price = p.Value }));
        }

        public BaiduApiKeywordService.KeywordType[] UpdateKeywordMatchType(IEnumerable<long> keywordIds, WordMatchType matchType)
        {
            return UpdateWords(keywordIds.Select(id => new { keywordId = id, matchType = (int)matchType }));
        }

        public BaiduApiKeywordService.KeywordType[] UpdateKeywordPauseStatus(IEnumerable<long> keywordIds, bool isPause)
        {
            return UpdateWords(keywordIds.Select(id => new { keywordId = id, pause = isPause }));
        }

        private BaiduApiKeywordService.KeywordType[] UpdateWords(object keywordTypes)
        {
            return Call<BaiduApiKeywordService.KeywordType>("KeywordService/updateWord", new { keywordTypes = keywordTypes }).ToArray();
        }

        /// <summary>
        /// 调用API方法，返回body.data；失败时抛出异常，消息为API的错误说明
        /// </summary>
        protected List<T> Call<T>(string method, object body)
        {
            var text = Helper.PostText((HttpWebRequest)WebRequest.Create(ApiUrl + "/" + method), "application/json; charset=utf-8",
                JsonConvert.SerializeObject(new
                {
                    header = new { username = header.UserName, password = header.Password, token = header.Token },
                    body = body
                }));
            var answer = JObject.Parse(text);
            if ((int)answer["header"]["status"] != 0)
                throw new Exception(string.Join(";", answer["header"]["failures"].Select(f => (string)f["message"])));
            return answer["body"]["data"].ToObject<List<T>>();
        }
    }

    public class BaiduTuiguangApiPlanService : BaiduTuiguangApiService
    {
        public BaiduTuiguangApiPlanService(ApiAuthHeader header) : base(header)
        {
        }

        public void UplodateMPriceFactor(long planId, float mPriceFactor)
        {
            Call<JObject>("CampaignService/updateCampaign", new { campaignTypes = new[] { new { campaignId = planId, priceRatio = mPriceFactor } } });
        }
    }
}
