// 游戏核心的替身（stand-in）：真正的游戏逻辑不在这里，Start 时只记一行日志。
using UnityEngine;

/// <summary>
/// Logs one tagged line when started.
/// </summary>
public class GameStarter : MonoBehaviour
{
    void Start()
    {
        Debug.logger.Log("GameStarter", "游戏核心已启动");
    }
}
