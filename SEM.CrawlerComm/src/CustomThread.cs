using System;
using System.Threading;

namespace SEM.CrawlerComm
{
    /// <summary>
    /// UI可用线程
    /// </summary>
    public class CustomThread : DisposableClass, ICancelableCustomThread
    {
        /// <summary>
        /// Guid
        /// </summary>
        private Guid _id;

        /// <summary>
        /// 父线程ID
        /// </summary>
        private int _parentId;

        /// <summary>
        /// 任务状态
        /// </summary>
        private ThreadWorkerStates status;

        /// <summary>
        /// 是否正在取消
        /// </summary>
        private bool _cancelling;

        /// <summary>
        /// 是否已经取消
        /// </summary>
        private bool _isCancelled;

        /// <summary>
        /// 同步环境
        /// </summary>
        private SynchronizationContext _context;

        /// <summary>
        /// 内部线程
        /// </summary>
        private Thread _InternalThread;

        /// <summary>
        /// 线程名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 方法
        /// </summary>
        private System.Action _action;

        /// <summary>
        /// 回调方法
        /// </summary>
        private CustomThreadCallback _callback;


        /// <summary>
        /// 默认构造，空方法，空回调
        /// </summary>
        public CustomThread()
            : this(null, null)
        {
        }

        /// <summary>
        /// 带引用参数的构造 带处理
        /// </summary>
        /// <param name="action">方法</param>
        public CustomThread(System.Action action)
            : this(action, null)
        {
        }

        /// <summary>
        /// 构造函数 带处理带回调
        /// </summary>
        /// <param name="doAction">处理方法</param>
        /// <param name="callbackAction">回调方法</param>
        public CustomThread(System.Action doAction, CustomThreadCallback callbackAction)
        {
            // The parent id recorded here is the constructing thread. Start overwrites it with the
            // thread that actually starts the work.
            status = ThreadWorkerStates.Ready;
            _id = Guid.NewGuid();
            _parentId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            _action = doAction;
            _callback = callbackAction;
        }

        /// <summary>
        /// 取消资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cancel();
            }
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        private void Cleanup()
        {
            lock (Locker)
            {
                _InternalThread = null;
            }
        }

        /// <summary>
        /// 任务开始
        /// </summary>
        public void Start()
        {
            lock (Locker)
            {
                // The id of the starting thread becomes the parent id. CancelSubThreads uses it to
                // find the threads started from inside another custom thread.
                _parentId = Thread.CurrentThread.ManagedThreadId;
                System.Threading.Thread thread = new System.Threading.Thread(ThreadEntry);
                if (_name != null)
                {
                    thread.Name = _name;
                }

                // The worker runs in a single-threaded apartment.
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                // The context captured on the starting thread is where the callback is posted. On
                // a plain thread it is null, and the callback then runs on the worker thread
                // itself.
                _context = System.Threading.SynchronizationContext.Current;
                thread.IsBackground = true;
                // Registration happens before thread.Start. That way the Release in ThreadEntry's
                // finally can never run before Register.
                CustomThreadService.Instance.Register(this);
                _InternalThread = thread;
                thread.Start();
            }
        }

        /// <summary>
        /// 静态启动方式 带处理
        /// </summary>
        /// <param name="action">任务的方法</param>
        /// <returns>线程对象</returns>
        public static CustomThread Start(System.Action action)
        {
            return CustomThread.Start(null, action, null);
        }

        /// <summary>
        /// 静态启动方式 带处理带回调
        /// </summary>
        /// <param name="action">任务的方法</param>
        /// <param name="callback">任务完成后的回调</param>
        /// <returns>线程对象</returns>
        public static CustomThread Start(System.Action action, CustomThreadCallback callback)
        {
            return Start(null, action, callback);
        }

        /// <summary>
        /// 静态启动方式 起名带处理
        /// </summary>
        /// <param name="name">线程名称</param>
        /// <param name="action">任务的方法</param>
        /// <returns>线程对象</returns>
        public static CustomThread Start(string name, System.Action action)
        {
            return Start(name, action, null);
        }

