/*
 * Handles auto-bid lifecycle events for the control: manual cancellation, pool notices for
 * finished or cancelled plans, per-word price changes and completions, rank-count updates, and the
 * check made when the app closes. Cancelling and finishing share one save sequence: end the task,
 * save its cached keywords, gather each word's lastLogs and logs into one batch, stop its logging
 * and save its summary. Grid and rank-count updates go through CommonCenter.RunInvokeAction, and
 * the grid is touched only for the task currently shown. OnTaskStatusChanged then refreshes the
 * trees, word view, progress and waiting-rank count, and the progress and rank subscribers are
 * reached through custom event accessors.
 */
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Common;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Business;
using SEM.AutoBid.Engine;
using SEM.AutoBid.UI.AutoBid;
using SEM.AutoBid.UI.AutoBid.Logging;
using SEM.AutoBid.UI.AutoBid.Nodes;
using SEM.AutoBid.UI.Properties;
using SEM.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SEM.AutoBid.UI
{
    public partial class AutoBidControl : XtraUserControl
    {
        private static List<long> WaitingLoginAccountIds = new List<long>();

        /// <summary>
        /// 取消竞价
        /// </summary>
        /// <param name="tasks"></param>
        public bool CancelAutoBid(IEnumerable<AutoBidTask> tasks)
        {
            // The per-task teardown is handed to AsyncRunner.Run together with a busy message for
            // the main form.
            AsyncRunner.Run(CommonCenter.AppMainForm, "cancel task", "正在取消竞价任务...", delegate
            {
                foreach (AutoBidTask task in tasks)
                {
                    bool value = false;
                    // The pool's shared status entry for this Id is set to false before QuitBid.
                    // The entry is added if the pool has never seen this Id, and overwritten
                    // otherwise.
                    if (!AutoBidPool.DicTaskStatus.TryGetValue(task.Id, out value))
                    {
                        AutoBidPool.DicTaskStatus.Add(task.Id, false);
                    }
                    else
                    {
                        AutoBidPool.DicTaskStatus[task.Id] = false;
                    }

                    AutoBidPool.QuitBid(task);
                    task.EndAutoBid();
                    //组装keyword并保存最新数据
                    List<AutoBidKeyword> taskWords = AutoBidWordCacheManager.GetTaskWords(task.Id);
                    TaskBll.Instance.UpdateKeywords(task.AccountId, task.Id, taskWords);

                    //保存竞价日志
                    List<AutoBidLog> logs = new List<AutoBidLog>();
                    // Each word can carry two log collections. Both are appended, lastLogs first,
                    // and a null one is skipped, so a task with no logs still saves an empty
                    // batch.
                    foreach (AutoBidKeyword word in taskWords)
                    {
                        if (word.BidData.lastLogs != null)
                        {
                            logs.AddRange(word.BidData.lastLogs);
                        }

                        if (word.BidData.logs != null)
                        {
                            logs.AddRange(word.BidData.logs);
                        }
                    }

                    TaskBll.Instance.SaveAutoBidLog(task.AccountId, task.Id, logs);
                    LoggingManager.Instance.StopTask(task);

                    //保存summary
                    TaskBll.Instance.SaveAutoBidSummary(task.AccountId, task.Id, new AutoBidSummary[] { task.Summary });

                    //记录item
                    this.AppendLog(task, new string[] { String.Format("{0} 竞价任务被手动停止", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) });
                }
            });

            AutoBidTask currentTask = this.CurrentTask;
            // The view is refreshed only when the shown task is among those cancelled, matched on
            // both AccountId and Id. The tasks sequence is enumerated again here, after the loop.
            if (currentTask != null && tasks.Any(t => t.AccountId == currentTask.AccountId && t.Id == currentTask.Id))
            {
                OnTaskStatusChanged(currentTask);
            }

            // This always reports true, and OnAppClosing does not use the result.
            return true;
        }

        /// <summary>
        /// Subscribers of autoBidTaskStatusChanged are notified first. Then the task tree, adding
        /// tree, word control and progress are refreshed, and last the waiting-for-rank count is
        /// recomputed from a new GetingPositionInfo built on CurrentAccount.
        /// </summary>
        private void OnTaskStatusChanged(AutoBidTask currentTask)
        {
            if (autoBidTaskStatusChanged != null)
            {
                autoBidTaskStatusChanged(currentTask);
            }

            RefreshTaskTreeControl(currentTask);
            RefreshAddingTreeControl(currentTask);
            RefreshAutoBidWordControl(currentTask);

            RefreshTaskProgressControl(currentTask);

            //刷新等待获取排名中数量
            CommonCenter.RunInvokeAction(delegate
            {
                GetingPositionInfo gpInfo = new GetingPositionInfo(CurrentAccount, currentTask);
                int count = gpInfo.GetTaskWaitingGetRankCount(currentTask.Id);
                RefreshWaitingGetRank(count);
            }, this);
        }

        /// <summary>
        /// Runs the same save sequence as cancellation, but without setting DicTaskStatus, calling
        /// QuitBid or appending a stop line. It then flags the finished node, refreshes the view
        /// and shows a notice.
        /// </summary>
        private void AutoBidPool_PlanCompleted(AutoBidTask plan)
        {
            plan.EndAutoBid();
            //组装keyword并保存最新数据
            List<AutoBidKeyword> taskWords = AutoBidWordCacheManager.GetTaskWords(plan.Id);
            TaskBll.Instance.UpdateKeywords(plan.AccountId, plan.Id, taskWords);

            //保存竞价日志
            List<AutoBidLog> logs = new List<AutoBidLog>();
            foreach (AutoBidKeyword word in taskWords)
            {
                if (word.BidData.lastLogs != null)
                {
                    logs.AddRange(word.BidData.lastLogs);
                }

                if (word.BidData.logs != null)
                {
                    logs.AddRange(word.BidData.logs);
                }
            }

            TaskBll.Instance.SaveAutoBidLog(plan.AccountId, plan.Id, logs);
            LoggingManager.Instance.StopTask(plan);

            //保存summary
            TaskBll.Instance.SaveAutoBidSummary(plan.AccountId, plan.Id, new AutoBidSummary[] { plan.Summary });

            CustomTaskNode curNode = this.CurrentTaskNode;

            // curNode.ID is read directly, so a current task node must exist when a plan
            // completes. A finished plan that is not selected gets its node marked
            // IsWaitingChckedUp.
            if (plan.Id != curNode.ID)
            {
                CustomTaskNode finishedNode = this.GetCustomNodeByTask(plan);
                if (finishedNode != null)
                {
                    finishedNode.IsWaitingChckedUp = true;
                }
            }

            CommonCenter.RunInvokeAction(delegate
            {
                // For the shown task, the grid is reloaded and the full status refresh runs. For
                // any other task, only the task tree is refreshed.
                if (IsCurrentTask(plan.Id))
                {
                    this.gridViewWords.RefreshData();
                    OnTaskStatusChanged(plan);
                }
                else
                {
                    RefreshTaskTree();
                }
            }, this);

            // The notice carries the time as HH:mm:ss and the plan name, for both normal
            // completion and a pool-side cancellation.
            Notifier.Show(CommonCenter.AppMainForm, "系统提示", String.Format("[{0}] 任务【{1}】竞价结束。{2}", DateTime.Now.ToString("HH:mm:ss"), plan.Name, Environment.NewLine), Resources.Info_16);
        }

        private void AutoBidPool_PlanCaneled(AutoBidTask plan)
        {
            // A cancellation from the pool is handled exactly like a completion, including the
            // save, the node flag and the notice.
            AutoBidPool_PlanCompleted(plan);
        }

        void AutoBidPool_PlanLog(AutoBidTask plan, string logMsg)
        {
            LoggingManager.Instance.PushLog(plan, logMsg);
        }

        private void AutoBidPool_WordChange(AutoBidTask plan, AutoBidKeyword word)
        {
            // A row is refreshed for a price change only when the internal config enables showing
            // price changes and the word belongs to the displayed task.
            if (CommonConfigManager.InternalConfig.IsShowPriceChangeOnGrid && this.IsCurrentTask(plan.Id))
            {
                Action act = delegate
                {
                    // The word's index in wordSource is mapped to a grid row handle. A handle
                    // below zero means there is no row to refresh, so nothing is redrawn.
                    int rowHandle = this.gridViewWords.GetRowHandle(wordSource.IndexOf(word));
                    if (rowHandle >= 0)
                    {
                        this.gridViewWords.RefreshRow(rowHandle);
                    }
                };

                CommonCenter.RunInvokeAction(act, this);
            }
        }

        /// <summary>
        /// 关键词竞价完成
        /// </summary>
        /// <param name="plan"></param>
        /// <param name="word"></param>
        private void AutoBidPool_WordCompleted(AutoBidTask plan, AutoBidKeyword word)
        {
            if (this.IsCurrentTask(plan.Id))
            {
                Action act = delegate
                {
                    int rowHandle = this.gridViewWords.GetRowHandle(wordSource.IndexOf(word));
                    if (rowHandle >= 0)
                    {
                        this.gridViewWords.RefreshRow(rowHandle);
                    }
                    // Unlike a price change, a completed word also re-raises progress, so
                    // subscribers receive the new completed count.
                    RefreshTaskProgressControl(plan);
                };

                CommonCenter.RunInvokeAction(act, this);
            }
        }

        void GetRank_WordCompleted(int taskID, int count)
        {
            // The count reported by the ranking step reaches subscribers only when it belongs to
            // the displayed task.
            if (this.IsCurrentTask(taskID))
            {
                Action act = delegate
                {                    
                    RefreshWaitingGetRank(count);
                };

                CommonCenter.RunInvokeAction(act, this);
            }
        }

        /// <summary>
        /// Subscribers are stored in the field taskProgressChanged, which RefreshTaskProgressControl
        /// raises with the total and completed word counts.
        /// </summary>
        public event Action<AutoBidTask, int, int> TaskProgressChanged
        {
            add { taskProgressChanged += value; }
            remove { taskProgressChanged -= value; }
        }

        /// <summary>
        /// Subscribers are stored in waitingGetRankChanged, which RefreshWaitingGetRank raises with
        /// the count.
        /// </summary>
        public event Action<int> waitingGetRank
        {
            add { waitingGetRankChanged += value; }
            remove { waitingGetRankChanged -= value; }
        }

        private void RefreshTaskProgressControl(AutoBidTask currentTask)
        {
            // With no subscriber, nothing is raised and RefreshSummaryBase is not called.
            if (taskProgressChanged != null)
            {
                // When a summary exists, RefreshSummaryBase(true) runs before WordTotalCount and
                // WordCompletedCount are read. With no task or no summary, subscribers receive 0
                // and 0.
                if (currentTask != null && currentTask.Summary != null)
                {
                    currentTask.Summary.RefreshSummaryBase(true);
                    taskProgressChanged(currentTask, currentTask.Summary.WordTotalCount, currentTask.Summary.WordCompletedCount);
                }
                else
                {
                    taskProgressChanged(currentTask, 0, 0);
                }
            }
        }

        private void RefreshWaitingGetRank(int count)
        {
            if (waitingGetRankChanged != null)
            {
                waitingGetRankChanged(count);
            }
        }

        /// <summary>
        /// 程序退出
        /// </summary>
        /// <returns></returns>
        public bool OnAppClosing(bool isForce = false)
        {
            // Before the auto-bid page has loaded, this returns true straight away and skips both
            // the running-task check and SaveLayout.
            if (!this.IsAutoBidPageLoaded)
            {
                return true;
            }

            List<AutoBidTask> totalTask = this.GetTasksFromTaskTree();
            // Only tasks in the Running status count as running. These are the ones that are
            // asked about and then cancelled.
            IEnumerable<AutoBidTask> tasks = totalTask.Where(t => t.TaskStatus == TaskStatus.Running);
            if (tasks.Any())
            {
                // isForce skips the confirmation and cancels the running tasks directly. Otherwise
                // any answer but OK stops the close by returning false.
                if (!isForce)
                {
                    DialogResult dr = XtraMessageBox.Show(this, "有正在执行竞价的任务，确定关闭软件吗？", "询问", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (dr != DialogResult.OK)
                    {
                        return false;
                    }
                }

                this.CancelAutoBid(tasks);
            }

            // The layout is saved on every close that gets past the checks above, whether or not
            // any tasks were cancelled.
            this.SaveLayout();
            return true;
        }
    }
}
