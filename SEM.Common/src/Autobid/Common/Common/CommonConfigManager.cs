namespace SEM.Autobid.Common.Common
{
    public static class CommonConfigManager
    {
        public static InternalConfig InternalConfig { get; } = new InternalConfig();

        public static CommonConfig CommonConfig { get; } = new CommonConfig();
    }

    /// <summary>
    /// 程序内部的限制和时间间隔
    /// </summary>
    public class InternalConfig
    {
        /// <summary>
        /// 竞价中在列表上显示价格变化
        /// </summary>
        public bool IsShowPriceChangeOnGrid { get; set; } = true;

        /// <summary>
        /// 日志框最多保留的行数
        /// </summary>
        public int LogControlCapacity { get; set; } = 500;

        /// <summary>
        /// 最高限价的下限（元）
        /// </summary>
        public float DefaultMinBidLimit { get; set; } = 0.1f;

        /// <summary>
        /// 最高限价的上限（元）
        /// </summary>
        public float DefaultMaxBidLimit { get; set; } = 999.9f;

        /// <summary>
        /// 同时运行的任务数上限
        /// </summary>
        public int MaxRunningTaskCount { get; set; } = 5;

        /// <summary>
        /// 每个任务的关键词数上限
        /// </summary>
        public int MaxTaskWordsCount { get; set; } = 500;

        /// <summary>
        /// 刷新日志的间隔（秒）
        /// </summary>
        public int RefreshLogIntervalTime { get; set; } = 5;

        /// <summary>
        /// 日志写入文件的间隔（秒）
        /// </summary>
        public int SaveLogIntervalTime { get; set; } = 30;
    }

    public class CommonConfig
    {
        /// <summary>
        /// 同步物料时取的效果数据时间段
        /// </summary>
        public PerformanceTimeRange PerformanceTimeRange { get; set; } = PerformanceTimeRange.LastMonth;
    }
}
