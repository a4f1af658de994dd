/*
 * Wraps the System.IO calls the launcher cache needs: checking, reading and writing files, and
 * creating or deleting directories.
 */
using System.IO;

/// <summary>
/// 文件操作工具
/// </summary>
public static class FileTools
{
    public static bool IsExistFile(string path)
    {
        return File.Exists(path);
    }

    public static string FileToString(string path)
    {
        return File.ReadAllText(path);
    }

    public static byte[] FileToBytes(string path)
    {
        return File.ReadAllBytes(path);
    }

    public static void WriteText(string path, string text)
    {
        File.WriteAllText(path, text);
    }

    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    public static void DeleteDirectory(string path)
    {
        // A missing directory is skipped instead of throwing, and true deletes everything inside
        // it.
        if (Directory.Exists(path)) Directory.Delete(path, true);
    }

    public static void DeleteFile(string path)
    {
        File.Delete(path);
    }
}
