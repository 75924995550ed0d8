using System.Collections.Generic;
using SEM.Autobid.Common;
using SEM.Autobid.Common.SEMModelExtension;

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

        public void SavePlan(long accountId, IEnumerable<SEMPlanData> plans)
        {
            JsonStore.Update<List<SEMPlanData>>(MaterialDal.PlansFile(accountId), list => list.AddRange(plans));
        }

        public void SaveUnit(long accountId, long planId, IEnumerable<SEMUnitData> units)
        {
            JsonStore.Update<List<SEMUnitData>>(MaterialDal.UnitsFile(accountId), list => list.AddRange(units));
        }

        public void SaveKeywords(long accountId, IEnumerable<SEMWordData> keywords)
        {
            JsonStore.Update<List<SEMWordData>>(MaterialDal.KeywordsFile(accountId), list => list.AddRange(keywords));
        }

        public void DelMonitorFolder(long accountId)
        {
            JsonStore.Write(MaterialDal.MonitorFoldersFile(accountId), new List<SEMMonitorFolder>());
        }

        public void SaveMonitorFolder(long accountId, IEnumerable<SEMMonitorFolder> folders)
        {
            JsonStore.Update<List<SEMMonitorFolder>>(MaterialDal.MonitorFoldersFile(accountId), list => list.AddRange(folders));
        }
    }
}
