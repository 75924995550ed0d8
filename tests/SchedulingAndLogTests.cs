/*
 * Tests that the run manager raises its schedule event for a running, schedule-enabled interval
 * task held in its cache, and raises it again after a handler throws. Also tests that a task's
 * pushed log line and its end line both land in that day's log file under a temporary data folder.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.UI.AutoBid.Biding;
using SEM.AutoBid.UI.AutoBid.Logging;
using SEM.MaterialDataAccess;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class SchedulingAndLogTests
    {
        [Fact]
        public void RunningIntervalTaskIsRunAtTheFirstCheckAndAgainAfterAFailingRun()
        {
            var task = new AutoBidTask { Id = 91, AccountId = 1, TaskStatus = TaskStatus.Running, IsAutoBidScheduleEnabled = true, TaskScheduleType = TaskScheduleType.间隔时间, CycleTimes = 2 };
            // An AutoResetEvent clears after each successful wait, so the second wait below passes
            // only if the event is raised a second time.
            var scheduled = new AutoResetEvent(false);
            var calls = 0;
            // The first run's handler fails; the schedule must go on with the next check.
            Action<AutoBidTask> onSchedule = t => { if (t.Id == 91) { scheduled.Set(); if (++calls == 1) throw new InvalidOperationException("handler failed"); } };
            AutoRunTaskManager.RunTaskBySchedule += onSchedule;
            AutoBidTaskCacheManager.AddTask(1, task);
            try
            {
                AutoRunTaskManager.RunAutoTask();
                // The manager checks once a minute, the first time a minute after it starts.
                Assert.True(scheduled.WaitOne(TimeSpan.FromSeconds(75)));
                Assert.True(scheduled.WaitOne(TimeSpan.FromSeconds(75)));
            }
            finally
            {
                // The manager, cache and event are static, so the task and handler are removed
                // even when an assertion fails.
                AutoBidTaskCacheManager.RemoveTask(1, task);
                AutoRunTaskManager.RunTaskBySchedule -= onSchedule;
            }
        }

        [Fact]
        public void TaskLogLinesAreWrittenToItsFile()
        {
            // A new folder for each run means the log file holds only this test's lines.
            DataAccessFactory.DataFolder = Path.Combine(Path.GetTempPath(), "semlog_" + Guid.NewGuid().ToString("N"));
            var task = new AutoBidTask { Id = 92, AccountId = 1, Name = "鲜花任务" };

            LoggingManager.Instance.PushLog(task, "【鲜花速递】出价2.50 → 3.00");
            LoggingManager.Instance.StopTask(task);

            var file = Path.Combine(LoggingManager.Instance.GetTaskAutoBidLogFolder(task), DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            // The file is read as GB2312, the encoding this test expects for the Chinese text.
            var text = File.ReadAllText(file, Encoding.GetEncoding("GB2312"));
            Assert.Contains("【鲜花速递】出价2.50 → 3.00", text);
            Assert.Contains("竞价任务 鲜花任务 结束。", text);
            Directory.Delete(DataAccessFactory.DataFolder, true);
        }
    }
}
