/*
 * Stores auto-bid tasks for every account in one tasks.json, and each task's keywords, logs and
 * bid summaries in per-task files in the account folder. Task edits go through UpdateTask, which
 * applies a change to the entry with the given Id. Keyword edits go through UpdateTaskKeywords,
 * which hands the task's keyword list to a callback, and both use JsonStore.Update. GetTaskKeyword
 * joins the stored task keywords with the account's current keyword data from MaterialDal before
 * returning them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SEM.Autobid.Common;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;

namespace SEM.MaterialDataAccess
{
    /// <summary>
    /// 任务（tasks.json，所有账户的任务，ID 全局唯一）；任务关键词和竞价结果放在账户文件夹的
    /// task_{id}_keywords.json、task_{id}_summaries.json
    /// </summary>
    public class TaskDal
    {
        /// <summary>
        /// Internal so SystemDataDal can remove an account's tasks from the same file.
        /// </summary>
        internal static string TasksFile
        {
            get { return JsonStore.SystemFile("tasks.json"); }
        }

        private static void UpdateTask(int taskId, Action<AutoBidTask> change)
        {
            // Matches are copied to a list before the change runs. An unknown taskId changes
            // nothing.
            JsonStore.Update<List<AutoBidTask>>(TasksFile, tasks => tasks.Where(t => t.Id == taskId).ToList().ForEach(change));
        }

        private static void UpdateTaskKeywords(long accountId, int taskId, Action<List<AutoBidKeyword>> change)
        {
            JsonStore.Update(JsonStore.TaskFile(accountId, taskId, "keywords"), change);
        }

        /// <summary>
        /// 新任务（Id 为 0）分配新的 Id，已有的任务整体替换
        /// </summary>
        public AutoBidTask SaveTask(AutoBidTask task)
        {
            JsonStore.Update<List<AutoBidTask>>(TasksFile, tasks =>
            {
                if (task.Id == 0)
                {
                    // The new Id is one more than the largest stored Id, e.g. stored Ids 3 and 7
                    // give 8, and an empty file gives 1. The Id is written onto the passed object,
                    // which is also what is returned. A nonzero Id that is not yet stored is added
                    // as given.
                    task.Id = tasks.Any() ? tasks.Max(t => t.Id) + 1 : 1;
                }
                // Removing before adding replaces an existing task and moves it to the end of the
                // list.
                tasks.RemoveAll(t => t.Id == task.Id);
                tasks.Add(task);
            });
            return task;
        }

        public IEnumerable<AutoBidTask> GetAllTasks(long accountId)
        {
            return JsonStore.Read<List<AutoBidTask>>(TasksFile).Where(t => t.AccountId == accountId).ToList();
        }

        public void DelTask(int taskId, long accountId)
        {
            JsonStore.Update<List<AutoBidTask>>(TasksFile, tasks => tasks.RemoveAll(t => t.Id == taskId));
            // accountId is needed because the task's files sit in that account's folder. Files
            // that were never created are skipped.
            foreach (var path in new[] { "keywords", "logs", "summaries" }.Select(kind => JsonStore.TaskFile(accountId, taskId, kind)).Where(File.Exists))
            {
                File.Delete(path);
            }
        }

        public void UpdateTaskBaseProperty(int taskId, string propertyName, object value)
        {
            // propertyName must name a public property of AutoBidTask, and value must suit that
            // property's type. The property is looked up once, outside the callback.
            var property = typeof(AutoBidTask).GetProperty(propertyName);
            UpdateTask(taskId, t => property.SetValue(t, value));
        }

        public void UpdateTaskForbidKeywords(int taskId, string[] negativeKeywords, bool isForbidKeywordFilterEnabled, bool isShowForbidKeyword, bool isShowForbidKeywordRank)
        {
            UpdateTask(taskId, t =>
            {
                t.ForbidKeywords = negativeKeywords;
                t.IsForbidKeywordFilterEnabled = isForbidKeywordFilterEnabled;
                t.IsShowForbidKeyword = isShowForbidKeyword;
                t.IsShowForbidKeywordRank = isShowForbidKeywordRank;
            });
        }

        public void UpdateTaskAutoBidSchedule(AutoBidTask task)
        {
            UpdateTask(task.Id, t =>
            {
                t.IsAutoBidScheduleEnabled = task.IsAutoBidScheduleEnabled;
                t.TaskScheduleType = task.TaskScheduleType;
                t.ScheduleStartTime = task.ScheduleStartTime;
                t.ScheduleEndTime = task.ScheduleEndTime;
                t.CycleTimes = task.CycleTimes;
                t.IntervalMinuteTime = task.IntervalMinuteTime;
            });
        }

        public void UpdateTaskAutoBigGroup(AutoBidTask task)
        {
            UpdateTask(task.Id, t =>
            {
                t.IsGroupAutoBidEnabled = task.IsGroupAutoBidEnabled;
                t.GroupBidType = task.GroupBidType;
                t.GroupDomain = task.GroupDomain;
            });
        }

        /// <summary>
        /// 已在任务中的词不再添加
        /// </summary>
        public void TaskAddKeyword(int taskId, long accountId, IEnumerable<AutoBidKeyword> keywords)
        {
            UpdateTaskKeywords(accountId, taskId, list =>
            {
                var existing = new HashSet<long>(list.Select(k => k.KeywordId));
                // HashSet.Add returns false for IDs already in the task and for repeats within the
                // input. With stored IDs 1 and 2 and input 2, 3, 3, only the first 3 is added.
                list.AddRange(keywords.Where(k => existing.Add(k.KeywordId)).ToList());
            });
        }

        public void DeleteKeywords(long accountId, int taskId, IEnumerable<long> keywordIds)
        {
            UpdateTaskKeywords(accountId, taskId, list => list.RemoveAll(k => keywordIds.Contains(k.KeywordId)));
        }

        /// <summary>
        /// 用传入的词替换任务中 KeywordId 相同的词
        /// </summary>
        public void UpdateKeywords(long accountId, int taskId, IEnumerable<AutoBidKeyword> keywords)
        {
            var updated = new Dictionary<long, AutoBidKeyword>();
            foreach (var keyword in keywords)
            {
                // If the input repeats a KeywordId, the last one wins. Keywords not already in the
                // task are not added.
                updated[keyword.KeywordId] = keyword;
            }
            UpdateTaskKeywords(accountId, taskId, list =>
            {
                for (int i = 0; i < list.Count; i++)
                {
                    AutoBidKeyword keyword;
                    if (updated.TryGetValue(list[i].KeywordId, out keyword))
                    {
                        list[i] = keyword;
                    }
                }
            });
        }

        public void UpdateReplaceKeyword(long accountId, int taskId, long keywordId, string replaceKeyword)
        {
            UpdateTaskKeywords(accountId, taskId, list => list.Where(k => k.KeywordId == keywordId).ToList().ForEach(k => k.ReplaceKeyword = replaceKeyword));
        }

        /// <summary>
        /// 任务的词带上账户中关键词的最新数据（复制来的词也归这个任务）；没有词时返回空列表
        /// </summary>
        public IEnumerable<AutoBidKeyword> GetTaskKeyword(int taskId, long accountId)
        {
            // ToDictionary throws if the account's keywords repeat an ID.
            var words = new MaterialDal().GetAllKeyword(accountId).ToDictionary(w => w.ID);
            var list = JsonStore.Read<List<AutoBidKeyword>>(JsonStore.TaskFile(accountId, taskId, "keywords"));
            foreach (var keyword in list)
            {
                SEMWordData word;
                // TaskId and the refreshed Keyword are set only on the returned objects; nothing
                // is written back to the task file. Keywords no longer in the account keep their
                // stored data.
                keyword.TaskId = taskId;
                if (words.TryGetValue(keyword.KeywordId, out word))
                {
                    keyword.Keyword = word;
                }
            }
            return list;
        }

        /// <summary>
        /// 保存取到的排名：按设备写计算机或移动的排名，竞争对手和广告位分布写到计算机的字段，移动时也写到移动的字段
        /// </summary>
        public void UpdateKeywordPositionInfo(long accountId, int taskId, IEnumerable<CurrentPositionInfo> positions, BidDevice deviceType)
        {
            // positions must not repeat a KeywordId, since ToDictionary throws on a duplicate key.
            // Task keywords without a position are left alone.
            var infos = positions.ToDictionary(p => p.KeywordId);
            UpdateTaskKeywords(accountId, taskId, list => list.Where(k => infos.ContainsKey(k.KeywordId)).ToList().ForEach(k =>
            {
                var info = infos[k.KeywordId];
                if (deviceType == BidDevice.Mobile)
                {
                    k.MoblieCurrentPosition = info.CurrentPosition;
                    k.MoblieCurrentPositionType = info.PositionType;
                    k.MobileCompetitorDomain = info.CompetitorDomain;
                    k.MobiAdDistribution = info.AdDistribution;
                }
                else
                {
                    k.PcCurrentPosition = info.CurrentPosition;
                    k.PcCurrentPositionType = info.PositionType;
                }
                // These PC fields and the bid status are written for both devices, so a mobile
                // update also overwrites the PC competitor, distribution and original price.
                k.PcCompetitorDomain = info.PcCompetitorDomain;
                k.PcAdDistribution = info.PcAdDistribution;
                k.PcOriginalPrice = info.PcOriginalPrice;
                k.BidData.Status = info.Status;
            }));
        }

        public void SaveAutoBidSummary(long accountId, int taskId, IEnumerable<AutoBidSummary> autoBidSummaries)
        {
            // Summaries are appended, so earlier runs stay in the file.
            JsonStore.Update<List<AutoBidSummary>>(JsonStore.TaskFile(accountId, taskId, "summaries"), list => list.AddRange(autoBidSummaries));
        }

        public IEnumerable<AutoBidSummary> GetTaskAutoBidSummary(long accountId, int taskId)
        {
            return JsonStore.Read<List<AutoBidSummary>>(JsonStore.TaskFile(accountId, taskId, "summaries"));
        }
    }
}
