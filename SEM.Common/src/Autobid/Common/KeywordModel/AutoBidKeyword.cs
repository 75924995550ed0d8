using System;
using SEM.Autobid.Common.TaskModel;
using SEM.Common;
using SEM.CrawlerComm;

namespace SEM.Autobid.Common.KeywordModel
{
    /// <summary>
    /// 任务中的关键词：关键词物料加上竞价数据和排名
    /// </summary>
    public class AutoBidKeyword
    {
        public int TaskId { get; set; }

        public long KeywordId { get; set; }

        /// <summary>
        /// Keyword is required: the pass-through properties below read it without a null check.
        /// </summary>
        public SEMWordData Keyword { get; set; }

        public BidData BidData { get; set; }

        /// <summary>
        /// 查排名时代替关键词搜索的词
        /// </summary>
        public string ReplaceKeyword { get; set; }

        /// <summary>
        /// 竞价前的计算机出价
        /// </summary>
        public float PcOriginalPrice { get; set; }

        public int PcOriginalPosition { get; set; }

        public int PcOriginalPositionType { get; set; }

        public int PcCurrentPosition { get; set; }

        public int PcCurrentPositionType { get; set; }

        public int MoblieOriginalPosition { get; set; }

        public int MoblieOriginalPositionType { get; set; }

        public int MoblieCurrentPosition { get; set; }

        public int MoblieCurrentPositionType { get; set; }

        /// <summary>
        /// 上一位、下一位广告的域名
        /// </summary>
        public string[] PcCompetitorDomain { get; set; }

        public string[] MobileCompetitorDomain { get; set; }

        /// <summary>
        /// 广告位分布：计算机为左、上、右的数量，移动为上、右的数量
        /// </summary>
        public int[] PcAdDistribution { get; set; }

        public int[] MobiAdDistribution { get; set; }

        /// <summary>
        /// 是否禁止词（按任务的禁止词列表算出，不保存）
        /// </summary>
        public bool IsBanned { get; set; }

        /// <summary>
        /// 任务中是否有同名的词
        /// </summary>
        public bool IsDuplicated { get; set; }

        public string Name { get { return Keyword.Name; } }

        public string KeywordName { get { return Keyword.Name; } }

        public string PlanName { get { return Keyword.PlanName; } }

        public string UnitName { get { return Keyword.UnitName; } }

        public float MFactor { get { return Keyword.MPriceFactor; } }

        public long Impressions { get { return Keyword.Impressions; } }

        public long Clicks { get { return Keyword.Clicks; } }

        public float TotalCost { get { return Keyword.TotalCost; } }

        public float CPC { get { return Keyword.CPC; } }

        /// <summary>
        /// 有效且未暂停的词可以在推广实况中查排名
        /// </summary>
        public bool IsHealthWord { get { return !Keyword.Pause && Keyword.Status == WordStatus.Normal; } }

        public float PcCurrentPrice { get { return Keyword.Price; } }

        /// <summary>
        /// Mobile prices are derived from the PC price and the plan's mobile factor, so they change
        /// whenever either one changes.
        /// </summary>
        public float MobileOriginalPrice { get { return PriceConversion.PCToMobile(PcOriginalPrice, Keyword.MPriceFactor); } }

        public float MobileCurrentPrice { get { return PriceConversion.PCToMobile(PcCurrentPrice, Keyword.MPriceFactor); } }

        /// <summary>
        /// Rounded only for display; the stored prices keep full float precision.
        /// </summary>
        public float PcOriginalPriceDisplay { get { return (float)Math.Round(PcOriginalPrice, 2); } }

        public float PcCurrentPriceDisplay { get { return (float)Math.Round(PcCurrentPrice, 2); } }

        public float MobileOriginalPriceDisplay { get { return (float)Math.Round(MobileOriginalPrice, 2); } }

        public float MobileCurrentPriceDisplay { get { return (float)Math.Round(MobileCurrentPrice, 2); } }

        public string PcOriginalPositionText { get { return PositionText(PcOriginalPosition, PcOriginalPositionType); } }

        public string PcCurrentPositionText { get { return PositionText(PcCurrentPosition, PcCurrentPositionType); } }

        public string MobileOriginalPositionText { get { return PositionText(MoblieOriginalPosition, MoblieOriginalPositionType); } }

        public string MobileCurrentPositionText { get { return PositionText(MoblieCurrentPosition, MoblieCurrentPositionType); } }

