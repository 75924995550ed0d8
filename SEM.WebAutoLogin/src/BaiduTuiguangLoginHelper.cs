/*
 * Automates a multi-step web login. It fetches a captcha image, posts the credentials, then
 * follows each redirect by hand and sorts the URL where the redirects stop against configured
 * fragment lists. That sorting decides whether the login succeeded, failed, or needs a
 * security-question answer or a mobile code. Every response's Set-Cookie header is merged into the
 * shared DicCookie dictionary, which is sent with each later request, so one instance must be used
 * in order: GetCode first (it clears cookies), then the login call, then the follow-up call the
 * resulting LoginResult asks for. Each public operation builds a LoginStep and loops Navigate
 * until the step is End or Exception, then reports through LoginResult, Error, QuestionList and
 * its bool return. All URLs, post formats and patterns are read from CrawlerConfig on every
 * property access, so config changes take effect on the next request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.IO.Compression;
using SEM.CrawlerComm;
using System.Security;
using System.Net.Cache;
using System.IO;

namespace SEM.WebAutoLogin
{
    public class BaiduTuiguangLoginHelper : IDisposable
    {
        #region Url and RegEx and Configs
        /// <summary>
        /// Format strings below are filled with string.Format, so their placeholders must match the
        /// argument counts used by the callers: four for the login post, one for each timestamped
        /// URL.
        /// </summary>
        private static string PostUrl { get { return CrawlerConfig.BaiduTuiguangAutoLoginPostUrl; } }
        private static string VcodeUrlFormat { get { return CrawlerConfig.BaiduTuiguangAutoLoginVcodeUrlFormat; } }
        private static string MobileVcodeUrlFormat { get { return CrawlerConfig.BaiduTuiguangAutoLoginMobileVcodeUrlFormat; } }
        private static string PostDataFormat { get { return CrawlerConfig.BaiduTuiguangAutoLoginPostDataFormat; } }

        private static string LoginPageUrl { get { return CrawlerConfig.BaiduTuiguangAutoLoginPageUrl; } }
        private static string LoginRedirectPageUrl { get { return CrawlerConfig.BaiduTuiguangAutoLoginRedirectPageUrl; } }

        /// <summary>
        /// Set only when a login walk lands on the mobile-challenge URL through a redirect;
        /// PostAndValidateMobileVCode posts to it, so that call needs such a walk first.
        /// </summary>
        private string _currentMoblieValidateUrl = string.Empty;
        private static string PostDataMobileFormat { get { return CrawlerConfig.BaiduTuiguangAutoLoginPostDataMobileFormat; } }
        private static string PostDataGetMobileFormat { get { return CrawlerConfig.BaiduTuiguangAutoLoginPostDataGetMobileFormat; } }

        private static string PostDataQuestionFormat { get { return CrawlerConfig.BaiduTuiguangAutoLoginPostDataQuestionFormat; } }

        /// <summary>
        /// Each access builds a new Regex from config, so an IsMatch followed by Match parses the
        /// pattern twice; callers read the named group "value" from this one.
        /// </summary>
        private static Regex UrlRegex { get { return new Regex(CrawlerConfig.BaiduTuiguangAutoLoginUrlRegexPattern, RegexOptions.IgnorePatternWhitespace); } }
        /// <summary>
        /// Its match only narrows the page; QuestionItemRegex then runs over the matched text, not
        /// the whole page.
        /// </summary>
        private static Regex QuestionVarRegex { get { return new Regex(CrawlerConfig.BaiduTuiguangAutoLoginQuestionVarRegexPattern, RegexOptions.IgnorePatternWhitespace); } }
        private static Regex QuestionItemRegex { get { return new Regex(CrawlerConfig.BaiduTuiguangAutoLoginQuestionItemRegexPattern, RegexOptions.IgnorePatternWhitespace); } }
        private static string QuestionVerifyUrl { get { return CrawlerConfig.BaiduTuiguangAutoLoginQuestionVerifyUrl; } }
        private static string QuestionFromUrl { get { return CrawlerConfig.BaiduTuiguangAutoLoginQuestionFromUrl; } }


        private static Regex ErrorRegex { get { return new Regex(CrawlerConfig.BaiduTuiguangAutoLoginErrorRegexPattern, RegexOptions.IgnorePatternWhitespace); } }

        /// <summary>
        /// Split treats every character of CommonSeparator as a delimiter and keeps empty entries;
        /// these two lists are only handed on to the cookie merge helper.
        /// </summary>
        private static IEnumerable<string> ExceptedKeyList { get { return CrawlerConfig.BaiduTuiguangAutoLoginExceptedKeyList.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        private static IEnumerable<string> ExceptedValueList { get { return CrawlerConfig.BaiduTuiguangAutoLoginExceptedValueList.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }


        /// <summary>
        /// RegexOptions.Compiled applies to each fresh instance, since the property returns a new
        /// Regex on every read.
        /// </summary>
        private static Regex MobileValidateStatusRegex { get { return new Regex(CrawlerConfig.BaiduTuiguangAutoLoginMobileValidateStatusRegexParttern, RegexOptions.Compiled | RegexOptions.IgnoreCase); } }
        private static Regex MobileValidateErrorMsgRegex { get { return new Regex(CrawlerConfig.BaiduTuiguangAutoLoginMobileValidateErrorMsgRegexParttern, RegexOptions.Compiled | RegexOptions.IgnoreCase); } }
        private static Regex ScValidateStatusRegex { get { return new Regex(CrawlerConfig.BaiduTuiguangAutoLoginScValidateStatusRegexParttern, RegexOptions.Compiled | RegexOptions.IgnoreCase); } }
        private static Regex ScValidateErrorMsgRegex { get { return new Regex(CrawlerConfig.BaiduTuiguangAutoLoginScValidateErrorMsgRegexParttern, RegexOptions.Compiled | RegexOptions.IgnoreCase); } }
        private static string CustomerMessage { get { return CrawlerConfig.BaiduTuiguangAutoLoginCustomerMessage; } }
        /// <summary>
        /// Fragment lists for Navigate: lists tested with All need every fragment in the URL, lists
        /// tested with Any need one; an empty entry is contained in every string, so it always
        /// counts as present.
        /// </summary>
        private static IEnumerable<string> CustomerConditionController { get { return CrawlerConfig.BaiduTuiguangAutoLoginCustomerConditionController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        private static IEnumerable<string> LoginErrorController { get { return CrawlerConfig.BaiduTuiguangAutoLoginLoginErrorController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        private static IEnumerable<string> AqBindController { get { return CrawlerConfig.BaiduTuiguangAutoLoginAqBindController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        private static IEnumerable<string> ScController { get { return CrawlerConfig.BaiduTuiguangAutoLoginScController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        private static IEnumerable<string> ScVerifyController { get { return CrawlerConfig.BaiduTuiguangAutoLoginScVerifyController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        // mobile verification
        private static IEnumerable<string> MobileController { get { return CrawlerConfig.BaiduTuiguangAutoLoginMobileController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        private static IEnumerable<string> LoginOutController { get { return CrawlerConfig.BaiduTuiguangAutoLoginLoginOutController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        private static IEnumerable<string> LastOnePageController { get { return CrawlerConfig.BaiduTuiguangAutoLoginLastOnePageController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        private static string RequestHttpVersion { get { return CrawlerConfig.HttpRequestHttpVersion11; } }
        /// <summary>
        /// Picks the protocol version for CreateRequest from the configured text.
        /// </summary>
        private static Version GetRequestHttpVersion
        {
            get
            {
                // Only "1.1" after trimming selects HTTP/1.1; any other text, such as "1.0" or
                // "2", falls back to HTTP/1.0.
                if (RequestHttpVersion.Trim() == "1.1")
                    return HttpVersion.Version11;
                return HttpVersion.Version10;
            }
        }

        private static IEnumerable<string> SendMobileController { get { return CrawlerConfig.BaiduTuiguangAutoLoginSendMobileController.Split(CrawlerConfig.CommonSeparator.ToCharArray()); } }
        /// <summary>
        /// These three markers are matched with a case-sensitive Contains by the two access checks
        /// near the end of the class.
        /// </summary>
        public static string LastJumpUrl { get { return CrawlerConfig.BaiduTuiguangAutoLoginLastJumpUrl; } }
        public static string LashJumpUrl2 { get { return CrawlerConfig.BaiduTuiguangAutoLoginLastJumpUrl2; } }
        public static string LashFengChaoJumpUrl { get { return CrawlerConfig.BaiduFengchaoLashJumpUrl; } }

        /// <summary>
        /// Applied to the joined cookie string by GetUserId, so the pattern has to match the
        /// "key=value;" layout CookieStr produces.
        /// </summary>
        static public Regex RegexUserId { get { return new Regex(CrawlerConfig.PromotionLiveRegexUserIdPattern, RegexOptions.Compiled | RegexOptions.IgnoreCase); } }
        #endregion

        public static int autojumpTimes;

        #region Model
        /// <summary>
        /// Public and replaced wholesale after each response by the merge helper, so a reference
        /// held by a caller can go stale.
        /// </summary>
        public Dictionary<string, string> DicCookie = new Dictionary<string, string>();
        /// <summary>
        /// Joins pairs as key=value separated by ";" with no space; for {a:1, b:2} this gives
        /// "a=1;b=2", and an empty dictionary gives "".
        /// </summary>
        private string CookieStr { get { return string.Join(";", DicCookie.Select(c => string.Format("{0}={1}", c.Key, c.Value)).ToArray()); } }
        /// <summary>
        /// 验证问题集合
        /// </summary>
        public List<KeyValuePair<string, string>> QuestionList { get; private set; }
        /// <summary>
        /// Each public operation resets this before its walk; Navigate then overwrites it as
        /// branches are chosen, and the bool results are derived from it.
        /// </summary>
        public WebLoginStatus LoginResult { get; private set; }
        /// <summary>
        /// Cleared at the start of every public operation, so it only describes the latest call.
        /// </summary>
        public CrawlException Error { get; private set; }
        #endregion

        public BaiduTuiguangLoginHelper()
        {
            LoginResult = WebLoginStatus.LoginInitialization;
        }

        /// <summary>
        /// 释放资源占用
        /// </summary>
        public void Dispose()
        {
            // Only the cookie dictionary is held between calls; each request and response is
            // closed within its own call.
            if (DicCookie != null) DicCookie.Clear();
        }
        /// <summary>
        /// 获取Cookie
        /// </summary>
        /// <returns></returns>
        public string GetCookie()
        {
            return CookieStr;
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <returns></returns>
        public Image GetCode()
        {
            // Starting from an empty jar makes the captcha response's cookies the session that the
            // following login post carries.
            ClearCookies();
            LoginResult = WebLoginStatus.LoginInitialization;
            Error = null;

            Image result = null;
            // The millisecond timestamp from GetJsTime fills the single placeholder of the captcha
            // URL format.
            var url = string.Format(VcodeUrlFormat, GetJsTime());

            HttpWebResponse response = null;
            try
            {
                var request = CreateRequest(url);
                // After ClearCookies this header is empty.
                request.Headers.Set(HttpRequestHeader.Cookie, CookieStr);
                response = (HttpWebResponse)request.GetResponse();
                // Must run before the response is closed; these cookies tie the later credential
                // post to this captcha.
                ExtractAndUpdateCookie(response.Headers[HttpResponseHeader.SetCookie]);

                using (var stream = response.GetResponseStream())
                {
                    if (stream != null)
                    {
                        // The image keeps reading its stream, so it gets a copy that stays open
                        // after the response is closed.
                        var copy = new MemoryStream();
                        stream.CopyTo(copy);
                        result = Image.FromStream(copy);
                    }
                }
            }
            catch (TimeoutException ex)
            {
                LoginResult = WebLoginStatus.GetSecurityCodeTimeOut;
                Error = new CrawlException(ErrorCode.Login.GetVCodeTimeOutError, ErrorTips.ErrorVCodeTimeOut, ex);
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.Timeout)
                {
                    LoginResult = WebLoginStatus.GetSecurityCodeTimeOut;
                    Error = new CrawlException(ErrorCode.Login.GetVCodeTimeOutError, ErrorTips.ErrorVCodeTimeOut, ex);
                }

                else
                {
                    LoginResult = WebLoginStatus.GetSecurityCodeFailed;
                    Error = new CrawlException(ErrorCode.Login.GetVCodeExceptionError, ErrorTips.ErrorVCodeException, ex);
                }

            }
            catch (Exception ex)
            {
                LoginResult = WebLoginStatus.GetSecurityCodeFailed;
                Error = new CrawlException(ErrorCode.Login.GetVCodeExceptionError, ErrorTips.ErrorVCodeException, ex);
            }
            finally
            {
                // Runs on success and on every caught failure, so the connection is released in
                // all cases.
                if (response != null) response.Close();
            }

            // A path that yields no image and set no error above ends in GetSecurityCodeFailed
            // with 30003.
            if (result == null && Error == null)
            {
                LoginResult = WebLoginStatus.GetSecurityCodeFailed;
                Error = new CrawlException(ErrorCode.Login.GetVCodeFailsError, ErrorTips.ErrorVCodeException);
            }

            return result;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="userPassword"></param>
        /// <param name="vCode"></param>
        /// <returns></returns>
        public bool BaiduLogin(string userName, string userPassword, string vCode)
        {
            Error = null;
            // Username, password and captcha are URL-encoded, so "a b&c" goes in as "a+b%26c"; the
            // login page URL is inserted as the fourth argument without encoding.
            string postData = string.Format(PostDataFormat, HttpUtility.UrlEncode(userName), HttpUtility.UrlEncode(userPassword), HttpUtility.UrlEncode(vCode), LoginPageUrl);

            //初始化
            LoginResult = WebLoginStatus.LoginInitialization;
            // The walk starts as a POST to PostUrl; every later hop Navigate creates is a GET.
            var step = new LoginStep() { CurrentUrl = PostUrl, OriginalUrl = PostUrl, PostData = postData, Method = HttpRequestMethod.Post };
            // There is no hop limit: the loop stops only when Navigate sets End or Exception, and
            // any exception escaping Navigate leaves this method unhandled.
            while (step.State != LoginState.End && step.State != LoginState.Exception)
                step = Navigate(step);

            // True also for End states such as RequestPasswordProtection or
            // RequestMobileProtection, so a caller must read LoginResult to learn whether a
            // follow-up step is needed.
            return (step.State == LoginState.End && LoginResult != WebLoginStatus.LoginFails);
        }

        /// <summary>
        /// 导航下个连接
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        private LoginStep Navigate(LoginStep step)
        {
            // Declared outside the try so the finally block can abort and close them even when a
            // step throws.
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            try
            {
                request = CreateRequest(step.CurrentUrl);
                request.Method = step.Method.ToString();//GET或POST
                // The cookie jar is sent on every hop, which is how the session survives redirects
                // that this class follows manually.
                request.Headers.Set(HttpRequestHeader.Cookie, CookieStr);

                if (step.Method == HttpRequestMethod.Post)
                {
                    //准备写入数据
                    request.ContentType = "application/x-www-form-urlencoded";
                    // ASCII encoding turns every non-ASCII character into "?", so callers
                    // URL-encode free text before it reaches the post format.
                    var byteArray = new ASCIIEncoding().GetBytes(step.PostData);
                    // ContentLength has to be set before GetRequestStream is opened, or the body
                    // cannot be written with that length.
                    request.ContentLength = byteArray.Length;
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(byteArray, 0, byteArray.Length);//写入数据,发送请求
                    }
                }

                response = (HttpWebResponse)request.GetResponse();
                // Cookies from a 302 hop are merged before the next request is built, so the next
                // URL sees them.
                ExtractAndUpdateCookie(response.Headers[HttpResponseHeader.SetCookie]);

                //响应可能有两种结果,1是302且有最终位置2是直接给出内容
                var location = response.Headers[HttpResponseHeader.Location];
                // The body is read for every response, redirects included, because a redirect may
                // also be given inside the page.
                var result = GetHtmlContent(response);
                // A URL found in the body wins over the Location header: a 302 with Location X
                // whose body matches URL Y continues to Y.
                var url = GetUrlFromHtmlPage(result);
                if (!string.IsNullOrEmpty(url))//从html中提取跳转链接
                    location = url;

                // A hop is taken whenever any target was found; only replies with no target reach
                // the classification below.
                if (!string.IsNullOrEmpty(location))
                {
                    //下一跳
                    step.CurrentUrl = location;
                    step.State = LoginState.Redirect;
                    // Redirects are always followed with GET; PostData stays on the step but is
                    // ignored for GET requests.
                    step.Method = HttpRequestMethod.Get;
                }
                else
                {
                    // The URL that ended the redirects is classified here; branches are tested top
                    // to bottom and the first match wins, so reordering them changes results. Both
                    // sides are lower-cased, making the fragment tests case-insensitive.
                    if (CustomerConditionController.All(i => step.CurrentUrl.ToLower().Contains(i.ToLower())))
                    {
                        //最后跳转定制报错
                        step.State = LoginState.Exception;
                        // LoginResult is left as the caller set it; the Exception state alone
                        // makes the login call return false.
                        Error = new CrawlException(ErrorCode.Login.LoginFailsError, CustomerMessage);
                    }
                    else
                        if (LoginErrorController.Any(i => step.CurrentUrl.ToLower().Contains(i.ToLower())))
                        {
                            //登录信息错误
                            LoginResult = WebLoginStatus.LoginFails;
                            step.State = LoginState.Exception;
                            // Error is filled only when ErrorRegex matches the page; otherwise
                            // LoginResult is LoginFails and Error stays null.
                            if (!string.IsNullOrEmpty(result) && ErrorRegex.IsMatch(result))
                            {
                                var errorMsg = ErrorRegex.Match(result).Groups["value"].ToString();
                                if (!string.IsNullOrEmpty(errorMsg))
                                {
                                    // The message arrives URL-encoded and is decoded as UTF-8, so
                                    // "a%20b" becomes "a b".
                                    errorMsg = HttpUtility.UrlDecode(errorMsg, Encoding.GetEncoding("utf-8"));
                                }
                                // The captcha tip is tested first, so a message containing both it
                                // and the username tip is reported as a captcha error.
                                if (errorMsg.Contains(ErrorTips.ErrorLoginCode))
                                    Error = new CrawlException(ErrorCode.Login.LoginCodeFailsError, errorMsg);
                                else if (errorMsg.Contains(ErrorTips.ErrorLoginUserName) || errorMsg.Contains(ErrorTips.ErrorLoginPsw))
                                    Error = new CrawlException(ErrorCode.Login.LoginUserNamePswError, errorMsg);
                                else
                                    Error = new CrawlException(ErrorCode.Login.LoginFailsError, ErrorTips.ErrorLogin);
                            }
                        }
                        else if (AqBindController.All(i => step.CurrentUrl.ToLower().Contains(i.ToLower())))
                        {
                            // The walk ends normally here, so the login call returns true with
                            // RequestBindingMobileProtection.
                            step.State = LoginState.End;
                            LoginResult = WebLoginStatus.RequestBindingMobileProtection;
                        }
                        else if (ScController.All(i => step.CurrentUrl.ToLower().Contains(i.ToLower())))
                        {
                            //密保验证
                            step.State = LoginState.End;
                            LoginResult = WebLoginStatus.RequestPasswordProtection;
                            // QuestionList is only ever assigned here; its keys are the ids
                            // CheckPasswordProtection expects as qid.
                            QuestionList = GetQuestions(result);
                        }
                        else if (ScVerifyController.All(i => step.CurrentUrl.ToLower().Contains(i.ToLower())))
                        {
                            //密保验证结果
                            if (ScValidateStatusRegex.IsMatch(result))
                            {
                                var status = -1;
                                // Only status 0 means the answer was accepted, and the walk then
                                // carries on to QuestionFromUrl. Any other number, or a value that
                                // does not parse, ends the walk with error 30011, as does a
                                // reply in which the status regex finds nothing at all.
                                if (int.TryParse(ScValidateStatusRegex.Match(result).Groups["value"].Value, out status))
                                {
                                    switch (status)
                                    {
                                        //密保提交成功
                                        case 0:
                                            // OriginalUrl moves to the verify URL so later
                                            // comparisons against it refer to this step rather
                                            // than to the walk's first URL.
                                            step.OriginalUrl = step.CurrentUrl;
                                            // The GET to QuestionFromUrl continues the walk;
                                            // CheckPasswordProtection succeeds only if that chain
                                            // later reaches LoginSuccess.
                                            step.CurrentUrl = QuestionFromUrl;
                                            step.State = LoginState.Redirect;
                                            step.Method = HttpRequestMethod.Get;
                                            break;
                                        //密保提交失败
                                        default:
                                            // The server's own message replaces the generic tip
                                            // when ScValidateErrorMsgRegex finds one.
                                            var error = ErrorTips.ErrorScQuestionFails;
                                            if (ScValidateErrorMsgRegex.IsMatch(result))
                                                error = ScValidateErrorMsgRegex.Match(result).Groups["value"].Value.DecodeEncodedNonAsciiCharacters();
                                            LoginResult = WebLoginStatus.PasswordProtectionValidationFails;
                                            Error = new CrawlException(ErrorCode.Login.PasswordProtectionValidationFailsError, error);
                                            step.State = LoginState.End;
                                            LoginResult = WebLoginStatus.PasswordProtectionValidationFails;
                                            break;
                                    }
                                }
                                else
                                {
                                    LoginResult = WebLoginStatus.PasswordProtectionValidationFails;
                                    Error = new CrawlException(ErrorCode.Login.PasswordProtectionValidationFailsError, ErrorTips.ErrorScQuestionFails);
                                    step.State = LoginState.End;
                                    LoginResult = WebLoginStatus.PasswordProtectionValidationFails;
                                }
                            }
                            else
                            {
                                // A reply without any status value is treated as a rejected
                                // answer, with the same code as a non-zero status.
                                LoginResult = WebLoginStatus.PasswordProtectionValidationFails;
                                Error = new CrawlException(ErrorCode.Login.PasswordProtectionValidationFailsError, ErrorTips.ErrorScQuestionFails);
                                step.State = LoginState.End;
                            }
                        }
                        else if (MobileController.All(i => step.CurrentUrl.ToLower().Contains(i.ToLower())))
                        {
                            // Matching the walk's starting URL means a POST to the challenge page
                            // got no redirect back; PostAndValidateMobileVCode starts with both
                            // URLs equal, so a reply without a redirect lands here as a rejected
                            // code.
                            if (step.CurrentUrl == step.OriginalUrl)
                            {
                                //挑战链接与自己一样,比较奇怪会出现该情况
                                LoginResult = WebLoginStatus.MobileProtectionValidationFails;
                                Error = new CrawlException(ErrorCode.Login.MobileProtectionValidationFailsError, ErrorTips.ErrorScMobileFails);
                                step.State = LoginState.End;
                            }
                            else
                            {
                                //来自于上一步的重定向,此时从响应中读取最终结果
                                step.State = LoginState.End;
                                LoginResult = WebLoginStatus.RequestMobileProtection;
                                // Stored for PostAndValidateMobileVCode, which posts the code to
                                // this exact URL.
                                _currentMoblieValidateUrl = step.CurrentUrl;
                            }
                        }
                        else if (SendMobileController.All(i => step.CurrentUrl.ToLower().Contains(i.ToLower())))
                        {
                            //手机验证请求结果
                            step.State = LoginState.End;
                            // RequestMobileProtection is preset here and survives status 0; a
                            // reply where the status regex finds nothing also keeps it with no
                            // error, so GetMobileVCode returns true in both cases.
                            LoginResult = WebLoginStatus.RequestMobileProtection;

                            if (MobileValidateStatusRegex.IsMatch(result))
                            {
                                var status = -1;
                                if (int.TryParse(MobileValidateStatusRegex.Match(result).Groups["value"].Value, out status))
                                {
                                    switch (status)
                                    {
                                        case 0:
                                            //获取手机验证码成功
                                            break;
                                        // Status 1 carries a server message, used when
                                        // MobileValidateErrorMsgRegex finds one; any other
                                        // non-zero status gets the generic exception code instead.
                                        case 1:
                                            var error = ErrorTips.ErrorMobileVCodeException;
                                            if (MobileValidateErrorMsgRegex.IsMatch(result))
                                                error = MobileValidateErrorMsgRegex.Match(result).Groups["value"].Value.DecodeEncodedNonAsciiCharacters();
                                            LoginResult = WebLoginStatus.GetMobileSecurityCodeFailed;
                                            Error = new CrawlException(ErrorCode.Login.GetMobileVCodeFailsError, error);
                                            break;
                                        default:
                                            //获取手机验证码失败
                                            LoginResult = WebLoginStatus.GetMobileSecurityCodeFailed;
                                            Error = new CrawlException(ErrorCode.Login.GetMobileVCodeExceptionError, ErrorTips.ErrorMobileVCodeException);
                                            break;
                                    }
                                }
                                else
                                {
                                    //获取手机验证码失败
                                    LoginResult = WebLoginStatus.GetMobileSecurityCodeFailed;
                                    Error = new CrawlException(ErrorCode.Login.GetMobileVCodeExceptionError, ErrorTips.ErrorMobileVCodeException);
                                }
                            }
                        }
                        else if (LastOnePageController.Any(i => step.CurrentUrl.ToLower().StartsWith(i.ToLower())))
                        {
                            step.CurrentUrl = LoginRedirectPageUrl;
                            step.State = LoginState.Redirect;
                        }
                        else if (step.CurrentUrl.ToLower().StartsWith(LoginRedirectPageUrl))
                        {

                            // The first access check wins over the second; on a match the walk
                            // continues to the auto-jump URL filled with the user id from the
                            // cookies.
                            if (CheckAccessBaiduTuiguang(step.CurrentUrl))
                            {
                                // When no user id is found GetUserId returns null, and
                                // string.Format inserts an empty string for it.
                                step.CurrentUrl = string.Format(CrawlerConfig.BaiduFengchaoAutoJump, GetUserId());
                                step.State = LoginState.Redirect;
                            }
                            else if (CheckAccessBaiduFengchao(step.CurrentUrl))
                            {
                                step.State = LoginState.End;
                                LoginResult = WebLoginStatus.LoginSuccess;
                            }
                            else
                            {
                                // A redirect page that passes neither access check ends the walk
                                // as LoginFails.
                                step.State = LoginState.End;
                                LoginResult = WebLoginStatus.LoginFails;
                            }
                        }
                        else if (LoginOutController.All(i => step.CurrentUrl.ToLower().Contains(i.ToLower())))
                        {
                            // Only reached when no earlier branch matched, so a URL holding both
                            // logout and challenge fragments is classified by the earlier branch.
                            step.State = LoginState.End;
                            LoginResult = WebLoginStatus.LoginFails;
                        }
                        else
                        {
                            // Fallback for any other URL: the same three-way access test as on the
                            // redirect page.
                            if (CheckAccessBaiduTuiguang(step.CurrentUrl))
                            {
                                step.CurrentUrl = string.Format(CrawlerConfig.BaiduFengchaoAutoJump, GetUserId());
                                step.State = LoginState.Redirect;
                            }
                            else if (CheckAccessBaiduFengchao(step.CurrentUrl))
                            {
                                step.State = LoginState.End;
                                LoginResult = WebLoginStatus.LoginSuccess;
                            }
                            else
                            {
                                step.State = LoginState.End;
                                LoginResult = WebLoginStatus.LoginFails;
                            }
                        }

                }
            }
            finally
            {
                // Runs on every hop and also when an exception escapes, which then propagates to
                // the walking loop after both objects are released.
                if (request != null) request.Abort();
                if (response != null) response.Close();
            }
            // The same step object is mutated and returned, so its state carries over to the next
            // iteration.
            return step;
        }

        /// <summary>
        /// 获取手机验证码
        /// </summary>
        /// <param name="mobileNum"></param>
        /// <returns></returns>
        public bool GetMobileVCode(long mobileNum)
        {
            Error = null;

            // The number is formatted as a long, so leading zeros are lost: 012345 is sent as
            // 12345.
            var postData = string.Format(PostDataGetMobileFormat, mobileNum);
            // The code-request URL carries a fresh millisecond timestamp, like the captcha URL.
            var url = string.Format(MobileVcodeUrlFormat, GetJsTime());

            // Preset so that a reply with status 0, which changes nothing in Navigate, still
            // yields true.
            LoginResult = WebLoginStatus.RequestMobileProtection;
            var step = new LoginStep { CurrentUrl = url, OriginalUrl = url, PostData = postData, Method = HttpRequestMethod.Post };
            while (step.State != LoginState.End && step.State != LoginState.Exception)
                step = Navigate(step);

            // True only when the walk ends with this status unchanged; error branches switch it to
            // GetMobileSecurityCodeFailed.
            return (step.State == LoginState.End && LoginResult == WebLoginStatus.RequestMobileProtection);
        }

        /// <summary>
        /// 验证密保
        /// </summary>
        /// <param name="qid"></param>
        /// <param name="answer"></param>
        /// <returns></returns>
        public bool CheckPasswordProtection(string qid, string answer)
        {
            Error = null;
            // Only the answer is URL-encoded; qid is inserted as given, normally a key from
            // QuestionList.
            answer = HttpUtility.UrlEncode(answer);
            var postData = string.Format(PostDataQuestionFormat, qid, answer);

            LoginResult = WebLoginStatus.RequestPasswordProtection;
            var step = new LoginStep { CurrentUrl = QuestionVerifyUrl, OriginalUrl = QuestionVerifyUrl, PostData = postData, Method = HttpRequestMethod.Post };
            while (step.State != LoginState.End && step.State != LoginState.Exception)
                step = Navigate(step);
            // Success means the walk passed the answer check, followed QuestionFromUrl and ended
            // on LoginSuccess.
            return (step.State == LoginState.End && LoginResult == WebLoginStatus.LoginSuccess);
        }

        /// <summary>
        /// 验证手机验证码
        /// </summary>
        /// <param name="mobileVcode"></param>
        /// <returns></returns>
        public bool PostAndValidateMobileVCode(string mobileVcode)
        {
            Error = null;
            // The code is inserted without encoding, so it should be plain ASCII digits or
            // letters.
            var postData = string.Format(PostDataMobileFormat, mobileVcode);

            LoginResult = WebLoginStatus.RequestMobileProtection;
            // Requires a prior login walk that stored the challenge URL; otherwise the target is
            // empty and WebRequest.Create throws.
            var step = new LoginStep { CurrentUrl = _currentMoblieValidateUrl, OriginalUrl = _currentMoblieValidateUrl, PostData = postData, Method = HttpRequestMethod.Post };
            while (step.State != LoginState.End && step.State != LoginState.Exception)
                step = Navigate(step);
            // A rejected code ends on MobileProtectionValidationFails through the same-URL test in
            // Navigate and returns false.
            return (step.State == LoginState.End && LoginResult == WebLoginStatus.LoginSuccess);
        }
        /// <summary>
        /// 检查是否可以访问百度推广前置条件
        /// </summary>
        /// <param name="lastJumpUrl"></param>
        /// <returns></returns>
        private bool CheckAccessBaiduTuiguang(string lastJumpUrl)
        {
            // Either marker is enough; this test is case-sensitive, unlike the lower-cased
            // fragment tests in Navigate.
            if (lastJumpUrl.Contains(LastJumpUrl) || lastJumpUrl.Contains(LashJumpUrl2))
                return true;
            return false;
        }

        /// <summary>
        /// 检查是否可以访问百度凤巢前置条件
        /// </summary>
        /// <param name="lastJumpUrl"></param>
        /// <returns></returns>
        private bool CheckAccessBaiduFengchao(string lastJumpUrl)
        {
            // Checked only after the first access test fails, so a URL holding both kinds of
            // markers takes the auto-jump path.
            if (lastJumpUrl.Contains(LashFengChaoJumpUrl))
                return true;
            return false;
        }
        /// <summary>
        /// 证书验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a server certificate only when the platform reported no policy errors.
            return errors == SslPolicyErrors.None;
        }
        /// <summary>
        /// 创建请求对象
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal virtual HttpWebRequest CreateRequest(string url)
        {
            HttpWebRequest request = null;

            // Any URL containing "https" anywhere, even in its query, installs this callback on
            // ServicePointManager, which affects every request in the process.
            if (url.Contains("https"))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                request = (HttpWebRequest)WebRequest.Create(url);
            }
            else
            {
                request = (HttpWebRequest)WebRequest.Create(url);
            }

            // Defaults for a GET; Navigate overwrites Method and ContentType for POST steps.
            request.Method = "GET";
            request.ContentType = CrawlerConfig.HttpRequestGetContentType;

            request.Accept = CrawlerConfig.HttpRequestAccept;
            request.ProtocolVersion = GetRequestHttpVersion;

            request.Headers.Set("Accept-Encoding", CrawlerConfig.HttpRequestAcceptEncoding);
            request.Headers.Set("Accept-Language", CrawlerConfig.HttpRequestAcceptLanguage);

            // Handling redirects by hand lets every hop's cookies be captured and every
            // intermediate URL be classified.
            request.AllowAutoRedirect = false;//禁用掉自动重定向
            // One minute, 60000 ms; expiry surfaces as a WebException with status Timeout.
            request.Timeout = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
            // Without this a POST could wait for a 100 Continue reply before sending its body.
            request.ServicePoint.Expect100Continue = false;

            return request;
        }

        /// <summary>
        /// 获得密保问题list
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private List<KeyValuePair<string, string>> GetQuestions(string result)
        {

            var list = new List<KeyValuePair<string, string>>();
            // Only the first block matched by QuestionVarRegex is searched; if it or the items are
            // missing, the result is an empty list, never null.
            if (QuestionVarRegex.IsMatch(result))
            {
                var questionVarMatch = QuestionVarRegex.Match(result);
                if (QuestionItemRegex.IsMatch(questionVarMatch.Value))
                {
                    var items = QuestionItemRegex.Matches(questionVarMatch.Value);
                    // Each item becomes (num, question), with the question text passed through
                    // DecodeEncodedNonAsciiCharacters.
                    list.AddRange(items.Cast<Match>().Select(m => new KeyValuePair<string, string>(m.Groups["num"].ToString(), m.Groups["question"].ToString().DecodeEncodedNonAsciiCharacters())));
                }
            }
            return list;
        }

        /// <summary>
        /// 从HTML页面提取跳转地址
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private string GetUrlFromHtmlPage(string result)
        {
            // Returns the first match's "value" group, or an empty string, which Navigate treats
            // as no redirect in the body.
            if (!UrlRegex.IsMatch(result))
                return string.Empty;

            return UrlRegex.Match(result).Groups["value"].ToString();
        }
        /// <summary>
        /// 提取HTML内容
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private string GetHtmlContent(HttpWebResponse response)
        {
            var result = string.Empty;
            using (var receiveStream = response.GetResponseStream())
            {
                Stream stm = receiveStream;
                // The decompressor is chosen from the Content-Encoding header, gzip before
                // deflate; other encodings are read raw.
                if (response.ContentEncoding.ToLower().Contains("gzip"))
                    stm = new GZipStream(stm, CompressionMode.Decompress);
                else if (response.ContentEncoding.ToLower().Contains("deflate"))
                    stm = new DeflateStream(stm, CompressionMode.Decompress);
                if (stm != null)
                    using (var reader = new StreamReader(stm, Encoding.UTF8))
                    {
                        result = reader.ReadToEnd();
                    }
            }
            return result;
        }
        /// <summary>
        /// 获取请求的时间戳
        /// </summary>
        /// <returns></returns>
        private static string GetJsTime()
        {
            // Milliseconds since 1970-01-01 from UtcNow, rounded to a whole number with no
            // decimals; a difference of 1.5 s gives "1500".
            return (DateTime.UtcNow - DateTime.Parse("1970-01-01 0:0:0")).TotalMilliseconds.ToString("0");
        }

        /// <summary>
        /// 清除Cookies
        /// </summary>
        private void ClearCookies()
        {
            if (DicCookie != null)
                DicCookie.Clear();
        }

        /// <summary>
        /// 提取Cookie
        /// </summary>
        /// <param name="cookieStr"></param>
        private void ExtractAndUpdateCookie(string cookieStr)
        {
            // The header may be null when a response sets no cookies; the dictionary returned by
            // the helper replaces DicCookie.
            DicCookie = Helper.ExtractAndUpdateCookie(DicCookie, ExceptedKeyList, ExceptedValueList, cookieStr);

        }

        /// <summary>
        /// 获取用户ID
        /// </summary>
        /// <returns></returns>
        private string GetUserId()
        {
            // The pattern runs over the joined "key=value;" string, so it must find the id by its
            // cookie name; null is returned when it finds nothing.
            var userIdMatch = RegexUserId.Match(GetCookie());
            return userIdMatch.Success ? userIdMatch.Groups["value"].Value : null;
        }
    }
}
