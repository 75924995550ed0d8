/*
 * One timestamped message recorded for a single keyword during bidding.
 */
using System;

namespace SEM.Autobid.Common.TaskModel
{
    /// <summary>
    /// 关键词竞价日志
    /// </summary>
    public class AutoBidLog
    {
        public long KeywordId { get; set; }

        public DateTime Time { get; set; }

        public string Message { get; set; }
    }
}
