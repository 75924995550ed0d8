using SEM.Common;

namespace SEM.Autobid.Common
{
    /// <summary>
    /// 百度推广账户及其账户信息（域名、推广地域、余额、消费）
    /// </summary>
    public class SEMAccountData : SEMAccount
    {
        /// <summary>
        /// 账户主域名
        /// </summary>
        public string[] AccountDomains { get; set; }

        /// <summary>
        /// 用户指定的域名
        /// </summary>
        public string[] UserSettingDomain { get; set; }

        /// <summary>
        /// 只匹配用户指定的域名
        /// </summary>
        public bool IsSpecifiedDomains { get; set; }

        /// <summary>
        /// 账户推广地域（API地域代码）
        /// </summary>
        public int[] RegionTarget { get; set; }

        public double AccountBalance { get; set; }

        public double AccountCost { get; set; }

        public bool IsSpeedAccount { get; set; }
    }
}
