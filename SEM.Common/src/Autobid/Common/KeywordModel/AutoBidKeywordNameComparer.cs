using System;
using System.Collections.Generic;

namespace SEM.Autobid.Common.KeywordModel
{
    /// <summary>
    /// 关键词名称比较：忽略空格和大小写
    /// </summary>
    public class AutoBidKeywordNameComparer : IEqualityComparer<string>
    {
        public static readonly AutoBidKeywordNameComparer Default = new AutoBidKeywordNameComparer();

        private static string Normalize(string name)
        {
            // Null counts as empty, so null equals "" and "A B" equals "ab". Only plain spaces are
            // removed, not tabs or full-width spaces.
            return (name ?? string.Empty).Replace(" ", string.Empty).ToLowerInvariant();
        }

        public bool Equals(string x, string y)
        {
            return string.Equals(Normalize(x), Normalize(y), StringComparison.Ordinal);
        }

        public int GetHashCode(string name)
        {
            return Normalize(name).GetHashCode();
        }
    }
}
