/*
 * Locates the local data folder and hands out data access objects. DataFolder is resolved on first
 * read and cached unless it is set explicitly. Each Get method returns a new instance, so callers
 * share no state through them.
 */
using System;
using System.Configuration;
using System.IO;

namespace SEM.MaterialDataAccess
{
    /// <summary>
    /// 本地数据：JSON 文件放在 DataFolder 下，系统数据（账户、任务、设置）在根目录，
    /// 每个账户的物料和任务关键词、日志、竞价结果在以账户ID命名的文件夹
    /// </summary>
    public static class DataAccessFactory
    {
        private static string dataFolder;

        /// <summary>
        /// 数据文件夹，默认取 App.config 的 DataFolder 设置（相对程序目录），未设置时为程序目录下的 Data
        /// </summary>
        public static string DataFolder
        {
            get
            {
                // Path.Combine returns the second part alone when it is rooted, so an absolute
                // DataFolder setting is used as it is. Example: a relative "Store" becomes the
                // program folder plus Store.
                return dataFolder ?? (dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    ConfigurationManager.AppSettings["DataFolder"] ?? "Data"));
            }
            // Setting null makes the next read recompute the folder from configuration.
            set { dataFolder = value; }
        }

        public static SystemDataDal GetISystemDataDal()
        {
            return new SystemDataDal();
        }

        public static MaterialDal GetIMaterialDal()
        {
            return new MaterialDal();
        }

        public static UpdateMaterialDal GetIUpdateMaterialDal()
        {
            return new UpdateMaterialDal();
        }

        public static SyncMaterialDal GetISyncMaterialDal()
        {
            return new SyncMaterialDal();
        }

        public static TaskDal GetITaskDal()
        {
            return new TaskDal();
        }

        public static TaskLogDal GetITaskLogDal()
        {
            return new TaskLogDal();
        }
    }
}
