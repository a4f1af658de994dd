/*
 * Draws an alert through immediate-mode GUI; on a click it removes itself and passes OK or CANCEL,
 * with a null second argument, to the callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 提示框：OK、CANCEL 是按钮的标志位，也是回调收到的结果
/// </summary>
public class UIAlert : MonoBehaviour
{
    public const int OK = 1;
    public const int CANCEL = 2;

    public string message;
    public string title;
    public int flags;
    public Action<int, object> callback;
    public string okText;
    public string cancelText;

    void OnGUI()
    {
        GUI.Label(new Rect(200, 150, 400, 30), title);
        GUI.Label(new Rect(200, 190, 400, 60), message);
        bool ok = GUI.Button(new Rect(200, 260, 190, 40), okText);
        // OK is always drawn; the cancel button is drawn only when flags has the CANCEL bit.
        bool cancel = (flags & CANCEL) != 0 && GUI.Button(new Rect(410, 260, 190, 40), cancelText);
        if (ok) Close(OK);
        else if (cancel) Close(CANCEL);
    }

    private void Close(int flag)
    {
        Destroy(this);
        if (callback != null) callback(flag, null);
    }
}
