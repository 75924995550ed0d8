/*
 * Regions are loaded once from SEMRegion.json beside the program into a two-level tree, and can be
 * looked up by either of their two codes. A lookup searches the top-level regions first and then
 * the children of each, returning the first match or null. A task stores its region as a parent
 * API code plus an optional child page code, and GetSEMRegionById turns that pair back into one
 * region.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace SEM.Autobid.Common
{
    /// <summary>
    /// 推广地域：ApiId 是API的地域代码，AjaxId 是凤巢页面（及推广实况）的地域代码
    /// </summary>
    public class SEMRegion
    {
        public int ApiId { get; set; }

        public int AjaxId { get; set; }

        public string Name { get; set; }

        public List<SEMRegion> Children { get; set; }

        /// <summary>
        /// 本机所在地域（ApiId 为 0 的“当前地域”），新任务默认使用
        /// </summary>
        public static SEMRegion CurrentRegion
        {
            // Returns null if the table has no entry with ApiId 0.
            get { return CommonCenter.GetSEMRegionByApiId(0); }
        }
    }

    public static partial class CommonCenter
    {
        /// <summary>
        /// 地域表，随程序发布在 SEMRegion.json（顶级地域及其下级地域）
        /// </summary>
        private static readonly List<SEMRegion> Regions = JsonConvert.DeserializeObject<List<SEMRegion>>(
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SEMRegion.json")));

        /// <summary>
        /// Only two levels are flattened, so grandchildren are never searched.
        /// </summary>
        private static IEnumerable<SEMRegion> AllRegions
        {
            get { return Regions.Concat(Regions.Where(r => r.Children != null).SelectMany(r => r.Children)); }
        }

        /// <summary>
        /// 设置了下级地域时返回下级地域，否则返回上级地域
        /// </summary>
        public static SEMRegion GetSEMRegionById(int parentApiId, int childAjaxId)
        {
            // Example: (1, 0) looks up API code 1, while (1, 25) ignores the parent and looks up
            // page code 25 among all regions.
            return childAjaxId > 0 ? GetSEMRegionByAjaxId(childAjaxId) : GetSEMRegionByApiId(parentApiId);
        }

        public static SEMRegion GetSEMRegionByApiId(int apiId)
        {
            return AllRegions.FirstOrDefault(r => r.ApiId == apiId);
        }

        public static SEMRegion GetSEMRegionByAjaxId(int ajaxId)
        {
            return AllRegions.FirstOrDefault(r => r.AjaxId == ajaxId);
        }
    }
}
