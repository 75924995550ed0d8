using System;

namespace SEM.CrawlerComm
{
    /// <summary>
    /// 线程返回值格式
    /// </summary>
    public class CustomThreadResult
    {
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; private set; }

        /// <summary>
        /// 异常
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// 是否已经取消
        /// </summary>
        public bool IsCancelled { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="error">异常信息</param>
        /// <param name="isCancelled">是否已经取消 </param>
        internal CustomThreadResult(Guid id, Exception error, bool isCancelled)
        {
            // Only the thread classes create results. Exception is null both on success and when
            // the run was cancelled.
            this.ID = id;
            this.Exception = error;
            this.IsCancelled = isCancelled;
        }
    }
}
