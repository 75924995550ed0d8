/*
 * Collects log lines per bidding task in memory and moves them on in two ways. A background thread
 * periodically hands each task's pending lines to LogStringPopRefresh subscribers and, less often,
 * appends the lines due for saving to that task's log file. PushLog feeds lines in, and
 * RunLogRefresh registers a task and starts the thread if it is not running. StopTask flushes both
 * queues at once and writes an end marker. All task state sits in one dictionary keyed by task Id
 * and guarded by dicLocker, and file appends are serialized by fileLocker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using SEM.Common;
using SEM.CrawlerComm;
using System.Windows.Forms;
using SEM.Autobid.Common.TaskModel;
using System.Threading;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Common;

namespace SEM.AutoBid.UI.AutoBid.Logging
{
    public sealed class LoggingManager
    {
        /// <summary>
        /// Created once when the type initializes; Instance always returns this same object.
        /// </summary>
        private readonly static LoggingManager _instance = new LoggingManager();
        public static LoggingManager Instance { get { lock (typeof(LoggingManager)) { return _instance; } } }
        /// <summary>
        /// Backing delegate for the event. Readers copy it to a local before the null check, so an
        /// unsubscribe on another thread cannot null it between the check and the call.
        /// </summary>
        private Action<AutoBidTask, IEnumerable<string>> logStringPopRefreshAction;
        public event Action<AutoBidTask, IEnumerable<string>> LogStringPopRefresh
        {
            add
            {
                logStringPopRefreshAction += value;
            }
            remove
            {
                logStringPopRefreshAction -= value;
            }
        }

        readonly object dicLocker = new object();
        /// <summary>
        /// Holds one LogInfo per task Id, created on first use by PushLog, RunLogRefresh or
        /// GetTaskAutoBidLogFolder. No method of this class removes an entry.
        /// </summary>
        private Dictionary<int, LogInfo> dicLogInfo = new Dictionary<int, LogInfo>();

        object fileLocker = new object();

        private CustomThread refreshLogThread;

        private static CustomThreadCallback refreshLogThreadErrorCallBack = (arg) => { };
        /// <summary>
        /// 刷新日志与保存日志
        /// </summary>
        public void RunLogRefresh(AutoBidTask task)
        {
            lock (dicLocker)
            {
                if (!dicLogInfo.ContainsKey(task.Id))
                {
                    dicLogInfo.Add(task.Id, new LogInfo(task));
                }
                // Refreshes the file path on every call, even for a task already registered,
                // before the thread is checked.
                dicLogInfo[task.Id].RefreshLogFilePath();
            }
            RunRefreshThread();
        }
        private void RunRefreshThread()
        {
            // Starts a new thread only when there is none yet or the previous one is no longer
            // Running.
            if (refreshLogThread == null || refreshLogThread.Status != ThreadWorkerStates.Running)
            {
                refreshLogThread = CustomThread.Start("refresh log", () =>
                {
                    int count = 0;
                    while (true)
                    {
                        System.Threading.Thread.Sleep(CommonConfigManager.InternalConfig.RefreshLogIntervalTime * 1000);
                        // count accumulates seconds slept. Example with a refresh interval of 2
                        // and a save interval of 10: subscribers get lines every 2 seconds, and on
                        // the fifth pass count reaches 10, the save lists are written and count
                        // resets.
                        count += CommonConfigManager.InternalConfig.RefreshLogIntervalTime;
                        ForeachLogAction((info) =>
                        {
                            var refreshAction = logStringPopRefreshAction;
                            if (refreshAction != null)
                            {
                                var list = info.PopLog();
                                if (list != null && list.Any())
                                {
                                    refreshAction(info.Task, list);
                                }
                            }
                        });

                        if (count >= CommonConfigManager.InternalConfig.SaveLogIntervalTime)
                        {
                            count = 0;
                            ForeachLogAction((info) =>
                            {
                                var list = info.PopLogToSave();
                                if (list != null && list.Any())
                                {
                                    AppendLogToFile(info, list);
                                }
                            });
                        }
                    }
                }, refreshLogThreadErrorCallBack);
            }
        }

        private void ForeachLogAction(Action<LogInfo> action)
        {
            // The count is read once, and each entry is fetched by index under a short lock. This
            // lets the action, a subscriber callback or file I/O, run outside dicLocker, so
            // PushLog is not blocked meanwhile.
            int count = 0;
            lock (dicLocker)
            {
                count = this.dicLogInfo.Count;
            }
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    LogInfo info = null;
                    lock (dicLocker)
                    {
                        info = this.dicLogInfo.Values.ElementAt(i);
                    }
                    action(info);
                }
            }
        }

        public void PushLog(AutoBidTask task, string log)
        {
            lock (dicLocker)
            {
                if (!dicLogInfo.ContainsKey(task.Id))
                {
                    dicLogInfo.Add(task.Id, new LogInfo(task));
                }
                // Only queues the line in the task's LogInfo; the background thread or StopTask
                // delivers it later.
                dicLogInfo[task.Id].AddLog(log);
            }
        }

        private void AppendLogToFile(LogInfo info, IEnumerable<string> logs)
        {
            try
            {
                lock (fileLocker)
                {
                    using (FileStream appendFileStream = new FileStream(info.LogFilePath, FileMode.Append))
                    {
                        using (StreamWriter writer = new StreamWriter(appendFileStream, Encoding.GetEncoding("GB2312")))
                        {
                            // Lines are joined with newlines plus a trailing one, so the next
                            // append starts on a new line. The file is written in GB2312.
                            var logsString = string.Join(Environment.NewLine, logs.ToArray()) + Environment.NewLine;
                            writer.Write(logsString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the refresh loop and StopTask carry on.
                LogHandlerService.DefaultLogger.WriteLog(ex);
            }
        }

        public void StopTask(AutoBidTask task)
        {
            LogInfo info = null;
            lock (dicLocker)
            {
                if (dicLogInfo.ContainsKey(task.Id))
                {
                    info = dicLogInfo[task.Id];
                }
            }
            if (info != null)
            {
                // Drains both queues right away instead of waiting for the next pass of the
                // thread. If the task was never registered, nothing is written.
                var logs = info.PopLog();
                if (logs != null && logs.Any())
                {
                    var refreshAction = logStringPopRefreshAction;
                    if (refreshAction != null)
                    {
                        refreshAction(task, logs);
                    }
                }
                logs = info.PopLogToSave();
                if (logs != null && logs.Any())
                {
                    AppendLogToFile(info, logs);
                }
                // The NewLine elements are joined with further newlines, so the timestamped end
                // line is surrounded by blank lines in the file.
                AppendLogToFile(info, new string[] { Environment.NewLine, string.Format("[{0}]竞价任务 {1} 结束。", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), task.Name), Environment.NewLine, Environment.NewLine });
            }
        }

        public string GetTaskAutoBidLogFolder(AutoBidTask task)
        {
            string result = null;
            lock (dicLocker)
            {
                // Registers the task if needed so a folder path can be produced even before any
                // log was pushed.
                if (!dicLogInfo.ContainsKey(task.Id))
                {
                    dicLogInfo.Add(task.Id, new LogInfo(task));
                }
                var info = dicLogInfo[task.Id];
                info.RefreshLogFolderPath();
                result = info.LogFolderPath;
            }
            return result;
        }
    }
}
