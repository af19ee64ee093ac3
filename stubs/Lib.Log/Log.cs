// Stand-in for the maker's Lib.Log library (not available from any registry): the program's
// log, handed on to NLog, written to a file a day under NLogSavePath.
using NLog;
using NLog.Config;
using NLog.Targets;
using System;
using System.IO;

namespace Lib.Log
{
    public static class Log
    {
        private static readonly Logger Logger = LogManager.GetLogger("Log");

        /// <summary>
        /// The folder of the log files; ReConfig applies a change.
        /// </summary>
        public static string NLogSavePath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        public static void Init()
        {
            ReConfig();
        }

        public static void ReConfig()
        {
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(new FileTarget("file")
            {
                FileName = Path.Combine(NLogSavePath, "${shortdate}.log"),
                Layout = "${longdate} ${level:uppercase=true} ${logger} ${message} ${exception:format=tostring}"
            });
            LogManager.Configuration = config;
        }

        public static void Debug(string message) => Logger.Debug(message);

        public static void Info(string message) => Logger.Info(message);

        public static void Info(string message, Exception exception) => Logger.Info(exception, message);

        public static void Info(string category, string message, Exception exception = null) => LogManager.GetLogger(category).Info(exception, message);

        public static void Error(string message) => Logger.Error(message);

        public static void Error(string message, Exception exception) => Logger.Error(exception, message);

        public static void Error(string category, string message, Exception exception) => LogManager.GetLogger(category).Error(exception, message);
    }

    /// <summary>
    /// A log under its own name.
    /// </summary>
    public class LogWrapper
    {
        private readonly Logger _logger;

        public LogWrapper(string name)
        {
            _logger = LogManager.GetLogger(name);
        }

        public void Info(string message) => _logger.Info(message);

        public void Error(string message, Exception exception) => _logger.Error(exception, message);
    }
}
