/*
 * Exception for crawl and login failures that carries a string error code alongside the message.
 * The two-argument constructor chains to the three-argument one with no inner exception.
 */
using System;

namespace SEM.CrawlerComm
{
    /// <summary>
    /// 爬虫及登录异常，ErrorCode取值见ErrorCode类
    /// </summary>
    public class CrawlException : Exception
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public string ErrorCode { get; private set; }

        public CrawlException(string errorCode, string message)
            : this(errorCode, message, null)
        {
        }

        public CrawlException(string errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }
    }
}
