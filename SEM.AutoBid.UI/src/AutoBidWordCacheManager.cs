/*
 * Keeps one keyword list per task id in a process-wide dictionary, and every member guards it with
 * the same lock. GetTaskWords loads a task's list on first use from the task in
 * AutoBidTaskCacheManager through TaskBll. Later calls return that same list instance, so every
 * caller shares and changes one copy. AddWords, RemoveWords and UpdatePlanFactor only touch tasks
 * already loaded. ResetWords drops entries so the next get reloads them, and SetTaskWords replaces
 * an entry outright.
 */
using System.Collections.Generic;
using System.Linq;
using SEM.Autobid.Common.KeywordModel;
using SEM.AutoBid.Business;
using SEM.AutoBid.UI.AutoBid.Biding;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 各任务的关键词缓存：第一次取时读任务保存的关键词，之后各处（列表、竞价、计划任务）用同一份
    /// </summary>
    public static class AutoBidWordCacheManager
    {
        private static readonly object locker = new object();
        /// <summary>
        /// A missing key means the task is not loaded yet. Values are handed to callers as-is, so
        /// the lock covers only the calls in this class, not what callers later do with a returned
        /// list.
        /// </summary>
        private static readonly Dictionary<int, List<AutoBidKeyword>> dicWords = new Dictionary<int, List<AutoBidKeyword>>();

        /// <summary>
        /// 缓存中没有时从任务缓存中找到任务，读它保存的关键词；任务不在任务缓存中时返回null
        /// </summary>
        public static List<AutoBidKeyword> GetTaskWords(int taskId)
        {
            lock (locker)
            {
                if (!dicWords.ContainsKey(taskId))
                {
                    var task = AutoBidTaskCacheManager.GetTask().FirstOrDefault(t => t.Id == taskId);
                    // If the task is not in the task cache, or loading gives null, nothing is
                    // stored and null is returned, so the next call tries again.
                    var words = task == null ? null : TaskBll.Instance.GetTaskKeyword(task, task.AccountId);
                    if (words == null)
                    {
                        return null;
                    }
                    // Copied into a List so AddWords and RemoveWords can use AddRange and
                    // RemoveAll on it.
                    dicWords[taskId] = words.ToList();
                }
                return dicWords[taskId];
            }
        }

        public static void SetTaskWords(int taskId, List<AutoBidKeyword> words)
        {
            lock (locker)
            {
                // Replaces whatever was cached for the task, loaded or not, with the given list
                // instance.
                dicWords[taskId] = words;
            }
        }

        /// <summary>
        /// 只加入已缓存的任务；没有缓存的任务下次取时会读到保存的词
        /// </summary>
        public static void AddWords(int taskId, IEnumerable<AutoBidKeyword> words)
        {
            lock (locker)
            {
                if (dicWords.ContainsKey(taskId))
                {
                    dicWords[taskId].AddRange(words);
                }
            }
        }

        public static void RemoveWords(int taskId, IEnumerable<AutoBidKeyword> words)
        {
            lock (locker)
            {
                if (dicWords.ContainsKey(taskId))
                {
                    // Matching is by KeywordId, not by reference: removing a word with KeywordId 5
                    // drops every cached entry whose KeywordId is 5.
                    var removed = new HashSet<long>(words.Select(w => w.KeywordId));
                    dicWords[taskId].RemoveAll(w => removed.Contains(w.KeywordId));
                }
            }
        }

        /// <summary>
        /// 丢掉这些任务的缓存（同步数据后），下次取时重新读取
        /// </summary>
        public static void ResetWords(IEnumerable<int> taskIds)
        {
            lock (locker)
            {
                foreach (var taskId in taskIds)
                {
                    dicWords.Remove(taskId);
                }
            }
        }

        /// <summary>
        /// 计划的移动出价比例改变后，更新这些任务中该计划的词
        /// </summary>
        public static void UpdatePlanFactor(IEnumerable<int> taskIds, long planId, float factor)
        {
            lock (locker)
            {
                // Task ids with no cached list are skipped.
                foreach (var taskId in taskIds.Where(dicWords.ContainsKey))
                {
                    foreach (var word in dicWords[taskId].Where(w => w.Keyword.PlanID == planId))
                    {
                        word.Keyword.MPriceFactor = factor;
                    }
                }
            }
        }
    }
}
