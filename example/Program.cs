// 启动程序：宿主（引擎）的那一部分。创建名为 GameDriver 的对象并挂上 GameDriver，
// 然后运行帧循环直到游戏退出。可选的第一个参数是 CDN 根地址。
using UnityEngine;

if (args.Length > 0) GameConfig.CDN_URL = args[0];
new GameObject("GameDriver").AddComponent<GameDriver>();
PlayerLoop.Run();
