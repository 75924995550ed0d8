/*
 * Runs a background loop that once a minute reads the cached auto-bid tasks and raises
 * RunTaskBySchedule for each running, schedule-enabled task that is due. Fixed-time tasks fire
 * only inside their schedule window. Interval tasks fire up to CycleTimes times, counted per task
 * id in a dictionary that the loop and Reset share under one lock. After the first firing, a task
 * waits until IntervalMinuteTime minutes have passed since its summary end time.
 */
using System;
using System.Collections.Generic;
using SEM.Autobid.Common.TaskModel;
using SEM.Common;
using SEM.CrawlerComm;
using System.Threading;

namespace SEM.AutoBid.UI.AutoBid.Biding
{
    /// <summary>
    /// 系统自动出价方法
    /// </summary>
    public static class AutoRunTaskManager
    {
        /// <summary>
        /// Guards dicRunCounter between the loop thread and callers of Reset.
        /// </summary>
        private static readonly object dicLocker = new Object();

        /// <summary>
        /// Handlers run on the loop thread, and for interval tasks they run inside the counter
        /// lock; a handler that throws ends the loop and starts the restart path.
        /// </summary>
        public static event Action<AutoBidTask> RunTaskBySchedule;

        /// <summary>
        /// 执行自动出价
        /// </summary>
        public static void RunAutoTask()
        {
            // Returns early while a loop is running, so repeated calls do not start a second loop.
            if (autoRunThread != null && autoRunThread.Status == ThreadWorkerStates.Running) return;

            autoRunThread = CustomThread.Start("auto run task", () =>
            {
                while (true)
                {
                    // The sleep comes before the scan, so no task fires during the first minute
                    // after the loop starts.
                    Thread.Sleep(1000 * 60);
                    var tasks = GetCurrentTasks();

                    foreach (var task in tasks)
                    {
                        if (task.TaskStatus == TaskStatus.Running && task.IsAutoBidScheduleEnabled)
                        {
                            //定时任务处理
                            if (task.TaskScheduleType == TaskScheduleType.固定时间)
                            {
                                if (DateTime.Now > task.ScheduleStartTime && DateTime.Now < task.ScheduleEndTime)//定时出价处理
                                {
                                    if (task.Summary != null)
                                    {
                                        // Skips the task until the interval has passed; for
                                        // example, an end time of 10:00 with 30 minutes waits
                                        // until after 10:30.
                                        if (DateTime.Now <= task.Summary.EndTime.AddMinutes(task.IntervalMinuteTime)) continue;
                                    }

                                    if (RunTaskBySchedule != null) RunTaskBySchedule(task);
                                }
                            }
                                //循环任务处理
                            else if (task.TaskScheduleType == TaskScheduleType.间隔时间)
                            {
                                lock (dicLocker)
                                {
                                    if (dicRunCounter.ContainsKey(task.Id))//第一次以后的循环
                                    {
                                        // With CycleTimes 3, the first run sets the count to 1,
                                        // later runs fire at counts 1 and 2, and at 3 the task
                                        // stops.
                                        if (dicRunCounter[task.Id] < 0 || dicRunCounter[task.Id] >= task.CycleTimes) continue;
                                        if (task.Summary != null)
                                        {
                                            if (DateTime.Now <= task.Summary.EndTime.AddMinutes(task.IntervalMinuteTime)) continue;
                                        }
                                        if (RunTaskBySchedule != null) RunTaskBySchedule(task);
                                        // The count rises only after the handler returns, so a
                                        // throwing handler leaves it unchanged.
                                        dicRunCounter[task.Id]++;

                                    }
                                    else//添加任务的第一次出价
                                    {
                                        // A task with zero or negative CycleTimes gets no entry,
                                        // so it is checked again on every scan.
                                        if (task.CycleTimes <= 0) continue;
                                        dicRunCounter.Add(task.Id, 0);
                                        //无需做间隔时间处理
                                        if (RunTaskBySchedule != null) RunTaskBySchedule(task);
                                        dicRunCounter[task.Id] = 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }, arg =>
            {
                // A schedule handler that throws ends the loop; the error is logged and the loop
                // started again, so scheduled runs go on for all tasks.
                if (arg.Exception != null && !arg.IsCancelled)
                {
                    LogHandlerService.DefaultLogger.WriteLog(arg.Exception);
                    RunAutoTask();
                }
            });
        }

        private static CustomThread autoRunThread;

        private static List<AutoBidTask> GetCurrentTasks()
        {
            return AutoBidTaskCacheManager.GetTask();
        }

        /// <summary>
        /// Maps a task id to the number of runs made for it.
        /// </summary>
        private static Dictionary<int, int> dicRunCounter = new Dictionary<int, int>();

        /// <summary>
        /// Removing the entry makes the next scan treat the task as new: it fires at once, without
        /// the interval wait, and its count starts over.
        /// </summary>
        public static void Reset(int taskId)
        {
            lock (dicLocker)
            {
                if (dicRunCounter.ContainsKey(taskId))
                {
                    dicRunCounter.Remove(taskId);
                }
            }
        }
    }
}
