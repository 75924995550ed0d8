namespace SEM.Autobid.Common.TaskModel
{
    public enum TaskStatus
    {
        /// <summary>已停止</summary>
        Idle = 0,
        /// <summary>运行中</summary>
        Running = 1,
        /// <summary>加载中</summary>
        Loading = 2
    }

    public enum BidDevice
    {
        None = 0,
        /// <summary>电脑</summary>
        PC = 1,
        /// <summary>移动</summary>
        Mobile = 2,
        /// <summary>电脑和移动</summary>
        PCAndMobile = 3
    }

    /// <summary>
    /// 计划竞价方式
    /// </summary>
    public enum TaskScheduleType
    {
        Keep,
        固定时间,
        间隔时间
    }

    public enum BidSpeed
    {
        MiddleSpeed
    }

    /// <summary>
    /// 出价超过最高限价时的策略
    /// </summary>
    public enum StrategyOverlimitedPrice
    {
        /// <summary>保持最高限价</summary>
        ContinueUse,
        /// <summary>恢复竞价前的出价</summary>
        RestoreOriginal
    }

    /// <summary>
    /// 达到目标排名时的策略
    /// </summary>
    public enum StrategyReachedPosition
    {
        /// <summary>保持排名的前提下逐步降价</summary>
        Adjust,
        /// <summary>保持当前出价</summary>
        Keep
    }

    /// <summary>
    /// 防刷屏（分组竞价）方式
    /// </summary>
    public enum GroupBidType
    {
        Normal
    }

    /// <summary>
    /// 按名称更新的任务属性
    /// </summary>
    public enum TaskProperty
    {
        TaskName
    }
}
