namespace SEM.CrawlerComm
{
    /// <summary>
    /// 位置轮廓
    /// </summary>
    public enum PositionType
    {
        /// <summary>
        /// 自然排名
        /// </summary>
        BaiduNature = 0,
        /// <summary>
        /// 百度左侧排名
        /// </summary>
        BaiduLeft = 1,

        /// <summary>
        /// 百度顶部排名
        /// </summary>
        BaiduTop = 2,

        /// <summary>
        /// 百度右侧排名
        /// </summary>
        BaiduRight = 3,

        /// <summary>
        /// 百度品牌排名
        /// </summary>
        BaiduBrand = 4,

        /// <summary>
        /// 搜狗左侧排名
        /// </summary>
        SoGouLeft = 6,

        /// <summary>
        /// 搜狗右侧排名
        /// </summary>
        SoGouRight = 7,

        /// <summary>
        /// 搜狗品牌排名
        /// </summary>
        SoGouBrand = 8,

        /// <summary>
        /// 搜狗自然排名
        /// </summary>
        SoGouNature = 9
    }

    /// <summary>
    /// 匹配方式
    /// </summary>
    public enum Matchtype
    {
        /// <summary>
        /// 宽泛匹配
        /// </summary>
        LikeMatch = 1,

        /// <summary>
        /// 精确匹配
        /// </summary>
        ExactMatch
    }

    /// <summary>
    /// 设备类型
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// PC
        /// </summary>
        Pc = 1,

        /// <summary>
        /// 移动
        /// </summary>
        Mobile = 2
    }

    /// <summary>
    /// 移动端类型
    /// </summary>
    public enum MobileType
    {
        /// <summary>
        /// IOS
        /// </summary>
        IOS = 1,

        /// <summary>
        /// Android
        /// </summary>
        Android = 2,

        /// <summary>
        /// Symbian
        /// </summary>
        Symbian = 3,
    }

    /// <summary>
    /// 推广实况返回状态
    /// </summary>
    public enum PromotionLiveRes
    {
        /// <summary>
        /// 正确的HTML返回
        /// </summary>
        IsPromotionHtml = 1,

        /// <summary>
        /// 访问错误
        /// </summary>
        VisitError = 2,

        /// <summary>
        /// 暴力访问
        /// </summary>
        VisitBusy = 3,

        /// <summary>
        /// 拒绝访问
        /// </summary>
        AccessReject = 4,

        /// <summary>
        /// HTML返回为空
        /// </summary>
        HmtlIsEmpty = 5,

        /// <summary>
        /// 判定不出来的返回状态
        /// </summary>
        UnknownRes = 6,
    }

    /// <summary>
    /// 搜索引擎类
    /// </summary>
    public enum SearchEngineType
    {
        /// <summary>
        /// 百度
        /// </summary>
        Baidu = 1,
        /// <summary>
        /// 搜狗
        /// </summary>
        Sogou = 2,
        /// <summary>
        /// 360
        /// </summary>
        S360 = 3,
    }
}
