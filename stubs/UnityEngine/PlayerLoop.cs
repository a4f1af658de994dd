// 引擎替身（stand-in for the Unity engine）：帧循环、终端上的屏幕与输入、Application。
// 一帧：先 Start 新组件，再 Update，再推进协程，最后 OnGUI；OnGUI 画出的内容与上一帧不同时打印出来。
// 输入的一行按下同名按钮（GUI.Button），或是同名的按键（Input.GetKeyUp，如 Escape），只在下一帧有效。
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject, started behaviour and running coroutine in static collections shared
    /// with GameObject and GUI. Reset empties them between runs.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static readonly ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        internal static readonly List<string> drawn = new List<string>();
        internal static string input;
        static bool echo;

        /// <summary>上一帧 OnGUI 画出的内容，一行一个控件，按钮写作 [标题]</summary>
        public static string screen = string.Empty;
        /// <summary>Application.Quit 之后为 true，Run 随之结束</summary>
        public static bool quit;

        /// <summary>像在终端里输入一行</summary>
        public static void Type(string line) { typed.Enqueue(line); }

        public static void RunFrame()
        {
            typed.TryDequeue(out input);
            var behaviours = objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var behaviour in behaviours)
                if (started.Add(behaviour)) Send(behaviour, "Start");
            foreach (var behaviour in behaviours) Send(behaviour, "Update");
            foreach (var routine in coroutines.ToArray()) Step(routine);
            drawn.Clear();
            foreach (var behaviour in behaviours) Send(behaviour, "OnGUI");
            var text = string.Join("\n", drawn);
            if (echo && text != screen) Console.WriteLine("──────── 屏幕 ────────\n" + text);
            screen = text;
            input = null;
        }

        /// <summary>宿主的循环：终端的每一行都是输入，直到游戏退出</summary>
        public static void Run()
        {
            echo = true;
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) Type(line.Trim());
            }) { IsBackground = true }.Start();
            while (!quit)
            {
                RunFrame();
                Thread.Sleep(30);
            }
        }

        public static void Reset()
        {
            objects.Clear();
            started.Clear();
            coroutines.Clear();
            typed.Clear();
            Shader.globals.Clear();
            screen = string.Empty;
            quit = false;
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            coroutines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Advances a coroutine once per frame whatever it yields, while Unity would wait on a
        /// yielded WaitForSeconds or nested coroutine.
        /// </summary>
        static void Step(IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) coroutines.Remove(routine);
            }
            catch (Exception e)
            {
                coroutines.Remove(routine);
                Debug.logger.LogException(e);
            }
        }

        // 像引擎一样按名字调用组件的消息方法，异常写到日志里，循环继续
        internal static void Send(Component component, string methodName, params object[] args)
        {
            if (!component.gameObject.components.Contains(component)) return;
            var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.logger.LogException(e.InnerException);
            }
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit() { PlayerLoop.quit = true; }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return PlayerLoop.input == key.ToString(); }
    }

    public struct Rect
    {
        /// <summary>
        /// Ignores all four values, unlike Unity's Rect, which stores them; nothing here is placed
        /// by position.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { PlayerLoop.drawn.Add(text); }

        public static bool Button(Rect position, string text)
        {
            PlayerLoop.drawn.Add("[" + text + "]");
            // The first button drawn with the typed text consumes that line, so a second button
            // with the same label cannot fire in the same frame.
            if (PlayerLoop.input != text) return false;
            PlayerLoop.input = null;
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
