using System.Collections.Generic;
using Newtonsoft.Json;
using SEM.Autobid.Common.TaskModel;

namespace SEM.Autobid.Common.KeywordModel
{
    /// <summary>
    /// 关键词在一次竞价中的数据
    /// </summary>
    public class BidData
    {
        /// <summary>
        /// Drives StatusText and the summary counts: Complete and Skipped count as succeeded,
        /// Exception as failed.
        /// </summary>
        public AutoBidKeywordStatus Status { get; set; }

        /// <summary>
        /// Defaults to None on a new BidData.
        /// </summary>
        public DetailInfo DetailInfoCode { get; set; }

        public string DetailInfoMsg { get; set; }

        /// <summary>
        /// 竞价前的出价（任务设备的出价）
        /// </summary>
        public float OriginalBid { get; set; }

        /// <summary>
        /// 当前出价（任务设备的出价）
        /// </summary>
        public float BidPric { get; set; }

        public float MemoryMinBid { get; set; }

        public float MemoryOriginalMinBid { get; set; }

        /// <summary>
        /// 最近一次取到的排名（任一设备）
        /// </summary>
        public int CurrentPosition { get; set; }

        /// <summary>
        /// Cast to PositionType when shown, and always read together with CurrentPosition.
        /// </summary>
        public int PositionType { get; set; }

        /// <summary>
        /// 上一轮竞价日志，另行保存
        /// </summary>
        [JsonIgnore]
        public List<AutoBidLog> lastLogs;

        /// <summary>
        /// 本轮竞价日志，另行保存
        /// </summary>
        [JsonIgnore]
        public List<AutoBidLog> logs;
    }

    /// <summary>
    /// 一个关键词取到的排名信息
    /// </summary>
    public class CurrentPositionInfo
    {
        public long KeywordId { get; set; }

        public int CurrentPosition { get; set; }

        public int PositionType { get; set; }

        public string[] CompetitorDomain { get; set; }

        public int[] AdDistribution { get; set; }

        public string[] PcCompetitorDomain { get; set; }

        public int[] PcAdDistribution { get; set; }

        public float PcOriginalPrice { get; set; }

        public AutoBidKeywordStatus Status { get; set; }
    }
}
