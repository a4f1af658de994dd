/*
 * Checks GLogger's level filter, its per-day log file and its iPhone logger by reading back what
 * each logger writes to the console capture or disk. Each test builds a TestGame, which points
 * GLogger at a LoggerIOSImpl writing to the captured console with the filter set to 0. LogAll
 * drives one round of every logging call through the filter and returns only that round's output.
 * The iPhone test swaps Application.platform and reruns GLogger's static initializer, then puts
 * Android back before it logs anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LoggerTests
{
    /// <summary>
    /// Regex for one logged line: {0} is the tag or level name inside the bracket, followed by a
    /// full-width colon and an hh:mm:ss time, then {1} as the message and a CRLF line end.
    /// </summary>
    const string Line = @"\[{0}：\d\d:\d\d:\d\d\]{1}\r\n";

    class Handler : ILogHandler
    {
        public readonly List<string> calls = new List<string>();
        /// <summary>
        /// Formats with the caller's arguments, so assertions compare finished strings such as
        /// "1+2".
        /// </summary>
        public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args) { calls.Add(string.Format(format, args)); }
        public void LogException(Exception exception, UnityEngine.Object context) { calls.Add(exception.Message); }
    }

    static string LogAll(TestGame game, int flag)
    {
        GLogger.SetLogEnable(flag);
        // Clearing the shared writer makes the returned text hold only this round's calls.
        game.output.GetStringBuilder().Clear();
        GLogger.Log("info");
        GLogger.Log(LogType.Log, (object)"context", (UnityEngine.Object)null);
        GLogger.LogWarning("warn");
        GLogger.LogError("error");
        GLogger.LogException(new Exception("exception"));
        GLogger.LogException(new Exception("exception2"), null);
        return game.output.ToString();
    }

    [Fact]
    public void FilterPassesEachCallByItsOwnBit()
    {
        using var game = new TestGame(string.Empty);
        var all = LogAll(game, 0);
        // The "]" prefix ties each word to the start of a message, just after the timestamp
        // bracket.
        foreach (var text in new[] { "info", "context", "warn", "error", "exception", "exception2" }) Assert.Contains("]" + text, all);
        var info = LogAll(game, GLogger.INFO);
        Assert.Contains("]info", info);
        Assert.Contains("]context", info);
        Assert.DoesNotContain("error", info);
        var errorAndWarn = LogAll(game, GLogger.ERROR | GLogger.WARN);
        Assert.Contains("]error", errorAndWarn);
        Assert.Contains("]warn", errorAndWarn);
        Assert.DoesNotContain("info", errorAndWarn);
        // An ERROR|WARN filter drops both LogException calls, so exceptions pass only on their own
        // EXCEPTION bit.
        Assert.DoesNotContain("exception", errorAndWarn);
        var exception = LogAll(game, GLogger.EXCEPTION);
        // The trailing full-width colon keeps "]exception" from also matching the "]exception2"
        // line.
        Assert.Contains("]exception：", exception);
        Assert.Contains("]exception2：", exception);
        Assert.DoesNotContain("error", exception);
    }

    [Fact]
    public void AndroidLoggerAppendsToTheDaysFile()
    {
        using var game = new TestGame(string.Empty);
        var date = DateTime.Now.ToString("yyyy-MM-dd");
        foreach (var text in new[] { "第一次", "第二次" })
        {
            // Each pass uses a new LoggerImpl and disposes it, so the second instance must append
            // to the file the first one wrote rather than replace it.
            var logger = new LoggerImpl();
            GLogger.logger = logger;
            GLogger.Log(text);
            logger.Dispose();
        }
        var logs = Path.Combine(Application.persistentDataPath, "logs");
        // Anchored at both ends, the match needs exactly the two lines in their logging order.
        Assert.Matches("^" + string.Format(Line, "INFO", "第一次") + string.Format(Line, "INFO", "第二次") + "$", File.ReadAllText(Path.Combine(logs, "log_" + date + ".log")));
        Assert.Equal(Path.Combine(logs, "gamelog_" + date + ".log"), FNSdk.logPath);
    }

    [Fact]
    public void IPhoneLogsThroughIOSToolsOrItsHandler()
    {
        using var game = new TestGame(string.Empty);
        var android = GLogger.logger;
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Rerunning the static initializer makes GLogger choose its logger again under the iPhone
        // platform set just above.
        typeof(GLogger).TypeInitializer.Invoke(null, null);
        var logger = Assert.IsType<LoggerIOSImpl>(GLogger.logger);
        GLogger.logger = android;
        Application.platform = RuntimePlatform.Android;

        GLogger.logger = logger;
        GLogger.LogWarning("tag", "小心");
        // A tag passed as the first argument takes the level name's place inside the bracket.
        Assert.Matches("^" + string.Format(Line, "tag", "小心") + "$", game.output.ToString());
        var handler = new Handler();
        logger.logHandler = handler;
        GLogger.LogException(new Exception("坏了"), null);
        GLogger.LogFormat(LogType.Log, (UnityEngine.Object)null, "{0}+{1}", 1, 2);
        Assert.Equal(new[] { "坏了", "1+2" }, handler.calls);
        // Once logHandler is set, the exception goes only to the handler and nothing reaches the
        // console.
        Assert.DoesNotContain("坏了", game.output.ToString());
    }
}
