namespace SEM.WebAutoLogin
{
    /// <summary>
    /// 网页登录状态
    /// </summary>
    public enum WebLoginStatus
    {
        /// <summary>
        /// 初始化
        /// </summary>
        LoginInitialization = 0,
        /// <summary>
        /// 获取验证码超时
        /// </summary>
        GetSecurityCodeTimeOut,
        /// <summary>
        /// 获取验证码失败
        /// </summary>
        GetSecurityCodeFailed,
        /// <summary>
        /// 登录成功
        /// </summary>
        LoginSuccess,
        /// <summary>
        /// 登录失败
        /// </summary>
        LoginFails,
        /// <summary>
        /// 请求安全提问验证
        /// </summary>
        RequestPasswordProtection,
        /// <summary>
        /// 安全提问验证失败
        /// </summary>
        PasswordProtectionValidationFails,
        /// <summary>
        /// 请求手机短信验证
        /// </summary>
        RequestMobileProtection,
        /// <summary>
        /// 获取手机验证码失败
        /// </summary>
        GetMobileSecurityCodeFailed,
        /// <summary>
        /// 手机验证失败
        /// </summary>
        MobileProtectionValidationFails,
        /// <summary>
        /// 请求绑定手机
        /// </summary>
        RequestBindingMobileProtection
    }
}
