namespace SEM.CrawlerComm
{
    /// <summary>
    /// 可取消任务
    /// </summary>
    public interface ICancelableCustomThread : ICustomThread
    {
        /// <summary>
        /// 取消
        /// </summary>
        void Cancel();

        /// <summary>
        /// 是否已取消
        /// </summary>
        bool IsCancelled { get; }
    }
}
