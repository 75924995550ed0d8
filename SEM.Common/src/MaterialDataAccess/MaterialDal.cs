/*
 * Reads an account's plans, units, keywords and monitor folders from its JSON files and offers
 * keyword queries on top of them. Every keyword query goes through GetAllKeyword. That method
 * reads all three files and fills in each keyword's plan name, mobile price factor and unit name
 * before filtering in memory, so each query rereads the files. DeletePlans is the only write, and
 * it cascades the removal from plans to units and keywords.
 */
using System.Collections.Generic;
using System.Linq;
using SEM.Autobid.Common;
using SEM.Autobid.Common.SEMModelExtension;

namespace SEM.MaterialDataAccess
{
    /// <summary>
    /// 读取账户的物料：plans.json、units.json、keywords.json、monitorfolders.json
    /// </summary>
    public class MaterialDal
    {
        internal static string PlansFile(long accountId)
        {
            return JsonStore.AccountFile(accountId, "plans.json");
        }

        internal static string UnitsFile(long accountId)
        {
            return JsonStore.AccountFile(accountId, "units.json");
        }

        internal static string KeywordsFile(long accountId)
        {
            return JsonStore.AccountFile(accountId, "keywords.json");
        }

        internal static string MonitorFoldersFile(long accountId)
        {
            return JsonStore.AccountFile(accountId, "monitorfolders.json");
        }

        /// <summary>
        /// 删除计划及其单元和关键词
        /// </summary>
        public void DeletePlans(long accountId, long[] planIds)
        {
            JsonStore.Update<List<SEMPlanData>>(PlansFile(accountId), plans => plans.RemoveAll(p => planIds.Contains(p.ID)));
            // Units and keywords are matched by PlanID, so a keyword is removed with its plan even
            // when its unit is missing.
            JsonStore.Update<List<SEMUnitData>>(UnitsFile(accountId), units => units.RemoveAll(u => planIds.Contains(u.PlanID)));
            JsonStore.Update<List<SEMWordData>>(KeywordsFile(accountId), words => words.RemoveAll(w => planIds.Contains(w.PlanID)));
        }

        public List<SEMPlanData> GetAllPlan(long accountId)
        {
            return JsonStore.Read<List<SEMPlanData>>(PlansFile(accountId));
        }

        public List<SEMUnitData> GetAllUnit(long accountId)
        {
            return JsonStore.Read<List<SEMUnitData>>(UnitsFile(accountId));
        }

        /// <summary>
        /// 关键词带上所在计划的名称和移动出价比例、所在单元的名称
        /// </summary>
        public List<SEMWordData> GetAllKeyword(long accountId)
        {
            // ToDictionary throws on duplicate plan or unit IDs in the files.
            var plans = GetAllPlan(accountId).ToDictionary(p => p.ID);
            var units = GetAllUnit(accountId).ToDictionary(u => u.ID);
            var words = JsonStore.Read<List<SEMWordData>>(KeywordsFile(accountId));
            foreach (var word in words)
            {
                SEMPlanData plan;
                SEMUnitData unit;
                // A keyword with no matching plan or unit keeps the name and factor values that
                // were read from its own file.
                if (plans.TryGetValue(word.PlanID, out plan))
                {
                    word.PlanName = plan.Name;
                    word.MPriceFactor = plan.MPriceFactor;
                }
                if (units.TryGetValue(word.ParentID, out unit))
                {
                    word.UnitName = unit.Name;
                }
            }
            return words;
        }

        public List<SEMWordData> GetKeywordByCondition(long accountId, List<long> keywordIds)
        {
            // Example: IDs [7, 9] return the keywords with those IDs. Unknown IDs are skipped, and
            // the order follows keywords.json.
            return GetAllKeyword(accountId).Where(w => keywordIds.Contains(w.ID)).ToList();
        }

        /// <summary>
        /// 为 null 的条件不过滤
        /// </summary>
        public List<SEMWordData> GetKeywordByCondition(long accountId, List<long> planIds, List<long> unitIds)
        {
            // Passing both lists as null returns all keywords, while an empty list matches
            // nothing.
            return GetAllKeyword(accountId).Where(w => (planIds == null || planIds.Contains(w.PlanID))
                && (unitIds == null || unitIds.Contains(w.ParentID))).ToList();
        }

        /// <summary>
        /// 计划中名称包含任一搜索词的关键词；planIds 为 null 时搜索所有计划
        /// </summary>
        public List<SEMWordData> GetKeywordsForSearch(long accountId, IEnumerable<long> planIds, IEnumerable<string> searchKeywords)
        {
            // An empty searchKeywords list matches nothing, while an empty string inside it
            // matches every name.
            return GetAllKeyword(accountId).Where(w => (planIds == null || planIds.Contains(w.PlanID))
                && searchKeywords.Any(s => w.Name.Contains(s))).ToList();
        }

        /// <summary>
        /// 计划名、单元名、关键词都按包含搜索，空的条件不过滤
        /// </summary>
        public List<SEMWordData> GetKeywordsForSearchByPUW(long accountId, IEnumerable<long> planIds, string planName, string unitName, string searchKeywords)
        {
            // A plan or unit name missing after the lookup counts as empty, so a non-empty name
            // filter excludes that keyword.
            return GetAllKeyword(accountId).Where(w => (planIds == null || planIds.Contains(w.PlanID))
                && (string.IsNullOrEmpty(planName) || (w.PlanName ?? string.Empty).Contains(planName))
                && (string.IsNullOrEmpty(unitName) || (w.UnitName ?? string.Empty).Contains(unitName))
                && (string.IsNullOrEmpty(searchKeywords) || w.Name.Contains(searchKeywords))).ToList();
        }

        public List<SEMMonitorFolder> GetMonitorFolders(long accountId)
        {
            return JsonStore.Read<List<SEMMonitorFolder>>(MonitorFoldersFile(accountId));
        }

        public Dictionary<long, int> GetUnitKeywordCount(long accountId)
        {
            // Counts come from keywords.json alone, with no plan or unit lookup. Units without
            // keywords are absent from the result rather than counted as zero.
            return JsonStore.Read<List<SEMWordData>>(KeywordsFile(accountId)).GroupBy(w => w.ParentID).ToDictionary(g => g.Key, g => g.Count());
        }
    }
}
