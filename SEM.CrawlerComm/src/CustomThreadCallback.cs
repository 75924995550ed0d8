namespace SEM.CrawlerComm
{
    /// <summary>
    /// 回调方法
    /// </summary>
    /// <param name="result">线程的返回结果</param>
    public delegate void CustomThreadCallback(CustomThreadResult result);
}
