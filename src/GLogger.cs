/*
 * Static logging front end that filters each call by the bit flag set through SetLogEnable and
 * forwards it to an ILogger chosen once by platform: LoggerIOSImpl on iPhone, LoggerImpl
 * elsewhere. In the Windows or macOS editor every call that passes the flag is also echoed to
 * Unity's Debug.logger. LoggerIOSImpl then applies its own enabled switch and LogType threshold,
 * so a message must pass both filters in turn. It turns each entry into a tagged, timestamped line
 * for IOSTools.Log, or hands some calls to an assigned ILogHandler.
 */
using UnityEngine;
using System.Diagnostics;
using System;

/// <summary>
/// 日志打印类，通过日志开关按类型过滤输出
/// </summary>
public class GLogger
{

    /// <summary>
    /// 打印错误日志类型
    /// </summary>
    public static int ERROR = 1;
    /// <summary>
    /// The type values are distinct powers of two, so they can be OR-ed into one flag, for example
    /// ERROR|WARN = 5.
    /// </summary>
    public static int ASSET = 2;
    public static int WARN = 4;
    public static int INFO = 8;
    public static int EXCEPTION = 16;

    /// <summary>
    /// 日志输出接口对象
    /// </summary>
    public static ILogger logger = Application.platform == RuntimePlatform.IPhonePlayer ? new LoggerIOSImpl() : new LoggerImpl();
    /// <summary>
    /// Computed once when the class is first used; it decides whether each call is also echoed to
    /// Unity's own logger.
    /// </summary>
    static bool mEditorMode = CheckEditorMode();
    /// <summary>
    /// Starts at 0, so every type passes until SetLogEnable is called.
    /// </summary>
    static int mLogEnableFlag = 0;

    /// <summary>
    /// Returns true only on the Windows and macOS editors; every other platform counts as a player.
    /// </summary>
    protected static bool CheckEditorMode()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
        || Application.platform == RuntimePlatform.OSXEditor)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 设置日志开关
    /// </summary>
    /// <param name="flag">做位操作，0表示全部日志</param>
    public static void SetLogEnable(int flag)
    {
        mLogEnableFlag = flag;
    }

    /// <summary>
    /// With flag 5 (ERROR|WARN), IsAllowTrace(WARN) gives 5&amp;4 = 4, so true, and
    /// IsAllowTrace(INFO) gives 5&amp;8 = 0, so false.
    /// </summary>
    public static bool IsAllowTrace(int logtype)
    {
        // A flag of 0 lets every type through; otherwise the type's own bit must be set in the flag.
        if (mLogEnableFlag == 0 || (mLogEnableFlag & logtype) == logtype)
        {
            return true;
        }
        return false;
    }

    public static void Log(System.Object message)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.Log(message);
            // Runs after the platform logger, so in the editor a message is written twice: once by
            // logger and once by Unity.
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.Log(message);
            }
        }
    }

    /// <summary>
    /// Every Log overload is gated by the INFO bit, whatever LogType is passed, so
    /// Log(LogType.Error, ...) is dropped when only ERROR is enabled.
    /// </summary>
    public static void Log(LogType logType, System.Object message)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.Log(logType, message);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.Log(logType, message);
            }
        }
    }

    public static void Log(string tag, System.Object message)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.Log(tag, message);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.Log(tag, message);
            }
        }
    }

    public static void Log(LogType logType, object message, UnityEngine.Object context)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.Log(logType, message, context);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.Log(logType, message, context);
            }
        }
    }

    public static void Log(LogType logType, string tag, System.Object message)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.Log(logType, tag, message);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.Log(logType, tag, message);
            }
        }
    }

    public static void Log(string tag, System.Object message, UnityEngine.Object context)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.Log(tag, message, context);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.Log(tag, message, context);
            }
        }
    }

    public static void Log(LogType logType, string tag, System.Object message, UnityEngine.Object context)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.Log(logType, tag, message, context);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.Log(logType, tag, message, context);
            }
        }
    }

    /// <summary>
    /// The platform logger gets the fixed tag "ERROR", while the editor echo uses plain
    /// Debug.LogError with no tag.
    /// </summary>
    public static void LogError(System.Object message)
    {
        if (IsAllowTrace(GLogger.ERROR))
        {
            logger.LogError("ERROR", message);
            if (mEditorMode)
            {
                UnityEngine.Debug.LogError(message);
            }
        }
    }

    public static void LogError(string tag, System.Object message)
    {
        if (IsAllowTrace(GLogger.ERROR))
        {
            logger.LogError(tag, message);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogError(tag, message);
            }
        }
    }

    public static void LogError(string tag, System.Object message, UnityEngine.Object context)
    {
        if (IsAllowTrace(GLogger.ERROR))
        {
            logger.LogError(tag, message, context);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogError(tag, message, context);
            }
        }
    }

    /// <summary>
    /// Gated by the EXCEPTION bit, not ERROR, so exceptions can be shown while errors are hidden,
    /// and the other way round.
    /// </summary>
    public static void LogException(Exception exception)
    {
        if (IsAllowTrace(GLogger.EXCEPTION))
        {
            logger.LogException(exception);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogException(exception);
            }
        }
    }

    public static void LogException(Exception exception, UnityEngine.Object context)
    {
        if (IsAllowTrace(GLogger.EXCEPTION))
        {
            logger.LogException(exception, context);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogException(exception, context);
            }
        }
    }

    /// <summary>
    /// Like Log, both LogFormat overloads check only the INFO bit, even for warning or error types.
    /// </summary>
    public static void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.LogFormat(logType, context, format, args);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogFormat(logType, context, format, args);
            }
        }
    }

    public static void LogFormat(LogType logType, String format, params object[] args)
    {
        if (IsAllowTrace(GLogger.INFO))
        {
            logger.LogFormat(logType, format, args);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogFormat(logType, format, args);
            }
        }
    }

    /// <summary>
    /// The one-argument form uses the tag "WARN" for both the platform logger and the editor echo.
    /// </summary>
    public static void LogWarning(string message)
    {
        if (IsAllowTrace(GLogger.WARN))
        {
            logger.LogWarning("WARN", message);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogWarning("WARN", message);
            }
        }
    }

    public static void LogWarning(string tag, System.Object message)
    {
        if (IsAllowTrace(GLogger.WARN))
        {
            logger.LogWarning(tag, message);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogWarning(tag, message);
            }
        }
    }

    public static void LogWarning(string tag, System.Object message, UnityEngine.Object context)
    {
        if (IsAllowTrace(GLogger.WARN))
        {
            logger.LogWarning(tag, message, context);
            if (mEditorMode)
            {
                UnityEngine.Debug.logger.LogWarning(tag, message, context);
            }
        }
    }
}

