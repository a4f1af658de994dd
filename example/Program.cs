// 启动程序：宿主（引擎）的那一部分。创建名为 GameDriver 的对象并挂上 GameDriver，
// 然后运行帧循环直到游戏退出。可选的第一个参数是 CDN 根地址；
// 环境变量 REACHABILITY 是设备的网络状态（NetworkReachability 的名字，如 ReachableViaCarrierDataNetwork）。
using System;
using UnityEngine;

if (args.Length > 0) GameConfig.CDN_URL = args[0];
var reachability = Environment.GetEnvironmentVariable("REACHABILITY");
if (reachability != null) Application.internetReachability = Enum.Parse<NetworkReachability>(reachability);
new GameObject("GameDriver").AddComponent<GameDriver>();
PlayerLoop.Run();
