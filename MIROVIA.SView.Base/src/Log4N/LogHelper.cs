/*
 * Writes the program's log through log4net: WriteLog to the "loginfo" logger at info level and
 * WriteErrorLog to the "logerror" logger at error level. The loggers and their appenders come
 * from the log4net section of the application's configuration file; without one nothing is
 * written.
 */
using log4net;
using log4net.Config;

namespace Log4N
{
    public static class LogHelper
    {
        private static readonly ILog loginfo = LogManager.GetLogger("loginfo");
        private static readonly ILog logerror = LogManager.GetLogger("logerror");

        static LogHelper()
        {
            XmlConfigurator.Configure();
        }

        /// <summary>
        /// 写普通日志
        /// </summary>
        /// <param name="info"></param>
        public static void WriteLog(string info)
        {
            if (loginfo.IsInfoEnabled)
            {
                loginfo.Info(info);
            }
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="info"></param>
        public static void WriteErrorLog(string info)
        {
            if (logerror.IsErrorEnabled)
            {
                logerror.Error(info);
            }
        }
    }
}
