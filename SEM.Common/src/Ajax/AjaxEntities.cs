/*
 * Plain data carriers for the plans, units, keywords and monitor folders read from the ajax
 * service. AjaxService fills them by copying fields from its private response classes, and they
 * hold no logic.
 */
namespace SEM.Ajax.Supplier
{
    /// <summary>
    /// 凤巢返回的推广计划
    /// </summary>
    public class PlanEntity
    {
        public long PlanId { get; set; }

        public string PlanName { get; set; }

        /// <summary>
        /// 计划状态（21有效、23暂停推广…）
        /// </summary>
        public int Status { get; set; }

        public float MPriceFactor { get; set; }
    }

    public class UnitEntity
    {
        public long UnitId { get; set; }

        public long PlanId { get; set; }

        public string UnitName { get; set; }

        public int Status { get; set; }
    }

    public class KeywordEntity
    {
        public long KeywordId { get; set; }

        public long UnitId { get; set; }

        public long PlanId { get; set; }

        public string Keyword { get; set; }

        public float Price { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// Kept apart from Status; AjaxService copies the two from separate response fields.
        /// </summary>
        public bool Pause { get; set; }

        public int MatchType { get; set; }

        public int PcQScore { get; set; }

        public int MQScore { get; set; }

        public long Impressions { get; set; }

        public long Clicks { get; set; }

        public float Cost { get; set; }
    }
}

namespace SEM.Ajax.Supplier.AjaxModel
{
    /// <summary>
    /// 监控文件夹
    /// </summary>
    public class MonitorFolderEntity
    {
        public long FolderId { get; set; }

        public string FolderName { get; set; }

        /// <summary>
        /// Copied as is from the response, so it is null when the response has no keyword list.
        /// </summary>
        public long[] KeywordIds { get; set; }
    }
}
