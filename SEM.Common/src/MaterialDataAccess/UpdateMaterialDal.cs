/*
 * Applies edits to one account's stored plans, units and keywords. The BaseInfo methods take a map
 * from object ID to a float array with fixed slots, decoded with Convert.ToInt32 and enum casts.
 * The BaseProperty methods set one named property through JsonStore.SetProperty. Every method
 * returns true once its update call returns. In the BaseInfo methods, map IDs that match no stored
 * entry are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SEM.Autobid.Common;
using SEM.Common;

namespace SEM.MaterialDataAccess
{
    /// <summary>
    /// 修改账户的物料
    /// </summary>
    public class UpdateMaterialDal
    {
        /// <summary>
        /// 计划信息：[0] 计划状态
        /// </summary>
        public bool UpdatePlanBaseInfo(long accountId, IDictionary<long, float[]> planInfos)
        {
            JsonStore.Update<List<SEMPlanData>>(MaterialDal.PlansFile(accountId), plans => plans.Where(p => planInfos.ContainsKey(p.ID)).ToList()
                .ForEach(p => p.Status = (PlanStatus)Convert.ToInt32(planInfos[p.ID][0])));
            return true;
        }

        public bool UpdatePlanBaseProperty(long accountId, string propertyName, IEnumerable<long> objectIds, object value)
        {
            // Distinct keeps ToDictionary from throwing on repeated IDs, and every ID maps to the
            // same value.
            return UpdatePlanBaseProperty(accountId, propertyName, objectIds.Distinct().ToDictionary(id => id, id => value));
        }

        public bool UpdatePlanBaseProperty(long accountId, string propertyName, IDictionary<long, object> objects)
        {
            JsonStore.SetProperty<SEMPlanData>(MaterialDal.PlansFile(accountId), p => p.ID, propertyName, objects);
            return true;
        }

        /// <summary>
        /// 单元信息：[0] 单元出价（不保存），[1] 单元状态
        /// </summary>
        public bool UpdateUnitBaseInfo(long accountId, IDictionary<long, float[]> unitInfos)
        {
            JsonStore.Update<List<SEMUnitData>>(MaterialDal.UnitsFile(accountId), units => units.Where(u => unitInfos.ContainsKey(u.ID)).ToList()
                .ForEach(u => u.Status = (UnitStatus)Convert.ToInt32(unitInfos[u.ID][1])));
            return true;
        }

        public bool UpdateKeywordBaseProperty(long accountId, string propertyName, IEnumerable<long> objectIds, object value)
        {
            JsonStore.SetProperty<SEMWordData>(MaterialDal.KeywordsFile(accountId), w => w.ID, propertyName,
                objectIds.Distinct().ToDictionary(id => id, id => value));
            return true;
        }

        public bool UpdateKeywordPrice(long accountId, IDictionary<long, float> keywordPrices)
        {
            JsonStore.Update<List<SEMWordData>>(MaterialDal.KeywordsFile(accountId), words => words.Where(w => keywordPrices.ContainsKey(w.ID)).ToList()
                .ForEach(w => w.Price = keywordPrices[w.ID]));
            return true;
        }

        /// <summary>
        /// 关键词信息：[0] 出价，[1] 关键词状态，[2] 暂停（1 为暂停），[3] 匹配方式
        /// </summary>
        public bool UpdateKeywordBaseInfo(long accountId, IDictionary<long, float[]> keywordInfos)
        {
            JsonStore.Update<List<SEMWordData>>(MaterialDal.KeywordsFile(accountId), words => words.Where(w => keywordInfos.ContainsKey(w.ID)).ToList()
                .ForEach(w =>
                {
                    var info = keywordInfos[w.ID];
                    w.Price = info[0];
                    w.Status = (WordStatus)Convert.ToInt32(info[1]);
                    // Pause is true only when slot 2 rounds to 1, e.g. 1.0 or 0.7; values such as
                    // 0 or 2 leave it false. Each array needs four slots.
                    w.Pause = Convert.ToInt32(info[2]) == 1;
                    w.MatchType = (WordMatchType)Convert.ToInt32(info[3]);
                }));
            return true;
        }
    }
}
