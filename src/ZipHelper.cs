/*
 * Extracts every entry of a zip stream under dir, creating folders as needed. A null or empty
 * password sets none, and overwrite false leaves existing files untouched.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// zip 解压工具
/// </summary>
public static class ZipHelper
{
    public static void UnZip(Stream stream, string dir, string password, bool overwrite)
    {
        using (ZipInputStream zip = new ZipInputStream(stream))
        {
            if (!string.IsNullOrEmpty(password)) zip.Password = password;
            ZipEntry entry;
            while ((entry = zip.GetNextEntry()) != null)
            {
                // Entry names keep their folders, so 'Game/a.txt' unzipped into X ends up at
                // X/Game/a.txt.
                string path = Path.Combine(dir, entry.Name);
                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(path);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (!overwrite && File.Exists(path)) continue;
                using (FileStream file = File.Create(path))
                {
                    zip.CopyTo(file);
                }
            }
        }
    }
}
