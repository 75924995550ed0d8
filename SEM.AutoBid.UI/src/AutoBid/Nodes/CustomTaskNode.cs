/*
 * Wraps either an account or a task as a row of the bidding-task tree. Which one it is depends
 * only on whether Task is null: the account constructor leaves Task null and the task constructor
 * leaves Account null. ID, Name and ImageIndex all branch on that test.
 */
using SEM.Autobid.Common;
using SEM.Autobid.Common.TaskModel;

namespace SEM.AutoBid.UI.AutoBid.Nodes
{
    /// <summary>
    /// 竞价任务树的一行：账户（第0层）或账户下的竞价任务（第1层）；树按 ID、ParentID 建立层次
    /// </summary>
    public class CustomTaskNode
    {
        public CustomTaskNode(long parentId, SEMAccountData account, int level)
        {
            ParentID = parentId;
            Account = account;
        }

        public CustomTaskNode(long parentId, AutoBidTask task, int level)
        {
            ParentID = parentId;
            Task = task;
        }

        public SEMAccountData Account { get; private set; }

        public AutoBidTask Task { get; private set; }

        public bool IsAccountNode
        {
            get { return Task == null; }
        }

        /// <summary>
        /// 账户行为账户Id，任务行为任务Id
        /// </summary>
        public long ID
        {
            // A task row nests under the account row whose ID equals the task's ParentID.
            get { return IsAccountNode ? Account.ID : Task.Id; }
        }

        public long ParentID { get; private set; }

        /// <summary>
        /// 任务行可以改名（树的编辑框写回这里）
        /// </summary>
        public string Name
        {
            get { return IsAccountNode ? Account.Name : Task.Name; }
            // Only call this on task rows; on an account row Task is null.
            set { Task.Name = value; }
        }

        /// <summary>
        /// 图标：账户、停止的任务、运行中的任务、计划运行的任务
        /// </summary>
        public int ImageIndex
        {
            get
            {
                if (IsAccountNode)
                    return 0;
                // Any status other than Running gives 1. A running task gives 3 if its schedule is
                // enabled, otherwise 2.
                if (Task.TaskStatus != TaskStatus.Running)
                    return 1;
                return Task.IsAutoBidScheduleEnabled ? 3 : 2;
            }
        }

        /// <summary>
        /// 任务在没有选中时竞价结束，等用户查看（名称加粗）
        /// </summary>
        public bool IsWaitingChckedUp { get; set; }
    }
}
