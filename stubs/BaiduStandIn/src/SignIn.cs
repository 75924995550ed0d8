// Stand-in for the Baidu web sign-in (cas, aq security center, www2/tuiguang landing pages and the
// Fengchao main page), answering in the forms the project's login helper walks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace BaiduStandIn
{
    public static class SignIn
    {
        private class Session
        {
            public string Captcha;
            public string Error;
            public Account Pending;
            public bool Verified;
            public string SmsCode;
        }

        private static readonly Random Random = new Random();
        private static readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        /// <summary>__cas__st__3 token of each signed-in session, and its account id.</summary>
        private static readonly Dictionary<string, long> Tokens = new Dictionary<string, long>();

        private static string CheckUrl { get { return Program.Base + "/cas.baidu.com/?action=check&appid=3&fromLogin=1"; } }
        private static string ErrorUrl { get { return Program.Base + "/cas.baidu.com/?tpl=www2&action=error"; } }

        /// <summary>
        /// The account signed in with the request's cookie, or null.
        /// </summary>
        public static Account SignedIn(Exchange ex)
        {
            long accountId;
            var token = ex.Cookie("__cas__st__3");
            return token != null && Tokens.TryGetValue(token, out accountId) ? Program.Store.AccountById(accountId) : null;
        }

        public static bool Handle(Exchange ex)
        {
            var session = SessionOf(ex);
            switch (ex.Path)
            {
                case "cas.baidu.com/":
                    Cas(ex, session);
                    return true;
                case "www2.baidu.com/":
                    ex.Redirect(Program.Base + "/tuiguang.baidu.com/main.html");
                    return true;
                case "tuiguang.baidu.com/main.html":
                    ex.Html("<html><head><title>百度推广</title></head><body>百度推广</body></html>");
                    return true;
                case "fengchao.baidu.com/nirvana/main.html":
                    var account = SignedIn(ex);
                    ex.Html(account == null
                        ? "<html><body>请登录百度推广</body></html>"
                        : "<html><head><title>百度凤巢</title></head><body>" + account.UserName + " <a>安全退出</a></body></html>");
                    return true;
                case "aq.baidu.com/hold/quesverify/index":
                    var question = session == null || session.Pending == null ? null : session.Pending;
                    ex.Html(question == null ? "<html><body>安全验证</body></html>"
                        : "<html><script>var conf = {QUESTIONS: [{\"id\":\"" + question.QuestionId + "\",\"val\":\"" + Escape(question.Question) + "\"}],};</script></html>");
                    return true;
                case "aq.baidu.com/hold/quesverify/verify":
                    if (session != null && session.Pending != null && ex.Form["qid"] == session.Pending.QuestionId && ex.Form["answer"] == session.Pending.Answer)
                    {
                        session.Verified = true;
                        ex.Json(new { status = 0, msg = "ok" });
                    }
                    else
                        ex.Json(new { status = 1, msg = "答案错误" });
                    return true;
                case "aq.baidu.com/hold/logincheck/smssend":
                    if (session != null && session.Pending != null && ex.Form["mobile"] == session.Pending.Phone)
                    {
                        session.SmsCode = Random.Next(100000, 1000000).ToString();
                        ex.Json(new { status = 0, errmsg = "" });
                    }
                    else
                        ex.Json(new { status = 1, errmsg = "手机号码不正确" });
                    return true;
                case "aq.baidu.com/hold/logincheck/smsvalidate":
                    if (ex.IsPost && session != null && session.SmsCode != null && ex.Form["code"] == session.SmsCode)
                    {
                        session.Verified = true;
                        ex.Redirect(CheckUrl);
                    }
                    else
                        ex.Html("<html><head><title>百度账户安全中心</title></head><body>请输入短信验证码</body></html>");
                    return true;
                case "standin/busy":
                    // Stand-in only: tests turn the preview's "visited too often" answer on and off.
                    Fengchao.Busy = ex.Query["on"] == "1";
                    ex.Json(new { busy = Fengchao.Busy });
                    return true;
                case "standin/secrets":
                    // Stand-in only: what the user would read off the captcha image and the phone.
                    ex.Json(new { captcha = session == null ? null : session.Captcha, sms = session == null ? null : session.SmsCode });
                    return true;
            }
            return false;
        }

        private static void Cas(Exchange ex, Session session)
        {
            switch (ex.Query["action"])
            {
                case "image":
                    if (session == null)
                    {
                        var id = Guid.NewGuid().ToString("N");
                        Sessions[id] = session = new Session();
                        ex.SetCookie("CASSID", id);
                    }
                    session.Captcha = new string(Enumerable.Range(0, 4).Select(i => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[Random.Next(32)]).ToArray());
                    ex.Send(200, "image/png", CaptchaImage(session.Captcha));
                    break;
                case "login":
                    Login(ex, session);
                    break;
                case "check":
                    if (session != null && session.Pending != null && session.Verified)
                    {
                        var token = Guid.NewGuid().ToString("N");
                        Tokens[token] = session.Pending.Id;
                        ex.SetCookie("__cas__id__3", session.Pending.Id.ToString());
                        ex.SetCookie("__cas__st__3", token);
                        session.Pending = null;
                        ex.Redirect(Program.Base + "/www2.baidu.com/");
                    }
                    else
                        Fail(ex, session, "请重新登录");
                    break;
                case "logout":
                    Tokens.Remove(ex.Cookie("__cas__st__3") ?? string.Empty);
                    ex.Html("<html><body>已退出</body></html>");
                    break;
                default:
                    ex.Html("<html><body><span id=\"Post_Error\">" + (session == null ? string.Empty : session.Error) + "</span></body></html>");
                    break;
            }
        }

        private static void Login(Exchange ex, Session session)
        {
            var captcha = session == null ? null : session.Captcha;
            if (captcha == null || !string.Equals(captcha, ex.Form["entered_imagecode"], StringComparison.OrdinalIgnoreCase))
            {
                Fail(ex, session, "验证码错误");
                return;
            }
            session.Captcha = null;
            var account = Program.Store.AccountByName(ex.Form["entered_login"]);
            if (account == null || account.Password != ex.Form["entered_password"])
            {
                Fail(ex, session, "用户名或密码错误");
                return;
            }
            session.Pending = account;
            session.Verified = account.Challenge == null;
            session.SmsCode = null;
            if (account.Challenge == "question")
                ex.Redirect(Program.Base + "/aq.baidu.com/hold/quesverify/index");
            else if (account.Challenge == "sms")
                ex.Redirect(Program.Base + "/aq.baidu.com/hold/logincheck/smsvalidate");
            else
                ex.Redirect(CheckUrl);
        }

        private static void Fail(Exchange ex, Session session, string error)
        {
            if (session != null)
                session.Error = error;
            ex.Redirect(ErrorUrl);
        }

        private static Session SessionOf(Exchange ex)
        {
            Session session;
            var id = ex.Cookie("CASSID");
            return id != null && Sessions.TryGetValue(id, out session) ? session : null;
        }

        private static string Escape(string text)
        {
            return string.Concat(text.Select(c => c < 128 ? c.ToString() : "\\u" + ((int)c).ToString("x4")));
        }

        private static byte[] CaptchaImage(string text)
        {
            using (var bitmap = new Bitmap(90, 32))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericMonospace, 16, FontStyle.Bold))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.White);
                graphics.DrawString(text, font, Brushes.DarkBlue, 6, 4);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
