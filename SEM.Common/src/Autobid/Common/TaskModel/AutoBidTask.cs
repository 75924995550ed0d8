/*
 * Settings of one bidding task for one account, plus its run state. StartAutoBid marks the task
 * running and opens a fresh summary over the given keywords. EndAutoBid marks it idle, stamps the
 * end time and does a full refresh of that summary, which is not serialized with the task.
 * CheckIsBannedWord applies the forbidden-word list, which can hold exact names and bracketed
 * substrings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SEM.Autobid.Common.KeywordModel;

namespace SEM.Autobid.Common.TaskModel
{
    /// <summary>
    /// 竞价任务
    /// </summary>
    public class AutoBidTask
    {
        public int Id { get; set; }

        public long AccountId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 任务名称，按名称更新（TaskProperty.TaskName）时用
        /// </summary>
        [JsonIgnore]
        public string TaskName
        {
            // TaskName shares its storage with Name and is ignored in JSON, so the name is saved
            // only once.
            get { return Name; }
            set { Name = value; }
        }

        public TaskStatus TaskStatus { get; set; }

        public DateTime CreateTime { get; set; }

        public BidDevice BidDevice { get; set; }

        public BidSpeed BidSpeed { get; set; }

        /// <summary>
        /// 竞价地域（API地域代码）
        /// </summary>
        public int RegionParentApiId { get; set; }

        /// <summary>
        /// 竞价下级地域（凤巢地域代码），0 为不指定
        /// </summary>
        public int RegionChildAjaxId { get; set; }

        public int LeftDesiredPosition { get; set; }

        public float LeftMaxBid { get; set; }

        public int TopDesiredPosition { get; set; }

        public float TopMaxBid { get; set; }

        public int RightDesiredPosition { get; set; }

        public float RightMaxBid { get; set; }

        public bool IsMinPriceEnable { get; set; }

        public float MinPrice { get; set; }

        public bool IsAssignPrecisionEnable { get; set; }

        public float AssignedPrecision { get; set; }

        public StrategyOverlimitedPrice StrategyOverlimitedPrice { get; set; }

        public StrategyReachedPosition StrategyReachedPosition { get; set; }

        public bool IsReview { get; set; }

        public bool IsStopAccountException { get; set; }

        public bool IsAutoBidScheduleEnabled { get; set; }

        public TaskScheduleType TaskScheduleType { get; set; }

        public DateTime ScheduleStartTime { get; set; }

        public DateTime ScheduleEndTime { get; set; }

        public int CycleTimes { get; set; }

        public int IntervalMinuteTime { get; set; }

        /// <summary>
        /// 禁止词：每行一个，普通行禁止同名关键词，[隆鼻] 禁止所有包含隆鼻的关键词
        /// </summary>
        public string[] ForbidKeywords { get; set; }

        public bool IsForbidKeywordFilterEnabled { get; set; }

        public bool IsShowForbidKeyword { get; set; }

        public bool IsShowForbidKeywordRank { get; set; }

        public bool IsGroupAutoBidEnabled { get; set; }

        public GroupBidType GroupBidType { get; set; }

        public string[] GroupDomain { get; set; }

        /// <summary>
        /// 本次（或上次）竞价的结果，另行保存
        /// </summary>
        [JsonIgnore]
        public AutoBidSummary Summary { get; set; }

        /// <summary>
        /// 禁止词列表启用时，关键词是否为禁止词
        /// </summary>
        public bool CheckIsBannedWord(string keyword)
        {
            // When the filter is disabled or there is no list, nothing is banned.
            if (!IsForbidKeywordFilterEnabled || ForbidKeywords == null)
            {
                return false;
            }
            foreach (var item in ForbidKeywords)
            {
                // Lines are trimmed, so surrounding spaces do not matter, and blank lines match
                // nothing.
                string line = item.Trim();
                // A length above 2 requires at least one character inside the brackets. "[隆鼻]"
                // bans "上海隆鼻", while "[]" is treated as an ordinary line and matches only a
                // keyword equal to "[]". Both kinds of match are case-sensitive.
                if (line.Length > 2 && line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (keyword.Contains(line.Substring(1, line.Length - 2)))
                    {
                        return true;
                    }
                }
                else if (line.Length > 0 && keyword == line)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 开始竞价：任务运行中，新的竞价结果统计这些词
        /// </summary>
        public void StartAutoBid(List<AutoBidKeyword> words)
        {
            // Any earlier summary is replaced. The list is kept by reference, so later changes to
            // the keywords' BidData show up when the summary is refreshed.
            TaskStatus = TaskStatus.Running;
            // BidDevice is copied at start, so later edits to the task do not change how this
            // run's positions are compared.
            Summary = new AutoBidSummary { StartTime = DateTime.Now, BidDevice = BidDevice, Words = words };
        }

        /// <summary>
        /// 结束竞价：任务停止，记下结束时间和结果
        /// </summary>
        public void EndAutoBid()
        {
            TaskStatus = TaskStatus.Idle;
            // Without a started run there is no summary, and ending only resets the status.
            if (Summary != null)
            {
                Summary.EndTime = DateTime.Now;
                // The full refresh computes the price and position totals once, at the end of the
                // run.
                Summary.RefreshSummaryBase(true);
            }
        }
    }
}
