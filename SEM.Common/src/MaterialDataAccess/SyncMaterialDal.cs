/*
 * Writes material synced from Baidu into the per-account JSON files whose paths MaterialDal
 * supplies: plans, units, keywords and monitor folders. Each Save method maps the incoming
 * entities to the stored SEM types and appends them to the file's list through a JsonStore.Update
 * callback. None of them looks for an entry with the same ID. Replacing a set therefore means
 * clearing it first, as DelMonitorFolder does for folders.
 */
using System.Collections.Generic;
using System.Linq;
using SEM.Ajax.Supplier;
using SEM.Ajax.Supplier.AjaxModel;
using SEM.Autobid.Common;
using SEM.Autobid.Common.SEMModelExtension;
using SEM.Common;

namespace SEM.MaterialDataAccess
{
    /// <summary>
    /// 保存从百度同步下来的物料
    /// </summary>
    public class SyncMaterialDal
    {
        public void DelPlan(long accountId, long planId)
        {
            new MaterialDal().DeletePlans(accountId, new[] { planId });
        }

        public void SavePlan(long accountId, IEnumerable<PlanEntity> plans)
        {
            // Status is cast straight from the entity's numeric status to PlanStatus, so both must
            // use the same codes.
            JsonStore.Update<List<SEMPlanData>>(MaterialDal.PlansFile(accountId), list => list.AddRange(plans.Select(p =>
                new SEMPlanData { ID = p.PlanId, Name = p.PlanName, Status = (PlanStatus)p.Status, MPriceFactor = p.MPriceFactor })));
        }

        public void SaveUnit(long accountId, long planId, IEnumerable<UnitEntity> units)
        {
            JsonStore.Update<List<SEMUnitData>>(MaterialDal.UnitsFile(accountId), list => list.AddRange(units.Select(u =>
                new SEMUnitData { ID = u.UnitId, Name = u.UnitName, PlanID = u.PlanId, Status = (UnitStatus)u.Status })));
        }

        public void SaveKeywords(long accountId, IEnumerable<KeywordEntity> keywords)
        {
            // CPC is cost divided by clicks, e.g. 12.5 over 5 clicks gives 2.5. With zero clicks
            // it stays 0 instead of dividing by zero.
            JsonStore.Update<List<SEMWordData>>(MaterialDal.KeywordsFile(accountId), list => list.AddRange(keywords.Select(k => new SEMWordData
            {
                ID = k.KeywordId, Name = k.Keyword, PlanID = k.PlanId, ParentID = k.UnitId, Price = k.Price, PcQScore = k.PcQScore, MQScore = k.MQScore,
                MatchType = (WordMatchType)k.MatchType, Pause = k.Pause, Status = (WordStatus)k.Status, Impressions = k.Impressions, Clicks = k.Clicks,
                TotalCost = k.Cost, CPC = k.Clicks > 0 ? k.Cost / k.Clicks : 0f
            })));
        }

        public void DelMonitorFolder(long accountId)
        {
            // Overwrites the folder file with an empty list, so a following SaveMonitorFolder
            // starts from nothing rather than appending to old folders.
            JsonStore.Write(MaterialDal.MonitorFoldersFile(accountId), new List<SEMMonitorFolder>());
        }

        public void SaveMonitorFolder(long accountId, IEnumerable<MonitorFolderEntity> folders)
        {
            JsonStore.Update<List<SEMMonitorFolder>>(MaterialDal.MonitorFoldersFile(accountId), list => list.AddRange(folders.Select(f =>
                new SEMMonitorFolder { Id = f.FolderId, Name = f.FolderName, KeywordIds = f.KeywordIds.ToList() })));
        }
    }
}
