using System;

namespace SEM.CrawlerComm
{
    /// <summary>
    /// UI可用线程接口
    /// </summary>
    public interface ICustomThread : IDisposable
    {
        /// <summary>
        /// ID
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// 状态
        /// </summary>
        ThreadWorkerStates Status { get; }

        /// <summary>
        /// 线程名称
        /// </summary>
        string ThreadName { get; set; }

        /// <summary>
        /// 父线程ID
        /// </summary>
        int ParentID { get; }
    }
}
