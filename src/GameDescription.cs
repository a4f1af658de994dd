/*
 * Parses a version description by putting each Key=Value line into a dictionary and then turning
 * the known keys into typed fields.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 版本描述文件：每行一个 Key=Value，前两行是 Program= 和 Resources=
/// </summary>
public class GameDescription
{
    public GameVersion programVersion;
    public GameVersion resourceVersion;
    public int totalAssetCount;
    public int versionType;
    public bool showLogo;
    public bool patchTestMode;

    public GameDescription(string text)
    {
        var values = new Dictionary<string, string>();
        StringReader reader = new StringReader(text);
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            var index = line.IndexOf('=');
            // The split is at the first '=', so 'a=b=c' gives key a the value 'b=c'. Lines with no
            // '=' or starting with '=' are skipped, and a repeated key keeps its last value.
            if (index > 0)
                values[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
        }
        // Program and Resources must be present or KeyNotFoundException is thrown; the other keys
        // stay zero or false when absent.
        programVersion = GameVersion.Create(values["Program"]);
        resourceVersion = GameVersion.Create(values["Resources"]);
        string value;
        if (values.TryGetValue("AssetCount", out value)) totalAssetCount = int.Parse(value);
        if (values.TryGetValue("VersionType", out value)) versionType = int.Parse(value);
        if (values.TryGetValue("ShowLogo", out value)) showLogo = bool.Parse(value);
        if (values.TryGetValue("PatchTestMode", out value)) patchTestMode = bool.Parse(value);
    }
}
