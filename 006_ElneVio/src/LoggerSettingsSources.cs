/*
 * Where Logger finds its settings: a registry value naming the settings file, and a managed
 * reader of INI files (GetPrivateProfileString is not available under Mono).
 */
using System;
using System.IO;
using Microsoft.Win32;

internal sealed class RegistryLocation
{
    private readonly RegistryHive hive;
    private readonly string subKey;
    private readonly string valueName;

    public RegistryLocation(RegistryHive hive, string subKey, string valueName)
    {
        this.hive = hive;
        this.subKey = subKey;
        this.valueName = valueName;
    }

    public RegistryHive GetHive() { return hive; }
    public string GetSubKey() { return subKey; }
    public string GetValueName() { return valueName; }
}

internal sealed class IniFile
{
    private readonly string path;

    public IniFile(string path)
    {
        this.path = path;
    }

    /// <summary>
    /// The value of key in section (names without regard to case), else defaultValue.
    /// </summary>
    public string ReadValue(string section, string key, string defaultValue)
    {
        string current = null;
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == ';' || line[0] == '#')
            {
                continue;
            }
            if (line[0] == '[' && line.EndsWith("]"))
            {
                current = line.Substring(1, line.Length - 2).Trim();
                continue;
            }
            int equals = line.IndexOf('=');
            if (equals > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
            {
                return line.Substring(equals + 1).Trim();
            }
        }
        return defaultValue;
    }
}
