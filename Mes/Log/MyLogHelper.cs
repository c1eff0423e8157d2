/*
 * Sends error messages to log4net, which is configured once from the application config before the
 * first log call. ApplicationLog logs an exception's full text under a logger named by its
 * message.
 */
using log4net;
using log4net.Config;

namespace MyLog4Net
{
    /// <summary>
    /// log4net 日志（配置取自程序配置文件的 log4net 节）
    /// </summary>
    public static class MyLogHelper
    {
        static MyLogHelper()
        {
            XmlConfigurator.Configure();
        }

        public static void Error(string title, string message)
        {
            LogManager.GetLogger(title).Error(message);
        }
    }
}

namespace SystemFramework
{
    /// <summary>
    /// 程序异常日志
    /// </summary>
    public static class ApplicationLog
    {
        public static void WriteLog(System.Exception ex, string message)
        {
            // The message becomes the logger name, and ex.ToString(), including the stack trace,
            // becomes the logged text.
            MyLog4Net.MyLogHelper.Error(message, ex.ToString());
        }
    }
}
