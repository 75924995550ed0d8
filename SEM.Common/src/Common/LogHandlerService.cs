/*
 * Appends timestamped error messages to a daily log file, creating the Logs folder when needed.
 * All writes through the shared logger are serialized by one lock.
 */
using System;
using System.IO;
using SEM.MaterialDataAccess;

namespace SEM.Common
{
    /// <summary>
    /// 错误日志：每天一个文件，放在 DataFolder 下的 Logs 文件夹
    /// </summary>
    public static class LogHandlerService
    {
        public static readonly Logger DefaultLogger = new Logger();

        public class Logger
        {
            private readonly object locker = new object();

            public void WriteLog(Exception ex)
            {
                WriteLog(ex.ToString());
            }

            public void WriteLog(string message)
            {
                // The folder is taken from DataFolder at each write, so changing DataFolder moves
                // later logs.
                string folder = Path.Combine(DataAccessFactory.DataFolder, "Logs");
                lock (locker)
                {
                    Directory.CreateDirectory(folder);
                    // Each call adds one line, prefixed with the time, to the file named after the
                    // current day.
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
                }
            }
        }
    }
}
