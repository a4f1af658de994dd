/*
 * Writes tagged, timestamped log lines to a dated file on Android, implementing Unity's ILogger.
 * The constructor opens the file only on Android, so elsewhere the writer stays null and every Log
 * call writes nothing. All overloads funnel into the four-argument Log, which checks the writer,
 * the enabled flag and the type filter before writing. The exception and format overloads that
 * take a context go to the assigned log handler instead when one is set. Dispose, also run by the
 * finalizer, closes the writer and then the stream and nulls both, so later calls write nothing.
 */
using System;
using System.IO;
using UnityEngine;

public class LoggerImpl : ILogger
{
    FileStream mFile;
    BinaryWriter mFileWriter;

    public LoggerImpl()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        var date = DateTime.Now;
        var save_dir_path = Application.persistentDataPath + "/logs/";
        if (!Directory.Exists(save_dir_path)){
				Directory.CreateDirectory(save_dir_path);
			}
        // The date in both file names is taken once here, so a session that runs past midnight
        // keeps writing to the file named for the start date.
        FNSdk.SetLogPathInAndroid(save_dir_path + "gamelog_"+ date.ToString("yyyy-MM-dd") + ".log");
        // Append creates the file if it is absent and writes at its end, so earlier runs on the
        // same day keep their lines.
        mFile = new FileStream(save_dir_path +"log_"+ date.ToString("yyyy-MM-dd") + ".log", FileMode.Append);
        mFileWriter = new BinaryWriter(mFile);
        }
    }

    ~LoggerImpl() { Dispose(); }

    public void Dispose()
    {
        if (null != mFileWriter)
        {
            mFileWriter.Close();
            mFileWriter = null;
        }

        if (null != mFile)
        {
            mFile.Close();
            mFile = null;
        }
    }

    #region ILogger 成员

    LogType mLogType = LogType.Exception;//默认不过滤任何类型
    public LogType filterLogType
    {
        get { return mLogType; }
        set { mLogType = value; }
    }

    bool mLogEnabled = true;
    public bool logEnabled
    {
        get { return mLogEnabled; }
        set { mLogEnabled = value; }
    }

    ILogHandler mLogHandler;
    public ILogHandler logHandler
    {
        get { return mLogHandler; }
        set { mLogHandler = value; }
    }

    public bool IsLogTypeAllowed(LogType logType)
    {
        // Relies on LogType's numeric order (Error 0, Assert 1, Warning 2, Log 3, Exception 4); a
        // filter of Warning keeps Error, Assert and Warning but drops Log and Exception, while the
        // default Exception keeps all.
        return logType <= mLogType;
    }

    public void Log(object message)
    {
        Log(LogType.Log, "INFO", message, null);
    }

    public void Log(LogType logType, object message)
    {
        Log(logType, "INFO", message, null);
    }

    public void Log(string tag, object message)
    {
        Log(LogType.Log, tag, message, null);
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

    public void Log(LogType logType, string tag, object message, UnityEngine.Object context)
    {
        if (null != mFileWriter && mLogEnabled && IsLogTypeAllowed(logType))
        {
            string[] str = new string[]{
                "[" + tag + "：",
                DateTime.Now.ToString("HH:mm:ss"),
                "]",
                context != null ? "(" + context.ToString() + ")" : string.Empty,
                message != null ? message.ToString() : string.Empty,
                "\r\n"
            };

            // Writing a char array stores only the encoded characters, with no length prefix as
            // Write(string) would add, so the file stays plain text.
            mFileWriter.Write(string.Concat(str).ToCharArray());
            // Flushing after every line keeps entries written so far in the file if the app stops
            // abruptly.
            mFileWriter.Flush();
        }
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
        // This overload never consults the log handler and logs at Error level, so the filter
        // decides whether it is written.
        Log(LogType.Error, "Exception", exception.Message + "：\n" + exception.StackTrace, null);
    }

    public void LogException(Exception exception, UnityEngine.Object context)
    {
        if (null != mLogHandler)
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
        if (null != mLogHandler)
        {
            mLogHandler.LogFormat(logType, context, format, args);
        }
        else
        {
            Log(logType, "FORMAT", string.Format(format, args), context);
        }
    }

    public void LogFormat(LogType logType, string format, params object[] args)
    {
        Log(logType, "FORMAT", string.Format(format, args), null);
    }

    public void LogWarning(string tag, object message)
    {
        Log(LogType.Warning, tag, message, null);
    }

    public void LogWarning(string tag, object message, UnityEngine.Object context)
    {
        Log(LogType.Warning, tag, message, context);
    }

    #endregion
}
