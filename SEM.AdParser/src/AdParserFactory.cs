/*
 * Maps an AdParserType to a new parser instance; only BaiduAutoBidAd is handled, and any other
 * value throws NotSupportedException carrying that value's name.
 */
using System;

namespace SEM.AdParser
{
    /// <summary>
    /// 按解析类型创建解析器
    /// </summary>
    public static class AdParserFactory
    {
        public static SearchEngineAdParser CreateParser(AdParserType parserType)
        {
            switch (parserType)
            {
                case AdParserType.BaiduAutoBidAd:
                    return new BaiduAutoBidParser();
                default:
                    throw new NotSupportedException(parserType.ToString());
            }
        }
    }
}
