// 引擎替身（stand-in for the Unity engine）：材质、灯光与全局 Shader 变量，只保存数值，不渲染。
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds vectors, colors, materials, lights and global shader values as plain data.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        /// <summary>
        /// Compares exactly, while Unity's Vector3 == treats vectors closer than about 1e-5 as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats;

        public Material() { floats = new Dictionary<string, float>(); }
        public Material(Material source) { floats = new Dictionary<string, float>(source.floats); }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var value) ? value : 0f; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        // 第一次读取 material 时，渲染器得到共享材质的一份自己的拷贝
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public enum LightType { Spot, Directional, Point }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f;
        public Color color = new Color(1f, 1f, 1f);
        public float range = 10f;
        public float spotAngle = 30f;
        public int cullingMask = -1;
    }

    public static class Shader
    {
        internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
        public static void SetGlobalVector(string name, Vector3 value) { globals[name] = value; }
        public static float GetGlobalFloat(string name) { return globals.TryGetValue(name, out var value) ? (float)value : 0f; }
        public static Color GetGlobalColor(string name) { return globals.TryGetValue(name, out var value) ? (Color)value : default; }
        public static Vector3 GetGlobalVector(string name) { return globals.TryGetValue(name, out var value) ? (Vector3)value : default; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Can return min but never max, whereas Unity's float Range includes both ends.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public const float PI = 3.14159274f;
    }
}
