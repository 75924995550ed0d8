/*
 * Provides one shared business object for auto-bid tasks. It talks to three back ends: an Ajax
 * service reached with a session cookie, an API client built from the account's name, password and
 * token, and data-access objects taken from DataAccessFactory. SyncAutoBidInfo is the central
 * flow. It refreshes account data, stops early when the balance is not positive, and pulls plan,
 * unit and keyword details. It then marks each keyword Normal or Exception with a detail code,
 * resets per-keyword bid state, and optionally stores the results. The price, mobile price factor
 * and match type uploads try the Ajax path first and fall back to the API client when that path
 * fails or reports errors; the remaining methods pass task, keyword, log and summary operations
 * straight to the data layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SEM.Autobid.Common;
using SEM.API.Service;
using SEM.Autobid.Common.KeywordModel;
using SEM.MaterialDataAccess;
using SEM.Common;
using SEM.Autobid.Common.TaskModel;
using System.Threading;
using SEM.Ajax.Supplier;
using System.IO;
namespace SEM.AutoBid.Business
{
    /// <summary> 
    /// 任务相关业务
    /// </summary> 
    public sealed class TaskBll
    {

        /// <summary>
        /// 单一实例
        /// </summary>
        public static TaskBll Instance
        {
            // Returns the shared instance that the static readonly field creates once, when the
            // type is initialized.
            get { return _instance; }
        }

        /// <summary>
        /// 单一实例
        /// </summary>
        private static readonly TaskBll _instance = new TaskBll();


        /// <summary>
        /// 获取计划状态
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="planIds">planIds</param>
        /// <returns>planIds及状态组成的字典 Key-计划ID Val-计划状态</returns>
        public IDictionary<long, PlanStatus> GetPlanStatus(string cookie, IList<long> planIds)
        {
            var result = new Dictionary<long, PlanStatus>();
            try
            {
                // Copies the Ajax service's result into a new dictionary and casts each raw value
                // to PlanStatus. ToDictionary throws if the service yields a key twice, and ids
                // the service does not return are simply absent from the result.
                foreach (var pair in AjaxServiceFactory.GetIAjaxService().GetPlanStatus(cookie, planIds).ToDictionary(p => p.Key, p => p.Value))
                {
                    result.Add(pair.Key, ((PlanStatus)pair.Value));
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 等价竞价信息同步
        /// </summary>
        /// <param name="account">账户</param>
        /// <param name="task">任务</param>
        /// <param name="autoBidKeywords">任务下全部关键词</param>
        /// <param name="cookie">cookie</param>
        /// <param name="isNeedStorage">是否存储数据</param>
        /// <param name="isToBid">提交竞价否</param>
        public Boolean SyncAutoBidInfo(SEMAccountData account, AutoBidTask task, IEnumerable<AutoBidKeyword> autoBidKeywords, string cookie,bool isNeedStorage, Boolean isToBid = false)
        {
            // Declared outside the per-keyword lambda and filled by ref from ErrorCodeHelper, so
            // each holds the last looked-up value and is reassigned just before every use.
            var detailInfoCode = default(SEM.Autobid.Common.KeywordModel.DetailInfo);
            var errorMessage = string.Empty;
            try
            {
                try
                {
                    // A failed account refresh is only logged, so the balance check below then
                    // reads whatever AccountBalance and RegionTarget the account object already
                    // held.
                    SyncAccountData(account);
                }
                catch (Exception ex)
                {
                    LogHandlerService.DefaultLogger.WriteLog(ex);
                }
                // A zero or negative balance marks every keyword BalanceInsufficient and returns
                // false without calling the Ajax service. This is the only false return; other
                // failures propagate as exceptions.
                if (account.AccountBalance <= 0)//账户余额为0或为负数
                {
                    SyncAccountInsufficientBalance(autoBidKeywords);
                    return false;
                }
                // Filled by the Ajax call through ref. Values are read by index below: for plans,
                // element 0 is the plan status; for units, element 1 is the unit status; for
                // keywords, elements 0 to 3 are price, status, pause flag and match type.
                IDictionary<long, float[]> planInfo = new Dictionary<long, float[]>();
                IDictionary<long, float[]> unitInfo = new Dictionary<long, float[]>();
                IDictionary<long, float[]> keywordInfo = new Dictionary<long, float[]>();

                IDictionary<long, string[]> planRegions = new Dictionary<long, string[]>();
                // Ids are collected once per keyword, so they can repeat. Plan and unit ids are
                // de-duplicated before the call, while keyword ids are sent as they are.
                var planIds = autoBidKeywords.Select(p => p.Keyword.PlanID).ToArray();
                var unitIds = autoBidKeywords.Select(p => p.Keyword.ParentID).ToArray();
                var keywordIds = autoBidKeywords.Select(p => p.Keyword.ID).ToArray();
                var regionIds = new int[] { };
                // Collects plans whose promotion region does not cover the task's region; every
                // keyword under such a plan is marked Exception in the loop below.
                var invalidAreaPlanIds = new List<long>(100);//无效推广地域推广计划ID
                try
                {
                    //推广地域
                    regionIds = account.RegionTarget;

                    //同步数据                
                    IDictionary<string, IEnumerable<long>> invalidIds = AjaxServiceFactory.GetIAjaxService().SyncAutoBidInfo(cookie,
                        planIds.Distinct().ToArray(),
                        unitIds.Distinct().ToArray(),
                        keywordIds,ref planInfo,ref unitInfo,ref keywordInfo,ref planRegions);

                    IEnumerable<long> invalidPlanIds;
                    // TryGetValue leaves each variable null when the service returned no list for
                    // that level, and the null checks in the per-keyword loop rely on this.
                    invalidIds.TryGetValue("plan", out invalidPlanIds);
                    IEnumerable<long> invalidUnitIds;
                    invalidIds.TryGetValue("unit", out invalidUnitIds);
                    IEnumerable<long> invalidKeywordIds;
                    invalidIds.TryGetValue("keyword", out invalidKeywordIds);

                    //推广地域
                    if (task.RegionParentApiId != SEMRegion.CurrentRegion.ApiId)
                    {
                        foreach (var keyValuePair in planRegions)
                        {
                            //计划没有设置【推广地域】，按账户推广地域判断
                            if (keyValuePair.Value == null)
                            {
                                // A plan without its own regions is invalid only if the account
                                // region list is non-empty, lacks 9999999 and lacks the task's
                                // parent region. Example: account regions {1, 2} with task parent
                                // 3 make the plan invalid, while an empty account list keeps it.
                                if (regionIds.Any() && Array.IndexOf(regionIds, 9999999) == -1 && Array.IndexOf(regionIds, task.RegionParentApiId) == -1)
                                {
                                    invalidAreaPlanIds.Add(keyValuePair.Key);
                                }
                                continue;
                            }
                            //设置了二级地域
                            if (task.RegionChildAjaxId > 0)
                            {
                                // With a child region set, a plan stays valid if its region
                                // strings contain either the parent API id or the child's API id;
                                // it is invalid only when both are missing. Example: plan regions
                                // {"5"}, parent 1, and a child whose ApiId is 5 leave the plan
                                // valid.
                                if (Array.IndexOf(keyValuePair.Value, task.RegionParentApiId.ToString()) == -1)
                                {
                                    if (Array.IndexOf(keyValuePair.Value, CommonCenter.GetSEMRegionByAjaxId(task.RegionChildAjaxId).ApiId.ToString()) == -1)
                                    {
                                        invalidAreaPlanIds.Add(keyValuePair.Key);
                                        continue;
                                    }
                                }
                            }
                            else
                            {
                                if (Array.IndexOf(keyValuePair.Value, task.RegionParentApiId.ToString()) == -1)
                                {
                                    //未找到一级地域

                                    var parentRegion = CommonCenter.GetSEMRegionByApiId(task.RegionParentApiId);
                                    // Without a child region, a plan that lacks the parent id is
                                    // still valid if it lists any child region of that parent. A
                                    // parent whose Children is null makes the plan invalid.
                                    if (parentRegion.Children == null || !keyValuePair.Value.Any(v => parentRegion.Children.Any(child => child.ApiId.ToString().Equals(v))))
                                    {
                                        invalidAreaPlanIds.Add(keyValuePair.Key);
                                    }
                                }
                            }
                        }
                    }

                    // Checks run in a fixed order, and each failing check overwrites
                    // DetailInfoCode and DetailInfoMsg, so the last failing check wins. Example: a
                    // keyword whose plan is missing and whose plan region is invalid ends with
                    // RegionOperateFailed, not PlanNotExit.
                    autoBidKeywords.ToList().ForEach(autoBidKeyword =>
                    {
                        autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Normal;
                        // Replaces the keyword's previous BidData, discarding earlier detail
                        // codes, messages and bid values before this pass's checks.
                        autoBidKeyword.BidData = new BidData();
                        if (invalidKeywordIds != null && invalidKeywordIds.Contains(autoBidKeyword.KeywordId))
                        {
                            autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Exception;
                            autoBidKeyword.BidData.DetailInfoCode = DetailInfo.KeywordNotExit;
                            autoBidKeyword.BidData.DetailInfoMsg = "关键词不存在";
                        }
                        if (invalidUnitIds != null && invalidUnitIds.Contains(autoBidKeyword.Keyword.ParentID))
                        {
                            autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Exception;
                            autoBidKeyword.BidData.DetailInfoCode = DetailInfo.UnitNotExit;
                            autoBidKeyword.BidData.DetailInfoMsg = "推广单元不存在";
                        }
                        if (invalidPlanIds != null && invalidPlanIds.Contains(autoBidKeyword.Keyword.PlanID))
                        {
                            autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Exception;
                            autoBidKeyword.BidData.DetailInfoCode = DetailInfo.PlanNotExit;
                            autoBidKeyword.BidData.DetailInfoMsg = "推广计划不存在";
                        }


                        // A plan present in planInfo whose status is not Normal makes the keyword
                        // Exception, and ErrorCodeHelper maps that status to a code and message. A
                        // plan missing from planInfo passes this check.
                        if (planInfo.ContainsKey(autoBidKeyword.Keyword.PlanID) && Convert.ToInt32(planInfo[autoBidKeyword.Keyword.PlanID][0]) != (int)PlanStatus.Normal)
                        {
                            autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Exception;
                            ErrorCodeHelper.GetPlanErrorInfo((PlanStatus)Convert.ToInt32(planInfo[autoBidKeyword.Keyword.PlanID][0]), ref detailInfoCode, ref errorMessage);
                            autoBidKeyword.BidData.DetailInfoCode = detailInfoCode;
                            autoBidKeyword.BidData.DetailInfoMsg = errorMessage;
                        }
                        // Same rule for units, but the unit status is read from element 1 of the
                        // unit's values.
                        if (unitInfo.ContainsKey(autoBidKeyword.Keyword.ParentID) && Convert.ToInt32(unitInfo[autoBidKeyword.Keyword.ParentID][1]) != (int)UnitStatus.Normal)
                        {
                            autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Exception;
                            ErrorCodeHelper.GetUnitErrorInfo((UnitStatus)Convert.ToInt32(unitInfo[autoBidKeyword.Keyword.ParentID][1]), ref detailInfoCode, ref errorMessage);
                            autoBidKeyword.BidData.DetailInfoCode = detailInfoCode;
                            autoBidKeyword.BidData.DetailInfoMsg = errorMessage;
                        }
                        // Only keywords the service returned get the status check and the field
                        // refresh below; others keep their previous price, status, pause flag and
                        // match type.
                        if (keywordInfo.ContainsKey(autoBidKeyword.KeywordId))
                        {
                            var keywordValues = keywordInfo[autoBidKeyword.KeywordId];
                            // Only the four review-related statuses make the keyword Exception;
                            // any other status leaves its BidData status unchanged.
                            switch ((WordStatus)Convert.ToInt32(keywordValues[1]))
                            {
                                case WordStatus.NotPassed:
                                case WordStatus.Refused:
                                case WordStatus.PendingReview:
                                case WordStatus.CensorPending: autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Exception;
                                    ErrorCodeHelper.GetKeywordErrorInfo((WordStatus)Convert.ToInt32(keywordValues[1]), ref detailInfoCode, ref errorMessage);
                                    autoBidKeyword.BidData.DetailInfoCode = detailInfoCode;
                                    autoBidKeyword.BidData.DetailInfoMsg = errorMessage;
                                    break;
                                default: break;
                            }

                            // The local keyword is refreshed from the service values whatever its
                            // status. The pause flag is true only when the value is exactly 1.
                            // Because this happens first, OriginalBid below is computed from the
                            // fresh price.
                            autoBidKeyword.Keyword.Price = keywordValues[0];
                            autoBidKeyword.Keyword.Status = (WordStatus)Convert.ToInt32(keywordValues[1]);
                            autoBidKeyword.Keyword.Pause = Convert.ToInt32(keywordValues[2]) == 1;
                            autoBidKeyword.Keyword.MatchType = (WordMatchType)Convert.ToInt32(keywordValues[3]);
                        }

                        if (invalidAreaPlanIds.Contains(autoBidKeyword.Keyword.PlanID))
                        {
                            autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Exception;
                            autoBidKeyword.BidData.DetailInfoCode = DetailInfo.RegionOperateFailed;
                            autoBidKeyword.BidData.DetailInfoMsg = "Invalid Area";
                        }
                        //设置OriginalBid
                        autoBidKeyword.BidData.OriginalBid = Convert.ToSingle(Math.Round(Convert.ToDecimal((task.BidDevice == BidDevice.Mobile)
                            ? PriceConversion.PCToMobile(autoBidKeyword.Keyword.Price, autoBidKeyword.Keyword.MPriceFactor)
                            : autoBidKeyword.Keyword.Price), 2, MidpointRounding.AwayFromZero));
                        // PcOriginalPrice keeps the fresh keyword price only when a bid is being
                        // submitted; otherwise it is 0.
                        autoBidKeyword.PcOriginalPrice = 0f;
                        //提交竞价
                        if (isToBid)
                        {
                            autoBidKeyword.PcOriginalPrice = autoBidKeyword.Keyword.Price;
                        }
                        //重置
                        if (autoBidKeyword.BidData.Status == AutoBidKeywordStatus.Normal)
                        {
                            autoBidKeyword.BidData.Status = isToBid ? AutoBidKeywordStatus.NormalWaitBid : AutoBidKeywordStatus.Normal;//竞价时等待竞价中
                            // The minimum bid is the task's MinPrice when that option is enabled,
                            // otherwise 0.1. The working and original copies get the same value so
                            // a run starts from the configured floor.
                            autoBidKeyword.BidData.MemoryMinBid = (task.IsMinPriceEnable) ? task.MinPrice : 0.1f;    //最低出价
                            autoBidKeyword.BidData.MemoryOriginalMinBid = (task.IsMinPriceEnable) ? task.MinPrice : 0.1f;
                            autoBidKeyword.MobileCompetitorDomain = new string[] { };
                            // Positions are set to -1, and competitor and distribution arrays are
                            // emptied, so a new run starts without earlier ranking data.
                            autoBidKeyword.MoblieCurrentPosition = -1;
                            autoBidKeyword.MoblieOriginalPosition = -1;
                            autoBidKeyword.MoblieOriginalPositionType = -1;
                            autoBidKeyword.MoblieCurrentPositionType = -1;
                            autoBidKeyword.PcCompetitorDomain = new string[] { };
                            autoBidKeyword.PcCurrentPosition = -1;
                            autoBidKeyword.PcOriginalPosition = -1;
                            autoBidKeyword.PcOriginalPositionType = -1;
                            autoBidKeyword.PcCurrentPositionType = -1;
                            autoBidKeyword.ReplaceKeyword = string.Empty;
                            autoBidKeyword.PcAdDistribution = new int[] { };
                            autoBidKeyword.MobiAdDistribution = new int[] { };
                            // The starting bid equals OriginalBid, computed by the same device
                            // conversion and rounding.
                            autoBidKeyword.BidData.BidPric = Convert.ToSingle(Math.Round(Convert.ToDecimal((task.BidDevice == BidDevice.Mobile)
                            ? PriceConversion.PCToMobile(autoBidKeyword.Keyword.Price, autoBidKeyword.Keyword.MPriceFactor)
                            : autoBidKeyword.Keyword.Price), 2, MidpointRounding.AwayFromZero));
                        }

                    });
                    //刷新数据
                    //每一个关键词的【竞价结果】状态初始化

                    if(isNeedStorage)
                    {
                        // Keywords reported as missing are not written back. When the service
                        // returned no missing-keyword list, all keywords are written.
                        if (invalidKeywordIds == null)
                        {
                            DataAccessFactory.GetITaskDal().UpdateKeywords(account.ID, task.Id, autoBidKeywords);
                        }
                        else
                        {
                            //排除不存在的关键词
                            DataAccessFactory.GetITaskDal().UpdateKeywords(account.ID, task.Id, autoBidKeywords.Where(w => !invalidKeywordIds.Contains(w.KeywordId)));
                        }

                        // Base info for plans, units and keywords is stored from the dictionaries
                        // exactly as returned, including entries whose status is not normal.
                        DataAccessFactory.GetIUpdateMaterialDal().UpdatePlanBaseInfo(account.ID, planInfo);
                        DataAccessFactory.GetIUpdateMaterialDal().UpdateUnitBaseInfo(account.ID, unitInfo);
                        DataAccessFactory.GetIUpdateMaterialDal().UpdateKeywordBaseInfo(account.ID, keywordInfo);    
                    }
                  
                }
                catch (Exception)
                {
                    throw;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Static, so it is shared by every caller and thread in the process; it lets only one
        /// GetAccountInfo request run at a time.
        /// </summary>
        private static object SyncAccountLocker = new object();
        /// <summary>
        ///  同步账户数据
        /// </summary>
        /// <param name="account"></param>
        public void SyncAccountData(SEMAccountData account)
        {
            //更新账户数据
            BaiduTuiguangApiService apiService = new BaiduTuiguangApiService(new ApiAuthHeader
            {
                UserName = account.Name,
                Password = account.Password,
                Token = account.Token
            });
            BaiduApiAccountService.AccountInfoType accountInfoDetailEntity = null;
            // Allows up to five attempts with a three-second pause after each failed one. Example:
            // if attempts 1 to 4 throw and attempt 5 returns data, the call succeeds after about
            // 12 seconds of waiting.
            int reTryCount = 0;
            while (true)
            {
                reTryCount++;
                try
                {
                    lock (SyncAccountLocker)
                    {
                        accountInfoDetailEntity = apiService.GetAccountInfo();
                    }
                }
                catch (Exception ex)
                {
                    LogHandlerService.DefaultLogger.WriteLog(ex);

                    // Earlier failures are only logged; an exception on the fifth attempt
                    // propagates to the caller.
                    if (reTryCount == 5)
                    {
                        throw;
                    }
                }

                if (accountInfoDetailEntity != null || reTryCount >= 5)
                    break;

                System.Threading.Thread.Sleep(3000);
            }
            // Reached with null only when no attempt returned data and the fifth attempt did not
            // throw.
            if (accountInfoDetailEntity == null)
            {
                throw (new Exception("获取账户信息失败，可能原因为密码错误或访问百度API服务器过于频繁，请在账户主页编辑账户或稍后再试。"));
            }

            // Copies domains, region targets, balance and cost onto the passed account object and
            // then persists it; SyncAutoBidInfo reads RegionTarget and AccountBalance set here.
            account.AccountDomains = accountInfoDetailEntity.openDomains;
            //推广区域
            account.RegionTarget = accountInfoDetailEntity.regionTarget;
            //账户余额
            account.AccountBalance = accountInfoDetailEntity.balance;
            //账户消费
            account.AccountCost = accountInfoDetailEntity.cost;

            //保存账户
            DataAccessFactory.GetISystemDataDal().UpdateBaiduTuiguangUser(account);
        }
        /// <summary>
        /// 同步账户余额不足异常数据
        /// </summary>
        /// <param name="autoBidKeywords"></param>
        public void SyncAccountInsufficientBalance(IEnumerable<AutoBidKeyword> autoBidKeywords)
        {
            // Marks every keyword Exception with BalanceInsufficient. DetailInfoMsg and all other
            // bid fields are left as they were.
            autoBidKeywords.ToList().ForEach(autoBidKeyword =>
            {
                autoBidKeyword.BidData.Status = AutoBidKeywordStatus.Exception;
                autoBidKeyword.BidData.DetailInfoCode = DetailInfo.BalanceInsufficient;
            });
        }

        /// <summary>
        /// 提交价格信息
        /// </summary>
        /// <param name="account">账户</param>
        /// <param name="cookie">cookie</param>
        /// <param name="keyworPriceDictionary">关键词ID-价格</param>
        /// <param name="errorIdList">ErrorIdList</param>
        /// <returns>keyword-status</returns>
        public IDictionary<long, int> UploadPrice(SEMAccountData account, string cookie, IDictionary<long,float> keyworPriceDictionary, out List<long> errorIdList)
        {
            IDictionary<long, int> keywordStatus= new Dictionary<long, int>();
            // Assigned before the try, so a call without Ajax errors returns an empty error list.
            errorIdList = new List<long>();
            try
            {
                IDictionary<long, string> errDictionary = new Dictionary<long, string>();
                // The Ajax result becomes the status map; errDictionary receives the ids the Ajax
                // path could not update.
                keywordStatus = AjaxServiceFactory.GetIAjaxService().UploadPrice(cookie, keyworPriceDictionary, out errDictionary);

                // Only ids reported in errDictionary are resent through the API client, each with
                // its original requested price.
                if (errDictionary.Any())
                {
                    //更新价格
                    BaiduTuiguangApiService apiService = new BaiduTuiguangApiService(new ApiAuthHeader
                    {
                        UserName = account.Name,
                        Password = account.Password,
                        Token = account.Token
                    });

                    BaiduApiKeywordService.KeywordType[] results = apiService.UpdateKeywordPrice(keyworPriceDictionary.Where(p=>errDictionary.ContainsKey(p.Key)).ToDictionary(p=>p.Key,p=>p.Value));
                    foreach (var keywordType in results)
                    {
                        // API statuses are added to the same map; Dictionary.Add throws if an id
                        // is already present.
                        keywordStatus.Add(keywordType.keywordId,keywordType.status);
                    }

                    // Error ids are those that failed on the Ajax path and are not in the API
                    // results. Example: Ajax fails ids 5 and 7 and the API returns 5, so
                    // errorIdList is [7] and keywordStatus gains 5.
                    var successIds = results.Select(p => p.keywordId).ToList();
                    //错误关键词
                    errorIdList.AddRange(errDictionary.Where(p => !successIds.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value).Keys);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return keywordStatus;
        }

        /// <summary>
        /// 更改单元出价比
        /// </summary>
        /// <param name="account">账户</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="planId">计划</param>
        /// <param name="mPriceFactor">折扣</param>
        public void UploadMPriceFactor(SEMAccountData account, string cookie, long planId, float mPriceFactor)
        {
            try
            {
                // The Ajax path runs first. Any exception is logged and the API client is tried
                // instead; if that also fails, its exception reaches the caller.
                AjaxServiceFactory.GetIAjaxService().UploadMPriceFactor(cookie, planId, mPriceFactor);
            }
            catch (Exception ex)
            {
                LogHandlerService.DefaultLogger.WriteLog(ex);

                //如果失败使用API进行更新
                BaiduTuiguangApiPlanService planService = new BaiduTuiguangApiPlanService(new ApiAuthHeader()
                {
                    UserName = account.Name,
                    Password = account.Password,
                    Token = account.Token
                });

                planService.UplodateMPriceFactor(planId, mPriceFactor);
            }
        }

        /// <summary>
        /// 变更关键词匹配方式
        /// </summary>
        /// <param name="account">账户信息</param>
        /// <param name="cookie">cookie</param>
        /// <param name="keywordIds">关键词</param>
        /// <param name="matchType">匹配方式</param>
        public void UploadMatchType(SEMAccountData account, string cookie, IEnumerable<long> keywordIds, WordMatchType matchType)
        {
            try
            {
                // Same fallback order as the price factor upload: Ajax first, then the API client
                // after logging the failure.
                AjaxServiceFactory.GetIAjaxService().UploadMatchType(cookie, keywordIds, matchType);
            }
            catch (Exception ex)
            {
                LogHandlerService.DefaultLogger.WriteLog(ex);

                //如果失败使用API方式
                BaiduTuiguangApiService apiService = new BaiduTuiguangApiService(new ApiAuthHeader()
                {
                    UserName = account.Name,
                    Password = account.Password,
                    Token = account.Token
                });
                apiService.UpdateKeywordMatchType(keywordIds, matchType);
            }
        }

        /// <summary>
        /// 上传关键词暂停状态
        /// </summary>
        /// <param name="account">账户</param>
        /// <param name="keywordIds">关键词Ids</param>
        /// <param name="isPause">False不暂停 True暂停</param>
        /// <returns>成功true</returns>
        public Boolean UploadKeywordPauseStatus(SEMAccountData account, IEnumerable<long> keywordIds, bool isPause)
        {
            try
            {
                // The pause status goes only through the API client, so no cookie is needed; the
                // method returns true on success and rethrows failures.
                BaiduTuiguangApiService apiService =
                new BaiduTuiguangApiService(new ApiAuthHeader()
                {
                    UserName = account.Name,
                    Password = account.Password,
                    Token = account.Token
                });
                apiService.UpdateKeywordPauseStatus(keywordIds, isPause);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改任务设置-竞价时间区间
        /// </summary>
        /// <param name="task">任务</param>
        public void UpdateTaskAutoBidSchedule(AutoBidTask task)
        {
            // Pass-through to the task data layer; no validation of the schedule happens here.
            DataAccessFactory.GetITaskDal().UpdateTaskAutoBidSchedule(task);
        }

        /// <summary>
        /// 保存任务
        /// </summary>
        /// <param name="autoBidTask">任务实体</param>
        /// <returns>任务实体</returns>
        public AutoBidTask SaveTask(AutoBidTask autoBidTask)
        {
            return DataAccessFactory.GetITaskDal().SaveTask(autoBidTask);
        }

        /// <summary>
        /// 获取账户下所有任务
        /// </summary>
        /// <param name="accountId">accountId</param>
        /// <returns>任务列表</returns>
        public IEnumerable<AutoBidTask> GetAllTasks(long accountId)
        {
            return DataAccessFactory.GetITaskDal().GetAllTasks(accountId);
        }

        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="taskId">任务ID</param>
        /// <param name="accountId">accountId</param>
        public void DelTask(int taskId, long accountId)
        {
            DataAccessFactory.GetITaskDal().DelTask(taskId, accountId);
        }

        /// <summary>
        /// 更新任务下的否定词
        /// </summary>
        /// <param name="taskId">任务ID</param>
        /// <param name="negativeKeywords">否定词列表</param>
        /// <param name="isForbidKeywordFilterEnabled">一键避词启用状态</param>
        /// <param name="isShowForbidKeyword">是否显示屏蔽词</param>
        /// <param name="isShowForbidKeywordRank">是否显示避词出价</param>
        public void UpdateTaskForbidKeywords(int taskId, string[] negativeKeywords, bool isForbidKeywordFilterEnabled, bool isShowForbidKeyword, bool isShowForbidKeywordRank)
        {
            DataAccessFactory.GetITaskDal().UpdateTaskForbidKeywords(taskId, negativeKeywords, isForbidKeywordFilterEnabled, isShowForbidKeyword, isShowForbidKeywordRank);
        }

        /// <summary>
        /// 更新Task的PropertyName为value
        /// </summary>
        /// <param name="taskId">TaskId</param>
        /// <param name="propertyName">propertyName</param>
        /// <param name="value">value</param>
        public void UpdateTaskBaseProperty(int taskId, string propertyName, object value)
        {
            // The property name and value are passed to the data layer as given, without any
            // checking here.
            DataAccessFactory.GetITaskDal().UpdateTaskBaseProperty(taskId, propertyName, value);
        }

        /// <summary>
        /// 修改任务自动防刷屏设置
        /// </summary>
        /// <param name="task">任务</param>
        public void UpdateTaskAutoBigGroup(AutoBidTask task)
        {
            DataAccessFactory.GetITaskDal().UpdateTaskAutoBigGroup(task);
        }

        /// <summary>
        /// 任务下添加关键词
        /// </summary>
        /// <param name="taskId">任务Id</param>
        /// <param name="accountId">账户Id</param>
        /// <param name="keywords">关键词</param>
        public void TaskAddKeyword(int taskId, long accountId, IEnumerable<AutoBidKeyword> keywords)
        {
            DataAccessFactory.GetITaskDal().TaskAddKeyword(taskId, accountId, keywords);
        }

        /// <summary>
        /// 从任务删除关键词
        /// </summary>
        /// <param name="accountId">账户Id</param>
        /// <param name="taskId">任务Id</param>
        /// <param name="keywordIds">关键词Ids</param>
        public void DeleteKeywords(long accountId, int taskId, IEnumerable<long> keywordIds)
        {
            DataAccessFactory.GetITaskDal().DeleteKeywords(accountId, taskId, keywordIds);
        }

        /// <summary>
        /// 更新任务下的关键词
        /// </summary>
        /// <param name="accountId">账户Id</param>
        /// <param name="taskId">任务Id</param>
        /// <param name="keywords">关键词</param>
        public void UpdateKeywords(long accountId, int taskId, IEnumerable<AutoBidKeyword> keywords)
        {
            // Writes the task's keywords first, then the base-table prices keyed by KeywordId. If
            // two keywords share a KeywordId, ToDictionary throws after the task keywords are
            // already written.
            DataAccessFactory.GetITaskDal().UpdateKeywords(accountId, taskId, keywords);

            //更新基础表关键词出价价格
            DataAccessFactory.GetIUpdateMaterialDal().UpdateKeywordPrice(accountId, keywords.ToDictionary(k=>k.KeywordId,k=>k.Keyword.Price));
        }

        /// <summary>
        /// 存储替换关键词
        /// </summary>
        /// <param name="accountId">账户Id</param>
        /// <param name="taskId">任务Id</param>
        /// <param name="keywordId">关键词Id</param>
        /// <param name="replaceKeyword">替换关键词</param>
        public void UpdateReplaceKeyword(long accountId, int taskId, long keywordId, string replaceKeyword)
        {
            DataAccessFactory.GetITaskDal().UpdateReplaceKeyword(accountId, taskId, keywordId, replaceKeyword);
        }

        /// <summary>
        /// 获取任务指定的关键词集合
        /// </summary>
        /// <param name="task">任务</param>
        /// <param name="accountId">账户Id</param>
        /// <returns>关键词集合</returns>
        public IEnumerable<AutoBidKeyword> GetTaskKeyword(AutoBidTask task, long accountId)
        {
            // IsBanned is recomputed on every load by matching each keyword's Name against the
            // task's rules through CheckIsBannedWord; a null result from the data layer is
            // returned unchanged.
            var autoBigKeywords = DataAccessFactory.GetITaskDal().GetTaskKeyword(task.Id, accountId);
            if (autoBigKeywords != null)
            {
                foreach (var autoBidKeyword in autoBigKeywords)
                {
                    autoBidKeyword.IsBanned = task.CheckIsBannedWord(autoBidKeyword.Name);
                }
            }
            return autoBigKeywords;
        }

        /// <summary>
        /// 更新关键词排名
        /// </summary>
        /// <param name="accountId">账户Id</param>
        /// <param name="taskId">任务Id</param>
        /// <param name="positions">位置信息</param>
        /// <param name="deviceType">设备类型</param>
        public void UpdateKeywordPositionInfo(long accountId, int taskId, IEnumerable<CurrentPositionInfo> positions, BidDevice deviceType)
        {
            DataAccessFactory.GetITaskDal().UpdateKeywordPositionInfo(accountId, taskId, positions, deviceType);
        }

        /// <summary>
        /// 保存竞价日志
        /// </summary>
        /// <param name="accountId">账户Id</param>
        /// <param name="taskId">任务Id</param>
        /// <param name="autoBidLogs">被保存的竞价日志</param>
        public void SaveAutoBidLog(long accountId, int taskId, IEnumerable<AutoBidLog> autoBidLogs)
        {
            DataAccessFactory.GetITaskLogDal().SaveAutoBidLog(accountId, taskId, autoBidLogs);
        }

        /// <summary>
        /// 保存竞价结果
        /// </summary>
        /// <param name="accountId">账户Id</param>
        /// <param name="taskId">任务Id</param>
        /// <param name="autoBidSummaries">被保存的竞价结果</param>
        public void SaveAutoBidSummary(long accountId, int taskId, IEnumerable<AutoBidSummary> autoBidSummaries)
        {
            DataAccessFactory.GetITaskDal().SaveAutoBidSummary(accountId, taskId, autoBidSummaries);
        }

        /// <summary>
        /// 获取任务下的竞价结果
        /// </summary>
        /// <param name="accountId">账户Id</param>
        /// <param name="taskId">任务Id</param>
        /// <returns></returns>
        public IEnumerable<AutoBidSummary> GetTaskAutoBidSummary(long accountId, int taskId)
        {
            return DataAccessFactory.GetITaskDal().GetTaskAutoBidSummary(accountId, taskId);
        }

    }
}
