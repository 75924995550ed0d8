using SEM.CrawlerComm;

namespace SEM.CrawlerEngine.Entity
{
    /// <summary>
    /// 解析出的一条广告
    /// </summary>
    public class AdInformation
    {
        /// <summary>
        /// 位置类型
        /// </summary>
        public PositionType PostionType { get; set; }

        /// <summary>
        /// 同一位置类型内的排名，从1开始
        /// </summary>
        public int Rank { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// 显示URL
        /// </summary>
        public string DisplayUrl { get; set; }

        /// <summary>
        /// 是否有蹊径子链 1是 0否
        /// </summary>
        public int IsDeepLink { get; set; }
    }
}
