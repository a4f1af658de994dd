/*
 * End-to-end tests of the launcher. Each builds a TestGame from a local version text, hands it CDN
 * files through Serve, starts it, and advances frames with RunUntil and Press. The checks then
 * look at the shown screens, the log output and the files in the cache. Version builds description
 * texts and Pack builds update zips in memory; the last test checks GameVersion ordering directly.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

public class LauncherTests
{
    static string Version(string program, string resources, string more = "")
    {
        // Always adds AssetCount=1, VersionType=0 and ShowLogo=false; 'more' is appended after
        // them, for example 'PatchTestMode=true\n'.
        return "Program=" + program + "\nResources=" + resources + "\nAssetCount=1\nVersionType=0\nShowLogo=false\n" + more;
    }

    // 资源包里是 Game/ 目录；带上游戏核心时它也在 Game/ 下
    static byte[] Pack(string file, bool withGameCore)
    {
        var memory = new MemoryStream();
        using (var zip = new ZipArchive(memory, ZipArchiveMode.Create))
        {
            // Each packed file contains its own name, so a test can compare the unzipped text with
            // it.
            using (var writer = new StreamWriter(zip.CreateEntry("Game/" + file).Open())) writer.Write(file);
            // The game core entry is filled with the bytes of GameStarter.dll from the test output
            // folder.
            if (withGameCore)
                using (var core = zip.CreateEntry("Game/gamecore.bytes").Open())
                    core.Write(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "GameStarter.dll")));
        }
        // ToArray is taken after the using block because ZipArchive writes the archive's central
        // directory when it is disposed.
        return memory.ToArray();
    }

    static void ServeTwoPacks(TestGame game)
    {
        game.Serve("version.txt", Version("1.0.0", "1.0.2"));
        // Each line is from-to/size, chaining 1.0.0 to 1.0.2 in two steps. The sizes 0.5 and 0.3
        // add up to the 0.8mb asked about on mobile data.
        game.Serve("updates.txt", "1.0.0-1.0.1/0.5\n1.0.1-1.0.2/0.3\n");
        // Packs are named from_to.zip after the steps in updates.txt.
        game.Serve("1.0.0_1.0.1.zip", Pack("a.txt", false));
        game.Serve("1.0.1_1.0.2.zip", Pack("b.txt", true));
    }

    [Fact]
    public void StartsFromStreamingAssetsWhenVersionsAgree()
    {
        // Local and remote versions agree, so nothing is downloaded and the cache gets no
        // version.txt.
        using var game = new TestGame(Version("1.0.0", "1.0.0"));
        game.Serve("version.txt", Version("1.0.0", "1.0.0"));
        game.Start();
        game.RunUntil(() => game.Started);
        Assert.Contains(game.screens, s => s.StartsWith("正在检查游戏资源更新"));
        Assert.Contains("准备加载gamecore文件", game.output.ToString());
        Assert.False(File.Exists(game.CachePath("version.txt")));
    }

    [Fact]
    public void ResourceUpdateChainsPacksIntoTheCacheAndStartsFromIt()
    {
        using var game = new TestGame(Version("1.0.0", "1.0.0"));
        ServeTwoPacks(game);
        game.Start();
        game.RunUntil(() => game.Started);
        // A screen shows (1/2) while the first of the two chained packs is handled.
        Assert.Contains(game.screens, s => s.Contains("(1/2)"));
        Assert.Equal("a.txt", File.ReadAllText(game.CachePath("a.txt")));
        Assert.Equal("b.txt", File.ReadAllText(game.CachePath("b.txt")));
        // No downloaded zip may remain in the cache once its contents are unpacked.
        Assert.Empty(Directory.GetFiles(game.CachePath(""), "*.zip"));
        Assert.Contains("使用本地缓存gamecore", game.output.ToString());
        // The cached version keeps the local program 1.0.0 and takes the final resource version
        // 1.0.2.
        Assert.Equal("Program=1.0.0\nResources=1.0.2\n", File.ReadAllText(game.CachePath("version.txt")).Replace("\r", ""));
    }

    [Fact]
    public void APackThatDoesNotUnzipStopsTheUpdateUntilRetried()
    {
        using var game = new TestGame(Version("1.0.0", "1.0.0"));
        ServeTwoPacks(game);
        // Text that is not a zip replaces the first pack, so unpacking fails before any cache
        // version is written.
        game.Serve("1.0.0_1.0.1.zip", "not a zip");
        game.Start();
        game.RunUntil(() => PlayerLoop.screen.Contains("资源包更新失败"));
        Assert.False(game.Started);
        Assert.False(File.Exists(game.CachePath("version.txt")));
        // Serving a valid pack and pressing the retry button resumes the chain through to the game
        // start.
        game.Serve("1.0.0_1.0.1.zip", Pack("a.txt", false));
        game.Press("重试尝试");
        game.RunUntil(() => game.Started);
        Assert.True(File.Exists(game.CachePath("a.txt")));
    }

    [Fact]
    public void OnMobileDataTheUpdateAsksFirst()
    {
        using (var game = new TestGame(Version("1.0.0", "1.0.0")))
        {
            ServeTwoPacks(game);
            // On mobile data the launcher asks before downloading: the first run accepts and
            // updates, and the second declines, so the game quits with nothing unpacked.
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            game.Start();
            game.Press("继续更新");
            Assert.Contains(game.screens, s => s.Contains("当前非Wifi环境，是否继续更新（0.8mb）？") && s.Contains("[稍后更新]"));
            game.RunUntil(() => game.Started);
            Assert.True(File.Exists(game.CachePath("b.txt")));
        }
        using (var game = new TestGame(Version("1.0.0", "1.0.0")))
        {
            ServeTwoPacks(game);
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            game.Start();
            game.Press("稍后更新");
            Assert.True(PlayerLoop.quit);
            Assert.False(File.Exists(game.CachePath("a.txt")));
        }
    }

    [Fact]
    public void PatchTestModeUpdatesOnlyForAdmins()
    {
        foreach (var admin in new[] { false, true })
        {
            using var game = new TestGame(Version("1.0.0", "1.0.0"));
            // Only the remote description sets PatchTestMode; whether an admin.txt exists in
            // persistentDataPath decides if the pack gets applied.
            game.Serve("version.txt", Version("1.0.0", "1.0.1", "PatchTestMode=true\n"));
            game.Serve("updates.txt", "1.0.0-1.0.1/0.5\n");
            game.Serve("1.0.0_1.0.1.zip", Pack("a.txt", false));
            if (admin)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "admin.txt"), "");
            }
            game.Start();
            game.RunUntil(() => game.Started);
            Assert.Equal(admin, File.Exists(game.CachePath("a.txt")));
        }
    }

    [Fact]
    public void NewerPackageReplacesAnOlderCacheByCopyingItsAssets()
    {
        using var game = new TestGame(Version("1.0.0", "1.0.0").Replace("AssetCount=1", "AssetCount=2"));
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "Android/table.txt"), "table");
        Directory.CreateDirectory(game.CachePath(""));
        // The cache's resources 0.9.0 are older than the package's 1.0.0, so the cache is expected
        // to be cleared (old.txt gone) and refilled from streamingAssets/Android.
        File.WriteAllText(game.CachePath("version.txt"), "Program=1.0.0\nResources=0.9.0\n");
        File.WriteAllText(game.CachePath("old.txt"), "old");
        game.Serve("version.txt", Version("1.1.0", "1.0.0"));
        game.Start();
        game.RunUntil(() => game.Started);
        Assert.False(File.Exists(game.CachePath("old.txt")));
        Assert.Equal("table", File.ReadAllText(game.CachePath("table.txt")));
        Assert.Contains("使用本地缓存gamecore", game.output.ToString());
        // Afterwards the cache version matches the package, 1.0.0/1.0.0.
        Assert.StartsWith("Program=1.0.0\nResources=1.0.0", File.ReadAllText(game.CachePath("version.txt")).Replace("\r", ""));
    }

    [Fact]
    public void PromptsRetryOrQuit()
    {
        using (var game = new TestGame(Version("1.0.0", "1.0.0")))
        {
            // Steps through each failure in turn (no network, missing version.txt, missing
            // updates.txt, missing pack), serving the missing piece and retrying after each one.
            Application.internetReachability = NetworkReachability.NotReachable;
            game.Start();
            game.RunUntil(() => PlayerLoop.screen.Contains("无法连接网络，请检查网络设置"));
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            game.Press("重新尝试");
            game.RunUntil(() => PlayerLoop.screen.Contains("加载版本文件失败[[NotFound]]"));
            game.Serve("version.txt", Version("1.0.0", "1.0.1"));
            game.Press("重新尝试");
            game.RunUntil(() => PlayerLoop.screen.Contains("下载更新文件失败？"));
            game.Serve("updates.txt", "1.0.0-1.0.1/0.5\n");
            game.Press("重新尝试");
            game.RunUntil(() => PlayerLoop.screen.Contains("资源包更新失败"));
            game.Serve("1.0.0_1.0.1.zip", Pack("a.txt", false));
            game.Press("重试尝试");
            game.RunUntil(() => game.Started);
            Assert.True(File.Exists(game.CachePath("a.txt")));
        }
        // A local resource version of 0.0.0 leads to the missing-resources alert, and confirming
        // it quits before the game starts.
        using (var game = new TestGame(Version("1.0.0", "0.0.0")))
        {
            game.Serve("version.txt", Version("1.0.0", "1.0.0"));
            game.Start();
            game.RunUntil(() => PlayerLoop.screen.Contains("游戏缺失运行所需要的资源"));
            game.Press("确定");
            Assert.True(PlayerLoop.quit);
            Assert.False(game.Started);
        }
    }

    [Fact]
    public void SdkMessagesReachTheLauncher()
    {
        using (var game = new TestGame(Version("1.0.0", "1.0.0")))
        {
            game.Serve("version.txt", Version("1.0.0", "1.0.0"));
            game.Start();
            game.RunUntil(() => game.Started);
            Assert.Contains("当前已是最新版本", game.output.ToString());
            // Sends FnSdkInitFailed straight to the GameDriver object; confirming the alert that
            // follows quits.
            GameObject.Find("GameDriver").SendMessage("FnSdkInitFailed", "no channel");
            game.Press("确定");
            Assert.Contains(game.screens, s => s.Contains("SDK初始化失败：no channel"));
            Assert.True(PlayerLoop.quit);
        }
        using (var game = new TestGame(Version("1.0.0", "1.0.0")))
        {
            game.Start();
            game.RunUntil(() => PlayerLoop.screen.Contains("加载版本文件失败"));
            // Type queues Escape and the next frame reads it through GetKeyUp(Escape), which must
            // quit from the version error screen.
            PlayerLoop.Type("Escape");
            PlayerLoop.RunFrame();
            Assert.True(PlayerLoop.quit);
        }
    }

    [Fact]
    public void GameVersionOrdersByNumbers()
    {
        // 1.10.0 is above 1.9.0 because segments compare as numbers, not as text.
        var v = GameVersion.Create("1.10.0");
        Assert.True(v > GameVersion.Create("1.9.0"));
        Assert.True(GameVersion.Create("1.9.9") < v);
        // With no equality operator, equal versions are checked as being neither < nor >.
        Assert.False(v < GameVersion.Create("1.10.0") || v > GameVersion.Create("1.10.0"));
        Assert.Equal("1.10.0", v.ToString());
        Assert.True(GameVersion.Create("0.0.0").IsZero());
        Assert.False(v.IsZero());
    }
}
