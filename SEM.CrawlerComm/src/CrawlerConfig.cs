/*
 * Holds the crawler's settings as public static, writable fields: engine limits and retry counts,
 * HTTP header values, regular expressions that pull ads, cookies and page values out of responses,
 * and URL and POST templates for the Baidu login and promotion-live steps. Most values are
 * strings, numbers included, and lists such as the redirect controllers or excepted cookie keys
 * are joined by ';' or ','. Templates are composite format strings. In the JSON ones '{{' and '}}'
 * give literal braces, so only the numbered slots are filled. BaiduTuiguangAutoLoginFromUrl is
 * built once, at type initialization, from the format and page URL declared above it, so later
 * changes to those two fields don't reach it.
 */
using System;

namespace SEM.CrawlerComm
{
    /// <summary>
    /// 爬虫引擎配置类
    /// </summary>
    public class CrawlerConfig
    {
        /// <summary>
        /// 配置文件版本
        /// </summary>
        public static string CrawlerConfigVersion = "1";

        /// <summary>
        /// 通用分割符
        /// </summary>
        public static string CommonSeparator = ",;";

        /// <summary>
        /// cookie提取规则
        /// </summary>
        public static string HelperCookieRegexPattern = "(?<Key>[^;,]*?)=(?<Value>[^;,]*)";

        /// <summary>
        /// 爬虫引擎最大队列
        /// </summary>
        public static string CrawlerEngineMaxQueuedJob = "50000";

        /// <summary>
        /// 爬虫引擎最大执行线程
        /// </summary>
        public static string CrawlerEngineMaxConcurrentJob = "5";

        /// <summary>
        /// 任务异常重试次数
        /// </summary>
        public static string CrawlerEngineErrorRetryTimes = "1";
        /// <summary>
        /// 任务无展现重试次数
        /// </summary>
        public static string CrawlerEngineNoImpressionRetryTimes = "1";
        /// <summary>
        /// 任务无左侧重试次数
        /// </summary>
        public static string CrawlerEngineNoLeftAdRetryTimes = "2";
        /// <summary>
        /// 任务暴力访问重试次数
        /// </summary>
        public static string CrawlerEngineVisBusyRetrytimes = "2";

        /// <summary>
        /// Tps计时器时间片
        /// </summary>
        public static string CrawlerEngineTpsTimerTimeSlice = "100";

        /// <summary>
        /// 任务推送Cookie时间间隔
        /// </summary>
        public static int CrawlerEngineCookieIntervalTime = 2 * 1000;

        /// <summary>
        /// 爬虫引擎异步抓取超时时间
        /// </summary>
        public static string CrawlerEngineAsyncTimeout = "60000";
        /// <summary>
        /// Cookie可执行Tps
        /// </summary>
        public static string CrawlerEngineCookieTps = "1";
        /// <summary>
        /// 本地IP可发起Tps
        /// </summary>
        public static string CrawlerEngineLocalTps = "3";
        /// <summary>
        /// Cookie阻塞时间 单位秒
        /// </summary>
        public static string CrawlerEngineCookieBlockTime = "0";

        /// <summary>
        /// 抓取内容匹配规则
        /// </summary>
        public static string RegexExpressionsBaiduDeepLink = @"<div class=""ec_xijing[^""]*?"">.*?</div>|<font[^<]*?class=""EC_PP EC_xj_underline""[^<]*?>.*?</font>";

        /// <summary>
        /// 百度左侧广告抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduAdLeft = @"<div[^<>]*class=""EC_result\sec_pp_f\sec_pp_top[^<>]*>[.\n\s\S]*?推广</a></font>";

        /// <summary>
        /// 百度左侧广告URL抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduAdLeftDisplayUrl = @"<font\s+size=-1\s+color=""?\#008000""?>.*?\s+|<span class=""ec_url"">[.\n\s\S]*?</span>";
        /// <summary>
        /// 百度右侧广告抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduAdRight = @"<div\sid=""bdfs.*?></div>";

