/*
 * Checks that the parser AdParserFactory builds for BaiduAutoBidAd turns a saved result page into
 * a keyword, a search engine type and an ordered ad list. A page with no ads and no title must
 * still give a result, with an empty keyword and an empty list.
 */
using System.IO;
using System.Linq;
using SEM.AdParser;
using SEM.CrawlerComm;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class AdParserTests
    {
        [Fact]
        public void BaiduParserReadsAdsOfEveryPosition()
        {
            var parser = AdParserFactory.CreateParser(AdParserType.BaiduAutoBidAd);
            // The path is relative, so Data/baidu_result.html must sit under the test run's
            // working directory.
            var result = parser.Parse(File.ReadAllText(Path.Combine("Data", "baidu_result.html")));

            Assert.Equal("鲜花", result.Keyword);
            Assert.Equal(SearchEngineType.Baidu, result.SearchEngineType);
            // Each ad is flattened to "position rank url deeplink", so both the values and the
            // order are asserted. The expected 1 and 0 show that IsDeepLink formats as a number
            // rather than True/False.
            Assert.Equal(
                new[] { "BaiduLeft 1 www.flower-a.com 1", "BaiduLeft 2 www.flower-b.com 0", "BaiduTop 1 www.flower-top.com 1",
                        "BaiduRight 1 www.flower-right.com 0", "BaiduBrand 1 brand.flower.com 0" },
                result.AdList.Select(a => string.Format("{0} {1} {2} {3}", a.PostionType, a.Rank, a.DisplayUrl, a.IsDeepLink)));
            Assert.Equal(new[] { "鲜花速递_全国送花", "订花 & 送花", "鲜花网_官方网站", "鲜花礼品专卖", "鲜花品牌官网" },
                result.AdList.Select(a => a.Title));
            Assert.Equal("同城鲜花速递，3小时送达。", result.AdList[0].Description);
        }

        [Fact]
        public void PageWithoutAdsOrTitleGivesEmptyResult()
        {
            var result = AdParserFactory.CreateParser(AdParserType.BaiduAutoBidAd).Parse("<html><body><div>没有广告</div></body></html>");

            // Keyword is an empty string rather than null, and AdList is an empty collection
            // rather than null, since Assert.Empty fails on null.
            Assert.Equal(string.Empty, result.Keyword);
            Assert.Empty(result.AdList);
        }
    }
}