        /// <summary>
        /// 静态启动方式 起名带处理带回调
        /// </summary>
        /// <param name="name">线程名称</param>
        /// <param name="action">任务的方法</param>
        /// <param name="callback">任务完成后的回调</param>
        /// <returns>线程对象</returns>
        public static CustomThread Start(string name, System.Action action, CustomThreadCallback callback)
        {
            CustomThread thread = new CustomThread(action, callback);
            thread.ThreadName = name;
            thread.Start();
            return thread;
        }

        /// <summary>
        /// 线程进入
        /// </summary>
        private void ThreadEntry()
        {
            System.Exception exception = null;
            try
            {
                status = ThreadWorkerStates.Running;
                this.RunAction();
            }
            catch (Exception ex)
            {
                // Cancel works by interrupting the thread, so cancellation arrives here as an
                // exception. If a cancel was requested, the exception is swallowed and only
                // IsCancelled is reported. If the action finishes without throwing, IsCancelled
                // stays false even when Cancel was called.
                _isCancelled = _cancelling;
                if (!_isCancelled)
                {
                    exception = ex;
                }
            }
            finally
            {
                // Release and the callback run on both success and failure, so the service never
                // keeps a finished thread.
                CustomThreadService.Instance.Release(this);
                // Release cancels the thread itself, after which no Cancel interrupts it. The
                // interrupt of that cancel, or of one that came after the work ended, is taken here;
                // a wait in the callback or in Cleanup would throw it out of the thread.
                try { Thread.Sleep(0); } catch (ThreadInterruptedException) { }
                CompleteThread(exception);
            }
        }

        /// <summary>
        /// 线程内部工作
        /// </summary>
        /// <param name="error">异常</param>
        protected void CompleteThread(System.Exception error)
        {
            // The status is marked Completed before the callback, so the callback already sees the
            // final state.
            status = ThreadWorkerStates.Completed;
            try
            {
                this.RunCallback(error);
            }
            finally
            {
                // The internal thread reference is cleared even if the callback throws.
                Cleanup();
            }
        }

        /// <summary>
        /// 运行处理程序
        /// </summary>
        private void RunAction()
        {
            if (_action != null)
            {
                _action();
            }
        }

        /// <summary>
        /// 运行回调
        /// </summary>
        /// <param name="ex">异常</param>
        private void RunCallback(System.Exception ex)
        {
            if (_callback != null)
            {
                var result = new CustomThreadResult(_id, ex, _isCancelled);
                if (_context == null)
                {
                    _callback(result);
                }
                else
                {
                    // Post is asynchronous, so the callback may run after Cleanup has already
                    // cleared the thread reference.
                    _context.Post(state => _callback((CustomThreadResult)state), result);
                }
            }
        }
        #region 对外属性

        /// <summary>
        /// 行动
        /// </summary>
        public System.Action Action
        {
            get
            {
                return _action;
            }
        }

        /// <summary>
        /// 回调
        /// </summary>
        public CustomThreadCallback Callback
        {
            get
            {
                return _callback;
            }
        }

