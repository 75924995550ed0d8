using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SEM.Autobid.Common;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.UI.AutoBid.Getting;
using SEM.CrawlerEngine.Service;

namespace SEM.AutoBid.UI.AutoBid
{
    /// <summary>
    /// 查排名：每个任务的关键词放入其GetingPositionInfo的队列，由后台线程在爬虫有空闲时分批交给
    /// GettingPositionCrawler；每批结果和全部完成时发出事件
    /// </summary>
    public sealed class GettingPositionManager
    {
        public delegate void GetRankWordCompletedEvent(int taskID, int count);

        /// <summary>
        /// 任务等待查排名的关键词数变化
        /// </summary>
        public static event GetRankWordCompletedEvent GetRankWordCompleted;

        public static GettingPositionManager Instance { get; } = new GettingPositionManager();

        /// <summary>
        /// 任务的关键词全部取到排名
        /// </summary>
        public event Action<AutoBidTask> RefreshPositionCompleted;

        /// <summary>
        /// 一批关键词取到排名
        /// </summary>
        public event Action<AutoBidTask, IEnumerable<AutoBidKeyword>, BidDevice> RefreshChunkCompleted;

        private readonly List<GetingPositionInfo> infos = new List<GetingPositionInfo>();
        private readonly AutoResetEvent wakeUp = new AutoResetEvent(false);

        private GettingPositionManager()
        {
            GettingPositionCrawler.Instance.CrawlAsyncCompleted += (info, word, device) => Completed(info, new[] { word }, device);
            GettingPositionCrawler.Instance.ApiAsyncCompleted += (request, info, words, device) => Completed(info, words, device);
            new Thread(Dispatch) { IsBackground = true, Name = "getting position" }.Start();
        }

        public void RefreshPosiiton(SEMAccountData account, AutoBidTask task, IEnumerable<AutoBidKeyword> words, BidDevice device)
        {
            GetingPositionInfo info;
            lock (infos)
            {
                info = infos.FirstOrDefault(i => i.Task.Id == task.Id);
                if (info == null)
                    infos.Add(info = new GetingPositionInfo(account, task));
            }
            info.PushWaitingWord(words.ToList(), device);
            RaiseWaitingCount(info);
            wakeUp.Set();
        }

        /// <summary>
        /// 爬虫排队的请求少于工作线程数时，取出下一批关键词去查排名
        /// </summary>
        private void Dispatch()
        {
            while (true)
            {
                var fed = false;
                GetingPositionInfo[] current;
                lock (infos)
                    current = infos.ToArray();
                foreach (var info in current)
                {
                    var state = CrawlerService.GetInstance().CrawlerStateStatistics();
                    if (state.Key >= state.Value)
                        break;
                    BidDevice device;
                    var words = info.PopFirstWaitingWord(out device);
                    if (words == null)
                        words = info.PopFirstWaitingWord(out device);
                    if (words == null)
                        continue;
                    fed = true;
                    GettingPositionCrawler.Instance.AsyncGetPosition(info, words, device);
                    RaiseWaitingCount(info);
                }
                if (!fed)
                    wakeUp.WaitOne(500);
            }
        }

        private void Completed(GetingPositionInfo info, IEnumerable<AutoBidKeyword> words, BidDevice device)
        {
            foreach (var word in words)
                info.PushCompletedWord(word, device);
            var chunk = info.PopCompletedWord(device);
            if (chunk != null && chunk.Any() && RefreshChunkCompleted != null)
                RefreshChunkCompleted(info.Task, chunk, device);
            wakeUp.Set();
            lock (infos)
            {
                if (!info.IsCompleted || !infos.Remove(info))
                    return;
            }
            if (RefreshPositionCompleted != null)
                RefreshPositionCompleted(info.Task);
        }

        private static void RaiseWaitingCount(GetingPositionInfo info)
        {
            if (GetRankWordCompleted != null)
                GetRankWordCompleted(info.Task.Id, info.GetTaskWaitingGetRankCount(info.Task.Id));
        }
    }
}
