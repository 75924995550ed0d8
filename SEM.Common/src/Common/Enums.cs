namespace SEM.Common
{
    // The numbers are the ones the Baidu platform sends; TaskBll casts its answers straight to
    // these enums.

    /// <summary>
    /// 推广计划状态
    /// </summary>
    public enum PlanStatus
    {
        /// <summary>有效</summary>
        Normal = 21,
        /// <summary>处于暂停时段（待推广）</summary>
        Pending = 22,
        /// <summary>暂停推广</summary>
        Pause = 23,
        /// <summary>推广计划预算不足</summary>
        BudgetOut = 24
    }

    /// <summary>
    /// 推广单元状态
    /// </summary>
    public enum UnitStatus
    {
        /// <summary>有效</summary>
        Normal = 31,
        /// <summary>暂停推广</summary>
        Pause = 32,
        /// <summary>推广计划暂停推广</summary>
        PlanPause = 33
    }

    /// <summary>
    /// 关键词状态
    /// </summary>
    public enum WordStatus
    {
        /// <summary>有效</summary>
        Normal = 41,
        /// <summary>暂停推广</summary>
        Pause = 42,
        /// <summary>不宜推广</summary>
        Unsuitable = 43,
        /// <summary>搜索无效</summary>
        InvalidSearch = 44,
        /// <summary>待激活</summary>
        ToActive = 45,
        /// <summary>审核中</summary>
        Auditing = 46,
        /// <summary>搜索量过低</summary>
        LowSearchVolume = 47,
        /// <summary>审核未通过</summary>
        NotPassed = 51,
        /// <summary>审核拒绝</summary>
        Refused = 52,
        /// <summary>待审核</summary>
        PendingReview = 53,
        /// <summary>待复审</summary>
        CensorPending = 54
    }

    /// <summary>
    /// 关键词匹配方式：匹配方式（1精确、2短语、3广泛），短语匹配再乘10加短语类型（1同义、2精确、3核心包含）
    /// </summary>
    public enum WordMatchType
    {
        Exact = 1,
        Broad = 3,
        PhraseSynonyms = 21,
        PhraseExact = 22,
        PhraseCore = 23
    }
}
