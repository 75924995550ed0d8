/*
 * Summary of one bidding run, kept as a row of the bid history. While the run is going, Words
 * holds the live keywords and RefreshSummaryBase recounts progress from their states. Once the run
 * ends, a full refresh also totals the price and position changes. Words is not serialized, so a
 * saved summary keeps only its counters and times, and the read-only text properties are derived
 * from those. An EndTime still at DateTime.MinValue marks a run that has not ended.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SEM.Autobid.Common.KeywordModel;

namespace SEM.Autobid.Common.TaskModel
{
    /// <summary>
    /// 一次竞价的结果（调词历史的一行）
    /// </summary>
    public class AutoBidSummary
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public BidDevice BidDevice { get; set; }

        /// <summary>
        /// 参与竞价的词，只在竞价期间有
        /// </summary>
        [JsonIgnore]
        public List<AutoBidKeyword> Words { get; set; }

        public int WordTotalCount { get; set; }

        /// <summary>
        /// 已结束（完成、跳过或异常）的词数
        /// </summary>
        public int WordCompletedCount { get; set; }

        public int SucceededCount { get; set; }

        public int FailedCount { get; set; }

        public float OriginalTotalPrice { get; set; }

        public float CurrentTotalPrice { get; set; }

        public float UpTotalPrice { get; set; }

        public float DownTotalPrice { get; set; }

        public int UpPriceCount { get; set; }

        public int DownPriceCount { get; set; }

        public int SamePriceCount { get; set; }

        public int UpPositionCount { get; set; }

        public int DownPositionCount { get; set; }

        public int SamePositionCount { get; set; }

        /// <summary>
        /// This is the net change; UpTotalPrice minus DownTotalPrice gives the same value, up to
        /// float rounding.
        /// </summary>
        public float ChangedTotalPrice
        {
            get { return CurrentTotalPrice - OriginalTotalPrice; }
        }

        public string StartTimeText
        {
            get { return StartTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public string EndTimeText
        {
            get { return EndTime == DateTime.MinValue ? "-" : EndTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public string TimeCostText
        {
            // The hh format drops whole days, so a 25-hour run shows 01:00:00.
            get { return EndTime == DateTime.MinValue ? "-" : (EndTime - StartTime).ToString(@"hh\:mm\:ss"); }
        }

        public string AverageTimeCostText
        {
            get
            {
                // Example: 120 seconds over 40 words shows 3.0秒.
                return EndTime == DateTime.MinValue || WordTotalCount == 0 ? "-"
                    : string.Format("{0:F1}秒", (EndTime - StartTime).TotalSeconds / WordTotalCount);
            }
        }

        public string Result
        {
            // The run reads as stopped when not every word has reached an end state. With zero
            // words it reads as completed.
            get { return WordCompletedCount < WordTotalCount ? "已停止" : "已完成"; }
        }

        /// <summary>
        /// 按词的当前状态重算词数；isRefreshAll 时也重算出价和排名的变化
        /// </summary>
        public void RefreshSummaryBase(bool isRefreshAll)
        {
            // Without live words, as in a summary read back from file, the saved counters are left
            // unchanged.
            if (Words == null)
            {
                return;
            }
            WordTotalCount = Words.Count;
            // Skipped words count as succeeded. Words in any other non-final state count as
            // neither, so WordCompletedCount can stay below WordTotalCount.
            SucceededCount = FailedCount = 0;
            foreach (var word in Words)
            {
                var status = word.BidData.Status;
                if (status == AutoBidKeywordStatus.Complete || status == AutoBidKeywordStatus.Skipped)
                {
                    SucceededCount++;
                }
                else if (status == AutoBidKeywordStatus.Exception)
                {
                    FailedCount++;
                }
            }
            WordCompletedCount = SucceededCount + FailedCount;
            if (!isRefreshAll)
            {
                return;
            }
            // The totals are rebuilt from zero each time, so repeated refreshes do not count
            // anything twice.
            OriginalTotalPrice = CurrentTotalPrice = UpTotalPrice = DownTotalPrice = 0;
            UpPriceCount = DownPriceCount = SamePriceCount = UpPositionCount = DownPositionCount = SamePositionCount = 0;
            foreach (var word in Words)
            {
                // Example: an original bid of 1.20 and a current bid of 1.50 add one to
                // UpPriceCount and 0.30 to UpTotalPrice.
                float original = word.BidData.OriginalBid, current = word.BidData.BidPric;
                OriginalTotalPrice += original;
                CurrentTotalPrice += current;
                if (current > original)
                {
                    UpPriceCount++;
                    UpTotalPrice += current - original;
                }
                else if (current < original)
                {
                    DownPriceCount++;
                    DownTotalPrice += original - current;
                }
                else
                {
                    SamePriceCount++;
                }
                // Positions follow the summary's device. Any value other than Mobile, including
                // PCAndMobile, uses the computer positions.
                int originalPosition = BidDevice == BidDevice.Mobile ? word.MoblieOriginalPosition : word.PcOriginalPosition;
                int currentPosition = BidDevice == BidDevice.Mobile ? word.MoblieCurrentPosition : word.PcCurrentPosition;
                // Zero and the negative PositionValue markers mean no position was obtained, so
                // such a word joins none of the three position counts.
                if (originalPosition > 0 && currentPosition > 0)
                {
                    // 排名数字越小越靠前
                    if (currentPosition < originalPosition) UpPositionCount++;
                    else if (currentPosition > originalPosition) DownPositionCount++;
                    else SamePositionCount++;
                }
            }
        }
    }
}
