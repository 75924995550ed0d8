/*
 * Row model for the plan list in the sync window: the constructor copies the ID and name from a
 * PlanEntity, and Status picks the text shown in the status column.
 */
using SEM.Ajax.Supplier;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 计划的同步状态
    /// </summary>
    public enum SyncPlanStatus
    {
        None,
        Syncing,
        Completed,
        Failed
    }

    /// <summary>
    /// 同步窗口计划列表的一行
    /// </summary>
    public class SyncPlanData
    {
        public SyncPlanData(PlanEntity plan, int type)
        {
            ID = plan.PlanId;
            Name = plan.PlanName;
            // The caller's type value becomes the icon index directly, with no check against the 0
            // and 1 listed below.
            ImageIndex = type;
        }

        public long ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 状态图标：0 投放中，1 暂停中
        /// </summary>
        public int ImageIndex { get; set; }

        public SyncPlanStatus Status { get; set; }

        public string StatusText
        {
            get
            {
                switch (Status)
                {
                    case SyncPlanStatus.Syncing:
                        return "同步中...";
                    case SyncPlanStatus.Completed:
                        return "同步完成";
                    case SyncPlanStatus.Failed:
                        return "同步失败";
                    default:
                        // None, the default for a new row, shows an empty status.
                        return string.Empty;
                }
            }
        }
    }
}
