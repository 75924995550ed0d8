/*
 * Appends auto-bid log entries to the per-task logs file in the account folder, the same file
 * TaskDal.DelTask removes with the task.
 */
using System.Collections.Generic;
using SEM.Autobid.Common.TaskModel;

namespace SEM.MaterialDataAccess
{
    /// <summary>
    /// 竞价日志，追加到账户文件夹的 task_{id}_logs.json
    /// </summary>
    public class TaskLogDal
    {
        public void SaveAutoBidLog(long accountId, int taskId, IEnumerable<AutoBidLog> autoBidLogs)
        {
            JsonStore.Update<List<AutoBidLog>>(JsonStore.TaskFile(accountId, taskId, "logs"), list => list.AddRange(autoBidLogs));
        }
    }
}
