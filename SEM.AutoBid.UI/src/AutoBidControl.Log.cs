/*
 * Keeps a rolling buffer of log lines for each task, capped at InternalConfig.LogControlCapacity,
 * and shows the buffer of the task that is currently selected. New lines come in through
 * Instance_LogStringPopRefresh and go to AppendLog. AppendLog trims the oldest lines under
 * logLocker and then redraws the editor if the task is the current one. ClearLog and
 * RefreshLogEditor read and replace the same dicTaskLogs entries under the same lock, and every
 * change to the editor goes through CommonCenter.RunInvokeAction. The buttons below open the
 * summary and history dialogs for CurrentTask and open its log folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SEM.AutoBid.UI.AutoBid.Logging;
using SEM.Autobid.Common.TaskModel;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Common;
namespace SEM.AutoBid.UI
{
    public partial class AutoBidControl
    {
        /// <summary>
        /// 添加日志
        /// </summary>
        private void AppendLog(AutoBidTask task, IEnumerable<string> logs)
        {
            // Null or empty input does nothing, not even a redraw.
            if (logs != null && logs.Any())
            {
                lock (logLocker)
                {
                    if (!dicTaskLogs.ContainsKey(task.Id))
                    {
                        // The new list is sized to the cap, so it does not grow past its first
                        // allocation.
                        dicTaskLogs.Add(task.Id, new List<string>(CommonConfigManager.InternalConfig.LogControlCapacity));
                    }
                    int logCount = logs.Count();
                    int logItemCount = dicTaskLogs[task.Id].Count;
                    // This is how many lines are left over once the new ones are added. For
                    // example, with a cap of 100, 95 stored lines and 10 incoming, the overflow is
                    // 5: the oldest 5 are removed and 100 lines remain.
                    int overLogCount = logItemCount + logCount - CommonConfigManager.InternalConfig.LogControlCapacity;
                    if (overLogCount > 0)
                    {
                        if (overLogCount <= logItemCount)
                        {
                            dicTaskLogs[task.Id].RemoveRange(0, overLogCount);
                            dicTaskLogs[task.Id].AddRange(logs);
                        }
                        else
                        {
                            // Here the incoming batch alone is larger than the cap. For example,
                            // with 20 stored lines, 150 incoming and a cap of 100, the overflow is
                            // 70, so Skip(50) keeps only the last 100 incoming lines.
                            dicTaskLogs[task.Id].Clear();
                            dicTaskLogs[task.Id].AddRange(logs.Skip(overLogCount - logItemCount));
                        }
                    }
                    else
                    {
                        dicTaskLogs[task.Id].AddRange(logs);
                    }
                }

                // The redraw happens outside the lock, and RefreshLogEditor takes logLocker
                // itself.
                if (IsCurrentTask(task.Id))
                {
                    RefreshLogEditor(task);
                }
            }
        }

        /// <summary>
        /// 清除日志
        /// </summary>
        private void ClearLog(AutoBidTask task)
        {
            if (task != null)
            {
                lock (logLocker)
                {
                    if (dicTaskLogs.ContainsKey(task.Id))
                    {
                        // The existing list is replaced rather than cleared. A task that has no
                        // entry is not given one, so a later redraw takes the reset branch.
                        dicTaskLogs[task.Id] = new List<string>();
                    }

                    if (IsCurrentTask(task.Id))
                    {
                        CommonCenter.RunInvokeAction(() =>
                        {
                            memoEditLog.Text = string.Empty;
                        }, this, false);
                    }
                }
            }
        }

        private void RefreshLogEditor(AutoBidTask task)
        {
            lock (logLocker)
            {
                // A null task, or a task that has never logged, falls to the branch that resets
                // the editor.
                if (task != null && dicTaskLogs.ContainsKey(task.Id))
                {
                    CommonCenter.RunInvokeAction(() =>
                    {
                        this.memoEditLog.Text = string.Empty;
                        // The whole buffer is joined into one newline-separated string, so the
                        // editor is filled in a single append.
                        string log = string.Join(Environment.NewLine, dicTaskLogs[task.Id].ToArray());
                        logTextBox.AppendText(log);
                    }, this, true);
                }
                else
                {
                    CommonCenter.RunInvokeAction(() =>
                    {
                        this.memoEditLog.Reset();
                        this.memoEditLog.Text = string.Empty;
                    }, this, false);
                }
            }
        }

        /// <summary>
        /// 初始化日志控件
        /// </summary>
        private void RefreshAutoBidLogControl(AutoBidTask currentTask)
        {
            // The log panel is disabled when no task is selected.
            splitContainerLog.Panel2.Enabled = currentTask != null;
            RefreshLogEditor(currentTask);
        }


        private void Instance_LogStringPopRefresh(AutoBidTask task, IEnumerable<string> logs)
        {
            AppendLog(task, logs);
        }

        #region 竞价记录

        private void simpleButtonBidDetail_Click(object sender, EventArgs e)
        {
            using (AutoBidSummaryForm f = new AutoBidSummaryForm(CurrentTask))
            {
                // The dialog's handler is subscribed only while the modal dialog is open, so
                // progress events reach it. It is removed after ShowDialog returns so that the
                // disposed form is no longer called.
                this.TaskProgressChanged += f.AutoBidControl_TaskProgressChanged;
                f.ShowDialog(this);
                this.TaskProgressChanged -= f.AutoBidControl_TaskProgressChanged;
            }
        }

        private void simpleButtonHistory_Click(object sender, EventArgs e)
        {
            using (AutoBidHistoryForm f = new AutoBidHistoryForm(CurrentTask))
            {
                f.ShowDialog(this);
            }
        }

        private void simpleButtonLogFolder_Click(object sender, EventArgs e)
        {
            string logFolder= LoggingManager.Instance.GetTaskAutoBidLogFolder(CurrentTask);
            // If the folder does not exist, nothing happens and no message is shown.
            if (System.IO.Directory.Exists(logFolder))
            {
                // Mono cannot shell-open a folder (Process.Start throws and the program ends), so
                // under Linux the folder is handed to xdg-open.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // The path is wrapped in quotes so that a folder path containing spaces
                    // reaches xdg-open as one argument.
                    System.Diagnostics.Process.Start("xdg-open", "\"" + logFolder + "\"");
                }
                else
                {
                    System.Diagnostics.Process.Start(logFolder);
                }
            }
        }

        #endregion
    }
}