        /// <summary>
        /// 百度右侧广告URL抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduAdRightDisplayUrl = @"<font\s+size=""-1""\s+color=""\#008000"">.*?</font>|<font\ssize=""-1""\sclass=""EC_url"">.*?</font>";
        /// <summary>
        /// 百度顶部广告抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduAdTop = @"<table[^<>]*class=""[^""]*?EC_mr15 EC_ppim_top ec_pp_f EC_result""[^<>]*>[.\n\s\S]*?</table>";
        /// <summary>
        /// 百度顶部URL广告抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduAdTopDisplayUrl = @"<font\ssize=['\""\s]-1['\""\s]\scolor=['\""\s]#008000['\""\s][^<]*?>[^<]*?\.[^<]*?</font>|<font\s+color=['\""\s]#008000['\""\s]\ssize=['\""\s]-1['\""\s].*?>.*?</font>|<a[^<]*class=""EC_url""[^<]*?><span>[^<]*?\.[^<]*?\.[^<]*?</span></a>";
        /// <summary>
        /// 百度头部品牌推广抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduAdBrand = @"<table>.*?<td class=""pd15"">";
        /// <summary>
        /// 百度头部品牌推广显示URL抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduAdBrandDisplayUrl = @"<font\s+size=-1\s+color=#488048>.*?</font>";

        /// <summary>
        /// 百度移动顶部广告抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduMobileAdTop = @"<div class=""ec_resitem ec_adv ec_adv1[^""]*"">[.\n\s\S]*?<span\sclass=""ec_exp_m"">推广</span>[.\n\s\S]*?</div>|<div[^<]*?class=""ec_resitem[^""]*?ec_wise_pp[^""]*?""[^<]*?>[.\n\s\S]*?<span\sclass=""ec_tg"">推广</span>[.\n\s\S]*?</div>|<div[^<]*?class=""ec_resitem[^""]*?ec_wise_pp[^<]*?>[.\n\s\S]*?<span class=""[^""]*?ec_v_icontip"">推广</span>[.\n\s\S]*?</div>";
        /// <summary>
        /// 百度移动顶部广告URL抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduMobileAdTopDisplayUrl = @"<span class=""ec_site"">[.\n\s\S]*?</span>";
        /// <summary>
        /// 百度移动底部广告抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduMobileAdBottom = @"<div[^<]*?class=""ec_resitem[^""]*?ec_wise_im[^<]*?""[^<]*?>[.\n\s\S]*?<span\sclass=""ec_tg"">推广</span>[.\n\s\S]*?</div>|<div[^<]*?class=""ec_resitem[^""]*?ec_wise_im[^<]*?>[.\n\s\S]*?<span\sclass=""[^""]*?ec_v_icontip"">推广</span>[.\n\s\S]*?</div>";
        /// <summary>
        /// 百度移动底部广告URL抽取表达式
        /// </summary>
        public static string RegexExpressionsBaiduMobileAdBottomDisplayUrl = @"<span class=""ec_site"">[.\n\s\S]*?</span>";

        /// <summary>
        /// HttpRequestGet头信息Get请求
        /// </summary>
        public static string HttpRequestGetContentType = "text/plain; charset=UTF-8";

        /// <summary>
        /// HttpRequest默认的Accept
        /// </summary>
        public static string HttpRequestAccept = "*/*";

        /// <summary>
        /// 默认的HttpRequest支持的编码模式
        /// </summary>
        public static string HttpRequestAcceptEncoding = "gzip,deflate";

        /// <summary>
        /// 默认的HttpRequest支持的语言
        /// </summary>
        public static string HttpRequestAcceptLanguage = "zh-CN";

        /// <summary>
        /// HttpRequest使用的Http协议版本
        /// </summary>
        public static string HttpRequestHttpVersion11 = "1.1";
        /// <summary>
        /// HttpRequest使用的Http协议版本
        /// </summary>
        public static string HttpRequestHttpVersion10 = "1.0";

        /// <summary>
        /// HttpRequest默认的超时时间
        /// </summary>
        public static string HttpRequestTimeout = "30000";

