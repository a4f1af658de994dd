/*
 * Holds launcher settings in static fields. InitConfig builds every cache and CDN path from
 * Application's folders and CDN_URL, so CDN_URL must be set before it runs, and those paths stay
 * null until it does.
 */
using UnityEngine;

/// <summary>
/// 启动器的配置：缓存路径、CDN 地址和当前的版本
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// CDN 根地址，默认是本机的回环地址，可以指向自己的服务器
    /// </summary>
    public static string CDN_URL = "http://127.0.0.1:8000/";
    public static string LOCAL_VERSION_PATH = "version";
    public static string REMOTE_VERSION_PATH;
    public static string REMOTE_UPDATES_PATH;
    public static string CDN_RES_PATH;
    public static string CACHE_PATH;
    public static string CACHE_VERSION_PATH;
    public static string MAINGAME_PATH;
    public static string LOCAL_MAINGAME_PATH;

    public static int versionType;
    public static bool showIcon;
    public static bool patchTestMode;
    public static bool isTestMember;
    public static bool showUpdateLog;
    public static string programVersion;
    public static GameVersion curentProgramVersion;
    public static GameVersion curentResVersion;

    public static void InitConfig()
    {
        // The trailing slash lets a file name be appended directly, as HttpRequestLoader does when
        // it saves downloads here.
        CACHE_PATH = Application.persistentDataPath + "/Game/";
        CACHE_VERSION_PATH = CACHE_PATH + "version.txt";
        MAINGAME_PATH = CACHE_PATH + "gamecore.bytes";
        LOCAL_MAINGAME_PATH = "file://" + Application.streamingAssetsPath + "/Android/gamecore.bytes";
        REMOTE_VERSION_PATH = CDN_URL + "version.txt";
        REMOTE_UPDATES_PATH = CDN_URL + "updates.txt";
        CDN_RES_PATH = CDN_URL;
    }

    public static void SetProgramVersion(string version)
    {
        programVersion = version;
    }
}
