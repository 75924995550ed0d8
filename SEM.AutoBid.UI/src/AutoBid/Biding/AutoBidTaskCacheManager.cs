/*
 * Keeps an in-memory map from account id to that account's auto-bid tasks, and every read and
 * write goes through one shared lock. AddTask creates an account's list the first time it is used
 * and adds a task only if no task with the same Id is already there. The RemoveTask overloads drop
 * one task by Id or the whole account entry. The GetTask overloads return one account's list, or
 * gather the tasks of every account into a new list.
 */
using System.Collections.Generic;
using System.Linq;
using SEM.Autobid.Common.TaskModel;

namespace SEM.AutoBid.UI.AutoBid.Biding
{
    /// <summary>
    /// 竞价任务缓存管理器
    /// </summary>
    public static class AutoBidTaskCacheManager
    {
        public static void AddTask(long accountId, AutoBidTask task)
        {
            lock (locker)
            {
                if (!dicTask.ContainsKey(accountId))
                {
                    dicTask.Add(accountId, new List<AutoBidTask>());
                }

                List<AutoBidTask> tasks = dicTask[accountId];
                // Duplicates are judged by Id alone, so adding another object that has an existing
                // Id leaves the stored task in place.
                if (!tasks.Any(t => t.Id == task.Id))
                {
                    dicTask[accountId].Add(task);
                }
            }
        }

        public static void RemoveTask(long accountId, AutoBidTask task)
        {
            lock (locker)
            {
                if (dicTask.ContainsKey(accountId))
                {
                    List<AutoBidTask> tasks = dicTask[accountId];
                    tasks.RemoveAll(t => t.Id == task.Id);
                }
            }
        }

        public static void RemoveTask(long accountId)
        {
            lock (locker)
            {
                if (dicTask.ContainsKey(accountId))
                {
                    dicTask.Remove(accountId);
                }
            }
        }

        public static List<AutoBidTask> GetTask(long accountId)
        {
            lock (locker)
            {
                if (dicTask.ContainsKey(accountId))
                {
                    // This returns the stored list itself. An unknown account gets a new empty
                    // list that is never put in the map, so adding to that list registers nothing.
                    return dicTask[accountId];
                }
                else
                {
                    return new List<AutoBidTask>(0);
                }
            }
        }

        public static List<AutoBidTask> GetTask()
        {
            lock (locker)
            {
                // This builds a fresh list on each call, with tasks in account order, so a caller
                // can change it without touching the map.
                List<AutoBidTask> tasks = new List<AutoBidTask>();
                foreach (KeyValuePair<long, List<AutoBidTask>> kvp in dicTask)
                {
                    tasks.AddRange(kvp.Value);
                }

                return tasks;
            }
        }

        private static readonly object locker = new object();
        private static readonly Dictionary<long, List<AutoBidTask>> dicTask = new Dictionary<long, List<AutoBidTask>>();
    }
}