        /// <summary>
        /// HttpRequest允许的最大进程数
        /// </summary>
        public static string HttpRequestConnectionLimit = "200";
        /// <summary>
        /// 推广管家登陆主页
        /// </summary>
        public static string BaiduTuiguangAutoLoginHomeUrl = "http://www2.baidu.com";
        /// <summary>
        /// 推广管家登陆预请求链接
        /// </summary>
        public static string BaiduTuiguangAutoLoginPostUrl = "https://cas.baidu.com/?action=login";
        /// <summary>
        /// 推广管家登陆验证码链接
        /// </summary>
        public static string BaiduTuiguangAutoLoginVcodeUrlFormat = "http://cas.baidu.com/?action=image&key={0}";
        /// <summary>
        /// 推广管家登陆验证码链接手机验证
        /// </summary>
        public static string BaiduTuiguangAutoLoginMobileVcodeUrlFormat = "http://aq.baidu.com/hold/logincheck/smssend";
        /// <summary>
        /// 推广管家登陆POST数据
        /// </summary>
        public static string BaiduTuiguangAutoLoginPostDataFormat = "entered_login={0}&entered_password={1}&entered_imagecode={2}&charset=utf-8&appid=3&fromu={3}";
        /// <summary>
        /// 推广管家登陆成功后跳转的URL
        /// </summary>
        public static string BaiduTuiguangAutoLoginPageUrl = "http://www2.baidu.com/";
        /// <summary>
        /// 推广管家登陆成功后跳转的URL
        /// </summary>
        public static string BaiduTuiguangAutoLoginLastOnePageController = "http://chuangyi.baidu.com;http://sitecenter.baidu.com;http://apihome.baidu.com/?lang=zh_cn;http://aq.baidu.com/?castk=;https://lxb.baidu.com/?castk=";
        /// <summary>
        /// 推广管家登陆成功后跳转的URL
        /// </summary>
        public static string BaiduTuiguangAutoLoginRedirectPageUrl = "http://www2.baidu.com";
        /// <summary>
        /// 推广管家登陆成功后第二个ajax请求URL格式化
        /// </summary>
        public static string BaiduTuiguangAutoLoginFromUrlFormat = "http://cas.baidu.com/?action=check&appid=3&u={0}&fromLogin=1";
        /// <summary>
        /// 推广管家登陆成功后第二个ajax请求URL
        /// </summary>
        public static string BaiduTuiguangAutoLoginFromUrl = string.Format(BaiduTuiguangAutoLoginFromUrlFormat, System.Web.HttpUtility.UrlEncode(BaiduTuiguangAutoLoginPageUrl));

        /// <summary>
        /// web跳转正则表达式
        /// </summary>
        public static string BaiduTuiguangAutoLoginUrlRegexPattern = @"url=""(?<value>[^""]*?)""";

        /// <summary>
        /// 安全提问值正则表达式
        /// </summary>
        public static string BaiduTuiguangAutoLoginQuestionVarRegexPattern = "QUESTIONS:\\s\\[.*\\],";
        /// <summary>
        /// 安全提问值正则表达式
        /// </summary>
        public static string BaiduTuiguangAutoLoginQuestionItemRegexPattern = "{\"id\":\"(?<num>\\d+)\",\"val\":\"(?<question>[^\"\"]+)\"}|{\"id\":(?<num>\\d+),\"val\":\"(?<question>[^\"\"]+)\"}";
        /// <summary>
        /// 安全提问验证url
        /// </summary>
        public static string BaiduTuiguangAutoLoginQuestionVerifyUrl = "http://aq.baidu.com/hold/quesverify/verify";
        /// <summary>
        /// 安全提问后跳转url
        /// </summary>
        public static string BaiduTuiguangAutoLoginQuestionFromUrl = "http://cas.baidu.com/?action=check&appid=3&u=http%3A%2F%2Fwww2.baidu.com%2F&fromLogin=1";

        /// <summary>
        /// 调转页面错误 正则表达式
        /// </summary>
        public static string BaiduTuiguangAutoLoginErrorRegexPattern = "err=(?<value>[^&]*)|<span\\sid=\"Post_Error\">(?<value>[^&]*)</span>";

