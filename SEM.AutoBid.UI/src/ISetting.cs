/*
 * Contract for one page of SettingForm: the form sets Account and Task, calls Initialize to show
 * them, and calls Submit only while GetSubmitEnable returns true.
 */
using SEM.Autobid.Common;
using SEM.Autobid.Common.TaskModel;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 设置窗口中的一页设置：为账户和任务显示（Initialize），确定时保存（Submit）
    /// </summary>
    public interface ISetting
    {
        SEMAccountData Account { get; set; }

        AutoBidTask Task { get; set; }

        /// <summary>
        /// 页的标题
        /// </summary>
        string Text { get; }

        bool GetSubmitEnable();

        /// <summary>
        /// 验证并保存，失败时返回false
        /// </summary>
        bool Submit();

        void Initialize();
    }
}