        /// <summary>
        /// 线程名称
        /// </summary>
        public string ThreadName
        {
            get
            {
                // Before Start the name lives in _name. After Start it is read from and written to
                // the real thread.
                return _InternalThread == null ? _name : _InternalThread.Name;
            }
            set
            {
                if (ThreadName != value)
                {
                    if (_InternalThread == null)
                    {
                        _name = value;
                    }
                    else
                    {
                        _InternalThread.Name = value;
                    }
                }
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public Guid ID
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// 父线程ID
        /// </summary>
        public int ParentID
        {
            get
            {
                return _parentId;
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public ThreadWorkerStates Status
        {
            get
            {
                return status;
            }
        }

        /// <summary>
        /// 是否已经取消
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return _isCancelled;
            }
        }

        #endregion

        /// <summary>
        /// 取消任务
        /// </summary>
        public void Cancel()
        {
            lock (Locker)
            {
                // Only a thread that exists, is neither Stopped nor Aborted and is not cancelled yet
                // is cancelled. For any other thread Cancel does nothing, so it is interrupted once.
                if (_InternalThread != null && !_cancelling
                    && (_InternalThread.ThreadState
                        & (System.Threading.ThreadState.Stopped | System.Threading.ThreadState.Aborted)) == 0)
                {
                    _cancelling = true;

                    // Child threads are cancelled first. Their Dispose calls Cancel, so this
                    // recurses down the tree. The monitor lock is reentrant on the same thread.
                    CustomThreadService.Instance.CancelSubThreads(_InternalThread.ManagedThreadId);
                    // Interrupt only takes effect when the thread blocks in a wait, sleep or join.
                    // Code that never blocks keeps running.
                    _InternalThread.Interrupt();
                }
            }
        }
    }

    /// <summary>
    /// UI可用线程
    /// </summary>
    /// <typeparam name="T">参数类型</typeparam>
    public class CustomThread<T> : DisposableClass, ICancelableCustomThread
    {
        /// <summary>
        /// Guid
        /// </summary>
        private Guid _id;

        /// <summary>
        /// 父线程ID
        /// </summary>
        private int _parentId;

        /// <summary>
        /// 任务状态
        /// </summary>
        private ThreadWorkerStates status;

        /// <summary>
        /// 是否正在取消
        /// </summary>
        private bool _cancelling;

        /// <summary>
        /// 是否已经取消
        /// </summary>
        private bool _isCancelled;

        /// <summary>
        /// 同步环境
        /// </summary>
        private SynchronizationContext _context;

        /// <summary>
        /// 内部线程
        /// </summary>
        private Thread _internalThread;

        /// <summary>
        /// 线程名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 方法
        /// </summary>
        private System.Action<T> _action;

        /// <summary>
        /// 回调方法
        /// </summary>
        private CustomThreadCallback _callback;

        /// <summary>
        /// 默认构造，空方法，空回调
        /// </summary>
        public CustomThread()
            : this(null, null)
        {
        }

        /// <summary>
        /// 带引用参数的构造 带处理
        /// </summary>
        /// <param name="action">方法</param>
        public CustomThread(System.Action<T> action)
            : this(action, null)
        {
        }

        /// <summary>
        /// 构造函数 带处理带回调
        /// </summary>
        /// <param name="action">处理方法</param>
        /// <param name="callback">回调方法</param>
        public CustomThread(System.Action<T> action, CustomThreadCallback callback)
        {
            status = ThreadWorkerStates.Ready;
            _id = Guid.NewGuid();
            _parentId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            _action = action;
            _callback = callback;
        }

        /// <summary>
        /// 取消资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cancel();
            }
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        private void Cleanup()
        {
            lock (Locker)
            {
                _internalThread = null;
            }
        }

        /// <summary>
        /// 任务开始
        /// </summary>
        /// <param name="arg">参数</param>
        public void Start(T arg)
        {
            lock (Locker)
            {
                _parentId = Thread.CurrentThread.ManagedThreadId;
                System.Threading.Thread internalThread = new System.Threading.Thread(ThreadEntry);
                if (_name != null)
                {
                    internalThread.Name = _name;
                }

                internalThread.SetApartmentState(System.Threading.ApartmentState.STA);
                _context = System.Threading.SynchronizationContext.Current;
                internalThread.IsBackground = true;
                CustomThreadService.Instance.Register(this);
                _internalThread = internalThread;

                // The argument travels as object and is cast back in ThreadEntry.
                _internalThread.Start(arg);
            }
        }

        /// <summary>
        /// 静态启动方式 带处理
        /// </summary>
        /// <param name="action">任务的方法</param>
        /// <param name="argument">任务的参数</param>
        /// <returns>线程对象</returns>
        public static CustomThread<T> Start(System.Action<T> action, T argument)
        {
            return CustomThread<T>.Start(null, action, argument, null);
        }

        /// <summary>
        /// 静态启动方式 带处理带回调
        /// </summary>
        /// <param name="action">任务的方法</param>
        /// <param name="argument">任务的参数</param>
        /// <param name="callback">任务完成后的回调</param>
        /// <returns>线程对象</returns>
        public static CustomThread<T> Start(System.Action<T> action, T argument, CustomThreadCallback callback)
        {
            return CustomThread<T>.Start(null, action, argument, callback);
        }

        /// <summary>
        /// 静态启动方式 起名带处理
        /// </summary>
        /// <param name="name">线程名称</param>
        /// <param name="action">任务的方法</param>
        /// <param name="argument">任务的参数</param>
        /// <returns>线程对象</returns>
        public static CustomThread<T> Start(string name, System.Action<T> action, T argument)
        {
            return CustomThread<T>.Start(name, action, argument, null);
        }

        /// <summary>
        /// 静态启动方式 起名带处理带回调
        /// </summary>
        /// <param name="name">线程名称</param>
        /// <param name="action">任务的方法</param>
        /// <param name="argument">任务的参数</param>
        /// <param name="callback">任务完成后的回调</param>
        /// <returns>线程对象</returns>
        public static CustomThread<T> Start(string name, System.Action<T> action, T argument, CustomThreadCallback callback)
        {
            var thread = new CustomThread<T>(action, callback);
            thread.ThreadName = name;
            thread.Start(argument);
            return thread;
        }

        /// <summary>
        /// 线程进入
        /// </summary>
        /// <param name="arg">参数</param>
        private void ThreadEntry(object arg)
        {
            System.Exception exception = null;
            try
            {
                status = ThreadWorkerStates.Running;
                // A null argument with a value-type T fails on this cast. The failure is caught
                // and reported to the callback as the exception.
                this.DoAction((T)arg);
            }
            catch (Exception ex)
            {
                _isCancelled = _cancelling;
                if (!_isCancelled)
                {
                    exception = ex;
                }
            }
            finally
            {
                CustomThreadService.Instance.Release(this);
                CompleteThread(exception);
            }
        }

        /// <summary>
        /// 线程内部工作
        /// </summary>
        /// <param name="error">异常</param>
        protected void CompleteThread(System.Exception error)
        {
            status = ThreadWorkerStates.Completed;
            try
            {
                this.DoCallback(error);
            }
            finally
            {
                Cleanup();
            }
        }

        /// <summary>
        /// 执行处理程序
        /// </summary>
        /// <param name="arg">参数</param>
        private void DoAction(T arg)
        {
            if (_action != null)
            {
                _action(arg);
            }
        }

        /// <summary>
        /// 执行回调
        /// </summary>
        /// <param name="error">异常</param>
        private void DoCallback(System.Exception error)
        {
            if (_callback != null)
            {
                var result = new CustomThreadResult(_id, error, _isCancelled);
                if (_context == null)
                {
                    _callback(result);
                }
                else
                {
                    // The result is captured by the closure, so the posted state is unused.
                    _context.Post(state => _callback(result), null);
                }
            }
        }

        #region 对外属性

        /// <summary>
        /// 行动
        /// </summary>
        public System.Action<T> Action
        {
            get
            {
                return _action;
            }
        }

        /// <summary>
        /// 回调
        /// </summary>
        public CustomThreadCallback Callback
        {
            get
            {
                return _callback;
            }
        }

        /// <summary>
        /// 线程名称
        /// </summary>
        public string ThreadName
        {
            get
            {
                return _internalThread == null ? _name : _internalThread.Name;
            }
            set
            {
                if (ThreadName != value)
                {
                    if (_internalThread == null)
                    {
                        _name = value;
                    }
                    else
                    {
                        _internalThread.Name = value;
                    }
                }
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public Guid ID
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// 父线程ID
        /// </summary>
        public int ParentID
        {
            get
            {
                return _parentId;
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public ThreadWorkerStates Status
        {
            get
            {
                return status;
            }
        }

        /// <summary>
        /// 是否已经取消
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return _isCancelled;
            }
        }

        #endregion

        /// <summary>
        /// 取消任务
        /// </summary>
        public void Cancel()
        {
            lock (Locker)
            {
                if (_internalThread != null
                    && (_internalThread.ThreadState
                        & (System.Threading.ThreadState.Stopped | System.Threading.ThreadState.Aborted)) == 0)
                {
                    _cancelling = true;

                    CustomThreadService.Instance.CancelSubThreads(_internalThread.ManagedThreadId);
                    _internalThread.Interrupt();
                }
            }
        }
    }
}
