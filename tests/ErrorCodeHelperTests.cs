/*
 * Checks that the ErrorCodeHelper methods write code and message through their ref parameters only
 * for statuses they map, and leave both untouched for the rest.
 */
using SEM.Autobid.Common.KeywordModel;
using SEM.AutoBid.Business;
using SEM.Common;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class ErrorCodeHelperTests
    {
        [Fact]
        public void ErrorCodesAreSetForListedStatusesOnly()
        {
            var code = DetailInfo.None;
            var message = "start";

            // A normal plan, a normal unit and a refused keyword map to nothing, so "start" and
            // None survive all three calls.
            ErrorCodeHelper.GetPlanErrorInfo(PlanStatus.Normal, ref code, ref message);
            ErrorCodeHelper.GetUnitErrorInfo(UnitStatus.Normal, ref code, ref message);
            ErrorCodeHelper.GetKeywordErrorInfo(WordStatus.Refused, ref code, ref message);
            Assert.Equal(DetailInfo.None, code);
            Assert.Equal("start", message);

            ErrorCodeHelper.GetPlanErrorInfo(PlanStatus.BudgetOut, ref code, ref message);
            Assert.Equal(DetailInfo.PlanBudgetOut, code);
            ErrorCodeHelper.GetUnitErrorInfo(UnitStatus.PlanPause, ref code, ref message);
            Assert.Equal(DetailInfo.PlanPaused, code);
            ErrorCodeHelper.GetKeywordErrorInfo(WordStatus.Auditing, ref code, ref message);
            Assert.Equal(DetailInfo.KeywordUnderReview, code);
            // Here the message is the name of the DetailInfo value that was set.
            Assert.Equal("KeywordUnderReview", message);
        }
    }
}
