// Stand-in for the Fengchao ajax service (request.ajax) and its promotion-live preview: material
// reads and changes of the signed-in account, and result pages that rank ads by bid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BaiduStandIn
{
    public static class Fengchao
    {
        public const int NormalPlan = 21, NormalUnit = 31, NormalWord = 41;

        public static bool Handle(Exchange ex)
        {
            if (ex.Path != "fengchao.baidu.com/nirvana/request.ajax")
                return false;

            var account = SignIn.SignedIn(ex);
            if (account == null)
            {
                ex.Json(new { status = 302, redirecturl = "http://cas.baidu.com/?tpl=www2&u=http://fengchao.baidu.com/nirvana/main.html" });
                return true;
            }
            var store = Program.Store;
            var planIds = store.Plans.Where(p => p.AccountId == account.Id).Select(p => p.Id).ToList();
            var args = JObject.Parse(ex.Form["params"] ?? "{}");
            Func<string, long[]> ids = name => args[name] == null ? null : args[name].ToObject<long[]>();
            object data;
            switch (ex.Form["path"] ?? ex.Query["path"])
            {
                case "GET/plan":
                    data = store.Plans.Where(p => planIds.Contains(p.Id) && Pick(ids("planIds"), p.Id)).ToList();
                    break;
                case "GET/unit":
                    data = store.Units.Where(u => planIds.Contains(u.PlanId) && Pick(ids("planIds"), u.PlanId) && Pick(ids("unitIds"), u.Id)).ToList();
                    break;
                case "GET/word":
                    data = store.Keywords.Where(k => planIds.Contains(k.PlanId) && Pick(ids("planIds"), k.PlanId)
                        && Pick(ids("unitIds"), k.UnitId) && Pick(ids("keywordIds"), k.Id)).ToList();
                    break;
                case "GET/folder":
                    data = store.Folders.Where(f => f.AccountId == account.Id).ToList();
                    break;
                case "MOD/plan":
                    data = Modify(args, id => store.Plans.FirstOrDefault(p => p.Id == id && planIds.Contains(p.Id)));
                    break;
                case "MOD/word":
                    data = Modify(args, id => store.Keywords.FirstOrDefault(k => k.Id == id && planIds.Contains(k.PlanId)));
                    break;
                case "GET/Preview":
                case "GET/Live":
                    if (Busy)
                    {
                        ex.Json(new { status = 500, message = "您的访问过于频繁，请稍后再试" });
                        return true;
                    }
                    data = new { html = PreviewPage(args["keyword"].ToString(), (int)args["device"] == 2) };
                    break;
                default:
                    ex.Json(new { status = 400, message = "unknown path" });
                    return true;
            }
            ex.Json(new { status = 200, data = data });
            return true;
        }

        private static bool Pick(long[] wanted, long id)
        {
            return wanted == null || wanted.Contains(id);
        }

        /// <summary>
        /// Sets the named fields of each item {"Id":..,"Price":..}; answers the changed objects and
        /// an error for each id that is missing or refused.
        /// </summary>
        private static object Modify(JObject args, Func<long, object> find)
        {
            var changed = new List<object>();
            var errors = new Dictionary<string, string>();
            foreach (JObject item in args["items"])
            {
                var id = (long)item["Id"];
                var target = find(id);
                var keyword = target as Keyword;
                if (target == null)
                    errors[id.ToString()] = "对象不存在";
                else if (keyword != null && keyword.AjaxRefused && item["Price"] != null)
                    errors[id.ToString()] = "操作失败";
                else
                {
                    foreach (var property in item.Properties().Where(p => p.Name != "Id"))
                    {
                        var field = target.GetType().GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
                        field.SetValue(target, property.Value.ToObject(field.FieldType));
                    }
                    changed.Add(target);
                }
            }
            return new { items = changed, errors = errors };
        }

        /// <summary>
        /// The ads shown for a keyword, best first: competitors at their bids and every shown
        /// keyword of that name at its price (mobile: price times the plan's mobile factor).
        /// </summary>
        public static List<Competitor> RankedAds(string keyword, bool mobile)
        {
            var store = Program.Store;
            var ads = store.Competitors.Where(c => string.Equals(c.Keyword, keyword, StringComparison.OrdinalIgnoreCase)).ToList();
            foreach (var word in store.Keywords.Where(k => string.Equals(k.Name, keyword, StringComparison.OrdinalIgnoreCase) && !k.Pause && k.Status == NormalWord))
            {
                var plan = store.Plans.First(p => p.Id == word.PlanId);
                var unit = store.Units.First(u => u.Id == word.UnitId);
                var account = store.AccountById(plan.AccountId);
                if (plan.Status != NormalPlan || unit.Status != NormalUnit || account.Balance <= 0)
                    continue;
                ads.Add(new Competitor { Keyword = word.Name, Domain = account.Domains[0], Title = account.AdTitle, Bid = mobile ? word.Price * plan.MPriceFactor : word.Price });
            }
            // Ads are ordered by bid alone, while the real platform also weighs ad quality, so
            // ranks here follow bids directly, and equal bids keep their insertion order with
            // competitors first.
            return ads.OrderByDescending(a => a.Bid).ToList();
        }

        /// <summary>
        /// Stand-in only: while set, preview requests are answered as visited too often.
        /// </summary>
        public static bool Busy;

        /// <summary>
        /// Where the ranked ads are shown: PC three left, two top, then up to five on the right;
        /// mobile three top and up to three at the bottom (the right layout).
        /// </summary>
        public static List<KeyValuePair<string, Competitor>> Layout(string keyword, bool mobile)
        {
            var ads = RankedAds(keyword, mobile);
            var sections = mobile ? new[] { "top", "right" } : new[] { "left", "top", "right" };
            var sizes = mobile ? new[] { 3, 3 } : new[] { 3, 2, 5 };
            var layout = new List<KeyValuePair<string, Competitor>>();
            for (var s = 0; s < sections.Length; s++)
                layout.AddRange(ads.Skip(layout.Count).Take(sizes[s]).Select(ad => new KeyValuePair<string, Competitor>(sections[s], ad)));
            return layout;
        }

        /// <summary>
        /// The result page in the markup the crawler settings parse.
        /// </summary>
        private static string PreviewPage(string keyword, bool mobile)
        {
            var html = new StringBuilder("<html><head><title>" + keyword + "_百度搜索</title></head><body><div id=\"tool\">推广实况工具</div>");
            var index = 0;
            foreach (var ad in Layout(keyword, mobile))
                html.Append(AdMarkup(ad.Key, ad.Value, ++index));
            return html.Append("</body></html>").ToString();
        }

        private static string AdMarkup(string section, Competitor ad, int id)
        {
            switch (section)
            {
                case "left":
                    return "<div id=\"" + (3000 + id) + "\" class=\"EC_result ec_pp_f ec_pp_top\"><h3 class=\"t\"><a href=\"#\">" + ad.Title
                        + "</a></h3><div class=\"ec_desc\">" + ad.Title + "</div><span class=\"ec_url\">" + ad.Domain
                        + "</span><font size=\"-1\" color=\"#666666\"><a href=\"#\">推广</a></font></div>";
                case "top":
                    return "<table id=\"" + (4000 + id) + "\" class=\"ec_top EC_mr15 EC_ppim_top ec_pp_f EC_result\"><tr><td><h3 class=\"t\"><a href=\"#\">" + ad.Title
                        + "</a></h3><div class=\"ec_desc\">" + ad.Title + "</div><font size=\"-1\" color=\"#008000\">" + ad.Domain + "</font></td></tr></table>";
                default:
                    return "<div id=\"bdfs" + id + "\"><a class=\"EC_title\" href=\"#\">" + ad.Title + "</a><font size=\"-1\" class=\"EC_url\">" + ad.Domain + "</font></div>";
            }
        }
    }
}
