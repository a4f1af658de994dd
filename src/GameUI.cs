/*
 * Shows the launcher's loading text and alerts through immediate-mode GUI on one static instance.
 * InitBaseUI must therefore run before any other static method, since each of them dereferences
 * that instance.
 */
using System;
using UnityEngine;

/// <summary>
/// 启动器的界面：加载标题和进度，以及提示框
/// </summary>
public class GameUI : MonoBehaviour
{
    private static GameUI instance;
    private string loadingTitle = string.Empty;
    private float loadingProgress;

    public static void InitBaseUI()
    {
        instance = new GameObject("GameUI").AddComponent<GameUI>();
    }

    //标题里的{0}是百分比，标题为空时不显示
    public static void ShowGameLoading(string title)
    {
        instance.loadingTitle = title;
    }

    public static void SetLoadingProgress(float progress)
    {
        instance.loadingProgress = progress;
    }

    public static void Alert(string message, string title, int flags, Action<int, object> callback, string okText, string cancelText)
    {
        // Each call adds another UIAlert to the same object, so several alerts can be on screen at
        // once.
        var alert = instance.gameObject.AddComponent<UIAlert>();
        alert.message = message;
        alert.title = title;
        alert.flags = flags;
        alert.callback = callback;
        alert.okText = okText;
        alert.cancelText = cancelText;
    }

    void OnGUI()
    {
        // Example: the title 'Loading {0}%' with progress 0.456 shows 'Loading 45%', because the
        // cast truncates.
        if (!string.IsNullOrEmpty(loadingTitle))
            GUI.Label(new Rect(20, 20, 600, 30), string.Format(loadingTitle, (int)(loadingProgress * 100)));
    }
}
