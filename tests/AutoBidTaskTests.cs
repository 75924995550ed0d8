using SEM.Autobid.Common.TaskModel;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class AutoBidTaskTests
    {
        [Theory]
        [InlineData(true, "红玫瑰", true)]       // a plain line bans that keyword
        [InlineData(true, "红玫瑰花束", false)]  // ... and only that keyword
        [InlineData(true, "韩式隆鼻价格", true)] // [隆鼻] bans every keyword containing 隆鼻
        [InlineData(false, "红玫瑰", false)]     // nothing is banned while the filter is off
        public void ForbidWordsBanPlainLinesExactlyAndBracketedLinesByContaining(bool enabled, string keyword, bool banned)
        {
            var task = new AutoBidTask { IsForbidKeywordFilterEnabled = enabled, ForbidKeywords = new[] { " 红玫瑰 ", "", "[隆鼻]", "[]" } };

            Assert.Equal(banned, task.CheckIsBannedWord(keyword));
        }
    }
}
