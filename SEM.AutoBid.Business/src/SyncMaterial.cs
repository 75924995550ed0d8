/*
 * Downloads advertising material for an account through the Ajax service and writes it to the
 * material store. DownloadBaiduSemMaterial drains the caller's plan-id list with ten background
 * workers that share one lock. It replaces each plan's stored plan, units and keywords, and
 * reports each plan through PlanCompleted or PlanFail. It blocks until every worker has marked
 * itself finished; for a full-account sync it then removes stored plans whose ids were not in the
 * list. GetAllPlan and DownloadMonitorFolder each make a single call to the same service and
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SEM.Autobid.Common;
using SEM.Common;
using SEM.MaterialDataAccess;
using SEM.API.Service;
using SEM.Ajax.Supplier;

namespace SEM.AutoBid.Business
{
    public class SyncMaterial
    {
        /// <summary>
        /// Shared instance. Its _downloadLockObj is shared too, so concurrent downloads through
        /// Default take turns when removing ids from their lists.
        /// </summary>
        static readonly SyncMaterial Service = new SyncMaterial();

        public static SyncMaterial Default
        {
            get { return Service; }
        }

        //获取所有计划
        public List<PlanEntity> GetAllPlan(long accountId, string cookie, PerformanceTimeRange timeRange)
        {
            return AjaxServiceFactory.GetIAjaxService().GetAllPlans(accountId, cookie, timeRange);
        }

        /// <summary>
        /// 下载计划物料
        /// </summary>
        public void DownloadBaiduSemMaterial(bool isAllAccount, long accountId, string cookie, List<long> planIds, PerformanceTimeRange timeRange
            , Action<PlanEntity> PlanCompleted
            , Action<long> PlanFail)
        {
            try
            {
                // Snapshot taken before the workers empty planIds, kept for the stale-plan cleanup
                // at the end.
                List<long> planIdsNew = new List<long>();
                planIdsNew.AddRange(planIds ?? new List<long>());

                // With a null or empty list nothing is downloaded, and the cleanup is skipped even
                // when isAllAccount is true, so no stored plan is deleted.
                if (planIds == null || !planIds.Any())
                {
                    return;
                }

                //清空记录的线程数
                // Each call has its own handles, end flags and threads, so two calls on the shared
                // instance do not end each other's wait.
                ManualResetEvent[] downloadHandles = new ManualResetEvent[10];//线程事件
                bool[] isDownloadEnd = new bool[10];//线程结束
                List<Thread> dowloadhreadList = new List<Thread>();// 线程组
                for (int id = 0; id < 10; id++)
                {
                    downloadHandles[id] = new ManualResetEvent(false);
                    isDownloadEnd[id] = false;
                }

                //开辟10个线程
                ParameterizedThreadStart start = null;
                for (int id = 0; id < 10; id++)
                {
                    // One delegate serves all ten threads. Each thread identifies its slot by the
                    // id passed to Start, which indexes the handle and end-flag arrays.
                    if (start == null)
                    {
                        start = new ParameterizedThreadStart(delegate(object presentId)
                        {
                            try
                            {
                                try
                                {
                                    bool isHave = true;
                                    while (isHave)
                                    {
                                        long planId = 0;
                                        //线程锁上
                                        lock (_downloadLockObj)
                                        {
                                            if (planIds.Any())
                                            {
                                                planId = planIds[0];
                                                planIds.RemoveAt(0);
                                            }
                                            else
                                            {
                                                isHave = false;
                                            }
                                        }
                                        //释放锁
                                        if (!isHave)
                                        {
                                            break;
                                        }
                                        try
                                        {
                                            List<SEM.Ajax.Supplier.PlanEntity> planList = new List<SEM.Ajax.Supplier.PlanEntity>();
                                            List<SEM.Ajax.Supplier.UnitEntity> unitList = new List<SEM.Ajax.Supplier.UnitEntity>();
                                            List<SEM.Ajax.Supplier.KeywordEntity> keywordList = new List<SEM.Ajax.Supplier.KeywordEntity>();

                                            AjaxServiceFactory.GetIAjaxService().DownloadBaiduTuiguangMaterial(accountId, cookie, planId, timeRange, out planList, out unitList, out keywordList);

                                            //储存物料
                                            //如果已经同步下来，修改数据；反之插入新数据
                                            DataAccessFactory.GetISyncMaterialDal().DelPlan(accountId, planId);
                                            DataAccessFactory.GetISyncMaterialDal().SavePlan(accountId, planList);
                                            DataAccessFactory.GetISyncMaterialDal().SaveUnit(accountId, planId, unitList);
                                            DataAccessFactory.GetISyncMaterialDal().SaveKeywords(accountId, keywordList);

                                            if (PlanCompleted != null)
                                            {
                                                // If the download returned no plan, planList[0]
                                                // throws after the saves and the plan is reported
                                                // through PlanFail. Callbacks run on worker threads
                                                // and can run concurrently.
                                                PlanCompleted(planList[0]);
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure on one plan is logged, and the worker
                                            // moves on to the next id.
                                            LogHandlerService.DefaultLogger.WriteLog(ex);

                                            if (PlanFail != null)
                                            {
                                                PlanFail(planId);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogHandlerService.DefaultLogger.WriteLog(ex);
                                }
                            }
                            finally
                            {
                                // Runs on every exit path, so the polling loop below always sees
                                // this slot marked finished once the worker ends.
                                downloadHandles[(int)presentId].Set();
                                isDownloadEnd[(int)presentId] = true;
                            }
                        });
                    }
                    Thread presentThread = new Thread(start);
                    presentThread.IsBackground = true;
                    dowloadhreadList.Add(presentThread);
                    presentThread.Start(id);
                }
                // Completion is detected by polling the flags once a second, so the call returns
                // up to a second after the last worker ends. The handles are set but never waited
                // on.
                while (isDownloadEnd.Any(d => !d))
                {
                    Thread.Sleep(1000);
                }
                // Every worker has set its handle before marking its slot, so none is used again.
                foreach (ManualResetEvent handle in downloadHandles)
                {
                    handle.Dispose();
                }

                // Runs only after all workers are done, and uses the snapshot because planIds is
                // empty by now.
                if (isAllAccount)
                {
                    ClearNotExitPlan(planIdsNew, accountId);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #region 线程

        readonly object _downloadLockObj = new object();//线程锁
        #endregion

        //获取并保存监控文件夹
        public void DownloadMonitorFolder(long accountId, string cookie)
        {
            try
            {
                // Monitor folders are replaced wholesale: all of the account's stored folders are
                // deleted, then the downloaded list is saved.
                List<SEM.Ajax.Supplier.AjaxModel.MonitorFolderEntity> list = AjaxServiceFactory.GetIAjaxService().GetMonitorFolder(accountId, cookie);
                //如果已经同步下来，修改数据；反之插入新数据
                DataAccessFactory.GetISyncMaterialDal().DelMonitorFolder(accountId);
                DataAccessFactory.GetISyncMaterialDal().SaveMonitorFolder(accountId, list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the account's stored plans through IMaterialDal and deletes, through
        /// ISyncMaterialDal, each one whose id is not in planIds. Each lookup in the list is
        /// linear.
        /// </summary>
        public void ClearNotExitPlan(List<long> planIds, long accountId)
        {
            List<long> planIdList = DataAccessFactory.GetIMaterialDal().GetAllPlan(accountId).Select(p => p.ID).ToList();
            foreach (long planId in planIdList)
            {
                if (!planIds.Contains(planId))
                {
                    DataAccessFactory.GetISyncMaterialDal().DelPlan(accountId, planId);
                }
            }
        }
    }
}
