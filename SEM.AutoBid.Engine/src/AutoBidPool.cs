/*
 * Runs automatic bidding for a task: a task thread calls the sync callback, queues the words left
 * in NormalWaitBid and starts one or three workers that take words from the queue until it is
 * empty. Each word goes to a WordBidder, which crawls the live rank, compares it with a target
 * slot and uploads raised or lowered prices step by step until the goal is kept, the max bid is
 * hit, or a crawl or upload fails. Runs maps a task ID to every thread started for it, which lets
 * QuitBid cancel them and wait. The events carry log lines, per-word status changes and task
 * completion or cancellation to listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Cookie;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Business;
using SEM.Common;
using SEM.CrawlerComm;
using SEM.CrawlerEngine.Entity;
using SEM.CrawlerEngine.Service;

namespace SEM.AutoBid.Engine
{
    /// <summary>
    /// 竞价引擎：每个任务一个线程，先同步关键词，再按竞价速度同时竞价几个词；
    /// 每个词反复查排名、调价，直到达到目标排名或最高限价
    /// </summary>
    public static class AutoBidPool
    {
        public delegate void PlanCompletedEvent(AutoBidTask plan);
        public delegate void PlanCaneledEvent(AutoBidTask plan);
        public delegate void WordChangedEvent(AutoBidTask plan, AutoBidKeyword word);
        public delegate void WordCompletedEvent(AutoBidTask plan, AutoBidKeyword word);
        public delegate void PlanLogEvent(AutoBidTask plan, string logMsg);

        public static event PlanCompletedEvent PlanCompleted;
        public static event PlanCaneledEvent PlanCaneled;
        public static event WordChangedEvent WordChanged;
        public static event WordCompletedEvent WordCompleted;
        public static event PlanLogEvent PlanLog;

        /// <summary>
        /// 任务ID - 是否在竞价（界面开始和取消竞价时设置）
        /// </summary>
        public static Dictionary<int, bool> DicTaskStatus = new Dictionary<int, bool>();

        /// <summary>
        /// 任务ID - 该任务的竞价线程（任务线程及其竞价词的线程）
        /// </summary>
        private static readonly Dictionary<int, List<CustomThread>> Runs = new Dictionary<int, List<CustomThread>>();

        /// <summary>
        /// 开始竞价：beforeBid同步关键词（健康的词排队待竞价），然后竞价排队中的词，结束后任务回到停止状态
        /// </summary>
        public static void Start(AutoBidTask task, List<AutoBidKeyword> words, SEMAccountData account, Action beforeBid)
        {
            // Registered in Runs before any thread starts, so a QuitBid that comes at once still
            // finds the list and cancels whatever it holds by then.
            var threads = new List<CustomThread>();
            lock (Runs)
                Runs[task.Id] = threads;
            var thread = CustomThread.Start("auto bid " + task.Id, () =>
            {
                if (beforeBid != null)
                    beforeBid();
                // Built after beforeBid has run, so only words that the sync left in NormalWaitBid
                // are bid; words in any other state stay untouched.
                var queue = new Queue<AutoBidKeyword>(words.Where(w => w.BidData.Status == AutoBidKeywordStatus.NormalWaitBid));
                Log(task, string.Format("{0}个关键词排队竞价", queue.Count));
                // MiddleSpeed allows up to 3 workers and any other speed 1, capped by the queue
                // length; e.g. 2 queued words at MiddleSpeed start 2 workers, and an empty queue
                // starts none.
                var workerCount = Math.Min(queue.Count, task.BidSpeed == BidSpeed.MiddleSpeed ? 3 : 1);
                // Each worker signals once in its finishing callback, so Wait returns after all
                // have drained the queue; with zero workers the count starts at zero and Wait
                // returns at once.
                var done = new CountdownEvent(workerCount);
                for (var i = 0; i < workerCount; i++)
                {
                    var worker = CustomThread.Start("auto bid word", () =>
                    {
                        while (true)
                        {
                            AutoBidKeyword word;
                            // The lock makes the Count check and Dequeue one step, so two workers
                            // never take the same word or dequeue from an empty queue.
                            lock (queue)
                            {
                                if (queue.Count == 0)
                                    return;
                                word = queue.Dequeue();
                            }
                            // Run catches every failure except an interruption by ending the word,
                            // so one bad word does not stop the loop; an interruption escapes and
                            // ends this worker.
                            new WordBidder(task, account, word).Run();
                        }
                    }, arg => done.Signal());
                    // Workers are recorded so QuitBid cancels them together with the task thread.
                    lock (threads)
                        threads.Add(worker);
                }
                try
                {
                    done.Wait();
                }
                catch (ThreadInterruptedException)
                {
                    // 竞价被取消：等词的线程都结束，把排队中、竞价中和上传出价中的词放回待竞价，任务才结束
                    done.Wait();
                    // Complete, Skipped and Exception words are left out, so they keep the result
                    // they reached before cancellation.
                    var unfinished = new[] { AutoBidKeywordStatus.NormalWaitBid, AutoBidKeywordStatus.竞价中, AutoBidKeywordStatus.Uploading };
                    foreach (var word in words.Where(w => unfinished.Contains(w.BidData.Status)))
                    {
                        word.BidData.Status = AutoBidKeywordStatus.Waiting;
                        if (WordChanged != null)
                            WordChanged(task, word);
                    }
                    // Rethrowing keeps the task thread from ending as a normal return.
                    throw;
                }
            }, arg =>
            {
                // Removed first, so a QuitBid that arrives from here on returns at once instead of
                // waiting on finished threads.
                lock (Runs)
                    Runs.Remove(task.Id);
                if (arg.Exception != null)
                    LogHandlerService.DefaultLogger.WriteLog(arg.Exception);
                // Called on both the completed and the cancelled path, before either event is
                // raised.
                task.EndAutoBid();
                Log(task, arg.IsCancelled ? "竞价已取消" : "竞价结束");
                if (arg.IsCancelled)
                {
                    if (PlanCaneled != null)
                        PlanCaneled(task);
                }
                else if (PlanCompleted != null)
                    PlanCompleted(task);
            });
            // Worker threads may already be in the list by now; QuitBid cancels whatever the list
            // holds at the moment it copies it.
            lock (threads)
                threads.Add(thread);
        }

        /// <summary>
        /// 停止任务的竞价，等到它的线程都已结束
        /// </summary>
        public static void QuitBid(AutoBidTask task)
        {
            List<CustomThread> threads;
            // A task that is not bidding has no entry, so QuitBid does nothing for it.
            lock (Runs)
                if (!Runs.TryGetValue(task.Id, out threads))
                    return;
            CustomThread[] current;
            // Copied under the lock because the task thread may still be adding workers while
            // cancellation runs.
            lock (threads)
                current = threads.ToArray();
            foreach (var thread in current)
                thread.Cancel();
            // Polls every 50 ms and blocks the caller until each copied thread reports Completed.
            while (current.Any(t => t.Status != ThreadWorkerStates.Completed))
                Thread.Sleep(50);
        }

        /// <summary>
        /// Prefixes the local time to the second; nothing is built or sent when PlanLog has no
        /// subscriber.
        /// </summary>
        private static void Log(AutoBidTask task, string message)
        {
            if (PlanLog != null)
                PlanLog(task, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, message));
        }

        /// <summary>
        /// 一个词的竞价
        /// </summary>
        private class WordBidder
        {
            /// <summary>
            /// The index order of these arrays is what Slot compares: on PC BaiduLeft ranks ahead
            /// of BaiduTop ahead of BaiduRight, while mobile has only BaiduTop then BaiduRight.
            /// </summary>
            private static readonly PositionType[] PcTypes = { PositionType.BaiduLeft, PositionType.BaiduTop, PositionType.BaiduRight };
            private static readonly PositionType[] MobileTypes = { PositionType.BaiduTop, PositionType.BaiduRight };

            private readonly AutoBidTask task;
            private readonly SEMAccountData account;
            private readonly AutoBidKeyword word;
            private readonly bool mobile;

            public WordBidder(AutoBidTask task, SEMAccountData account, AutoBidKeyword word)
            {
                this.task = task;
                this.account = account;
                this.word = word;
                mobile = task.BidDevice == BidDevice.Mobile;
            }

            private PositionType[] Types { get { return mobile ? MobileTypes : PcTypes; } }

            public void Run()
            {
                // A new list for each run, so log entries from an earlier bid of this word are
                // dropped.
                word.BidData.logs = new List<AutoBidLog>();
                try
                {
                    Bid();
                }
                catch (Exception ex) when (ex is ThreadInterruptedException || ex.InnerException is ThreadInterruptedException)
                {
                    // 竞价被取消（上传出价时中断被包在 WebException 里）：词的状态由任务线程处理
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure is logged and ends only this word with Exception status,
                    // letting the worker go on to the next word.
                    LogHandlerService.DefaultLogger.WriteLog(ex);
                    End(AutoBidKeywordStatus.Exception, DetailInfo.ServerException, "竞价出错：" + ex.Message);
                }
            }

            private void Bid()
            {
                var data = word.BidData;
                SetStatus(AutoBidKeywordStatus.竞价中, "开始竞价，出价" + data.BidPric.ToString("F2"));
                // The first reading also fills the Original position fields; when the crawl fails
                // the word has already been ended as Skipped.
                if (!ReadPosition(true))
                    return;
                // Target area and max bid are fixed from this first reading; later rank changes do
                // not switch them.
                var target = Target();
                var maxBid = target == PositionType.BaiduLeft ? task.LeftMaxBid : target == PositionType.BaiduTop ? task.TopMaxBid : task.RightMaxBid;
                // goal is the desired rank turned into a slot; e.g. on PC with target BaiduTop and
                // desired rank 2, goal = 1*100+2 = 102, so any left rank or top rank 1 or 2 counts
                // as reached.
                var goal = Slot(target, Desired(target));
                // Stays -1 until some price meets the goal; from then on the loop only lowers, and
                // losing the goal brings back this price.
                var lastGood = -1f;
                while (true)
                {
                    var price = data.BidPric;
                    // A smaller slot is a better place; no show gives int.MaxValue, which never
                    // meets the goal.
                    if (Slot() <= goal)
                    {
                        // 达到目标排名：保持，或在排名不变的前提下逐步降价
                        lastGood = price;
                        // One step down but not below MemoryMinBid; e.g. 1.50 without assigned
                        // precision steps 0.15 to 1.35, and when the floor is at or above the
                        // price the loop stops here.
                        var lower = Round(Math.Max(data.MemoryMinBid, price - Step(price)));
                        if (task.StrategyReachedPosition == StrategyReachedPosition.Keep || lower >= price)
                            break;
                        if (!Upload(lower) || !ReadPosition(false))
                            return;
                        continue;
                    }
                    // Only reachable after the goal was met once and a later cut lost it.
                    if (lastGood > 0)
                    {
                        // 降价后排名下降，恢复上一次达到目标的出价
                        if (!Upload(lastGood) || !ReadPosition(false))
                            return;
                        break;
                    }
                    // The raise below is capped at maxBid, so once the price equals the cap this
                    // check ends the climb instead of looping there.
                    if (price >= maxBid)
                    {
                        // 最高限价达不到目标：保持最高限价，或恢复竞价前的出价
                        var final = task.StrategyOverlimitedPrice == StrategyOverlimitedPrice.RestoreOriginal ? data.OriginalBid : maxBid;
                        if (final != price && !Upload(final))
                            return;
                        End(AutoBidKeywordStatus.Skipped, DetailInfo.OverMaxBid, string.Format("最高限价{0:F2}达不到目标排名，出价{1:F2}", maxBid, data.BidPric));
                        return;
                    }
                    // Raise by one step, capped at maxBid; e.g. price 0.80, max 1.00, step
                    // max(0.1, 0.08) = 0.1 gives 0.90.
                    if (!Upload(Round(Math.Min(maxBid, price + Step(price)))) || !ReadPosition(false))
                        return;
                }
                // Every break lands here: Keep, the price floor reached, or lastGood restored, and
                // all of them count as Complete.
                End(AutoBidKeywordStatus.Complete, DetailInfo.None, string.Format("达到目标排名，出价{0:F2}", data.BidPric));
            }

            /// <summary>
            /// 目标位置：词所在的位置设置了目标排名时就是该位置，否则（包括无展现）是设置了目标排名的最靠后的位置
            /// </summary>
            private PositionType Target()
            {
                var current = (PositionType)word.BidData.PositionType;
                // e.g. on PC with only left and top ranks set and the word shown on the right, the
                // target is BaiduTop, the last area in Types with a desired rank above 0.
                return Types.Contains(current) && Desired(current) > 0 ? current : Types.Last(t => Desired(t) > 0);
            }

            private int Desired(PositionType type)
            {
                // Any type other than BaiduLeft or BaiduTop reads the right-side setting.
                return type == PositionType.BaiduLeft ? task.LeftDesiredPosition : type == PositionType.BaiduTop ? task.TopDesiredPosition : task.RightDesiredPosition;
            }

            /// <summary>
            /// 排名在整页的先后：位置的先后，同一位置内按名次；无展现排在最后
            /// </summary>
            private int Slot()
            {
                var type = (PositionType)word.BidData.PositionType;
                // A rank of 0 or less, or an area outside this device's Types, counts as no show.
                return Types.Contains(type) && word.BidData.CurrentPosition > 0 ? Slot(type, word.BidData.CurrentPosition) : int.MaxValue;
            }

            private int Slot(PositionType type, int rank)
            {
                // Area index times 100 plus rank keeps areas apart while ranks stay under 100;
                // e.g. PC right rank 3 is 2*100+3 = 203.
                return Array.IndexOf(Types, type) * 100 + rank;
            }

            private float Step(float price)
            {
                // An assigned precision wins; otherwise 10% of the price rounded to cents, at
                // least 0.1, e.g. 3.00 gives 0.30 and 0.60 gives 0.1.
                return task.IsAssignPrecisionEnable ? task.AssignedPrecision : Math.Max(0.1f, Round(price * 0.1f));
            }

            private static float Round(float price)
            {
                // Midpoints round away from zero, so 0.125 becomes 0.13 rather than 0.12.
                return (float)Math.Round(price, 2, MidpointRounding.AwayFromZero);
            }

            /// <summary>
            /// 用爬虫取当前设备的排名；取不到时结束该词
            /// </summary>
            private bool ReadPosition(bool isOriginal)
            {
                // Searches ReplaceKeyword when it is set, else the word name, in the task's region
                // and on the task's device.
                var request = BaiduCrawlerRequest.Create(account, CommonCenter.GetSEMRegionById(task.RegionParentApiId, task.RegionChildAjaxId).AjaxId,
                    string.IsNullOrEmpty(word.ReplaceKeyword) ? word.Name : word.ReplaceKeyword, word.IsHealthWord, task.BidDevice);
                request.TaskId = task.Id;
                CrawlerItem item = null;
                // Not disposed: when the word is cancelled during the wait, the crawler still sets it.
                var done = new ManualResetEvent(false);
                // The callback stores the result and signals; WaitOne blocks this worker until the
                // crawl reports back, with or without an error.
                CrawlerService.GetInstance().CrawlAsync(state =>
                {
                    item = (CrawlerItem)state;
                    done.Set();
                }, request);
                done.WaitOne();
                // A crawl error ends the word as Skipped, and the false return makes Bid stop
                // without uploading.
                if (item.Error != null)
                {
                    End(AutoBidKeywordStatus.Skipped, DetailInfo.RealTimeRankNotFound, "获取排名失败：" + item.Error.Message);
                    return false;
                }
                var ad = CrawlerService.GetInstance().GetCrawlerResult(item).AdPositionItem;
                // No ad stores area 0 and NoShow, which Slot treats as last place.
                var type = ad == null ? 0 : (int)ad.Value.PostionType;
                var rank = ad == null ? PositionValue.NoShow : ad.Value.Rank;
                word.BidData.PositionType = type;
                word.BidData.CurrentPosition = rank;
                // The reading is copied to the fields of the task's device; the Original fields
                // are set only on the first reading of a run.
                if (mobile)
                {
                    word.MoblieCurrentPositionType = type;
                    word.MoblieCurrentPosition = rank;
                    if (isOriginal)
                    {
                        word.MoblieOriginalPositionType = type;
                        word.MoblieOriginalPosition = rank;
                    }
                }
                else
                {
                    word.PcCurrentPositionType = type;
                    word.PcCurrentPosition = rank;
                    if (isOriginal)
                    {
                        word.PcOriginalPositionType = type;
                        word.PcOriginalPosition = rank;
                    }
                }
                SetStatus(AutoBidKeywordStatus.竞价中, ad == null ? "无展现" : string.Format("排名：{0}第{1}位", PositionName((PositionType)type), rank));
                return true;
            }

            private static string PositionName(PositionType type)
            {
                return type == PositionType.BaiduLeft ? "左侧" : type == PositionType.BaiduTop ? "上方" : "右侧";
            }

            /// <summary>
            /// 上传新出价（移动任务按移动出价比例换算为计算机出价）；失败时结束该词
            /// </summary>
            private bool Upload(float price)
            {
                // Uploaded prices are PC prices: a mobile price is divided by the keyword's mobile
                // factor, e.g. 1.20 at factor 1.5 uploads 0.80 while BidPric keeps 1.20.
                var pcPrice = Round(mobile ? price / word.Keyword.MPriceFactor : price);
                SetStatus(AutoBidKeywordStatus.Uploading, string.Format("出价{0:F2} → {1:F2}", word.BidData.BidPric, price));
                List<long> failedIds;
                // One keyword per call; failure shows up as its ID in failedIds, not as an
                // exception.
                TaskBll.Instance.UploadPrice(account, CookieManager.GetCookie(account.ID).Cookie, new Dictionary<long, float> { { word.KeywordId, pcPrice } }, out failedIds);
                if (failedIds.Contains(word.KeywordId))
                {
                    End(AutoBidKeywordStatus.Skipped, DetailInfo.UpdatePriceException, "出价上传失败");
                    return false;
                }
                // Local prices change only after a successful upload, so a failed one leaves the
                // last accepted price in BidPric.
                word.Keyword.Price = pcPrice;
                word.BidData.BidPric = price;
                SetStatus(AutoBidKeywordStatus.竞价中, null);
                return true;
            }

            private void SetStatus(AutoBidKeywordStatus status, string message)
            {
                word.BidData.Status = status;
                // A null message skips the log but still raises WordChanged.
                if (message != null)
                    AddLog(message);
                if (WordChanged != null)
                    WordChanged(task, word);
            }

            private void End(AutoBidKeywordStatus status, DetailInfo detail, string message)
            {
                // Detail code and message are stored before SetStatus, so WordChanged listeners
                // already see them; WordCompleted follows.
                word.BidData.DetailInfoCode = detail;
                word.BidData.DetailInfoMsg = message;
                SetStatus(status, message);
                if (WordCompleted != null)
                    WordCompleted(task, word);
            }

            private void AddLog(string message)
            {
                // Each entry goes to the word's own list and, tagged with the word name, to the
                // task log.
                word.BidData.logs.Add(new AutoBidLog { KeywordId = word.KeywordId, Time = DateTime.Now, Message = message });
                Log(task, string.Format("【{0}】{1}", word.Name, message));
            }
        }
    }
}
