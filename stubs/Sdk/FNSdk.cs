// 厂商 Android SDK 的替身（stand-in）：真正的 SDK 在设备上，这里只做启动器调用到的事。
// 没有应用商店：CheckUpdate 按 SDK 的方式回答“没有新版本”；游戏核心没有加密：DecryptProcess 原样返回。
using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Answers the launcher's SDK calls locally. CopyFile copies on a background thread that callers
/// poll through IsCopying and GetCurrentCopyCount, CheckUpdate sends FnSdkNotNewVersion to the
/// named callback object, and DecryptProcess returns its bytes unchanged.
/// </summary>
public class FNSdk
{
    public static readonly FNSdk Instance = new FNSdk();
    /// <summary>SetLogPathInAndroid 交给 SDK 的日志路径</summary>
    public static string logPath;

    private string callbackObjectName;
    private int copyCount;
    private volatile bool copying;

    public static void SetLogPathInAndroid(string path)
    {
        logPath = path;
    }

    public void SetDebug(string debug) { }

    public void SetAndroidCallbackUnityObjectName(string name)
    {
        callbackObjectName = name;
    }

    public void InitSupportFuncCallBackUnity() { }

    //persistentDataPath 所在磁盘的剩余空间（MB）
    public long GetSDCardFreeSize()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        return new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace / (1024 * 1024);
    }

    //在后台把 streamingAssetsPath/from 下的每个文件拷贝到 to，边拷边计数
    public void CopyFile(string from, string to)
    {
        copyCount = 0;
        copying = true;
        new Thread(() =>
        {
            try
            {
                var source = Path.Combine(Application.streamingAssetsPath, from);
                foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                {
                    var target = Path.Combine(to, Path.GetRelativePath(source, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target, true);
                    Interlocked.Increment(ref copyCount);
                }
            }
            catch (Exception e)
            {
                Debug.logger.LogException(e);
            }
            copying = false;
        }).Start();
    }

    public int GetCurrentCopyCount()
    {
        return copyCount;
    }

    public bool IsCopying()
    {
        return copying;
    }

    public void CheckUpdate()
    {
        GameObject.Find(callbackObjectName).SendMessage("FnSdkNotNewVersion", "当前已是最新版本");
    }

    public byte[] DecryptProcess(byte[] bytes)
    {
        return bytes;
    }

    //替身里玩家总是确认退出
    public void ShowExitDialog()
    {
        Application.Quit();
    }
}
