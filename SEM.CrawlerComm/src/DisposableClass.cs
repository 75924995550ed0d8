using System;
using System.ComponentModel;

namespace SEM.CrawlerComm
{
    /// <summary>
    /// 可释放锁类
    /// </summary>
    public class DisposableClass : IDisposable
    {
        /// <summary>
        /// This lock object doubles as the disposed flag. Dispose sets it to null, and from then on
        /// every access through Locker throws.
        /// </summary>
        private object _internalLocker = new object();

        protected object Locker
        {
            get
            {
                // A null locker means the object is disposed. ObjName is virtual and an override
                // may throw, so any failure falls back to the runtime type name for the exception
                // message.
                if (_internalLocker == null)
                {
                    string objName;
                    try
                    {
                        objName = ObjName;
                    }
                    catch
                    {
                        objName = null;
                    }
                    throw new ObjectDisposedException(objName ?? GetType().Name);
                }
                return _internalLocker;
            }
        }

        /// <summary>
        /// 事件列表
        /// </summary>
        protected EventHandlerList Events
        {
            get
            {
                // Double-checked creation means the lock is only taken while the list does not
                // exist yet. After disposal this path throws through Locker.
                if (_events == null)
                {
                    lock (Locker)
                    {
                        if (_events == null)
                        {
                            _events = new EventHandlerList();
                        }
                    }
                }
                return _events;
            }
        }

        private static readonly object EventDisposed = new object();
        private EventHandlerList _events;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DisposableClass()
        {
        }

        /// <summary>
        /// 对象名称
        /// </summary>
        public virtual string ObjName
        {
            get { return null; }
        }

        /// <summary>
        /// 释放控件
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放控件
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _internalLocker != null)
            {
                lock (Locker)
                {
                    // The locker is cleared first, so any later Locker access on this object
                    // reports it as disposed.
                    _internalLocker = null;

                    EventHandler disposedHandler = null;
                    if (_events != null)
                    {
                        // The handler is read before the list is disposed, because disposing the
                        // list drops its handlers.
                        disposedHandler = _events[EventDisposed] as EventHandler;
                        _events.Dispose();
                    }
                    if (disposedHandler != null)
                    {
                        // Disposed handlers run while the lock is still held.
                        disposedHandler(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The Disposed event is raised when the component is disposed by
        /// a call to the Dispose method.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        public event EventHandler Disposed
        {
            // Subscribing creates the event list on demand. That goes through Locker, so a first
            // subscription after the object is disposed throws.
            add { Events.AddHandler(EventDisposed, value); }
            remove { Events.RemoveHandler(EventDisposed, value); }
        }
    }
}
