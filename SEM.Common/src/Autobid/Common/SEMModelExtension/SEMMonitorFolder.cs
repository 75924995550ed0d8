/*
 * A monitor folder groups keyword IDs under a numbered, named folder. The root subclass adds no
 * members and only marks the top node of the tree.
 */
using System.Collections.Generic;

namespace SEM.Autobid.Common.SEMModelExtension
{
    /// <summary>
    /// 监控文件夹
    /// </summary>
    public class SEMMonitorFolder
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public List<long> KeywordIds { get; set; }
    }

    /// <summary>
    /// 账户树上所有监控文件夹的根节点
    /// </summary>
    public class SEMMonitorFolderRoot : SEMMonitorFolder
    {
    }
}
