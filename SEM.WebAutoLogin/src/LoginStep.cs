/*
 * Describes one request of a web login: where it goes, the URL its round began at, any form data,
 * GET or POST, and its LoginState; since Start is 0, a new step's State is Start.
 */
namespace SEM.WebAutoLogin
{
    /// <summary>
    /// 登录过程中的一步请求
    /// </summary>
    public class LoginStep
    {
        public string CurrentUrl { get; set; }

        /// <summary>
        /// 本轮请求开始时的URL
        /// </summary>
        public string OriginalUrl { get; set; }

        public string PostData { get; set; }

        public HttpRequestMethod Method { get; set; }

        public LoginState State { get; set; }
    }

    /// <summary>
    /// 登录步骤状态
    /// </summary>
    public enum LoginState
    {
        Start = 0,
        Redirect,
        End,
        Exception
    }

    /// <summary>
    /// 请求方式
    /// </summary>
    public enum HttpRequestMethod
    {
        Get,
        Post
    }
}
