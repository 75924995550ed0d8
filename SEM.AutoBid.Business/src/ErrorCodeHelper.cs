/*
 * Translates plan, unit and keyword status values into a DetailInfo code and a message string
 * equal to that code's member name, and writes both through ref parameters. Each method assigns
 * only for the statuses it lists. Any other status leaves both ref values as the caller set them,
 * so the caller's initial values act as the result for every unlisted status.
 */
using SEM.Common;
using SEM.Autobid.Common;
using KeywordModel = SEM.Autobid.Common.KeywordModel;

namespace SEM.AutoBid.Business
{
    public static class ErrorCodeHelper
    {
        /// <summary>
        /// Covers three plan states: paused, pending and over budget.
        /// </summary>
        public static void GetPlanErrorInfo(PlanStatus status, ref  KeywordModel.DetailInfo errorCode, ref string errorMessage)
        { 
            switch(status)
            {
                case PlanStatus.Pause://计划暂停
                    errorCode = KeywordModel.DetailInfo.PlanPaused;
                    errorMessage = "PlanPaused";
                    break;
                case PlanStatus.Pending://计划待推广
                    errorCode = KeywordModel.DetailInfo.PlanPending;
                    errorMessage = "PlanPending";
                    break;
                case PlanStatus.BudgetOut://计划超预算
                    errorCode = KeywordModel.DetailInfo.PlanBudgetOut;
                    errorMessage = "PlanBudgetOut";
                    break;
            }
        }

        public static void GetUnitErrorInfo(UnitStatus status, ref  KeywordModel.DetailInfo errorCode, ref string errorMessage)
        { 
            switch(status)
            {
                // A unit blocked by its paused plan reports the plan-level PlanPaused code, the
                // same code GetPlanErrorInfo gives for PlanStatus.Pause, rather than a unit code.
                case UnitStatus.PlanPause:
                    errorCode = KeywordModel.DetailInfo.PlanPaused;
                    errorMessage = "PlanPaused";
                    break;
                case UnitStatus.Pause:
                    errorCode = KeywordModel.DetailInfo.UnitPaused;
                    errorMessage = "UnitPaused";
                    break;
            }
        }

        /// <summary>
        /// Six keyword states map to codes. For example, WordStatus.Auditing yields
        /// DetailInfo.KeywordUnderReview with the message "KeywordUnderReview". A status outside
        /// these six assigns nothing.
        /// </summary>
        public static void GetKeywordErrorInfo(WordStatus status, ref KeywordModel.DetailInfo errorCode, ref string errorMessage)
        { 
            switch(status)
            {
                case WordStatus.Pause:
                    errorCode = KeywordModel.DetailInfo.KeywordPaused;
                    errorMessage = "KeywordPaused";
                    break;
                case WordStatus.Unsuitable:
                    errorCode = KeywordModel.DetailInfo.KeywordNotSuitable;
                    errorMessage = "KeywordNotSuitable";
                    break;
                case WordStatus.InvalidSearch:
                    errorCode = KeywordModel.DetailInfo.KeywordInvalidSearch;
                    errorMessage = "KeywordInvalidSearch";
                    break;
                case WordStatus.ToActive:
                    errorCode = KeywordModel.DetailInfo.KeywordToBeActivated;
                    errorMessage = "KeywordToBeActivated";
                    break;
                case WordStatus.Auditing:
                    errorCode = KeywordModel.DetailInfo.KeywordUnderReview;
                    errorMessage = "KeywordUnderReview";
                    break;
                case WordStatus.LowSearchVolume:
                    errorCode = KeywordModel.DetailInfo.KeywordLowSearchVolume;
                    errorMessage = "KeywordLowSearchVolume";
                    break;
            }
        }
    }
}
