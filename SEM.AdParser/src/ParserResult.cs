using System.Collections.Generic;
using SEM.CrawlerComm;
using SEM.CrawlerEngine.Entity;

namespace SEM.AdParser
{
    /// <summary>
    /// 解析结果
    /// </summary>
    public class ParserResult
    {
        /// <summary>
        /// 搜索关键词
        /// </summary>
        public string Keyword { get; set; }

        /// <summary>
        /// 搜索引擎
        /// </summary>
        public SearchEngineType SearchEngineType { get; set; }

        /// <summary>
        /// 广告列表
        /// </summary>
        public List<AdInformation> AdList { get; set; }
    }
}
