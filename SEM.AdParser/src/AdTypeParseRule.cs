/*
 * Pairs, for one ad position type, a regex that extracts a whole ad with an AdAttributeParseRule
 * that holds one regex per ad field; AdType stores the PositionType name as a string.
 */
using System.Text.RegularExpressions;

namespace SEM.AdParser
{
    /// <summary>
    /// 一种位置广告的解析规则
    /// </summary>
    internal class AdTypeParseRule
    {
        /// <summary>
        /// 位置类型，PositionType的名称
        /// </summary>
        public string AdType { get; set; }

        /// <summary>
        /// 抽取整条广告的表达式
        /// </summary>
        public Regex ParseRule { get; set; }

        /// <summary>
        /// 广告属性的抽取表达式
        /// </summary>
        public AdAttributeParseRule AdAttributeParseRule { get; set; }
    }

    /// <summary>
    /// 广告属性的抽取表达式
    /// </summary>
    internal class AdAttributeParseRule
    {
        /// <summary>
        /// Each of these four expressions extracts one attribute, which has an AdInformation
        /// property of the same name.
        /// </summary>
        public Regex DisplayUrl { get; set; }

        public Regex IsDeepLink { get; set; }

        public Regex Title { get; set; }

        public Regex Description { get; set; }
    }
}