        /// <summary>
        /// Cookie中的的例外Key
        /// </summary>
        public static string BaiduTuiguangAutoLoginExceptedKeyList = "domain,path,expires";
        /// <summary>
        /// Cookie中的例外Value
        /// </summary>
        public static string BaiduTuiguangAutoLoginExceptedValueList = "deleted";
        /// <summary>
        /// 验证手机成功后的手机状态
        /// </summary>
        public static string BaiduTuiguangAutoLoginMobileValidateStatusRegexParttern = "\"status\":[\"]?(?<value>[^\":,]*)[\"]*";
        /// <summary>
        /// 验证手机成功后的手机消息
        /// </summary>
        public static string BaiduTuiguangAutoLoginMobileValidateErrorMsgRegexParttern = "\"errmsg\":[\"]?(?<value>[^\":,]*)[\"]*";
        /// <summary>
        /// 验证安全提问成功后的手机状态
        /// </summary>
        public static string BaiduTuiguangAutoLoginScValidateStatusRegexParttern = "{\"status\":[\"]?(?<value>[^\":,]*)[\"]*[},]";
        /// <summary>
        /// 验证安全提问成功后的手机消息
        /// </summary>
        public static string BaiduTuiguangAutoLoginScValidateErrorMsgRegexParttern = "\"msg\":[\"]?(?<value>[^\":,]*)[\"]*";
        /// <summary>
        /// 请求绑定手机时给客户的提示消息
        /// </summary>
        public static string BaiduTuiguangAutoLoginCustomerMessage = "百度安全认证请求绑定手机号码，请登录网页百度推广后台进行绑定。";
        /// <summary>
        /// 请求绑定手机的判断条件
        /// </summary>
        public static string BaiduTuiguangAutoLoginCustomerConditionController = "controller=sc;action=aqBind";
        /// <summary>
        /// 登陆错误的判断条件
        /// </summary>
        public static string BaiduTuiguangAutoLoginLoginErrorController = "tpl=www2,tpl=sc";
        /// <summary>
        /// 一个页面验证方法
        /// </summary>
        public static string BaiduTuiguangAutoLoginAqBindController = "controller=sc;action=aqBind";
        /// <summary>
        /// 一个页面验证方法
        /// </summary>
        public static string BaiduTuiguangAutoLoginScController = "quesverify/index";
        /// <summary>
        /// 一个页面验证方法
        /// </summary>
        public static string BaiduTuiguangAutoLoginScVerifyController = "quesverify/verify";
        /// <summary>
        /// 百度移动验证方法
        /// </summary>
        public static string BaiduTuiguangAutoLoginMobileController = "logincheck/smsvalidate";

        /// <summary>
        /// 百度移动验证方法
        /// </summary>
        public static string BaiduTuiguangAutoLoginSendMobileController = "logincheck/smssend";
        /// <summary>
        /// 安全退出
        /// </summary>
        public static string BaiduTuiguangAutoLoginLoginOutController = "action=logout";
        /// <summary>
        /// 百度移动验证方法
        /// </summary>
        public static string BaiduTuiguangAutoLoginPostDataMobileFormat = "isSubmit=1&vtype=sms&code={0}";

        /// <summary>
        /// 百度移动验证方法
        /// </summary>
        public static string BaiduTuiguangAutoLoginPostDataGetMobileFormat = "mobile={0}&codetype=1";
        /// <summary>
        /// 百度安全提问验证方法
        /// </summary>
        public static string BaiduTuiguangAutoLoginPostDataQuestionFormat = "qid={0}&answer={1}";
        /// <summary>
        /// 判断当前页是否为手机验证页
        /// </summary>
        public static string BaiduTuiguangAutoLoginCheckCurrentPageIsMobileValidatePage = "百度账户安全中心";
        /// <summary>
        /// 到达最后一个页面的判断 PC版
        /// </summary>
        public static string BaiduTuiguangAutoLoginLastJumpUrl = "tuiguang.baidu.com/main.html";
        /// <summary>
        /// 到达最后一个页面的判断 M版
        /// </summary>
        public static string BaiduTuiguangAutoLoginLastJumpUrl2 = "tuiguang.baidu.com/home.html";

        /// <summary>
        /// 风潮跳转到首页链接
        /// </summary>
        public static string BaiduFengchaoLashJumpUrl = @"fengchao.baidu.com/nirvana/main.html";

        /// <summary>
        /// 百度统计正则表达式
        /// </summary>
        public static string BaiduTongjiRegexPattern = @"<li>[.\n\s\S]*?<a[^<]*?siteId=(?<SiteId>\d{7,}|\d{5,}?)'[^<]*?title=""(?<SiteName>[^""]*?)"">.*?</li>";

        /// <summary>
        /// 风潮自动跳转Pattern
        /// </summary>
        public static string BaiduFengchaoAutoJump = "http://fengchao.baidu.com/nirvana/main.html?userid={0}";

        /// <summary>
        /// 是否有健康类广告
        /// </summary>
        public static string CrawlerAdExtracterIsHaveHealthAd = "<div class=\"ecl-health-left[^<]*\"[^\"]*>|<div class=\"ecl-health-ad-left[^\"]*\"[^<]*>|<div class=\"ecl-edu-dropdown-container[^\"]*\"[^<]*>";

