// 引擎替身（stand-in for the Unity engine）：Resources 读取程序旁 Resources/ 下的文本，WWW 读取 file:// 地址。
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Load reads only path plus .txt, and WWW reads its file at once, unlike Unity's asynchronous
    /// download.
    /// </summary>
    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Resources 文件夹，默认在程序旁边</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            var file = Path.Combine(root, path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class WWW
    {
        public byte[] bytes;
        public string error;

        public WWW(string url)
        {
            try
            {
                bytes = File.ReadAllBytes(new Uri(url).LocalPath);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