        /// <summary>
        /// Index 0 is the ad above and index 1 the ad below; a null or short array gives an empty
        /// string.
        /// </summary>
        public string LastAd { get { return PcCompetitorDomain != null && PcCompetitorDomain.Length > 0 ? PcCompetitorDomain[0] : string.Empty; } }

        public string NextAd { get { return PcCompetitorDomain != null && PcCompetitorDomain.Length > 1 ? PcCompetitorDomain[1] : string.Empty; } }

        public string PCAdDistributionText { get { return AdDistributionText(PcAdDistribution); } }

        public string MobileAdDistributionText { get { return AdDistributionText(MobiAdDistribution); } }

        private static string AdDistributionText(int[] distribution)
        {
            // Fewer than two counts shows "-". Three counts are read as PC left, top, right. Any
            // other length is read as mobile top, right, and extra entries are ignored.
            if (distribution == null || distribution.Length < 2) return "-";
            return distribution.Length == 3
                ? string.Format("左{0} 上{1} 右{2}", distribution[0], distribution[1], distribution[2])
                : string.Format("上{0} 右{1}", distribution[0], distribution[1]);
        }

        public string PcQScoreText { get { return Keyword.PcQScore > 0 ? Keyword.PcQScore.ToString() : "-"; } }

        public string MQScoreText { get { return Keyword.MQScore > 0 ? Keyword.MQScore.ToString() : "-"; } }

        public string MatchTypeText
        {
            get
            {
                switch (Keyword.MatchType)
                {
                    case WordMatchType.Exact: return "精确";
                    case WordMatchType.Broad: return "广泛";
                    case WordMatchType.PhraseCore: return "短语-核心包含";
                    case WordMatchType.PhraseExact: return "短语-精确包含";
                    case WordMatchType.PhraseSynonyms: return "短语-同义包含";
                    default: return "-";
                }
            }
        }

        public string StatusText
        {
            get
            {
                // BidData must be set; ConvertFromWord always creates one. Only Exception appends
                // the detail message, and Normal or unknown values show as 正常.
                switch (BidData.Status)
                {
                    case AutoBidKeywordStatus.Waiting: return "待竞价";
                    case AutoBidKeywordStatus.NormalWaitBid: return "排队中";
                    case AutoBidKeywordStatus.竞价中: return "竞价中";
                    case AutoBidKeywordStatus.Uploading: return "上传出价中";
                    case AutoBidKeywordStatus.WaitingGetPosition: return "获取排名中";
                    case AutoBidKeywordStatus.Complete: return "完成";
                    case AutoBidKeywordStatus.Skipped: return "跳过";
                    case AutoBidKeywordStatus.Exception: return "异常：" + BidData.DetailInfoMsg;
                    default: return "正常";
                }
            }
        }

        /// <summary>
        /// 排名的显示：左1、上2、右3，没有排名时显示原因
        /// </summary>
        public static string PositionText(int position, int positionType)
        {
            // Special codes are matched first so they get their own text before the check below
            // turns any other non-positive value, such as the initial -1, into "-".
            switch (position)
            {
                case PositionValue.NoShow: return "无展现";
                case PositionValue.GetFailed: return "获取失败";
                case PositionValue.VisitBusy: return "访问繁忙";
                case PositionValue.TokenInvalid: return "Token失效";
                case PositionValue.NetWorkError: return "网络错误";
                case PositionValue.InvalidArea: return "地域无效";
            }
            if (position <= 0) return "-";
            // An unknown position type shows the bare number.
            switch ((PositionType)positionType)
            {
                case PositionType.BaiduLeft: return "左" + position;
                case PositionType.BaiduTop: return "上" + position;
                case PositionType.BaiduRight: return "右" + position;
                default: return position.ToString();
            }
        }

        /// <summary>
        /// 把账户的关键词加入任务时生成任务关键词：还没有排名（-1）和竞价前出价
        /// </summary>
        public static AutoBidKeyword ConvertFromWord(SEMAccountData account, AutoBidTask task, SEMWordData word)
        {
            // All four positions start at -1 so they show "-" until a rank is fetched. IsBanned is
            // worked out once here and does not follow later changes to the task's forbidden list.
            return new AutoBidKeyword
            {
                TaskId = task.Id,
                KeywordId = word.ID,
                Keyword = word,
                BidData = new BidData(),
                IsBanned = task.CheckIsBannedWord(word.Name),
                PcOriginalPosition = -1,
                PcCurrentPosition = -1,
                MoblieOriginalPosition = -1,
                MoblieCurrentPosition = -1
            };
        }
    }
}