        /// <summary>
        /// 是否有教育类广告
        /// </summary>
        public static string CrawlerAdExtracterIsEduAd = "<div class=\"ecl-edu-course-test-container[^<]*\"[^\"]*>";

        /// <summary>
        /// 验证页判断条件
        /// </summary>
        public static string LocalCrawlerVerifyPageCheckCondition = "http://verify.baidu.com/verify";

        /// <summary>
        /// 模拟移动端UserAgent
        /// </summary>
        public static string LocalCrawlerMobileUserAgent = @"Mozilla/5.0 (Linux; U; Android 4.4.2; zh-cn; SM-G9006V Build/KOT49H) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Mobile Safari/537.36";

        /// <summary>
        /// 模拟iPhone  UserAgent
        /// </summary>
        public static string LocalCrawlerIphoneUserAgent = @"Mozilla/5.0 (iPhone; U; CPU iPhone OS 3_0 like Mac OS X; en-us) AppleWebKit/528.18 (KHTML, like Gecko) Version/4.0 Mobile/7A341 Safari/528.16";

        /// <summary>
        /// 模拟Android  UserAgent
        /// </summary>
        public static string LocalCrawlerAndroidUserAgent = @"Mozilla/5.0 (Linux; U; Android 2.0.1; en-us; Droid Build/ESD56) AppleWebKit/530.17 (KHTML, like Gecko) Version/4.0 Mobile Safari/530.17";

        /// <summary>
        /// 模拟Symbian  UserAgent
        /// </summary>
        public static string LocalCrawlerSymbianUserAgent = @"Mozilla/5.0 (SymbianOS/9.4; Series60/5.0 NokiaN97-1/20.0.019; Profile/MIDP-2.1 Configuration/CLDC-1.1) AppleWebKit/525 (KHTML, like Gecko) BrowserNG/7.1.18124";

        /// <summary>
        /// 模拟PC UserAgent
        /// </summary>
        public static string LocalCrawlerPcUserAgent = @"Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; WOW64; Trident/4.0; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET4.0C; .NET4.0E; InfoPath.3; MS-RTC LM 8)";

        /// <summary>
        /// 查询预览实况于url
        /// </summary>
        public static string PromotionLiveAjaxResponseUrl = "http://fengchao.baidu.com/nirvana/request.ajax";

        /// <summary>
        /// 查询预览实况于url
        /// </summary>
        public static string PromotionLiveAjaxRequestUrl = "http://fengchao.baidu.com/nirvana/request.ajax?path=GET/Preview";

        /// <summary>
        /// 查询实时实况于url
        /// </summary>
        public static string PromotionLiveAjaxRequestRealTimeUrl = "http://fengchao.baidu.com/nirvana/request.ajax?path=GET/Live";
        /// <summary>
        /// 查询预览实况于url
        /// </summary>
        public static string PromotionLiveAjaxRequestPreviewUrl = "http://fengchao.baidu.com/nirvana/request.ajax?path=GET/Preview";

        /// <summary>
        /// 推广实况取验证码的请求
        /// </summary>
        public static string PromotionLiveVCodeUrlUrlFormat = "http://fengchao.baidu.com/nirvana/vcode?src=prv&nocache={0}";

        /// <summary>
        /// 推广实况Ajax请求的Referer Url
        /// </summary>
        public static string PromotionLiveRefererUrlFormat = "http://fengchao.baidu.com/nirvana/main.html?userid={0}";

        /// <summary>
        /// 推广实况POST格式化
        /// </summary>
        public static string PromotionLivePostDataFormat = "path=GET/Preview&params={{\"keyword\":\"{0}\",\"area\":{1},\"pageNo\":0,\"device\":1}}&userid={2}&token={3}";

        /// <summary>
        /// 推广实况POST Data 格式化
        /// </summary>
        public static string PromotionLivePostDataWithCodeParams = "{{\"vcode\":\"{0}\",\"keyword\":\"{1}\",\"area\":{2},\"pageNo\":0,\"device\":{3}}}";
        /// <summary>
        /// 推广实况POST Data 格式化
        /// </summary>
        public static string PromotionLiveMPostDataWithCodeParams = "{{\"vcode\":\"{0}\",\"keyword\":\"{1}\",\"area\":{2},\"pageNo\":0,\"device\":{3},\"html5Enable\":0}}";

