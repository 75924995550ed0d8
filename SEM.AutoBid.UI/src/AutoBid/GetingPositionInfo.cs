/*
 * Holds one account's keyword queue for position lookups, with a PC list and a mobile list of
 * waiting words and a finished list for each device. Producers queue words with PushWaitingWord.
 * Workers take batches of up to five with PopFirstWaitingWord and report each finished word
 * through PushCompletedWord, and a consumer drains the results with PopCompletedWord.
 * leftWordCount rises once per device list a new word joins and falls once per completed report,
 * so IsCompleted turns true when these balance.
 */
using SEM.Autobid.Common;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SEM.AutoBid.UI.AutoBid
{
    public class GetingPositionInfo//当前账户正在查词的关键词信息
    {
        /// <summary>
        /// Count of word-and-device entries queued as new and not yet reported complete. It starts
        /// at 0, so IsCompleted is true before anything is pushed.
        /// </summary>
        public int leftWordCount = 0;
        /// <summary>
        /// 当前账户
        /// </summary>
        public SEMAccountData Account { get; private set; }
        /// <summary>
        /// 当前账户正在查词的任务
        /// </summary>
        public AutoBidTask Task { get; private set; }
        public GetingPositionInfo(SEMAccountData account, AutoBidTask task)
        {
            this.Account = account;
            this.Task = task;
        }
        object wordLocker = new object();
        List<AutoBidKeyword> wordsSoursePc = new List<AutoBidKeyword>();
        List<AutoBidKeyword> wordsSourseMobile = new List<AutoBidKeyword>();
        object completedWordLocker = new object();
        List<AutoBidKeyword> completedPcWordSourse = new List<AutoBidKeyword>();
        List<AutoBidKeyword> completedMobileWordSourse = new List<AutoBidKeyword>();
        /// <summary>
        /// Starting at Mobile makes the first pop prefer the PC list.
        /// </summary>
        BidDevice lastPopDevice = BidDevice.Mobile;
        object leftWordCountLocker = new object();
        //取回查排名的队列
        public List<AutoBidKeyword> PopFirstWaitingWord(out BidDevice device)
        {
            // The device alternates: after a PC batch the next call tries mobile, and after a
            // mobile batch it tries PC. When the preferred list is empty, the call returns null
            // without trying the other list but flips lastPopDevice, so null means "try again",
            // not "both empty". Example: last pop PC, mobile empty, PC holds 7; the calls return
            // null, then 5 PC words, then null, then the last 2.
            lock (wordLocker)
            {
                if (lastPopDevice != BidDevice.PC && wordsSoursePc.Any())//取pc
                {
                    List<AutoBidKeyword> words = new List<AutoBidKeyword>();
                    // Words come from the front of the list, so each device queue is first in,
                    // first out; fewer than five are returned when the list runs short.
                    for (int count = 1; count <= 5; count++)//单次吐出5个关键词
                    {
                        if (wordsSoursePc.Count <= 0)
                            break;

                        AutoBidKeyword keyword = wordsSoursePc[0];
                        wordsSoursePc.RemoveAt(0);

                        words.Add(keyword);
                    }
                    device = BidDevice.PC;

                    lastPopDevice = BidDevice.PC;

                    return words;
                }
                else if (lastPopDevice != BidDevice.Mobile && wordsSourseMobile.Any())//pc没有,则取移动
                {
                    List<AutoBidKeyword> words = new List<AutoBidKeyword>();
                    for (int count = 1; count <= 5; count++)//单次吐出5个关键词
                    {
                        if (wordsSourseMobile.Count <= 0)
                            break;

                        AutoBidKeyword keyword = wordsSourseMobile[0];
                        wordsSourseMobile.RemoveAt(0);

                        words.Add(keyword);
                    }
                    device = BidDevice.Mobile;

                    lastPopDevice = BidDevice.Mobile;

                    return words;
                }
                if (lastPopDevice == BidDevice.PC)
                {
                    lastPopDevice = BidDevice.Mobile;
                }
                else
                {
                    lastPopDevice = BidDevice.PC;
                }
            }
            device = BidDevice.PC;
            return null;
        }
        /// <summary>
        /// 放入一个关键词
        /// </summary>
        /// <param name="word"></param>
        public void PushWaitingWord(AutoBidKeyword word, BidDevice device, bool isNewWord = true)
        {
            PushWaitingWord(new AutoBidKeyword[] { word }, device, isNewWord);
        }
        /// <summary>
        /// For PCAndMobile the same words join both lists. Only new words get the waiting status
        /// and raise the counter, once per list, so three new PCAndMobile words add 6. Re-queued
        /// words (isNewWord false) keep their status and are already counted.
        /// </summary>
        public void PushWaitingWord(IEnumerable<AutoBidKeyword> words, BidDevice device, bool isNewWord = true)
        {
            if (words != null && words.Any()) lock (wordLocker)
                {
                    if (device == BidDevice.PC || device == BidDevice.PCAndMobile)
                    {
                        wordsSoursePc.AddRange(words);
                        if (isNewWord)
                        {
                            foreach (AutoBidKeyword word in words)
                            {
                                word.BidData.Status = AutoBidKeywordStatus.WaitingGetPosition;
                            }
                            // The counter lock is always the inner one, here inside wordLocker and
                            // in PushCompletedWord inside completedWordLocker.
                            lock (leftWordCountLocker)
                            {
                                this.leftWordCount = leftWordCount + words.Count();
                            }
                        }
                    }
                    if (device == BidDevice.Mobile || device == BidDevice.PCAndMobile)
                    {
                        wordsSourseMobile.AddRange(words);
                        if (isNewWord)
                        {
                            foreach (AutoBidKeyword word in words)
                            {
                                word.BidData.Status = AutoBidKeywordStatus.WaitingGetPosition;
                            }
                            lock (leftWordCountLocker)
                            {
                                this.leftWordCount = leftWordCount + words.Count();
                            }
                        }
                    }
                }
        }
        /// <summary>
        /// Any device marks the word Complete, but only PC or Mobile adds it to a finished list and
        /// lowers the counter by one. A word queued for both devices needs one report per device.
        /// </summary>
        public void PushCompletedWord(AutoBidKeyword word, BidDevice device)
        {
            lock (completedWordLocker)
            {
                lock (leftWordCountLocker)
                {
                    word.BidData.Status = AutoBidKeywordStatus.Complete;

                    if (device == BidDevice.PC)
                    {
                        completedPcWordSourse.Add(word);
                        leftWordCount--;
                    }
                    if (device == BidDevice.Mobile)
                    {
                        completedMobileWordSourse.Add(word);
                        leftWordCount--;
                    }
                }
            }
        }
        /// <summary>
        /// Swaps in a fresh list under the lock, so later PushCompletedWord calls never touch the
        /// list handed back. Devices other than PC or Mobile get null.
        /// </summary>
        public IEnumerable<AutoBidKeyword> PopCompletedWord(BidDevice device)
        {
            lock (completedWordLocker)
            {
                if (device == BidDevice.PC)
                {
                    var completedKeywords = completedPcWordSourse;
                    completedPcWordSourse = new List<AutoBidKeyword>();
                    return completedKeywords;
                }
                if (device == BidDevice.Mobile)
                {
                    var completedKeywords = completedMobileWordSourse;
                    completedMobileWordSourse = new List<AutoBidKeyword>();
                    return completedKeywords;
                }
            }
            return null;
        }
        //所有关键词是否已经完成
        public bool IsCompleted
        {
            get
            {
                bool result;
                lock (leftWordCountLocker)
                {
                    result = (leftWordCount == 0);
                }
                return result;
            }
        }
        /// <summary>
        /// 获取任务正在等待查词的关键词 pc+ mobile
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public int GetTaskWaitingGetRankCount(int taskID)
        {
            // A word waiting on both devices counts twice, and batches already taken by
            // PopFirstWaitingWord are not counted.
            lock (wordLocker)
            {
                int count = 0;
                if (wordsSoursePc.Any())
                {
                    count += wordsSoursePc.Where(w => w.TaskId == taskID).Count();
                }
                if (wordsSourseMobile.Any())
                {
                    count += wordsSourseMobile.Where(w => w.TaskId == taskID).Count();
                }
                return count;
            }
        }
    }
}
