using System;
using System.Collections.Generic;
using System.Linq;

namespace SEM.CrawlerComm
{
    /// <summary>
    /// 线程处理类
    /// </summary>
    public class CustomThreadService : DisposableClass
    {
        private Dictionary<Guid, ICustomThread> _threads = new Dictionary<Guid, ICustomThread>();

        #region 私有方法

        /// <summary>
        /// 注册线程
        /// </summary>
        /// <param name="thread">任务对象</param>
        internal void Register(ICustomThread thread)
        {
            lock (Locker)
            {
                // The indexer replaces any entry with the same ID instead of throwing.
                _threads[thread.ID] = thread;
            }
        }

        /// <summary>
        /// 取消子线程
        /// </summary>
        /// <param name="parentId">父线程ID</param>
        internal void CancelSubThreads(int parentId)
        {
            List<ICustomThread> threads;
            lock (Locker)
            {
                if (_threads == null)
                    return;
                threads = _threads.Values.Where(t => t.ParentID == parentId).ToList();
            }
            // The threads are disposed (cancelled) outside the lock: Cancel takes the thread's own
            // lock and then this one, so holding this lock while cancelling could deadlock.
            foreach (var thread in threads)
            {
                thread.Dispose();
            }
        }

        /// <summary>
        /// Every registered thread is disposed, which cancels it, and then the registry is emptied.
        /// </summary>
        internal void Release()
        {
            lock (Locker)
            {
                foreach (var t in _threads.Values)
                {
                    t.Dispose();
                }
                _threads.Clear();
            }
        }

        internal void Release(ICustomThread thread)
        {
            lock (Locker)
            {
                if (_threads == null)
                    return;
                _threads.Remove(thread.ID);
            }
            // Disposing the thread calls its Cancel (outside the lock, as in CancelSubThreads).
            // That has no effect once the thread is Stopped or Aborted.
            thread.Dispose();
        }

        #endregion

        #region 静态成员

        public static CustomThreadService Instance
        {
            get
            {
                return ThisInstance.Value;
            }
        }

        /// <summary>
        /// The true argument makes creation thread-safe, so all callers share one registry.
        /// </summary>
        private static readonly Lazy<CustomThreadService> ThisInstance = new Lazy<CustomThreadService>(true);

        #endregion
    }
}
