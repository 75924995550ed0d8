/*
 * Holds the patterns that cut ads out of search result HTML: for each of four ad areas an area
 * pattern and a display URL pattern, then title and description patterns run inside one matched
 * block, plus four washers that drop scripts, styles and comments and close whitespace between
 * tags. Every pattern here uses the Singleline option, so a dot also matches a newline and an
 * element broken over lines is still caught whole.
 */
using System.Text.RegularExpressions;
using SEM.CrawlerComm;

namespace SEM.AdParser
{
    /// <summary>
    /// 广告解析用的正则表达式。位置和显示URL的表达式取自CrawlerConfig，每次读取时按当前配置创建，
    /// 所以配置升级后新建的解析器使用新的表达式；标题、描述和清洗表达式在这里定义。
    /// </summary>
    internal static class RegexExpressions
    {
        /// <summary>
        /// With Singleline the lazy .*? crosses line breaks but stops at the nearest closing tag,
        /// so each match ends at the first matching end tag after the opening one.
        /// </summary>
        private const RegexOptions Options = RegexOptions.Singleline;

        /// <summary>
        /// Shared by the left and top areas, so both take the first h3 element inside an ad block
        /// as the title.
        /// </summary>
        private const string H3Title = @"<h3[^<>]*>.*?</h3>";
        /// <summary>
        /// The class value only has to start with ec_desc; e.g. class="ec_desc ec_desc2" still
        /// matches because [^"]* takes the rest of the attribute.
        /// </summary>
        private const string DivDescription = @"<div\sclass=""ec_desc[^""]*"">.*?</div>";

        public static Regex BaiduDeepLink { get { return Create(CrawlerConfig.RegexExpressionsBaiduDeepLink); } }

        public static Regex BaiduAdLeft { get { return Create(CrawlerConfig.RegexExpressionsBaiduAdLeft); } }
        public static Regex BaiduAdLeftDisplayUrl { get { return Create(CrawlerConfig.RegexExpressionsBaiduAdLeftDisplayUrl); } }
        public static readonly Regex BaiduAdLeftTitle = new Regex(H3Title, Options);
        public static readonly Regex BaiduAdLeftDescription = new Regex(DivDescription, Options);

        public static Regex BaiduAdTop { get { return Create(CrawlerConfig.RegexExpressionsBaiduAdTop); } }
        public static Regex BaiduAdTopDisplayUrl { get { return Create(CrawlerConfig.RegexExpressionsBaiduAdTopDisplayUrl); } }
        public static readonly Regex BaiduAdTopTitle = new Regex(H3Title, Options);
        public static readonly Regex BaiduAdTopDescription = new Regex(DivDescription, Options);

        public static Regex BaiduAdRight { get { return Create(CrawlerConfig.RegexExpressionsBaiduAdRight); } }
        public static Regex BaiduAdRightDisplayUrl { get { return Create(CrawlerConfig.RegexExpressionsBaiduAdRightDisplayUrl); } }
        /// <summary>
        /// Right-side ads are found by an exact class on an a or font tag instead of by element
        /// type; no IgnoreCase is given, so the class name must match in case.
        /// </summary>
        public static readonly Regex BaiduAdRightTitle = new Regex(@"<a[^<>]*\sclass=""EC_title""[^<>]*>.*?</a>", Options);
        public static readonly Regex BaiduAdRightDescription = new Regex(@"<font[^<>]*\sclass=""EC_desc""[^<>]*>.*?</font>", Options);

        public static Regex BaiduAdBrand { get { return Create(CrawlerConfig.RegexExpressionsBaiduAdBrand); } }
        public static Regex BaiduAdBrandDisplayUrl { get { return Create(CrawlerConfig.RegexExpressionsBaiduAdBrandDisplayUrl); } }
        /// <summary>
        /// Brand ads take the first h2 as title and the first p as description within a brand
        /// block.
        /// </summary>
        public static readonly Regex BaiduAdBrandTitle = new Regex(@"<h2[^<>]*>.*?</h2>", Options);
        public static readonly Regex BaiduAdBrandDescription = new Regex(@"<p[^<>]*>.*?</p>", Options);

        /// <summary>
        /// 去掉脚本
        /// </summary>
        public static readonly Regex RegexScriptWasher = new Regex(@"<script[^>]*>.*?</script>", Options | RegexOptions.IgnoreCase);
        /// <summary>
        /// 去掉样式
        /// </summary>
        public static readonly Regex RegexStyleWasher = new Regex(@"<style[^>]*>.*?</style>", Options | RegexOptions.IgnoreCase);
        /// <summary>
        /// 去掉注释
        /// </summary>
        public static readonly Regex RegexCommentWasher = new Regex(@"<!--.*?-->", Options);
        /// <summary>
        /// 标签之间的空白，替换为&gt;&lt;
        /// </summary>
        public static readonly Regex RegexTagSpaceWasher = new Regex(@">\s+<", Options);

        /// <summary>
        /// Configured patterns get the same Singleline option as the fixed ones, so they may also
        /// rely on a dot crossing newlines.
        /// </summary>
        private static Regex Create(string pattern)
        {
            return new Regex(pattern, Options);
        }
    }
}
