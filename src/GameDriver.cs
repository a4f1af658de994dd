/*
 * Runs the startup sequence that checks versions, prepares or downloads game resources, and then
 * loads the game's main assembly from decrypted bytes. Control passes through callbacks: local
 * version text, then the remote version request, then the cache check, then an optional asset copy
 * (polled in Update), then the SDK update check, then an optional resource-pack download and
 * unzip, and finally StartGameDriver. The version fields are shared by every step. Each step reads
 * values that earlier steps set, so the call order matters. Update draws the loading bar from
 * mainTitle, percent or the request loader's progress until the game starter has been added.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.IO;
using System.Net;
using System.Text;
using System;

public class GameDriver : MonoBehaviour
{
    /// <summary>
    /// Created in Start, so nothing may call Request before Start runs. It is destroyed in
    /// StartGameDriver just before the assembly is loaded.
    /// </summary>
    private HttpRequestLoader requestLoader;

    private string remoteVersionText;
    private string localVersionText;
    /// <summary>
    /// Maps each resource version string to the next version reachable by one pack, parsed from the
    /// updates list.
    /// </summary>
    private Dictionary<string, string> updateInfos;
    /// <summary>
    /// Pack size keyed by the "from-to" text of each updates line. It is summed into
    /// updateTotalSize for the cellular-data prompt.
    /// </summary>
    private Dictionary<string, float> zipSizeList;
    private float updateTotalSize;
    private GameVersion remoteProgramVersion;
    private GameVersion remoteResourceVersion;
    private GameVersion localProgramVersion;
    private GameVersion localResourceVersion;
    /// <summary>
    /// Versions read from the cache version file. They stay null until that file exists and is
    /// parsed, and null means no cached resources in CheckGameHasCacheRes.
    /// </summary>
    private GameVersion cacheProgramVersion;
    private GameVersion cacheResourceVersion;
    /// <summary>
    /// Set once the game starter component is added. From then on Update stops drawing the loading
    /// UI and polling copy progress.
    /// </summary>
    private bool isInitGameSetup = false;
    private string mainTitle = "正在检查资源更新";
    private string subTitle;
    private float percent = 1;
    private int localAssetsCount;
    private bool isAssetsCopying;
    /// <summary>
    /// Minimum free storage required before copying assets. It is compared with the SDK's free-size
    /// value and shown with an "M" suffix.
    /// </summary>
    private uint sdcard_freesize = 50;
    private int totalResPackCount;
    /// <summary>
    /// One-based index of the pack being fetched, used only in the loading title.
    /// </summary>
    private int resPackLoadedCount;
    private List<string> downLoadResPacks;
   

    private void Awake()
    {
        GLogger.Log("<<启动游戏>>");
        InitFnSDK();
        GameUI.InitBaseUI();
    }
    void Start()
    {
        requestLoader = gameObject.AddComponent<HttpRequestLoader>();
        // The loader must exist before InitGame, because the version request that follows uses it.
        InitGame();
    }

    
    //初始化第三方SDK
    private void InitFnSDK()
    {
        gameObject.AddComponent<FNSdkCallbackUnity>();
        FNSdk.Instance.SetDebug("false");
        // Hands the SDK this GameObject's name, so the public string-argument methods below can
        // receive its callbacks.
        FNSdk.Instance.SetAndroidCallbackUnityObjectName(gameObject.name);

        //封装的调用sdk的工具方法
        FNSdk.Instance.InitSupportFuncCallBackUnity();
    }

    //初始化游戏
    private void InitGame()
    {
        GLogger.Log("<<检查游戏运行所需要硬件和软件环境>>");
        

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // The callback ignores flag and reruns the whole check, so the alert repeats until the
            // network is reachable.
            GameUI.Alert("无法连接网络，请检查网络设置", "网络提示", UIAlert.OK, (flag, args) =>
             {
                 InitGame();
             }, "重新尝试", "取消");
            return;
        }
        LoadGameVersion();
    }

    //初始化SDK失败回调
    public void FnSdkInitFailed(string msg)
    {
        GameUI.Alert("SDK初始化失败："+msg , "错误提示", UIAlert.OK, OnExitGame, "确定", "取消");
    }

    //加载游戏版本描述文件
    private void LoadGameVersion()
    {
        GLogger.Log("<<初始化版本配置>>");
        SetLoading("正在获取游戏配置信息", string.Empty, 0f);
        try
        {
            var versionFile = Resources.Load(GameConfig.LOCAL_VERSION_PATH) as TextAsset;
            
            // If the asset is missing or fails to parse, the exception is logged and startup
            // continues with whichever local fields were already set.
            localVersionText = versionFile.text;
            var gameDescription = new GameDescription(localVersionText);
            localProgramVersion = gameDescription.programVersion;
            localResourceVersion = gameDescription.resourceVersion;
            localAssetsCount = gameDescription.totalAssetCount;
            GameConfig.versionType = gameDescription.versionType;
            GameConfig.showIcon = gameDescription.showLogo;

        }
        catch (Exception e)
        {
            GLogger.LogError("解析本地配置信息出错：",e);
        }
        // Runs after the version type and logo flag are copied into GameConfig, so InitConfig sees
        // them.
        GameConfig.InitConfig();
        GetGameVersions();
    }

    //读取远程的版本
    private void GetGameVersions()
    {
        GLogger.Log("<<获取游戏当前最新程序版本和资源版本>>");
        SetLoading("正在检查游戏资源更新{0}%", string.Empty, 0f);
        requestLoader.Request(GameConfig.REMOTE_VERSION_PATH, () =>
        {
            
            try
            {

                GLogger.Log("远程版本文件加载完成");
                // Decodes with the platform's default encoding before parsing.
                remoteVersionText = Encoding.Default.GetString(requestLoader.FileData);
                var gameDescription = new GameDescription(remoteVersionText);
                remoteProgramVersion = gameDescription.programVersion;
                remoteResourceVersion = gameDescription.resourceVersion;
                GameConfig.patchTestMode = gameDescription.patchTestMode;
                if (GameConfig.patchTestMode)//测试模式下暂时通过是否存在admin.txt判断是否是测试人员
                {
                    GLogger.Log("判断是否存在" + Application.persistentDataPath + "/admin.txt");
                    // Tester status is only granted while patch test mode is on. UpdateGameRes
                    // then lets only testers take the update path.
                    if (FileTools.IsExistFile(Application.persistentDataPath + "/admin.txt"))
                    {
                        GameConfig.isTestMember = true;
                        GLogger.Log("isTestMember is true");
                    }

                }
                
              GLogger.Log("资源更新测试模式:" + GameConfig.patchTestMode);
                GameConfig.SetProgramVersion(remoteProgramVersion.ToString());
                if (FileTools.IsExistFile(GameConfig.CACHE_VERSION_PATH))
                {
                    var text = FileTools.FileToString(GameConfig.CACHE_VERSION_PATH);
                    // The cached versions are only filled when the cache file exists, so a first
                    // run keeps both as null.
                    ParseVersion(text, out cacheProgramVersion, out cacheResourceVersion);
                }

             
                CheckGameHasCacheRes();
            }
            catch (Exception e)
            {
                GLogger.LogError(GameConfig.REMOTE_VERSION_PATH+"解析出错"+e.Message +"\n"+e.StackTrace);
                GameUI.Alert("资源更新检测出现错误[" + e.Message + "]", "错误提示", UIAlert.OK, TryLoadRemoteVersion, "重新尝试", "取消");
            }

        }, null, () =>
        {
            // A failure with an OK status shows an empty code, while other statuses show their
            // value in brackets.
            var errorCode = requestLoader.statusCode == HttpStatusCode.OK ? string.Empty : "[" + requestLoader.statusCode + "]";
            GameUI.Alert("加载版本文件失败[" + errorCode + "]", "错误提示", UIAlert.OK, TryLoadRemoteVersion, "重新尝试", "取消");
        }, 10000, false);
    }
    /// <summary>
    /// Matches the alert callback signature so the alert can retry the remote version request.
    /// </summary>
    protected void TryLoadRemoteVersion(int flag, object args)
    {
        GetGameVersions();
    }
    //检查游戏是否运行过，且有被正确下载的资源
    private void CheckGameHasCacheRes()
    {
        GLogger.Log("<<检查程序是否是第一次运行游戏，本地是否有缓存资源>>");
        // With a cache present, a newer packaged resource version wipes the cache and clears both
        // cached versions. Control then falls into the null-cache branch below, which decides
        // whether to copy from the package again.
        if (cacheResourceVersion != null)//有缓存说明曾经下载过资源包后正常退出游戏
        {
            if (localResourceVersion > cacheResourceVersion)//如果版本高说明apk已经升级，删除本地缓存
            {
                GLogger.Log("本地APK下的资源版本比缓存的版本高，删除本地缓存的资源目录");
                SetLoading("正在移除低版本游戏资源", string.Empty, 1f);
                FileTools.DeleteDirectory(GameConfig.CACHE_PATH);
                cacheProgramVersion = null;
                cacheResourceVersion = null;
            }
            else if (!localResourceVersion.IsZero() && CheckCopyAssets())//(如果程序版本有更新)才重新拷贝
            {
                //重新拷贝
                CopyAssetsToCache();
                return;
            }
        }

        if (cacheResourceVersion == null) //说明apk里带着资源包先运行的,在本地没有缓存的时候才去下载有asssets资源的apk
        {
            // A zero packaged resource version with no cache leaves nothing to run from, so the
            // only option offered is to exit.
            if (localResourceVersion.IsZero())//说明游戏没有下载过并且用的是没有带assets资源的版本则提示
            {
                GameUI.Alert("游戏缺失运行所需要的资源，请到官网下载最新完整安装包！", "错误提示", UIAlert.OK, OnExitGame, "确定", "取消");
                return;
            }
            if (CheckCopyAssets())
            { CopyAssetsToCache(); return; }
        }
        UpdateGameApk();

    }

    //拷贝一些必要的资产文件到本地
    protected void CopyAssetsToCache()
    {
        // Retrying through the alert re-enters this method, so the space check runs again before
        // any copy starts.
        if (FNSdk.Instance.GetSDCardFreeSize() < sdcard_freesize)
        {
            GameUI.Alert("储存空间不足" + sdcard_freesize + "M，请释放空间后，再进行游戏！", "游戏提示", UIAlert.OK, (flag, args) => CopyAssetsToCache(), "已经清理", "取消");
            return;
        }

        FileTools.CreateDirectory(GameConfig.CACHE_PATH);//拷贝前先创建目录
        GLogger.Log("正在准备游戏资源");
        SetLoading("正在初始化游戏资源{0}%", string.Empty, 1f);
        // Turns on polling in Update, which tracks the SDK copy count and detects the end of the
        // copy.
        isAssetsCopying = true;
        FNSdk.Instance.CopyFile("Android", GameConfig.CACHE_PATH);
        // Set right away, although the copy is still running in the SDK, so later steps compare
        // against the copied version.
        cacheResourceVersion = localResourceVersion;//拷贝后的资源版本就是当前游戏本地的资源版本

    }
    private bool CheckHasApkUpdate()
    {
        GLogger.Log("localPro ver:"+localProgramVersion+" remotePro ver:"+remoteProgramVersion);
        if (localProgramVersion < remoteProgramVersion)
        {
            GLogger.Log("need update program");
            return true;
        }
        return false;
    }

    //判断apk下是否有需要更新到cache目录下的资源
    private bool CheckCopyAssets()
    {
        var hasApkUpdate = CheckHasApkUpdate();
        if (cacheProgramVersion == null || cacheProgramVersion < remoteProgramVersion)
        {
            GLogger.Log(string.Format("判断是否已经拷贝了资源 cachever:{0}", cacheProgramVersion));
           return hasApkUpdate;//查看是否需要拷贝资源
        }
        return false;
    }
    //更新游戏程序
    private void UpdateGameApk()
    {
        GLogger.Log("<<检查程序更新>>");
        // The resource and start step follows immediately. It does not wait for any result from
        // this SDK call.
        FNSdk.Instance.CheckUpdate();
        UpdateGameResAndStartGame();
    }

    //更新资源
    private void UpdateGameRes()
    {
        GLogger.Log("<<检查资源更新>>");
        // In patch test mode only testers reach the version comparison. Everyone else goes
        // straight to starting the game.
        if (!GameConfig.patchTestMode|| (GameConfig.patchTestMode && GameConfig.isTestMember)) {
            GLogger.Log("<<进入更新逻辑判断>>");
            // The starting point for comparison is the cached resource version when one exists,
            // otherwise the packaged one. OnLoadUpdatesFileComplete uses the same choice as the
            // start of the pack chain.
            if (cacheResourceVersion != null)
            {

                GLogger.Log("cache Res ver : "+cacheResourceVersion+" romote Res ver : " +remoteResourceVersion);
                if (cacheResourceVersion < remoteResourceVersion)
                {
                    GLogger.Log("本地缓存目录下的资源版本比最新资源版本低更新资源包");
                    FileTools.CreateDirectory(GameConfig.CACHE_PATH);//创建下载资源更新目录
                    SetLoading("正在获取资源更新列表{0}%", string.Empty, 0f);
                    LoadRemoteUpdateFile(0, null);
                    return;
                }
            }
            else
            {

                GLogger.Log("local Res ver : "+ localResourceVersion+ " romote Res ver : " + remoteResourceVersion);
                if (localResourceVersion < remoteResourceVersion)
                {
                    GLogger.Log("本地APK目录下的资源版本比最新资源版本低更新资源包");
                    LoadRemoteUpdateFile(0, null);//开始资源更新检测
                    return;
                }
            }
        }
        StartCoroutine(StartGameDriver());

    }

    //加载远程的更新说明文件
    private void LoadRemoteUpdateFile(int flag, object args)
    {
        SetLoading("正在获取资源更新列表{0}%", string.Empty, 0f);
        requestLoader.Request(GameConfig.REMOTE_UPDATES_PATH, OnLoadUpdatesFileComplete, null, () =>
                {
                    // Retrying passes this method itself as the callback, so the updates list is
                    // requested again from scratch.
                    GameUI.Alert("下载更新文件失败？", "游戏提示", UIAlert.OK, LoadRemoteUpdateFile, "重新尝试", "取消");
                }, 10000, false
        );

    }


    //启动各平台游戏业务逻辑
    IEnumerator StartGameDriver()
    {
        SetLoading("正在初始化游戏配置", string.Empty, 0f);
        byte[] dllBytes = null;
        // The program version recorded is always the local one, even when a newer remote program
        // exists.
        GameConfig.curentProgramVersion = localProgramVersion;
        // A cached main game file takes priority. Its use rewrites the cache version file in the
        // "Key=value" layout that ParseVersion reads back.
        if (FileTools.IsExistFile(GameConfig.MAINGAME_PATH))
        {
            GLogger.Log("使用本地缓存gamecore");
            GameConfig.curentResVersion = cacheResourceVersion;//设置当前游戏的资源版本
            StringBuilder content = new StringBuilder();
            content.AppendLine("Program=" + GameConfig.curentProgramVersion.ToString());
            content.AppendLine("Resources=" + GameConfig.curentResVersion.ToString());
            FileTools.WriteText(GameConfig.CACHE_VERSION_PATH, content.ToString());//资源包下载完成后，更新version.txt文件
            GLogger.Log("资源包下载完成后，更新version.txt文件");
            dllBytes = FileTools.FileToBytes(GameConfig.MAINGAME_PATH);
            dllBytes = FNSdk.Instance.DecryptProcess(dllBytes);
        }
        else
        {
            GLogger.Log("准备加载gamecore文件");
            GameConfig.curentResVersion = localResourceVersion;
            var www = new WWW(GameConfig.LOCAL_MAINGAME_PATH);
            yield return www;
            if (www.error == null)
            {
                dllBytes = www.bytes;
                GLogger.Log("解密gamecore文件"+dllBytes.Length);
                dllBytes = FNSdk.Instance.DecryptProcess(dllBytes);
                GLogger.Log("解密gamecore文件完成" + dllBytes.Length);
            }
            else GLogger.LogError(GameConfig.LOCAL_MAINGAME_PATH + "加载错误" + www.error);
        }

        try
        {
            Destroy(requestLoader);
            if (dllBytes != null)
            {
                GLogger.Log("反射获取gamestarter");
                // Loads the decrypted bytes as an assembly and attaches its GameStarter type to
                // this GameObject, which hands control to the game.
                var assembly = Assembly.Load(dllBytes);
                var gameStarterType = assembly.GetType("GameStarter");
                gameObject.AddComponent(gameStarterType);
                GLogger.Log("添加gamestarter完成="+gameStarterType);
                isInitGameSetup = true;
            }
            else GLogger.LogError("dllBytes is null");

        }
        catch (Exception error)
        {
            GLogger.LogError("初始化启动器报错" + error.Message + "\n" + error.StackTrace);
        }
        // Every failure path, null bytes or an exception, ends here with an exit-only alert.
        if (!isInitGameSetup) GameUI.Alert("加载游戏核心失败", "错误提示", UIAlert.OK, OnExitGame, "确定", "取消");

    }


    private void Update()
    {
        if (!isInitGameSetup)
        {
            if (isAssetsCopying)
            {
                // Progress is the SDK copy count divided by the asset total from the local
                // description. With 300 of 600 copied, percent is 0.5.
                float curCopyCount = FNSdk.Instance.GetCurrentCopyCount();
                percent = curCopyCount / localAssetsCount;//这个变量后面的update总也会做改变
                if (!FNSdk.Instance.IsCopying())
                {
                    isAssetsCopying = false;
                    // Stores the packaged version text as the cache version file, so the next
                    // launch sees the copied resources as cached.
                    FileTools.WriteText(GameConfig.CACHE_VERSION_PATH, localVersionText);
                    UpdateGameApk();
                }
            }
            // While a request is running its own progress drives the bar. Otherwise the last value
            // from SetLoading or the copy poll is shown.
            if (requestLoader.IsLoading)
            {
                GameUI.ShowGameLoading(mainTitle);
                GameUI.SetLoadingProgress(requestLoader.Progress);
            }
            else
            {
                GameUI.ShowGameLoading(mainTitle);
                GameUI.SetLoadingProgress(percent);
            }


            if (Input.GetKeyUp(KeyCode.Escape))//如果是Android，这里是处理的返回键
            {
                FNSdk.Instance.ShowExitDialog();
            }
        }
    }
    private void OnExitGame(int flag, object args)
    {
        Application.Quit();
    }


    /// <summary>
    /// Only records state. Update reads mainTitle and percent on later frames to draw the loading
    /// UI.
    /// </summary>
    private void SetLoading(string mainTitle, string subTitle, float percent = 1)
    {
        this.mainTitle = mainTitle;
        this.subTitle = subTitle;
        this.percent = percent;

    }

    /// <summary>
    /// Takes the text after the first '=' on each of the first two lines, in order program then
    /// resource. For example, "Program=1.2" yields "1.2".
    /// </summary>
    private void ParseVersion(string content, out GameVersion programVersion, out GameVersion resourceVersion)
    {
        StringReader reader = new StringReader(content);
        programVersion = GameVersion.Create(reader.ReadLine().Split ('=')[1]);
        resourceVersion = GameVersion.Create(reader.ReadLine().Split('=')[1]);
    }


    /// <summary>
    /// Follows updateInfos from fromVersion one step at a time, adding a pack URL for each step and
    /// its size to updateTotalSize. It stops when a version has no successor or the target is
    /// reached. With lines "1.0-1.1/2.5" and "1.1-1.2/3", going from 1.0 to 1.2 adds "1.0_1.1.zip"
    /// and "1.1_1.2.zip" and sums 5.5.
    /// </summary>
    private void GetDownLoadResPacks(string fromVersion, string endVersion, List<string> downloadList)
    {
        if (updateInfos == null)
            return;
        string nextVersion;
        updateInfos.TryGetValue(fromVersion, out nextVersion);
        if (nextVersion != null)
        {
            string key = fromVersion + "-" + nextVersion;
            downloadList.Add(GameConfig.CDN_RES_PATH + fromVersion + "_" + nextVersion + ".zip");

            if (zipSizeList.ContainsKey(key))
            {
                updateTotalSize += zipSizeList[key];
            }
            if (nextVersion != endVersion)
            {
                GetDownLoadResPacks(nextVersion, endVersion, downloadList);
            }
        }
    }

    //指定版本文件加载完成
    private void OnLoadUpdatesFileComplete()
    {
        try
        {
            updateInfos = new Dictionary<string, string>();
            zipSizeList = new Dictionary<string, float>();
            StringReader reader = new StringReader(Encoding.Default.GetString(requestLoader.FileData));
            string line = string.Empty;
            // Each line is "from-to/size". A line whose first part lacks exactly one '-' is
            // skipped, and a missing or non-numeric size throws into the catch below.
            while ((line = reader.ReadLine()) != null)
            {
                var lineParts = line.Split('/');
                var versions = lineParts[0].Split('-');
                if (versions.Length == 2)
                {
                    updateInfos[versions[0]] = versions[1];
                    zipSizeList[lineParts[0]] = float.Parse(lineParts[1]);
                }
            }
            string startVersion = cacheResourceVersion != null ? cacheResourceVersion.ToString() : localResourceVersion.ToString();
            string endVersion = remoteResourceVersion.ToString();


            downLoadResPacks = new List<string>();
            // Reset before the chain walk, because GetDownLoadResPacks only adds to it.
            updateTotalSize = 0;
            GetDownLoadResPacks(startVersion, endVersion,downLoadResPacks);

            //非Wifi环境下先提示更新包大小
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)//蜂窝数据网络
            {
                //弹窗提示用户是否继续更新下载
                SetLoading(string.Empty, string.Empty, 0f);//先去掉loading
                // On cellular data the user must confirm the summed pack size. Declining quits the
                // application.
                GameUI.Alert("当前非Wifi环境，是否继续更新（" + updateTotalSize + "mb）？", "更新提示", UIAlert.OK | UIAlert.CANCEL, (flag, args) =>
                {
                    if (flag == UIAlert.OK)
                    {
                       GLogger.Log("开始加载更新资源包startversion：" + startVersion + " endversion：" + endVersion);
                        BeginUpdateResourcePack();
                    }
                    else Application.Quit();
                }, "继续更新", "稍后更新");
            }
            else
            {
                GLogger.Log("开始加载更新资源包startversion：" + startVersion + " endversion：" + endVersion);
                BeginUpdateResourcePack();
            }
        }
        catch (Exception error)
        {
            GLogger.LogError("updates.txt处理出错"+error.Message);
        }

    }

    private void BeginUpdateResourcePack()
    {
        totalResPackCount = downLoadResPacks.Count;
        // Starts at one so that the first label reads "1/N" while the first pack downloads.
        resPackLoadedCount = 1;
        SetLoading("正在更新游戏资源{0}%(" + resPackLoadedCount + "/" + totalResPackCount + ")", string.Empty, 0f);
        // Handles each pack with OnPerPackResLoadComplete and the whole list with
        // OnLoadAllPackResComplete. A failure of either kind leads to OnLoadPackResError.
        requestLoader.Request(downLoadResPacks, OnLoadAllPackResComplete, OnPerPackResLoadComplete, OnLoadPackResError, 10000, true);
    }


    //全部
    private void OnLoadAllPackResComplete()
    {
        resPackLoadedCount = 0;
        totalResPackCount = 0;
        // Marks the cache as at the remote resource version, so StartGameDriver writes that
        // version into the cache version file.
        cacheResourceVersion = remoteResourceVersion;
        GameConfig.showUpdateLog = true;
        StartCoroutine(this.StartGameDriver());
    }

    //单个资源包加载完成
    private void OnPerPackResLoadComplete()
    {
        try
        {
            resPackLoadedCount++;
            SetLoading("正在解压资源包", string.Empty, 0f);
            using (FileStream fileStream = File.OpenRead(requestLoader.LocalFilePath))
            {
                // Unzips into the cache path with "Game/" removed, one level above the cache
                // folder. The downloaded zip is deleted after a successful extract.
                string dir = GameConfig.CACHE_PATH.Replace("Game/", string.Empty);
                    GLogger.Log("解压到路径" + dir);

                ZipHelper.UnZip(fileStream, dir, string.Empty, true);

                FileTools.DeleteFile(requestLoader.LocalFilePath);//删除已经解压的文件
            }
            SetLoading("正在更新游戏资源(" + resPackLoadedCount + "/" + totalResPackCount + ")", string.Empty, 1f);
        }
        catch (Exception error)
        {
            GLogger.LogError("单个资源包文件处理出错[" + requestLoader.CurrentUrl + "]" + error.Message);
            requestLoader.Stop();//没有解压的资源包不能算更新完成
            OnLoadPackResError();
        }
    }

    //加载资源包失败，需要弹窗提示用户进行下载
    private void OnLoadPackResError()
    {
        GameUI.Alert("资源包更新失败", "错误提示", UIAlert.OK, (flag, args) =>
        {
            // A retry restarts the full pack list from its first entry with the counter back at
            // one.
            BeginUpdateResourcePack();
        }, "重试尝试", "稍后尝试");
    }

    //FN Sdk获取到服务器没有最新版本
    public void FnSdkNotNewVersion(string info)
    {
        GLogger.Log(info);
    }

    /// <summary>
    /// When the remote program is newer, the resource update is skipped and the game starts with
    /// the local program. Otherwise the resource versions are checked first.
    /// </summary>
    private void UpdateGameResAndStartGame()
    {
        GLogger.Log("更新资源并加载启动器");
        //先判断主程序版本，决定是否要更新
        if (localProgramVersion < remoteProgramVersion)
        {
            GLogger.Log("但是版本号比服务器号版本小");
           StartCoroutine(this.StartGameDriver());
        }
        else
        {
            UpdateGameRes();
        }
    }
}