        /// <summary>
        /// 推广实况POST Data 格式化
        /// </summary>
        public static string PromotionLivePostDataWithCodeParamsNoCode = "{{\"keyword\":\"{0}\",\"area\":{1},\"pageNo\":0,\"device\":{2}}}";

        /// <summary>
        /// 推广实况POST Data 格式化
        /// </summary>
        public static string PromotionLiveMPostDataWithCodeParamsNoCode = "{{\"keyword\":\"{0}\",\"area\":{1},\"pageNo\":0,\"device\":{2},\"html5Enable\":0}}";

        /// <summary>
        /// 推广实况POST Data 格式化
        /// </summary>
        public static string PromotionLivePostDataWithCodeFormatPreview = "path=GET%2FPreview&params={0}&userid={1}&token={2}";
        /// <summary>
        /// 推广实况POST Data 格式化
        /// </summary>
        public static string PromotionLivePostDataWithCodeFormatLive = "path=GET%2FLive&params={0}&userid={1}&token={2}";

        /// <summary>
        /// token正则
        /// </summary>
        public static string PromotionLiveRegexTokenPattern = "__cas__st__3=(?<value>[\\w]*)";

        /// <summary>
        /// user正则
        /// </summary>
        public static string PromotionLiveRegexUserIdPattern = "__cas__id__3=(?<value>[\\w]*)";

        /// <summary>
        /// 正则
        /// </summary>
        public static string PromotionLiveRegexSfssIdPattern = "SFSSID=(?<value>[\\w]*)";

        /// <summary>
        /// 正则
        /// </summary>
        public static string PromotionLiveRegexJSessionIdPattern = "JSESSIONID=(?<value>[\\w]*)";

        /// <summary>
        /// 成功判断条件Pattern
        /// </summary>
        public static string PromotionLiveCheckResultConditionResultIsHtml = "推广实况工具";

        /// <summary>
        /// 暴力访问判断条件Pattern
        /// </summary>
        public static string PromotionLiveCheckResultConditionVisitBusy = "过于频繁";

        /// <summary>
        /// 访问错误判断条件Pattern
        /// </summary>
        public static string PromotionLiveCheckResultConditionVisitError = "您的访问出错了;很抱歉，您没有权限访问该网址！";

        /// <summary>
        /// 检索出错判断条件Pattern
        /// </summary>
        public static string PromotionLiveCheckResultConditionAccessDenied = "redirecturl;cas.baidu.com;fengchao.baidu.com";

        /// <summary>
        /// UserAgent
        /// </summary>
        public static string PromotionLiveUserAgent = @"Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; WOW64; Trident/4.0; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET4.0C; .NET4.0E; InfoPath.3; MS-RTC LM 8)";

        /// <summary>
        /// 隐藏广告的脚本表达式
        /// </summary>
        public static string PromotionLiveHideAd = "<div class=\"ec_resitem[^\"]*?ec_tgsk[^\"].*?\">[.\\n\\s\\S]*?<span\\sclass=\"ec_tg\">推广</span></div></div>";

        /// <summary>
        /// Unless the caller passes RegexOptions.Singleline, '.' stops at a line break, so this
        /// matches only a noscript block that opens and closes on one line. The lazy '.*?' ends at
        /// the first closing tag: in '&lt;noscript&gt;a&lt;/noscript&gt;b&lt;/noscript&gt;' the
        /// match is '&lt;noscript&gt;a&lt;/noscript&gt;'.
        /// </summary>
        public static string PromotionLiveNoscript = "<noscript>.*?</noscript>";

        /// <summary>
        /// Has one slot, {0}, for the user id, so string.Format with 12345 gives the page address
        /// ending in 'userid=12345'. BaiduFengchaoAutoJump and PromotionLiveRefererUrlFormat hold
        /// the same text as separate fields, so changing this one leaves those two as they are.
        /// </summary>
        public static string FengChaoHomePageUrl = "http://fengchao.baidu.com/nirvana/main.html?userid={0}";

        /// <summary>
        /// 已经登陆
        /// </summary>
        public static string AlreadyLogged = "安全退出";

        /// <summary>
        /// 统计首页Url
        /// </summary>
        public static string BaiduTongjiHomePageUrl = "http://tongji.baidu.com";
    }    
}
