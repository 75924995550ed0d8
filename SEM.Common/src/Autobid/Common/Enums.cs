namespace SEM.Autobid.Common
{
    /// <summary>
    /// 系统设置的种类
    /// </summary>
    public enum ConfigType
    {
        CrawlerConfig = 1
    }

    /// <summary>
    /// 同步物料时取的效果数据时间段
    /// </summary>
    public enum PerformanceTimeRange
    {
        LastMonth = 30
    }

    public enum ETermType
    {
        PC = 0,
        Mobile = 1
    }

    /// <summary>
    /// 按名称更新的计划属性
    /// </summary>
    public enum PlanProperty
    {
        MPriceFactor
    }

    /// <summary>
    /// 按名称更新的关键词属性
    /// </summary>
    public enum WordProperty
    {
        Pause,
        MatchType
    }
}
