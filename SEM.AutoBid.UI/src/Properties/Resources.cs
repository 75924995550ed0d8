// 空白占位图：原程序的图标资源缺失，这里每个图标都是代码生成的 16x16 透明空白图。
using System.Drawing;

namespace SEM.AutoBid.UI.Properties
{
    /// <summary>
    /// 程序用到的图标（空白占位图）
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each call creates a new 16x16 bitmap in the default 32-bit ARGB format, and its pixels
        /// start fully transparent.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// Every icon property builds a fresh bitmap on each read, so two reads never share an
        /// object, disposing one leaves later reads unaffected, and all icons look the same.
        /// </summary>
        internal static Bitmap Copy_16 { get { return Blank(); } }
        internal static Bitmap Delete_16 { get { return Blank(); } }
        internal static Bitmap Edit_16 { get { return Blank(); } }
        internal static Bitmap Export_16 { get { return Blank(); } }
        internal static Bitmap GetPoaition_16 { get { return Blank(); } }
        internal static Bitmap Info_16 { get { return Blank(); } }
        internal static Bitmap LivePosition_16 { get { return Blank(); } }
        internal static Bitmap Locate_Word_16 { get { return Blank(); } }
        internal static Bitmap Monitor_Folder_16 { get { return Blank(); } }
        internal static Bitmap Monitor_Folder_Root_16 { get { return Blank(); } }
        internal static Bitmap ObjectAccount_16 { get { return Blank(); } }
        internal static Bitmap ObjectPlan_16 { get { return Blank(); } }
        internal static Bitmap ObjectPlan_Paused_16 { get { return Blank(); } }
        internal static Bitmap ObjectUnit_16 { get { return Blank(); } }
        internal static Bitmap ObjectUnit_Paused_16 { get { return Blank(); } }
        internal static Bitmap Run_16 { get { return Blank(); } }
        internal static Bitmap Stop_16 { get { return Blank(); } }
        internal static Bitmap Task_Add_16 { get { return Blank(); } }
        internal static Bitmap Task_Delete_16 { get { return Blank(); } }
        internal static Bitmap Task_Edit_16 { get { return Blank(); } }
        internal static Bitmap Task_Nomal_16 { get { return Blank(); } }
        internal static Bitmap Task_Run_16 { get { return Blank(); } }
        internal static Bitmap Task_TimerStatus_16 { get { return Blank(); } }
        internal static Bitmap Undo_16 { get { return Blank(); } }
    }
}
