/*
 * Wraps either an account, plan or unit object, or a monitor folder, as one row of a tree that
 * links rows by TreeID and ParentID. The first constructor fills ID and Name from whichever of the
 * three types it gets. It points plans at the fixed account key and units at their PlanID, while
 * accounts keep ParentID 0. The folder constructor takes its parent explicitly. TreeID replaces
 * the account's real ID with the fixed key so that plans attach to it.
 */
using SEM.Autobid.Common;
using SEM.Autobid.Common.SEMModelExtension;

namespace SEM.AutoBid.UI.AutoBid.Nodes
{
    /// <summary>
    /// 添加关键词的账户树的一行：账户、计划、单元（isSEMObject），或监控文件夹根及其下的文件夹。
    /// 树按 TreeID、ParentID 建立层次。
    /// </summary>
    public class CustomAddingTreeNode
    {
        /// <summary>
        /// 账户树只显示一个账户：账户行在树中的键，计划挂在它下面（计划数据里没有账户Id）
        /// </summary>
        private const long AccountTreeID = long.MinValue;

        /// <summary>
        /// 账户、计划或单元
        /// </summary>
        public CustomAddingTreeNode(object semObject, int imageIndex)
        {
            isSEMObject = true;
            SEMObject = semObject;
            ImageIndex = imageIndex;
            // An object of any other type leaves ID at 0, Name null and ParentID at 0.
            if (semObject is SEMAccountData account)
            {
                ID = account.ID;
                Name = account.Name;
            }
            else if (semObject is SEMPlanData plan)
            {
                ID = plan.ID;
                Name = plan.Name;
                ParentID = AccountTreeID;
            }
            else if (semObject is SEMUnitData unit)
            {
                ID = unit.ID;
                Name = unit.Name;
                ParentID = unit.PlanID;
            }
        }

        /// <summary>
        /// 监控文件夹（或其根），parentId 为 0 时是树的根
        /// </summary>
        public CustomAddingTreeNode(SEMMonitorFolder folder, long parentId, int imageIndex)
        {
            MonitorFolder = folder;
            ID = folder.Id;
            Name = folder.Name;
            // isSEMObject is not set here and stays false, which is what tells folder rows apart
            // from SEM rows.
            ParentID = parentId;
            ImageIndex = imageIndex;
        }

        public bool isSEMObject { get; private set; }

        public object SEMObject { get; private set; }

        public SEMMonitorFolder MonitorFolder { get; private set; }

        public long ID { get; private set; }

        public long TreeID
        {
            // For example, an account with ID 12345 gets TreeID long.MinValue, and every plan with
            // ParentID long.MinValue nests under it. Plans and units keep their own ID, so a unit
            // whose PlanID equals a plan's ID nests under that plan.
            get { return SEMObject is SEMAccountData ? AccountTreeID : ID; }
        }

        public long ParentID { get; private set; }

        public string Name { get; private set; }

        public int ImageIndex { get; private set; }

        /// <summary>
        /// 单元下的关键词数
        /// </summary>
        public int WordsCount { get; set; }

        /// <summary>
        /// 名称含搜索的文字（标红）
        /// </summary>
        public bool IsSearchedByText { get; set; }
    }
}
