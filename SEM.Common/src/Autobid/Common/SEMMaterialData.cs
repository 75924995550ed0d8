/*
 * Plain data holders for a plan, a unit and a keyword, as stored in an account's JSON files. A
 * keyword points to its unit through ParentID and to its plan through PlanID. Its PlanName,
 * UnitName and MPriceFactor are copied in from the matching plan and unit when
 * MaterialDal.GetAllKeyword reads the keywords.
 */
using SEM.Common;

namespace SEM.Autobid.Common
{
    public class SEMPlanData
    {
        public long ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Holds one of the platform's numeric plan status codes, 21 to 24.
        /// </summary>
        public PlanStatus Status { get; set; }

        /// <summary>
        /// 移动出价比例
        /// </summary>
        public float MPriceFactor { get; set; }
    }

    public class SEMUnitData
    {
        public long ID { get; set; }

        public string Name { get; set; }

        public long PlanID { get; set; }

        public UnitStatus Status { get; set; }
    }

    public class SEMWordData
    {
        public long ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The keyword keeps its plan ID as well as its unit ID, so keywords can be deleted or
        /// filtered by plan without reading units.json.
        /// </summary>
        public long PlanID { get; set; }

        /// <summary>
        /// 单元ID
        /// </summary>
        public long ParentID { get; set; }

        /// <summary>
        /// 计算机出价
        /// </summary>
        public float Price { get; set; }

        /// <summary>
        /// 所在计划的移动出价比例（读取时取自计划）
        /// </summary>
        public float MPriceFactor { get; set; }

        /// <summary>
        /// Quality scores for computer and mobile are kept in separate fields.
        /// </summary>
        public int PcQScore { get; set; }

        public int MQScore { get; set; }

        public WordMatchType MatchType { get; set; }

        public bool Pause { get; set; }

        public WordStatus Status { get; set; }

        /// <summary>
        /// 计划名称（读取时取自计划）
        /// </summary>
        public string PlanName { get; set; }

        /// <summary>
        /// 单元名称（读取时取自单元）
        /// </summary>
        public string UnitName { get; set; }

        public long Impressions { get; set; }

        public long Clicks { get; set; }

        public float TotalCost { get; set; }

        public float CPC { get; set; }
    }
}
