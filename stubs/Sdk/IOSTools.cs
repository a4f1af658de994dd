// iOS 原生桥的替身（stand-in）：把日志行写到标准输出，就像写到设备日志一样。
using System;

/// <summary>
/// Writes each log to standard output without adding a newline.
/// </summary>
public static class IOSTools
{
    public static void Log(string log)
    {
        Console.Write(log);
    }
}
