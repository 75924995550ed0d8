// Stand-in for the crawler-settings server: answers /autobid/crawler/config with the project's
// crawler settings under a higher version, every Baidu address rewritten to this stand-in.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SEM.CrawlerComm;

namespace BaiduStandIn
{
    public static class CrawlerSettings
    {
        private static readonly Regex BaiduUrl = new Regex(@"https?://(?<host>[\w\-]+\.baidu\.com)");

        public static bool Handle(Exchange ex)
        {
            if (ex.Path != "autobid/crawler/config")
                return false;

            var config = typeof(CrawlerConfig).GetFields(BindingFlags.Public | BindingFlags.Static)
                .ToDictionary(f => f.Name, f => BaiduUrl.Replace(f.GetValue(null).ToString(), Program.Base + "/${host}"));
            config["CrawlerConfigVersion"] = (int.Parse(CrawlerConfig.CrawlerConfigVersion) + 1).ToString();
            ex.Json(new { status = 0, config = new { crawler = new Dictionary<string, object> { { "default", config } } } });
            return true;
        }
    }
}