/// <summary>
/// 打印到Iphone日志上的日志实现。
/// </summary>
public class LoggerIOSImpl : ILogger, ILogHandler
{
    private LogType mLogType = LogType.Exception;//默认不过滤任何类型

    private bool mLogEnabled = true;

    /// <summary>
    /// Null until logHandler is set. Even then, only LogException(exception, context) and the
    /// LogFormat overload that takes a context pass work to it. Every other method still writes
    /// through IOSTools.Log.
    /// </summary>
    private ILogHandler mLogHandler;

    public LoggerIOSImpl()
    {

    }

    /// <summary>
    /// Holds nothing that needs releasing, so this does nothing.
    /// </summary>
    public void Dispose()
    {

    }
    public LogType filterLogType
    {
        get { return mLogType; }
        set { mLogType = value; }
    }

    public bool logEnabled
    {
        get { return mLogEnabled; }
        set { mLogEnabled = value; }
    }

    public ILogHandler logHandler
    {
        get { return mLogHandler; }
        set { mLogHandler = value; }
    }

    public bool IsLogTypeAllowed(LogType logType)
    {
        // Returns true for types ordered at or below mLogType in the LogType enum; mLogType starts
        // at Exception, the last one, so nothing is filtered until filterLogType is set.
        return logType <= mLogType;
    }

    /// <summary>
    /// Overloads given no tag use "INFO", even when an error or warning LogType is passed.
    /// Overloads given no type use LogType.Log.
    /// </summary>
    public void Log(object message)
    {
        Log(LogType.Log, "INFO", message);
    }

    public void Log(LogType logType, object message)
    {
        Log(logType, "INFO", message);
    }

    public void Log(string tag, object message)
    {
        Log(LogType.Log, tag, message);
    }

    public void Log(LogType logType, object message, UnityEngine.Object context)
    {
        Log(logType, "INFO", message, context);
    }
    public void Log(LogType logType, string tag, object message)
    {
        Log(logType, tag, message, null);
    }

    public void Log(string tag, object message, UnityEngine.Object context)
    {
        Log(LogType.Log, tag, message, context);
    }

    /// <summary>
    /// Every overload without a handler ends up here; nothing is written when logging is off or the
    /// type is past mLogType.
    /// </summary>
    public void Log(LogType logType, string tag, object message, UnityEngine.Object context)
    {
        if (!mLogEnabled || !IsLogTypeAllowed(logType))
            return;
        // For tag "NET" at 14:05:09 with no context and message "ok", the line is
        // "[NET：14:05:09]ok\r\n" (with a full-width colon). A null message still writes the
        // header.
        var log = "[" + tag + "：" + DateTime.Now.ToString("HH:mm:ss") + "]" + (context == null ? string.Empty : "(" + context.ToString() + ")") + (message == null ? string.Empty : message.ToString()) + "\r\n";
        IOSTools.Log(log);
    }

    public void LogError(string tag, object message)
    {
        Log(LogType.Error, tag, message, null);
    }

    public void LogError(string tag, object message, UnityEngine.Object context)
    {
        Log(LogType.Error, tag, message, context);
    }

    public void LogException(Exception exception)
    {
        // Written as LogType.Error with the message and the stack trace. A null exception throws
        // here before anything is written.
        Log(LogType.Error, "Exception", exception.Message + "：\n" + exception.StackTrace, null);
    }

    public void LogException(Exception exception, UnityEngine.Object context)
    {
        if (mLogHandler != null)
        {
            mLogHandler.LogException(exception, context);
        }
        else
        {
            Log(LogType.Error, "Exception", exception.Message + "：\n" + exception.StackTrace, context);
        }
    }

    public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
    {
        if (mLogHandler != null)
        {
            // On this path mLogEnabled and IsLogTypeAllowed are not checked, and formatting is
            // left to the handler.
            mLogHandler.LogFormat(logType, context, format, args);
        }
        else
        {
            Log(logType, "FORMAT", string.Format(format, args), context);
        }
    }

    public void LogFormat(LogType logType, string format, params object[] args)
    {
        // Never goes to mLogHandler, even when one is set; formatting happens here.
        Log(logType, "FORMAT", string.Format(format, args));
    }

    public void LogWarning(string tag, object message)
    {
        Log(LogType.Warning, tag, message);
    }

    public void LogWarning(string tag, object message, UnityEngine.Object context)
    {
        Log(LogType.Warning, tag, message, context);
    }
}
