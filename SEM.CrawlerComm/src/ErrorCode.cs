namespace SEM.CrawlerComm
{
    /// <summary>
    /// 错误码
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>
        /// 参数类错误
        /// </summary>
        public static class Argument
        {
            /// <summary>
            /// 参数为空或长度为空
            /// </summary>
            public const string NullOrEmpty = "10001";

            /// <summary>
            /// 参数不合法
            /// </summary>
            public const string InvalidArgument = "10002";

            /// <summary>
            /// 实时实况请求城市不合法
            /// </summary>
            public const string InvalidAreaArgument = "10003";
        }

        /// <summary>
        /// 网络类错误
        /// </summary>
        public static class Network
        {
            /// <summary>
            /// 网络异常,无法访问或Timeout
            /// </summary>
            public const string NetworkError = "20001";

            /// <summary>
            /// 网络Timeout
            /// </summary>
            public const string TimeoutError = "20002";

            /// <summary>
            /// 访问拒绝
            /// </summary>
            public const string AccessDenied = "20003";

            /// <summary>
            /// 暴力访问
            /// </summary>
            public const string VisitBusy = "20004";

            /// <summary>
            /// 未知错误
            /// </summary>
            public const string UnknownError = "20005";

            /// <summary>
            /// 代理无法访问
            /// </summary>
            public const string Unaccessible = "20006";
        }

        /// <summary>
        /// 登陆错误
        /// </summary>
        public static class Login
        {
            /// <summary>
            /// 初始化失败
            /// </summary>
            public const string InitializationError = "30001";

            /// <summary>
            /// 获取验证码TimeOut错误
            /// </summary>
            public const string GetVCodeTimeOutError = "30002";

            /// <summary>
            /// 获取验证码失败错误
            /// </summary>
            public const string GetVCodeFailsError = "30003";

            /// <summary>
            /// 获取验证码Exception错误
            /// </summary>
            public const string GetVCodeExceptionError = "30004";

            /// <summary>
            /// 登陆TimeOut错误
            /// </summary>
            public const string LoginTimeOutError = "30005";

            /// <summary>
            /// 登陆失败错误
            /// </summary>
            public const string LoginFailsError = "30006";

            /// <summary>
            /// 登陆验证码错误
            /// </summary>
            public const string LoginCodeFailsError = "30007";

            /// <summary>
            /// 登陆账户密码错误
            /// </summary>
            public const string LoginUserNamePswError = "30008";

            /// <summary>
            /// 登陆Exception错误
            /// </summary>
            public const string LoginExceptionError = "30009";

            /// <summary>
            /// 安全提问验证TimeOut错误
            /// </summary>
            public const string PasswordProtectionValidationTimeOutError = "30010";

            /// <summary>
            /// 安全提问验证失败错误
            /// </summary>
            public const string PasswordProtectionValidationFailsError = "30011";

            /// <summary>
            /// 安全提问验证Exception错误
            /// </summary>
            public const string PasswordProtectionValidationExceptionError = "30012";

            /// <summary>
            /// 获取手机验证码TimeOut错误
            /// </summary>
            public const string GetMobileVCodeTimeOutError = "30013";

            /// <summary>
            /// 获取手机验证码失败错误
            /// </summary>
            public const string GetMobileVCodeFailsError = "30014";

            /// <summary>
            /// 获取手机验证码Exception错误
            /// </summary>
            public const string GetMobileVCodeExceptionError = "30015";

            /// <summary>
            /// 手机安全验证TimeOut错误
            /// </summary>
            public const string MobileProtectionValidationTimeOutError = "30016";

            /// <summary>
            /// 手机安全验证失败错误
            /// </summary>
            public const string MobileProtectionValidationFailsError = "30017";

            /// <summary>
            /// 手机安全Exception错误
            /// </summary>
            public const string MobileProtectionValidationExceptionError = "30018";

            /// <summary>
            /// 请求手机安全验证
            /// </summary>
            public const string RequestMobileProtectionValidation = "30019";
        }

        /// <summary>
        /// 自定义Exception判断类
        /// </summary>
        public static class CustomType
        {
            /// <summary>
            /// 任务超时
            /// </summary>
            public const string TaskTimeOut = "40001";
        }
    }
}
