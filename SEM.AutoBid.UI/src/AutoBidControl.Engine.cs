/*
 * Starts bid tasks for this control and checks them before they run. RunAutoBidBySchedule takes
 * the task's words from AutoBidWordCacheManager, and RunAutoBid() takes the current account, task
 * and wordSource; both call the main RunAutoBid. That method flags the task in the shared
 * AutoBidPool.DicTaskStatus, splits the words into banned, unbanned and position-pending groups,
 * and validates them with CheckTaskBeforeRunning. It then ensures a cookie, resets word statuses
 * and hands only the unbanned words to AutoBidPool.Start, with a callback that syncs keyword data.
 * Scheduled runs log check failures without message boxes and fetch the cookie on the calling
 * thread, while manual runs show message boxes and fetch it behind AsyncMaskRunner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SEM.Autobid.Common.Common;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Engine;
using SEM.Common;
using SEM.AutoBid.UI.AutoBid.Logging;
using SEM.Autobid.Common;
using SEM.Autobid.Common.KeywordModel;
using DevExpress.XtraEditors;
using SEM.Autobid.Common.Cookie;
using SEM.AutoBid.UI.AutoBid.Editing;
using System.Net;
using SEM.AutoBid.Business;
using SEM.API.Service;
namespace SEM.AutoBid.UI
{
    public partial class AutoBidControl : XtraUserControl
    {
        /// <summary>
        /// 修改任务状态
        /// </summary>
        public event Action<AutoBidTask> AutoBidTaskStatusChanged
        {
            // The public event only adds handlers to and removes them from the private
            // autoBidTaskStatusChanged delegate, so both share one subscriber list.
            add { autoBidTaskStatusChanged += value; }
            remove { autoBidTaskStatusChanged -= value; }
        }


        /// <summary>
        /// 运行竞价任务
        /// （计划任务）
        /// </summary>
        public bool RunAutoBidBySchedule(SEMAccountData account, AutoBidTask task)
        {
            // Scheduled runs use the cached words for the task id, not the grid's data, and pass
            // isBySchedule as true so that failures go only to the task log.
            var words = AutoBidWordCacheManager.GetTaskWords(task.Id);
            return RunAutoBid(account, task, words, true);
        }


        /// <summary>
        /// 运行竞价任务
        /// （任务管理操作）
        /// </summary>
        public bool RunAutoBid()
        {
            // A manual run uses whatever account, task and wordSource the control currently holds,
            // with isBySchedule left false.
            return RunAutoBid(this.CurrentAccount, CurrentTask, wordSource);
        }
        /// <summary>
        /// 运行竞价任务
        /// </summary>
        /// <param name="task">竞价任务</param>
        public bool RunAutoBid(SEMAccountData account, AutoBidTask task, List<AutoBidKeyword> words, bool isBySchedule = false)
        {
            bool isExcuting;
            //查看一个任务是否被执行过，
            //获取任务状态
            lock (AutoBidPool.DicTaskStatus)
            {
                if (!AutoBidPool.DicTaskStatus.TryGetValue(task.Id, out isExcuting))
                {
                    AutoBidPool.DicTaskStatus.Add(task.Id, true);
                }
                else
                {
                    AutoBidPool.DicTaskStatus[task.Id] = true;
                }
            }

            // A null or empty word list returns false without clearing the log or writing any
            // message.
            if (words == null ||
                words.Any() == false) return false;
            List<AutoBidKeyword> bannedWords = new List<AutoBidKeyword>();
            var unbannedWords = new List<AutoBidKeyword>();
            var rankingWords = new List<AutoBidKeyword>();
            // Words still waiting for a position go to rankingWords whether or not they are
            // banned; the rest are split by IsBanned. Example: A (WaitingGetPosition, banned), B
            // (Waiting, banned), C (Waiting) gives ranking [A], banned [B], unbanned [C].
            words.ForEach(w =>
            {
                if (w.BidData.Status != AutoBidKeywordStatus.WaitingGetPosition)
                {
                    if (w.IsBanned)
                        bannedWords.Add(w);
                    else
                        unbannedWords.Add(w);
                }
                else
                {
                    rankingWords.Add(w);
                }
            });
            //运行之前清空日志
            ClearLog(task);
            // Passing !isBySchedule means only manual runs show message boxes; every failure is
            // also written to the task log with a timestamp.
            if (!this.CheckTaskBeforeRunning(account, task, unbannedWords, bannedWords, rankingWords, !isBySchedule, out var error))
            {
                AppendLog(task, new[] { $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}任务竞价检查失败：{error}" });
                return false;
            }

            var hasCookie = false;
            // hasCookie is assigned inside either branch and read right after; in the manual
            // branch it is set inside the RunAction lambda.
            if (isBySchedule)//计划任务
            {
                hasCookie = CookieManager.EnsureCookie(account, this);
            }
            else
            {
                AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "同步关键词数据...";
                AsyncMaskRunner.TaskRunnerInstance.RunAction(() =>
                {
                    hasCookie = CookieManager.EnsureCookie(account, this);
                });
            }
            if (!hasCookie)
            {
                AppendLog(task, new[] { $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} 没有有效账户登录，竞价结束。" });
                return false;
            }

            //竞价之前，需要先检查是否有非法词，如果没有，则可以直接开始竞价。
            if (bannedWords.Any() &&
                task.IsForbidKeywordFilterEnabled && task.IsShowForbidKeywordRank)
            {
                // Banned words never bid. They only get a ranking lookup, and only when
                // forbidden-keyword filtering and showing forbidden-keyword rank are both enabled
                // on the task.
                GetPosition(task, bannedWords, task.BidDevice, false);
            }
            // The words about to bid are set to Waiting so the pool starts them from a clean
            // status.
            unbannedWords.ForEach(w =>
            {
                w.BidData.Status = AutoBidKeywordStatus.Waiting;
            });
            //重置所有关键词的状态
            var dbWords = AutoBidWordCacheManager.GetTaskWords(task.Id);
            dbWords.ForEach(w =>
            {
                if (w.BidData.Status != AutoBidKeywordStatus.WaitingGetPosition)
                {
                    w.BidData.Status = AutoBidKeywordStatus.Waiting;
                }
            });
            task.StartAutoBid(unbannedWords);
            AppendLog(task, new[] { $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} 开始竞价..." });
            // The callback passed to AutoBidPool.Start reads the cookie again by account id and
            // syncs the bid words with the server. Summary.StartTime is set after the sync attempt
            // whether or not the sync succeeded.
            AutoBidPool.Start(task, unbannedWords, account, () =>
            {
                var cookieInfo = CookieManager.GetCookie(account.ID);
                AppendLog(task, new[] { $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} 正在更新关键词数据..." });
                try
                {
                    SEM.AutoBid.Business.TaskBll.Instance.SyncAutoBidInfo(account, task, unbannedWords, cookieInfo.Cookie, false, true);
                }
                catch (Exception ex)
                {
                    // Name-resolution and timeout failures are recognised by substrings in the
                    // exception message; both branches write the same log line, and only the
                    // dialog text differs. RunInvokeAction is given this control so the dialog is
                    // shown against the UI.
                    if (ex.Message.Contains("无法解析此远程名称") || ex.Message.Contains("操作超时"))
                    {
                        LogHandlerService.DefaultLogger.WriteLog(ex.Message);
                        CommonCenter.RunInvokeAction(() =>
                        {
                            XtraMessageBox.Show(this, $"更新关键词失败,链接超时。", "更新关键词失败", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }, this, false);

                    }
                    else
                    {
                        LogHandlerService.DefaultLogger.WriteLog(ex.Message);
                        CommonCenter.RunInvokeAction(() =>
                        {
                            XtraMessageBox.Show(this, $"更新关键词失败,请重试。", "更新关键词失败", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }, this, false);
                    }
                }
                task.Summary.StartTime = DateTime.Now;
            });

            // The grid refresh and the status-change notification run only when the started task
            // is the one currently shown.
            LoggingManager.Instance.RunLogRefresh(task);
            CommonCenter.RunInvokeAction(() =>
            {
                if (task.Id == CurrentTask.Id)
                {
                    gridViewWords.RefreshData();
                    OnTaskStatusChanged(task);
                }
            }, this, false);

            return true;
        }
        /// <summary>
        /// 竞价前检查任务
        /// </summary>
        private bool CheckTaskBeforeRunning(SEMAccountData account, AutoBidTask task, List<AutoBidKeyword> words, List<AutoBidKeyword> banedWords, List<AutoBidKeyword> rankingWords, bool isShowMessage, out string errorMsg)
        {
            // The checks run in a fixed order: domains, target positions for the device, max-bid
            // range, minimum price, bid words, running state, running-task limit. The first
            // failure sets errorMsg, optionally shows it, and returns false. When the account uses
            // specified domains, UserSettingDomain must be non-empty; otherwise AccountDomains
            // must be.
            errorMsg = string.Empty;
            if ((!account.IsSpecifiedDomains && (account.AccountDomains == null || account.AccountDomains.Length == 0))
                || (account.IsSpecifiedDomains && (account.UserSettingDomain == null || account.UserSettingDomain.Length == 0)))
            {
                errorMsg = "账户主域名缺失无法竞价，重新添加账户或手动设置主域名。";
                if (isShowMessage)
                {
                    ShowRunTaskErrorMessage(errorMsg);
                }
                return false;
            }
            // PC needs at least one of the left, top or right target positions above zero. Only
            // slots with a positive target have their max bid checked, so a top position of 0
            // means TopMaxBid is ignored. Example: left target 3 with LeftMaxBid below
            // DefaultMinBidLimit fails.
            if (task.BidDevice == BidDevice.PC)
            {
                if (task.LeftDesiredPosition <= 0 && task.TopDesiredPosition <= 0 &&
                    task.RightDesiredPosition <= 0)
                {
                    errorMsg = "请设置PC竞价目标排名。";
                    if (isShowMessage)
                    {
                        ShowRunTaskErrorMessage(errorMsg);
                    }
                    return false;
                }
                if ((task.LeftDesiredPosition > 0 && task.LeftMaxBid < CommonConfigManager.InternalConfig.DefaultMinBidLimit)
                    || (task.TopDesiredPosition > 0 && task.TopMaxBid < CommonConfigManager.InternalConfig.DefaultMinBidLimit)
                     || (task.RightDesiredPosition > 0 && task.RightMaxBid < CommonConfigManager.InternalConfig.DefaultMinBidLimit)
                      || (task.LeftDesiredPosition > 0 && task.LeftMaxBid > CommonConfigManager.InternalConfig.DefaultMaxBidLimit)
                    || (task.TopDesiredPosition > 0 && task.TopMaxBid > CommonConfigManager.InternalConfig.DefaultMaxBidLimit)
                     || (task.RightDesiredPosition > 0 && task.RightMaxBid > CommonConfigManager.InternalConfig.DefaultMaxBidLimit)
                    )
                {
                    errorMsg = $"目标排名的最高限价超出限制范围。({CommonConfigManager.InternalConfig.DefaultMinBidLimit:F1}~{CommonConfigManager.InternalConfig.DefaultMaxBidLimit:F1})";
                    if (isShowMessage)
                    {
                        ShowRunTaskErrorMessage(errorMsg);
                    }
                    return false;
                }
                //开启了最低限价，则竞价最高限价需要大于等于最低限价
                if (task.IsMinPriceEnable)
                {
                    // With the minimum price on, each active slot's max bid must be at least
                    // MinPrice. Example: MinPrice 2.0, top target 1 and TopMaxBid 1.5 fails.
                    if ((task.LeftDesiredPosition > 0 && task.LeftMaxBid < task.MinPrice) ||
                    (task.TopDesiredPosition > 0 && task.TopMaxBid < task.MinPrice) ||
                    (task.RightDesiredPosition > 0 && task.RightMaxBid < task.MinPrice)
                    )
                    {
                        errorMsg = $"该任务启用了最低限价{task.MinPrice:F1}，目标排名的最高限价不能低于此价格。（请修改最高限价或在常用设置中修改最低限价）";
                        if (isShowMessage)
                        {
                            ShowRunTaskErrorMessage(errorMsg);
                        }
                        return false;
                    }
                }
            }
            // Mobile uses only the top and right slots; left settings are ignored here.
            if (task.BidDevice == BidDevice.Mobile)
            {
                if (task.TopDesiredPosition <= 0 &&
                    task.RightDesiredPosition <= 0)
                {
                    errorMsg = "请设置移动竞价目标排名。";
                    if (isShowMessage)
                    {
                        ShowRunTaskErrorMessage(errorMsg);
                    }
                    return false;
                }
                if ((task.TopDesiredPosition > 0 && task.TopMaxBid < CommonConfigManager.InternalConfig.DefaultMinBidLimit)
                     || (task.RightDesiredPosition > 0 && task.RightMaxBid < CommonConfigManager.InternalConfig.DefaultMinBidLimit)
                    || (task.TopDesiredPosition > 0 && task.TopMaxBid > CommonConfigManager.InternalConfig.DefaultMaxBidLimit)
                     || (task.RightDesiredPosition > 0 && task.RightMaxBid > CommonConfigManager.InternalConfig.DefaultMaxBidLimit)
                    )
                {
                    errorMsg = $"目标排名的最高限价超出限制范围。({CommonConfigManager.InternalConfig.DefaultMinBidLimit:F1}~{CommonConfigManager.InternalConfig.DefaultMaxBidLimit:F1})";
                    if (isShowMessage)
                    {
                        ShowRunTaskErrorMessage(errorMsg);
                    }
                    return false;
                }
                //开启了最低限价，则竞价最高限价需要大于等于最低限价
                if (task.IsMinPriceEnable)
                {
                    if (
                    (task.TopDesiredPosition > 0 && task.TopMaxBid < task.MinPrice) ||
                    (task.RightDesiredPosition > 0 && task.RightMaxBid < task.MinPrice)
                    )
                    {
                        errorMsg = $"该任务启用了最低限价{task.MinPrice:F1}，目标排名的最高限价不能低于此价格。（请修改最高限价或在常用设置中修改最低限价）";
                        if (isShowMessage)
                        {
                            ShowRunTaskErrorMessage(errorMsg);
                        }
                        return false;
                    }
                }
            }
            // When no word can bid, the message also says why words were left out: banned words
            // and words still getting a position are named only if those lists are non-empty.
            if (words == null || words.Any() == false)
            {
                errorMsg = $"没有有效竞价词，无法竞价，请添加竞价词。";
                if (banedWords.Any())
                {
                    errorMsg += $"禁止词不参与竞价。";
                }
                if (rankingWords.Any())
                {
                    errorMsg += $"正在获取排名的关键词不能参与竞价。";
                }
                if (isShowMessage)
                {
                    ShowRunTaskErrorMessage(errorMsg);
                }
                return false;
            }
            if (task.TaskStatus == TaskStatus.Running)
            {
                errorMsg = "该任务正在运行。";
                if (isShowMessage)
                {
                    ShowRunTaskErrorMessage(errorMsg);
                }
                return false;
            }
            //检查有多少其他账户开启了任务。
            var tasks = GetTasksFromTaskTree();
            var runningTaskCount = tasks.Where(t => t.TaskStatus == TaskStatus.Running).Count();
            if (runningTaskCount >= CommonConfigManager.InternalConfig.MaxRunningTaskCount)
            {
                errorMsg = $"为保证您的竞价质量，最多同时运行{CommonConfigManager.InternalConfig.MaxRunningTaskCount}个任务，您已经达到运行上限。";
                if (isShowMessage)
                {
                    ShowRunTaskErrorMessage(errorMsg);
                }
                return false;
            }
            return true;
        }
        private void ShowRunTaskErrorMessage(string text)
        {
            // The message box is owned by the application's main form, not by this control.
            XtraMessageBox.Show(CommonCenter.AppMainForm, text, "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        #region 停止竞价
        public bool CancelAutoBid(AutoBidTask task)
        {
            // The single-task overload wraps the task in a one-element array and returns the array
            // overload's result.
            return CancelAutoBid(new AutoBidTask[] { task });
        }
        #endregion
    }
}
