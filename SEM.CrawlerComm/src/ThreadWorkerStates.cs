namespace SEM.CrawlerComm
{
    /// <summary>
    /// ThreadWorker的状态
    /// </summary>
    public enum ThreadWorkerStates
    {
        /// <summary>
        /// 就绪
        /// </summary>
        Ready = 0,

        /// <summary>
        /// 正在运行
        /// </summary>
        Running = 1,

        /// <summary>
        /// 完成
        /// </summary>
        Completed = 4
    }
}
