/*
 * Holds fixed login messages for code, login, security-question and mobile-code failures; the
 * three one-word constants are fragments for matching against server error text, not messages to
 * show.
 */
namespace SEM.WebAutoLogin
{
    /// <summary>
    /// 登录错误提示；ErrorLoginCode、ErrorLoginUserName、ErrorLoginPsw与服务器返回的错误信息比对
    /// </summary>
    public static class ErrorTips
    {
        public const string ErrorVCodeTimeOut = "获取验证码超时，请检查网络后重试。";
        public const string ErrorVCodeException = "获取验证码失败，请重试。";
        public const string ErrorLogin = "登录失败，请重试。";
        public const string ErrorLoginCode = "验证码";
        public const string ErrorLoginUserName = "用户名";
        public const string ErrorLoginPsw = "密码";
        public const string ErrorScQuestionFails = "安全提问验证失败。";
        public const string ErrorScMobileFails = "手机验证码验证失败。";
        public const string ErrorMobileVCodeException = "获取手机验证码失败。";
    }
}
