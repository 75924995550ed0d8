namespace SEM.Common
{
    /// <summary>
    /// 百度推广账户（登录信息）
    /// </summary>
    public class SEMAccount
    {
        public long ID { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// API Token
        /// </summary>
        public string Token { get; set; }
    }
}
