/*
 * Sets up a throwaway game for each test: a temp directory holding data, assets and Resources
 * folders, a captured console, and a CDN served over HTTP on a loopback port. The constructor
 * writes the engine's static paths and settings, then starts a background thread that answers
 * requests from the cdn dictionary, which Serve(path, …) fills under the same lock. Tests call
 * Start to create GameDriver, RunUntil or Press to advance frames, and Dispose to stop the server,
 * restore the console and delete the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// 测试共用引擎替身的静态状态，逐个运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 测试共用：临时的游戏目录、回环地址上的 CDN、帧循环和终端输出
/// </summary>
public sealed class TestGame : IDisposable
{
    /// <summary>CDN 上的文件，键是相对路径</summary>
    public readonly Dictionary<string, byte[]> cdn = new Dictionary<string, byte[]>();
    /// <summary>
    /// Receives everything written to Console. Started looks in it for the game core's start
    /// message.
    /// </summary>
    public readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Each distinct screen in a row, recorded by RunUntil.
    /// </summary>
    public readonly List<string> screens = new List<string>();
    public readonly string dir = Directory.CreateTempSubdirectory().FullName;
    public GameObject driver;
    readonly HttpListener listener = new HttpListener();
    /// <summary>
    /// The original Console.Out, saved so Dispose can restore it.
    /// </summary>
    readonly TextWriter console = Console.Out;

    public TestGame(string localVersion)
    {
        PlayerLoop.Reset();
        // The synchronized wrapper serializes writes that arrive from more than one thread.
        Console.SetOut(TextWriter.Synchronized(output));
        Application.platform = RuntimePlatform.Android;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.persistentDataPath = Path.Combine(dir, "data");
        Application.streamingAssetsPath = Path.Combine(dir, "assets");
        Resources.root = Path.Combine(dir, "Resources");
        Directory.CreateDirectory(Resources.root);
        Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "Android"));
        File.WriteAllText(Path.Combine(Resources.root, "version.txt"), localVersion);
        // GameStarter.dll must sit in the test build directory; it is copied in as the Android
        // core bytes.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "GameStarter.dll"), Path.Combine(Application.streamingAssetsPath, "Android/gamecore.bytes"));
        GLogger.logger = new LoggerIOSImpl();
        GLogger.SetLogEnable(0);
        GameConfig.isTestMember = false;

        // Binding port 0 lets the OS pick a free port, which is read back for the CDN URL and
        // released before HttpListener claims it.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        GameConfig.CDN_URL = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        listener.Prefixes.Add(GameConfig.CDN_URL);
        listener.Start();
        // A background thread does not keep the test process alive after the tests end.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { return; }
            byte[] body;
            // The key is the URL path without its leading slash, so "/a/b.txt" looks up "a/b.txt".
            lock (cdn) cdn.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body);
            // An unknown path gets 404 with an empty body.
            context.Response.StatusCode = body == null ? 404 : 200;
            if (body != null) context.Response.OutputStream.Write(body);
            context.Response.Close();
        }
    }

    public void Serve(string path, string text) { Serve(path, System.Text.Encoding.UTF8.GetBytes(text)); }

    /// <summary>
    /// Replaces any body already stored under the same path.
    /// </summary>
    public void Serve(string path, byte[] body) { lock (cdn) cdn[path] = body; }

    /// <summary>像启动程序一样创建 GameDriver 对象</summary>
    public void Start() { driver = new GameObject("GameDriver"); driver.AddComponent<GameDriver>(); }

    public bool Started { get { return output.ToString().Contains("游戏核心已启动"); } }

    public string CachePath(string file) { return Path.Combine(Application.persistentDataPath, "Game", file); }

    /// <summary>运行帧直到条件成立，记下每个不同的屏幕</summary>
    public void RunUntil(Func<bool> done)
    {
        // Gives up after 15 seconds, failing with the current screen and all output so far.
        var end = DateTime.Now.AddSeconds(15);
        while (!done())
        {
            Assert.True(DateTime.Now < end, "等待超时，屏幕：\n" + PlayerLoop.screen + "\n输出：\n" + output);
            PlayerLoop.RunFrame();
            // A screen is recorded only when it differs from the last one recorded.
            if (screens.Count == 0 || screens[screens.Count - 1] != PlayerLoop.screen) screens.Add(PlayerLoop.screen);
            Thread.Sleep(2);
        }
    }

    /// <summary>等按钮出现在屏幕上，再像玩家一样按下它</summary>
    public void Press(string caption)
    {
        // A button shows on screen as its caption in square brackets. After typing it, one more
        // frame lets the game act on the press.
        RunUntil(() => PlayerLoop.screen.Contains("[" + caption + "]"));
        PlayerLoop.Type(caption);
        PlayerLoop.RunFrame();
    }

    public void Dispose()
    {
        // Closing the listener ends the server thread. The console is restored before the
        // directory is deleted.
        listener.Close();
        Console.SetOut(console);
        Directory.Delete(dir, true);
    }
}
