/*
 * Gives the rest of the program one entry point for locally stored SEM data: accounts, plans,
 * units, keywords, monitor folders and system settings. Each method asks
 * MaterialDataAccess.DataAccessFactory for a data access object, passes its arguments through
 * unchanged and returns that object's result. Account and configuration calls go to the system
 * data object, reads and plan deletion go to the material object, and edits go to the
 * update-material object. The class keeps no state of its own, so the shared Default instance and
 * any new instance behave the same.
 */
using System.Collections.Generic;

using SEM.Autobid.Common;
namespace SEM.AutoBid.Business
{
    public class LocalDataBLL
    {
        #region 账户相关
        /// <summary>
        /// Unlike GetAllBaiduTuiguangUser, this returns a new empty array on every call and never
        /// reads storage, so callers always get zero accounts from it.
        /// </summary>
        public IEnumerable<SEMAccountData> GetLocalAccounts()
        {
            return new SEMAccountData[] { };
        }

        /// <summary>
        /// 本地保存百度推广账户
        /// </summary>
        public bool SaveBaiduTuiguangUser(SEM.Common.SEMAccount account)
        {
            // The data access object is requested from the factory on every call rather than kept
            // in a field, and its bool result is passed back unchanged.
            return MaterialDataAccess.DataAccessFactory.GetISystemDataDal().SaveBaiduTuiguangUser(account);
        }
        /// <summary>
        /// 本地获取所有百度推广账户
        /// </summary>
        public List<SEMAccountData> GetAllBaiduTuiguangUser()
        {
            return MaterialDataAccess.DataAccessFactory.GetISystemDataDal().GetAllBaiduTuiguangUser();

        }
        /// <summary>
        /// 更新百度推广账户下的域名
        /// </summary>
        public void UpdateAccountDomain(SEMAccountData account)
        {
            MaterialDataAccess.DataAccessFactory.GetISystemDataDal().UpdateAccountDomain(account);

        }

        /// <summary>
        /// 更新百度推广账户
        /// </summary>
        public SEM.Common.SEMAccount UpdateBaiduTuiguangUser(SEM.Common.SEMAccount account)
        {
            return MaterialDataAccess.DataAccessFactory.GetISystemDataDal().UpdateBaiduTuiguangUser(account);

        }
        /// <summary>
        /// 本地删除百度推广账户
        /// </summary>
        public void DeleteBaiduTuiguangUser(IEnumerable<SEMAccountData> accounts)
        {
            MaterialDataAccess.DataAccessFactory.GetISystemDataDal().DeleteBaiduTuiguangUser(accounts);

        }

        #endregion

       #region 计划相关

        /// <summary>
        /// Plan deletion goes through the material data object, not the system data object used for
        /// accounts, and is limited to the given accountId.
        /// </summary>
        public void DeletePlans(long accountId, long[] planIds)
        {
            MaterialDataAccess.DataAccessFactory.GetIMaterialDal().DeletePlans(accountId, planIds);
        }
        #endregion

        #region 系统设置

        /// <summary>
        /// 保存系统设置
        /// </summary>
        /// <param name="configType"></param>
        /// <param name="config"></param>
        public void SaveSystemConfig<T>(SEM.Autobid.Common.ConfigType configType,T config)
        {
            // T is forwarded so the data layer receives the config with its static type, while
            // reading it back through GetSystemConfig gives only an object.
            MaterialDataAccess.DataAccessFactory.GetISystemDataDal().SaveSystemConfig<T>(configType, config);
        }

        /// <summary>
        /// 获取系统设置
        /// </summary>
        /// <param name="configType"></param>
        public object GetSystemConfig(SEM.Autobid.Common.ConfigType configType)
        {
            // Returns an untyped object, so a caller must cast it to the type that was used when
            // the same configType was saved.
            return  MaterialDataAccess.DataAccessFactory.GetISystemDataDal().GetSystemConfig(configType);
        }
        #endregion

        #region 获取素材

        public List<SEMPlanData> GetAllPlan(long accountId)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetAllPlan(accountId);
        }

