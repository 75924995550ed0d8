// Stand-in for the Baidu SEM API (JSON over HTTP, authenticated by user name, password and token):
// account info, keyword and plan updates, and keyword ranks.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BaiduStandIn
{
    public static class SemApi
    {
        private const string Prefix = "api.baidu.com/json/sms/service/";

        public static bool Handle(Exchange ex)
        {
            if (!ex.Path.StartsWith(Prefix))
                return false;

            var request = JObject.Parse(ex.Body);
            var header = request["header"];
            var account = Program.Store.AccountByName((string)header["username"]);
            if (account == null || account.Password != (string)header["password"] || account.Token != (string)header["token"])
            {
                ex.Json(new { header = new { status = 2, desc = "failure", failures = new[] { new { code = 8, message = "用户名或密码错误" } } }, body = new { } });
                return true;
            }
            var body = request["body"];
            var store = Program.Store;
            var planIds = store.Plans.Where(p => p.AccountId == account.Id).Select(p => p.Id).ToList();
            var data = new List<object>();
            switch (ex.Path.Substring(Prefix.Length))
            {
                case "AccountService/getAccountInfo":
                    data.Add(new { userId = account.Id, userName = account.UserName, balance = account.Balance, cost = account.Cost, openDomains = account.Domains, regionTarget = account.RegionTarget });
                    break;
                case "KeywordService/updateWord":
                    foreach (var item in body["keywordTypes"])
                    {
                        var word = store.Keywords.FirstOrDefault(k => k.Id == (long)item["keywordId"] && planIds.Contains(k.PlanId));
                        if (word == null)
                            continue;
                        if (item["price"] != null) word.Price = (float)item["price"];
                        if (item["matchType"] != null) word.MatchType = (int)item["matchType"];
                        if (item["pause"] != null) word.Pause = (bool)item["pause"];
                        data.Add(new { keywordId = word.Id, price = word.Price, matchType = word.MatchType, pause = word.Pause, status = word.Status });
                    }
                    break;
                case "CampaignService/updateCampaign":
                    foreach (var item in body["campaignTypes"])
                    {
                        var plan = store.Plans.FirstOrDefault(p => p.Id == (long)item["campaignId"] && p.AccountId == account.Id);
                        if (plan == null)
                            continue;
                        plan.MPriceFactor = (float)item["priceRatio"];
                        data.Add(new { campaignId = plan.Id, priceRatio = plan.MPriceFactor });
                    }
                    break;
                case "RankService/getRank":
                    var mobile = (int)body["device"] == 2;
                    foreach (var keyword in body["keywords"].ToObject<string[]>())
                    {
                        // Each keyword asked uses one unit of the account's rank quota; past it the answer is empty.
                        if (account.RankQuota-- <= 0)
                            break;
                        var ranks = new Dictionary<string, int>();
                        data.Add(new { keyword = keyword, ads = Fengchao.Layout(keyword, mobile).Select(a => new
                        {
                            position = a.Key,
                            rank = ranks[a.Key] = (ranks.ContainsKey(a.Key) ? ranks[a.Key] : 0) + 1,
                            domain = a.Value.Domain,
                            title = a.Value.Title
                        }).ToList() });
                    }
                    break;
                default:
                    ex.Json(new { header = new { status = 2, desc = "failure", failures = new[] { new { code = 404, message = "unknown method" } } }, body = new { } });
                    return true;
            }
            ex.Json(new { header = new { status = 0, desc = "success" }, body = new { data = data } });
            return true;
        }
    }
}
