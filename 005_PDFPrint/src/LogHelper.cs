/*
 * Sends application log messages through one shared log4net logger, which is configured from an
 * XML file embedded in the assembly. The static constructor runs before any member is used, so
 * both WriteLog overloads and Current see a configured logger. Each WriteLog call maps its LogType
 * to the matching log4net level and writes only if the configuration enables that level.
 */
using System;
using log4net;
using log4net.Appender;
using System.Reflection;

namespace PDFPrint
{
    public class LogHelper
    {
        #region 方法

        /// <summary>
        /// Numbered from most severe (FATAL = 1) to most verbose (DEBUG = 5).
        /// </summary>
        public enum LogType
        {
            FATAL=1,
            ERROR=2,
            WARN=3,
            INFO=4,
            DEBUG=5,
        }
       
         

        private static readonly ILog _Log;

        /// <summary>
        /// Reads the configuration from a manifest resource named after the assembly plus
        /// ".log4net.config". For an assembly named PDFPrint that is "PDFPrint.log4net.config", so
        /// the file must be embedded under exactly that name.
        /// </summary>
        static LogHelper()
        {
            _Log = LogManager.GetLogger(typeof(LogHelper));
            string log4netConfig = Assembly.GetExecutingAssembly().GetName().Name + ".log4net.config";

            log4net.Config.XmlConfigurator.Configure(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(log4netConfig));
        }

        /// <summary>
        /// Gives callers the shared logger directly, for log4net calls that WriteLog does not wrap.
        /// </summary>
        public static ILog Current 
        {
            get { return _Log; }
        }

        private static void WriteToFile(object content, string type)
        {
        }
        /// <summary>
        /// Writes info at the level chosen by logtype. Each case first asks the logger whether that
        /// level is enabled, so a message below the configured threshold is dropped.
        /// </summary>
        public static void WriteLog(string info, LogType logtype)
        {
            WriteToFile(info, logtype.ToString());
            switch (logtype)
            {
                case LogType.FATAL:
                    if (_Log.IsFatalEnabled)
                    {
                        _Log.Fatal(info);
                    }
                    break;
                case LogType.ERROR:
                    if (_Log.IsErrorEnabled)
                    {
                        _Log.Error(info); 
                    }
                    break;
                case LogType.WARN:
                    if (_Log.IsWarnEnabled)
                    {
                        _Log.Warn(info);
                    }
                    break;
                case LogType.INFO:
                    if (_Log.IsInfoEnabled)
                    {
                        _Log.Info(info);
                    }
                    break;
                case LogType.DEBUG:
                    if (_Log.IsDebugEnabled)
                    {
                        _Log.Debug(info);
                    }
                    break;
                // Reached only by a LogType cast from a number outside 1 to 5, such as (LogType)7,
                // which is then logged as debug.
                default:
                    if (_Log.IsDebugEnabled)
                    {
                        _Log.Debug(info);
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the same level mapping as the overload above, but passes se to log4net so the
        /// exception is written along with the message.
        /// </summary>
        public static void WriteLog(string info, System.Exception se, LogType logtype)
        {
            WriteToFile(info, logtype.ToString());
            switch (logtype)
            {
                case LogType.FATAL:
                    if (_Log.IsFatalEnabled)
                    {
                        _Log.Fatal(info, se);
                    }
                    break;
                case LogType.ERROR:
                    if (_Log.IsErrorEnabled)
                    {
                        _Log.Error(info, se);
                    }
                    break;
                case LogType.WARN:
                    if (_Log.IsWarnEnabled)
                    {
                        _Log.Warn(info, se);
                    }
                    break;
                case LogType.INFO:
                    if (_Log.IsInfoEnabled)
                    {
                        _Log.Info(info, se);
                    }
                    break;
                case LogType.DEBUG:
                    if (_Log.IsDebugEnabled)
                    {
                        _Log.Debug(info, se);
                    }
                    break;
                // Numbers outside 1 to 5 fall back to debug here as well.
                default:
                    if (_Log.IsDebugEnabled)
                    {
                        _Log.Debug(info, se);
                    }
                    break;
            } 
        }


        #endregion
    }
}
