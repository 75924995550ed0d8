/*
 * Buffers one task's bidding log lines in two queues guarded by one lock. AddLog appends each line
 * to both. PopLog drains the display queue and PopLogToSave drains the save queue, so emptying one
 * never empties the other. The constructor works out today's log file path and creates its folder;
 * RefreshLogFilePath has to be called again to move on to a new day's file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SEM.Autobid.Common.TaskModel;
using SEM.MaterialDataAccess;

namespace SEM.AutoBid.UI.AutoBid.Logging
{
    /// <summary>
    /// 一个任务的竞价日志：待显示和待保存的两个队列，日志文件在数据文件夹的 Logs\账户ID\任务ID 下，每天一个
    /// </summary>
    public class LogInfo
    {
        private readonly object locker = new object();
        private List<string> logsToShow = new List<string>();
        private List<string> logsToSave = new List<string>();

        public LogInfo(AutoBidTask task)
        {
            Task = task;
            RefreshLogFilePath();
        }

        public AutoBidTask Task { get; private set; }

        public string LogFolderPath { get; private set; }

        public string LogFilePath { get; private set; }

        public void RefreshLogFolderPath()
        {
            LogFolderPath = Path.Combine(DataAccessFactory.DataFolder, "Logs", Task.AccountId.ToString(), Task.Id.ToString());
            // CreateDirectory does nothing if the folder already exists, so calling the refresh
            // repeatedly is harmless.
            Directory.CreateDirectory(LogFolderPath);
        }

        public void RefreshLogFilePath()
        {
            RefreshLogFolderPath();
            // The date is taken from local time when this runs, so a path set before midnight
            // keeps naming the earlier day's file until it is refreshed.
            LogFilePath = Path.Combine(LogFolderPath, DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        }

        public void AddLog(string log)
        {
            lock (locker)
            {
                logsToShow.Add(log);
                logsToSave.Add(log);
            }
        }

        public List<string> PopLog()
        {
            lock (locker)
            {
                // The caller takes over the old list while later AddLog calls go to the new one,
                // so the returned list is not changed under the caller.
                var logs = logsToShow;
                logsToShow = new List<string>();
                return logs;
            }
        }

        public List<string> PopLogToSave()
        {
            lock (locker)
            {
                var logs = logsToSave;
                logsToSave = new List<string>();
                return logs;
            }
        }
    }
}
