// 引擎替身（stand-in for the Unity engine）：日志接口，Debug.logger 写到标准输出。
using System;

namespace UnityEngine
{
    /// <summary>
    /// Provides the logging types the launcher calls, and one ConsoleLogger writes every message to
    /// standard output.
    /// </summary>
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    /// <summary>
    /// Unity's ILogger also has logHandler, logEnabled, filterLogType and IsLogTypeAllowed, which
    /// this interface lacks.
    /// </summary>
    public interface ILogger : ILogHandler
    {
        void Log(object message);
        void Log(LogType logType, object message);
        void Log(string tag, object message);
        void Log(LogType logType, object message, Object context);
        void Log(LogType logType, string tag, object message);
        void Log(string tag, object message, Object context);
        void Log(LogType logType, string tag, object message, Object context);
        void LogError(string tag, object message);
        void LogError(string tag, object message, Object context);
        void LogException(Exception exception);
        void LogFormat(LogType logType, string format, params object[] args);
        void LogWarning(string tag, object message);
        void LogWarning(string tag, object message, Object context);
    }

    public static class Debug
    {
        public static ILogger logger = new ConsoleLogger();

        public static void LogError(object message) { logger.Log(LogType.Error, message); }
    }

    class ConsoleLogger : ILogger
    {
        public void Log(LogType logType, string tag, object message, Object context)
        {
            // Prints every message whatever its type, since nothing here filters the way Unity's
            // filterLogType does.
            Console.WriteLine(logType + " " + tag + ": " + message + (context == null ? string.Empty : " (" + context.name + ")"));
        }

        public void Log(object message) { Log(LogType.Log, null, message, null); }
        public void Log(LogType logType, object message) { Log(logType, null, message, null); }
        public void Log(string tag, object message) { Log(LogType.Log, tag, message, null); }
        public void Log(LogType logType, object message, Object context) { Log(logType, null, message, context); }
        public void Log(LogType logType, string tag, object message) { Log(logType, tag, message, null); }
        public void Log(string tag, object message, Object context) { Log(LogType.Log, tag, message, context); }
        public void LogError(string tag, object message) { Log(LogType.Error, tag, message, null); }
        public void LogError(string tag, object message, Object context) { Log(LogType.Error, tag, message, context); }
        public void LogException(Exception exception) { Log(LogType.Exception, null, exception, null); }
        public void LogException(Exception exception, Object context) { Log(LogType.Exception, null, exception, context); }
        public void LogFormat(LogType logType, string format, params object[] args) { Log(logType, null, string.Format(format, args), null); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { Log(logType, null, string.Format(format, args), context); }
        public void LogWarning(string tag, object message) { Log(LogType.Warning, tag, message, null); }
        public void LogWarning(string tag, object message, Object context) { Log(LogType.Warning, tag, message, context); }
    }
}
