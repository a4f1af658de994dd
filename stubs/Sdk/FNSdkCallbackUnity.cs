// 厂商 Android SDK 的替身（stand-in）：SDK 挂在游戏对象上的回调组件，替身里没有内容。
using UnityEngine;

public class FNSdkCallbackUnity : MonoBehaviour
{
}