        public List<SEMUnitData> GetAllUnit(long accountId)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetAllUnit(accountId);
        }

        public List<SEMWordData> GetAllKeyword(long accountId)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetAllKeyword(accountId);
        }

        /// <summary>
        /// This overload selects keywords by their own ids within one account, while the overload
        /// below selects them by plan ids and unit ids.
        /// </summary>
        public List<SEMWordData> GetKeywordByCondition(long accountId, List<long> keywordIds)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetKeywordByCondition(accountId, keywordIds);
        }

        public List<SEMWordData> GetKeywordByCondition(long accountId, List<long> planIds, List<long> unitIds)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetKeywordByCondition(accountId, planIds, unitIds);
        }


        public List<SEMWordData> GetKeywordsForSearch(long accountId, IEnumerable<long> planIds, IEnumerable<string> searchKeywords)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetKeywordsForSearch(accountId, planIds, searchKeywords);
        }

        /// <summary>
        /// Plan name, unit name and search text arrive as separate single strings, unlike
        /// GetKeywordsForSearch, which takes a collection of search terms.
        /// </summary>
        public List<SEMWordData> GetKeywordsForSearchByPUW(long accountId, IEnumerable<long> planIds, string planName, string unitName, string searchKeywords)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetKeywordsForSearchByPUW(accountId, planIds, planName, unitName, searchKeywords);
        }

        public List<SEM.Autobid.Common.SEMModelExtension.SEMMonitorFolder> GetMonitorFolders(long accountId)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetMonitorFolders(accountId);
        }

        public Dictionary<long, int> GetUnitKeywordCount(long accountId)
        {
            return MaterialDataAccess.DataAccessFactory.GetIMaterialDal().GetUnitKeywordCount(accountId);
        }



        #endregion

        #region 修改素材

        /// <summary>
        /// Each id maps to a float array that this method passes on without reading or checking it.
        /// </summary>
        public bool UpdatePlanBaseInfo(long accountId, IDictionary<long, float[]> planInfos)
        {
            return MaterialDataAccess.DataAccessFactory.GetIUpdateMaterialDal().UpdatePlanBaseInfo(accountId, planInfos);
        }

        /// <summary>
        /// Applies one value to the named property of every id in objectIds, while the overload
        /// below takes a separate value for each id.
        /// </summary>
        public bool UpdatePlanBaseProperty(long accountId, string propertyName, IEnumerable<long> objectIds, object value)
        {
            return MaterialDataAccess.DataAccessFactory.GetIUpdateMaterialDal().UpdatePlanBaseProperty(accountId, propertyName, objectIds, value);
        }

        public bool UpdatePlanBaseProperty(long accountId, string propertyName, IDictionary<long, object> objects)
        {
            return MaterialDataAccess.DataAccessFactory.GetIUpdateMaterialDal().UpdatePlanBaseProperty(accountId, propertyName, objects);
        }

        public bool UpdateUnitBaseInfo(long accountId, IDictionary<long, float[]> unitInfos)
        {
            return MaterialDataAccess.DataAccessFactory.GetIUpdateMaterialDal().UpdateUnitBaseInfo(accountId, unitInfos);
        }

        public bool UpdateKeywordBaseProperty(long accountId, string propertyName, IEnumerable<long> objectIds, object value)
        {
            return MaterialDataAccess.DataAccessFactory.GetIUpdateMaterialDal().UpdateKeywordBaseProperty(accountId,propertyName,objectIds,value);
        }

        /// <summary>
        /// Each keyword id maps to a single float price, and the success flag from the
        /// update-material object is returned as is.
        /// </summary>
        public bool UpdateKeywordPrice(long accountId, IDictionary<long,float>keywordPrices )
        {
            return MaterialDataAccess.DataAccessFactory.GetIUpdateMaterialDal().UpdateKeywordPrice(accountId, keywordPrices);
        }

        public bool UpdateKeywordBaseInfo(long accountId, IDictionary<long, float[]> keywordInfos)
        {
            return MaterialDataAccess.DataAccessFactory.GetIUpdateMaterialDal().UpdateKeywordBaseInfo(accountId, keywordInfos);
        }

        #endregion


        /// <summary>
        /// A single shared instance is created when the class is first used. Because the class has
        /// no fields, sharing it carries no state between callers.
        /// </summary>
        public static readonly LocalDataBLL Default = new LocalDataBLL();
    }
}
