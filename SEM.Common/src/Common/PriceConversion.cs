/*
 * Converts computer bids to mobile bids, and defines the negative codes that stand in a position
 * field when no rank was obtained.
 */
namespace SEM.Common
{
    public static class PriceConversion
    {
        /// <summary>
        /// 移动出价 = 计算机出价 × 移动出价比例
        /// </summary>
        public static float PCToMobile(float pcPrice, float mPriceFactor)
        {
            // Example: a computer bid of 2.00 with a factor of 1.5 gives a mobile bid of 3.00. The
            // result is not rounded.
            return pcPrice * mPriceFactor;
        }
    }

    /// <summary>
    /// 排名标记：正数是排名，以下负数代替排名说明没有取到的原因（-1 为未获取）
    /// </summary>
    public static class PositionValue
    {
        /// <summary>无展现</summary>
        public const int NoShow = -2;
        /// <summary>获取失败</summary>
        public const int GetFailed = -3;
        /// <summary>访问繁忙</summary>
        public const int VisitBusy = -4;
        /// <summary>Token失效</summary>
        public const int TokenInvalid = -5;
        /// <summary>网络错误</summary>
        public const int NetWorkError = -6;
        /// <summary>地域无效</summary>
        public const int InvalidArea = -7;
    }
}
