/*
 * Holds a dotted version and orders versions by comparing their segments as integers, so 1.10.0
 * ranks above 1.9.0.
 */
using System;

/// <summary>
/// 游戏版本号，如 1.2.3，按每一段的数字比较
/// </summary>
public class GameVersion
{
    private readonly string text;
    private readonly int[] parts;

    private GameVersion(string text)
    {
        this.text = text.Trim();
        // An empty or non-numeric segment, as in '1.x', makes int.Parse throw, so Create fails.
        parts = Array.ConvertAll(this.text.Split('.'), int.Parse);
    }

    public static GameVersion Create(string text)
    {
        return new GameVersion(text);
    }

    public bool IsZero()
    {
        return Array.TrueForAll(parts, part => part == 0);
    }

    private static int Compare(GameVersion a, GameVersion b)
    {
        // Absent segments count as 0, so 1.0 and 1.0.0 compare equal. Only < and > are defined
        // here, so == still compares references.
        for (int i = 0; i < Math.Max(a.parts.Length, b.parts.Length); i++)
        {
            int x = i < a.parts.Length ? a.parts[i] : 0;
            int y = i < b.parts.Length ? b.parts[i] : 0;
            if (x != y) return x.CompareTo(y);
        }
        return 0;
    }

    public static bool operator <(GameVersion a, GameVersion b)
    {
        return Compare(a, b) < 0;
    }

    public static bool operator >(GameVersion a, GameVersion b)
    {
        return Compare(a, b) > 0;
    }

    public override string ToString()
    {
        return text;
    }
}
