namespace SEM.Autobid.Common.KeywordModel
{
    /// <summary>
    /// 关键词的竞价状态
    /// </summary>
    public enum AutoBidKeywordStatus
    {
        /// <summary>
        /// Values follow declaration order. Newtonsoft.Json writes enums as numbers by default, so
        /// inserting a member shifts every stored value after it. Normal is the default for a new
        /// BidData.
        /// </summary>
        Normal = 0,
        /// <summary>待竞价</summary>
        Waiting,
        /// <summary>排队中</summary>
        NormalWaitBid,
        竞价中,
        /// <summary>上传出价中</summary>
        Uploading,
        /// <summary>获取排名</summary>
        WaitingGetPosition,
        /// <summary>
        /// Complete, Skipped and Exception are the end states AutoBidSummary counts as completed.
        /// </summary>
        Complete,
        Skipped,
        Exception
    }

    /// <summary>
    /// 关键词竞价结果的详细原因
    /// </summary>
    public enum DetailInfo
    {
        /// <summary>
        /// None is the default for a new BidData.
        /// </summary>
        None = 0,
        KeywordNotExit,
        UnitNotExit,
        PlanNotExit,
        BalanceInsufficient,
        RegionOperateFailed,
        PlanPaused,
        PlanPending,
        PlanBudgetOut,
        UnitPaused,
        KeywordPaused,
        KeywordNotSuitable,
        KeywordInvalidSearch,
        KeywordToBeActivated,
        KeywordUnderReview,
        KeywordLowSearchVolume,
        SynchronizeNotComplete,
        SynchronizeFailed,
        SynchronizePriceFailed,
        QualityScoreNotMatch,
        SaveFailed,
        ServerException,
        KeywordWithException,
        UpLoading,
        UpdatePriceException,
        RealTimePriceNotFound,
        RemoveFailed,
        TodayLocalVisitNotMatch,
        RealTimeRankChangeToStart,
        RealTimeRankChangeToEnd,
        WaitingForSynchronizeAllComplete,
        StartPriceNotFound,
        UploadNotComplete,
        RealTimeOriginalRankNotMatch,
        RealTimeRankNotFound,
        ApiQuotaExceeded,
        KeywordNotFound,
        /// <summary>最高限价达不到目标排名</summary>
        OverMaxBid
    }
}
