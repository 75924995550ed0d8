namespace SEM.AdParser
{
    /// <summary>
    /// 搜索引擎广告解析器基类
    /// </summary>
    public abstract class SearchEngineAdParser
    {
        /// <summary>
        /// 百度搜索结果页标题的后缀，解析关键词时去掉
        /// </summary>
        protected const string BaiduTitleSuffix = "_百度搜索";

        /// <summary>
        /// 清洗HTML，使广告表达式可以匹配
        /// </summary>
        protected abstract string StringWasher(string input);

        /// <summary>
        /// 解析搜索结果页
        /// </summary>
        public abstract ParserResult Parse(string html);
    }
}
