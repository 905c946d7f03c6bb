/*
 * Writes timestamped log lines to rotating files through one lazily created shared instance whose
 * settings come from an INI file. Both construction and SetRegistryConfig run LoadSettings, which
 * picks the settings file, copies each value into LogOptions, expands environment variables, caps
 * total size and decides whether lines stay plain. Log filters by enablement, level and category,
 * then picks a file through GetLogFilePath and GetOldestFile. It composes the line, optionally
 * RSA-encrypts it and appends it, all under one static lock. Failures are swallowed or printed to
 * the console, so callers never see an exception from logging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;

internal sealed class Logger {
    /// <summary>
    /// settings starts from LogOptions defaults, where isEnabled is false, so nothing is logged
    /// until a settings file enables it.
    /// </summary>
    private static Logger instance; private RegistryLocation registryConfig; private LogOptions settings = new LogOptions(); private string defaultCategory = string.Empty;
    /// <summary>
    /// This lock serialises Log and settings loading, so concurrent callers do not interleave
    /// opening, writing and closing the file, nor read settings while they are reloaded.
    /// </summary>
    private Logger() { LoadSettingsSafely(); } private static object syncRoot = new object();
    /// <summary>
    /// Settings are reloaded here because the registry value can name the settings file.
    /// </summary>
    internal RegistryLocation GetRegistryConfig() { return registryConfig; } internal void SetRegistryConfig(RegistryLocation b) { registryConfig = b; LoadSettingsSafely(); }
    /// <summary>
    /// The instance is created on the first call, and its constructor loads settings at once.
    /// </summary>
    public static Logger Instance() { lock (syncRoot) { if (instance == null) { instance = new Logger(); } } return instance; }
    public static Logger GetLogger() { return Instance(); }
    /// <summary>
    /// Gathers one formatted line per fact about the assembly, process, user and runtime. Any
    /// exception ends collection early, adds a line with its message and returns what was gathered
    /// so far.
    /// </summary>
    public static List<string> GetEnvironmentReport() {
        List<string> b = new List<string>();
        try {
            Assembly c = Assembly.GetExecutingAssembly(); AssemblyName g, i = c.GetName(); FileVersionInfo j = FileVersionInfo.GetVersionInfo(c.Location);
            b.Add(string.Format(ResourceStrings.Lookup(-1508907394), c.FullName)); b.Add(string.Format(ResourceStrings.Lookup(-1508907373), j.ProductVersion));
            b.Add(string.Format(ResourceStrings.Lookup(-1508907339), Environment.CommandLine)); b.Add(string.Format(ResourceStrings.Lookup(-1508907348), Environment.CurrentDirectory));
            b.Add(string.Format(ResourceStrings.Lookup(-1508907321), Environment.OSVersion)); b.Add(string.Format(ResourceStrings.Lookup(-1508907277), WindowsIdentity.GetCurrent().Name));
            b.Add(string.Format(ResourceStrings.Lookup(-1508907234), Environment.UserName)); b.Add(string.Format(ResourceStrings.Lookup(-1508907202), Environment.UserDomainName));
            b.Add(string.Format(ResourceStrings.Lookup(-1508907173), Environment.UserInteractive)); b.Add(string.Format(ResourceStrings.Lookup(-1508907111), Environment.Version.Major, Environment.Version.Minor));
            // IntPtr.Size == 4 reports whether the process runs as 32-bit.
            b.Add(string.Format(ResourceStrings.Lookup(-1508907093) + c.ImageRuntimeVersion)); b.Add(string.Format(ResourceStrings.Lookup(-1508907023), IntPtr.Size == 4)); b.Add(string.Format(ResourceStrings.Lookup(-1508909039) + i.ProcessorArchitecture));
            // Reports the version of the first loaded assembly whose name starts with the
            // looked-up prefix. A failure here adds an error line but lets the later steps run.
            try { foreach (Assembly v in AppDomain.CurrentDomain.GetAssemblies()) { g = v.GetName(); if (g.Name.StartsWith(ResourceStrings.Lookup(-1508908999))) { b.Add(string.Format(ResourceStrings.Lookup(-1508909010) + g.Version)); break; } } } catch (Exception l) { b.Add(ResourceStrings.Lookup(-1508908932) + l.Message); }
            IDictionary q = Environment.GetEnvironmentVariables();
            {
                // Only these five variable names are reported, and List.Contains compares the key
                // text case-sensitively.
                List<string> k = new List<string>() { ResourceStrings.Lookup(-1508908871), ResourceStrings.Lookup(-1508908847), ResourceStrings.Lookup(-1508908852), ResourceStrings.Lookup(-1508908801), ResourceStrings.Lookup(-1508908772) };
                foreach (DictionaryEntry n in q) { if (k.Contains(n.Key.ToString())) { b.Add(string.Format(ResourceStrings.Lookup(-1508908745), n.Key, n.Value)); } }
            }
        } catch (Exception m) { b.Add(ResourceStrings.Lookup(-1508908763) + m.Message); }
        return b;
    }
    /// <summary>
    /// The header and footer always go at INFO, while report lines use level b, so the
    /// minimum-level check can keep the frame and drop the body, or the reverse.
    /// </summary>
    public void LogEnvironment(LogLevel b) { Instance().Log(ResourceStrings.Lookup(-1508908725), LogLevel.INFO); foreach (string d in GetEnvironmentReport()) { Instance().Log(d, b); } Instance().Log(ResourceStrings.Lookup(-1508908650), LogLevel.INFO); }
    /// <summary>
    /// Swallows every exception, so a broken settings file leaves the earlier settings in place.
    /// </summary>
    public void LoadSettingsSafely() { lock (syncRoot) { try { LoadSettings(); } catch (Exception) { } } }
    private string GetAssemblyDirectory() {
        // CodeBase is a file URI; taking UriBuilder.Path and unescaping it gives a local path with
        // escapes such as %20 restored.
        UriBuilder b = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
        return Path.GetDirectoryName(Uri.UnescapeDataString(b.Path));
    }
    private string GetSettingsFilePath() {
        // Candidates are tried in this order: the main executable's file name plus a suffix, then
        // the assembly directory, then the path stored in the registry. The base-directory
        // candidate is the fallback and is returned even if it does not exist.
        string b = AppDomain.CurrentDomain.BaseDirectory + ResourceStrings.Lookup(-1508908617), c = Process.GetCurrentProcess().MainModule.FileName + ResourceStrings.Lookup(-1508908637);
        string d = GetAssemblyDirectory() + ResourceStrings.Lookup(-1508908586), e = GetRegistrySettingsPath();
        if (File.Exists(c)) { b = c; } else if (File.Exists(d)) { b = d; } else if (File.Exists(e)) { b = e; }
        return b;
    }
    /// <summary>
    /// Returns the string in the configured registry value. It returns empty when no location is
    /// set, the key or value is missing, or access fails. Only CurrentUser and LocalMachine are
    /// opened, so any other hive also gives empty.
    /// </summary>
    private string GetRegistrySettingsPath() {
        RegistryKey b; string c = string.Empty;
        b = null;
        try {
            if (GetRegistryConfig() == null) { return c; }
            RegistryHive d = GetRegistryConfig().GetHive();
            if (d == RegistryHive.CurrentUser) { b = Registry.CurrentUser.OpenSubKey(GetRegistryConfig().GetSubKey(), false); }
            else if (d == RegistryHive.LocalMachine) { b = Registry.LocalMachine.OpenSubKey(GetRegistryConfig().GetSubKey(), false); }
            object e;
            // A value that is not a string becomes null through the as cast, and File.Exists then
            // rejects it.
            if (b != null) { e = b.GetValue(GetRegistryConfig().GetValueName()); if (e != null) { c = e as string; } b.Close(); }
        } catch (Exception) { }
        return c;
    }
    private void LoadSettings() {
        try {
            string b = GetSettingsFilePath();
            // Each read passes the current setting as the default, so keys missing from the INI
            // keep their earlier values.
            if (File.Exists(b)) {
                IniFile c = new IniFile(b);
                settings.SetIncludeFilter(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908555), settings.GetIncludeFilter())); settings.SetExcludeFilter(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908573), settings.GetExcludeFilter()));
                settings.SetLogFileName(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908519), settings.GetLogFileName())); settings.SetLogDirectory(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908536), settings.GetLogDirectory()));
                // int.Parse and bool.Parse throw on malformed text. The catch then skips every
                // later key, including the plain-text decision below.
                settings.SetMaxFileCount(int.Parse(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908483), string.Concat(settings.GetMaxFileCount())))); settings.SetMaxFileSizeMb(int.Parse(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908503), string.Concat(settings.GetMaxFileSizeMb()))));
                settings.SetIncludeThreadInfo(bool.Parse(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908453), settings.GetIncludeThreadInfo().ToString() ?? string.Empty)));
                settings.SetConsoleOutput(bool.Parse(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908432), settings.GetConsoleOutput().ToString() ?? string.Empty)));
                settings.SetMinimumLevel(ParseLevel(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908436), LevelToString(settings.GetMinimumLevel()))));
                settings.SetKeyFilePath(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908400), settings.GetKeyFilePath()));
                // Unlike the other keys, this one defaults to a fixed looked-up string rather than
                // the current value.
                settings.SetIsEnabled(bool.Parse(c.ReadValue(ResourceStrings.Lookup(-1508908605), ResourceStrings.Lookup(-1508908407), ResourceStrings.Lookup(-1508908353))));
                // Expansion runs after all values are read, so variables in both the directory and
                // the file name are resolved.
                settings.SetLogDirectory(ExpandEnvironmentVariables(settings.GetLogDirectory()));
                settings.SetLogFileName(ExpandEnvironmentVariables(settings.GetLogFileName()));
                LimitTotalLogSize();
            }
            // This runs even when no settings file exists, so the plain-text decision then depends
            // only on the key file.
            settings.SetIsPlainText(IsKeyValid());
        } catch (Exception) { }
    }
    /// <summary>
    /// Round-trips a fixed test string. It encrypts with the embedded key and decrypts with the key
    /// file from settings, or else from the environment variable named by the same looked-up string
    /// as the INI key. Decrypt returns its input unchanged when the file is missing or decryption
    /// fails. So the result is true only when the key file really decrypts the string, and lines
    /// are then written in plain text.
    /// </summary>
    private bool IsKeyValid() {
        bool b = false;
        string c = string.Empty;
        if (!string.IsNullOrEmpty(settings.GetKeyFilePath())) { c = settings.GetKeyFilePath(); } else if (Environment.GetEnvironmentVariable(ResourceStrings.Lookup(-1508908400)) != null) { c = Environment.GetEnvironmentVariable(ResourceStrings.Lookup(-1508908400)); }
        string d = ResourceStrings.Lookup(-1508908381);
        if (Decrypt(Encrypt(d), c) == d) { b = true; } else { b = false; }
        return b;
    }
    /// <summary>
    /// Caps file count times size at 2000 MB by shrinking the size. Example: 10 files of 500 MB
    /// give 5000, so size becomes 2000 / 10 = 200, and a single file is capped at 2000. Zero or
    /// negative values skip the cap.
    /// </summary>
    private void LimitTotalLogSize() {
        if (settings.GetMaxFileCount() > 0 && settings.GetMaxFileSizeMb() > 0 && settings.GetMaxFileCount() * settings.GetMaxFileSizeMb() > 2000) {
            if (settings.GetMaxFileCount() == 1) {
                settings.SetMaxFileSizeMb(2000); return;
            }
            int b = 2000 / settings.GetMaxFileCount();
            settings.SetMaxFileSizeMb(b);
        }
    }
    /// <summary>
    /// Replaces each regex match with the value of the variable named by the match once the
    /// delimiter text is removed. An unset variable gives null, and string.Replace with null
    /// deletes the match. On an exception, the text is returned as far as it was replaced.
    /// </summary>
    private string ExpandEnvironmentVariables(string b) {
        string c = b;
        try {
            Regex g = new Regex(ResourceStrings.Lookup(-1508908330), RegexOptions.IgnoreCase);
            for (Match d = g.Match(b); d.Success; d = d.NextMatch()) { string e = Environment.GetEnvironmentVariable(d.Value.Replace(ResourceStrings.Lookup(-1508966700), string.Empty)); c = c.Replace(d.Value, e); }
        } catch (Exception) { }
        return c;
    }
    /// <summary>
    /// Matches exact, case-sensitive text, and anything else becomes UNKNOWN.
    /// </summary>
    private LogLevel ParseLevel(string text) { if (text == ResourceStrings.Lookup(-1508908345)) { return LogLevel.INFO; } if (text == ResourceStrings.Lookup(-1508908342)) { return LogLevel.MEDIUM; } if (text == ResourceStrings.Lookup(-1509031880)) { return LogLevel.ERROR; } return LogLevel.UNKNOWN; }
    private string LevelToString(LogLevel level) { switch (level) { case LogLevel.INFO: return ResourceStrings.Lookup(-1508908345); case LogLevel.MEDIUM: return ResourceStrings.Lookup(-1508908342); case LogLevel.ERROR: return ResourceStrings.Lookup(-1509031880); default: return ResourceStrings.Lookup(-1508908289); } }
    /// <summary>
    /// Encrypts with the RSA key loaded from a looked-up XML string, using OAEP padding, and
    /// returns Base64. With a 5120-bit key, OAEP accepts at most 640 - 42 = 598 bytes, so longer
    /// UTF-8 text is cut at character boundaries into pieces of at most that size, each encrypted
    /// alone and written as its own Base64 line, the form Decrypt reads. Clearing PersistKeyInCsp
    /// stops the imported key from being kept in a key container.
    /// </summary>
    private static string Encrypt(string b) {
        string c = ResourceStrings.Lookup(-1508908307); UTF8Encoding d = new UTF8Encoding(); byte[] e = d.GetBytes(b);
        using (RSACryptoServiceProvider f = new RSACryptoServiceProvider(5120)) {
            try {
                f.FromXmlString(c.ToString());
                int g = f.KeySize / 8 - 42, h = 0; StringBuilder i = new StringBuilder();
                do {
                    int j = Math.Min(h + g, e.Length); while (j < e.Length && (e[j] & 0xC0) == 0x80) { j--; }
                    byte[] k = new byte[j - h]; Array.Copy(e, h, k, 0, k.Length);
                    if (h > 0) { i.Append(Environment.NewLine); } i.Append(Convert.ToBase64String(f.Encrypt(k, true))); h = j;
                } while (h < e.Length);
                return i.ToString();
            } finally { f.PersistKeyInCsp = false; }
        }
    }
    /// <summary>
    /// Reads the key XML from file c. If the file is missing, the text is not valid Base64 or
    /// decryption fails, the input comes back unchanged.
    /// </summary>
    private static string Decrypt(string b, string c) {
        if (!File.Exists(c)) { return b; }
        string d, e = File.ReadAllText(c);
        using (RSACryptoServiceProvider f = new RSACryptoServiceProvider(5120)) {
            try {
                f.FromXmlString(e);
                byte[] g = Convert.FromBase64String(b);
                byte[] h = f.Decrypt(g, true);
                d = Encoding.UTF8.GetString(h).ToString();
            } catch (Exception) {
                d = b;
            } finally { f.PersistKeyInCsp = false; }
        }
        return d;
    }
    /// <summary>
    /// Behaves like Log with the default category, but alternateFile set to true picks the unencrypted file
    /// name and skips encryption.
    /// </summary>
    public void LogToAlternateFile(string message, LogLevel level, bool alternateFile) { Log(message, defaultCategory, level, alternateFile); }
    public void Log(string message, LogLevel level) { Log(message, defaultCategory, level, false); }
    public void WriteDebugLog(string message, LogLevel level) { Log(message, level); }
    public void Log(string message, string category, LogLevel level, bool alternateFile) {
        StreamWriter writer = null;
        string path, line;
        lock (syncRoot) {
            try {
                // Checks run in order: enabled, then level, where values below the minimum by enum
                // order are dropped, then the include filter and then the exclude filter.
                if (!settings.GetIsEnabled()) { return; } if (level < settings.GetMinimumLevel()) { return; } if (!IsIncluded(category)) { return; } if (IsExcluded(category)) { return; }
                DateTime now = DateTime.Now; path = string.Empty;
                // The non-short-circuit | evaluates both operands, and either flag selects the
                // unencrypted extension.
                if (settings.GetUnencrypted() | alternateFile) { path = GetLogFilePath(true); } else { path = GetLogFilePath(false); }
                if (!File.Exists(path)) { File.Create(path).Close(); }
                writer = File.AppendText(path);
                // The level and the process id are each wrapped by the same format and delimiter
                // strings. The line then runs timestamp, process id, level, category, message and
                // optional thread info.
                string levelText = string.Format(ResourceStrings.Lookup(-1508909429), ResourceStrings.Lookup(-1508968523) + LevelToString(level) + ResourceStrings.Lookup(-1508991955)), processText = string.Format(ResourceStrings.Lookup(-1508909429), ResourceStrings.Lookup(-1508968523) + Process.GetCurrentProcess().Id + ResourceStrings.Lookup(-1508991955));
                line = now.ToString(ResourceStrings.Lookup(-1508909384)) + ResourceStrings.Lookup(-1508992001) + processText + levelText + ResourceStrings.Lookup(-1508968523) + category + ResourceStrings.Lookup(-1508909345) + message + GetThreadInfo();
                // Encryption applies only when neither the Unencrypted setting nor the alternate
                // flag is set and the key check left plain text off. The console gets the same
                // text, encrypted or not.
                if (!settings.GetUnencrypted() && !alternateFile && !settings.GetIsPlainText()) { line = Encrypt(line); }
                if (settings.GetConsoleOutput()) { Console.WriteLine(line); } writer.WriteLine(line); writer.Flush();
            } catch (Exception ex) { Console.WriteLine(ResourceStrings.Lookup(-1508909373) + ex.Message); } finally { try { if (writer != null) { writer.Close(); } } catch (Exception closeEx) { Console.WriteLine(ResourceStrings.Lookup(-1508909373) + closeEx.Message); } }
        }
    }
    /// <summary>
    /// Returns empty unless thread info is enabled. Otherwise it returns the thread name, where
    /// null concatenates as nothing, followed directly by the managed thread id, all wrapped in
    /// delimiters.
    /// </summary>
    private string GetThreadInfo() {
        if (!settings.GetIncludeThreadInfo()) { return string.Empty; } string b = ResourceStrings.Lookup(-1508909314);
        try { b += Thread.CurrentThread.Name; b += Thread.CurrentThread.ManagedThreadId; } catch (Exception) { }
        return ResourceStrings.Lookup(-1508909331) + b + ResourceStrings.Lookup(-1508991955);
    }
    /// <summary>
    /// Rejects blank strings and paths whose root cannot be computed or contains invalid
    /// characters; the rest of the path is not checked here.
    /// </summary>
    private bool IsValidPath(string b) {
        if (b.Trim() == string.Empty) { return false; } string c;
        try { c = Path.GetPathRoot(b); } catch (ArgumentException) { return false; }
        if (c.IndexOfAny(Path.GetInvalidPathChars()) >= 0) { return false; }
        return true;
    }
    /// <summary>
    /// Creates each level of a backslash-separated path in turn. Example: D:\Logs\App builds D:
    /// plus the separator, then adds Logs and then App to that growing prefix. Failures are
    /// ignored, and GetLogDirectoryPath checks existence afterwards.
    /// </summary>
    private void CreateDirectories(string b) {
        if (!IsValidPath(b)) { return; }
        try {
            string c = string.Empty; string[] d = b.Split(new char[] { '\\' });
            for (int e = 0; e < d.Length; e++) { c += d[e] + ResourceStrings.Lookup(-1509009718); if (!Directory.Exists(c)) { Directory.CreateDirectory(c); } }
        } catch (Exception) { }
    }
    /// <summary>
    /// Falls back to the application base directory when no directory is configured or it still
    /// does not exist after the creation attempt.
    /// </summary>
    private string GetLogDirectoryPath() {
        try {
            if (settings.GetLogDirectory() == null || settings.GetLogDirectory().Equals(string.Empty)) { return AppDomain.CurrentDomain.BaseDirectory; }
            if (settings.GetLogDirectory() != null && !settings.GetLogDirectory().Equals(string.Empty)) { CreateDirectories(settings.GetLogDirectory()); }
            if (Directory.Exists(settings.GetLogDirectory())) { return settings.GetLogDirectory(); }
        } catch (Exception) { }
        return AppDomain.CurrentDomain.BaseDirectory;
    }
    /// <summary>
    /// unencrypted picks one of two looked-up extensions, with true for the unencrypted log. The default base
    /// name is the Windows account name with backslashes turned into dots, such as DOMAIN.user,
    /// plus index 0. A configured file name replaces the base used below.
    /// </summary>
    private string GetLogFilePath(bool unencrypted) {
        string path, baseName, extension = ResourceStrings.Lookup(-1508909290); int index; string directory = GetLogDirectoryPath(); using (WindowsIdentity identity = WindowsIdentity.GetCurrent()) { baseName = identity.Name; } baseName = baseName.Replace('\\', '.');
        if (unencrypted) { extension = ResourceStrings.Lookup(-1508909287); } path = directory + ResourceStrings.Lookup(-1509009718) + baseName + ResourceStrings.Lookup(-1509015918) + 0 + extension;
        if (!string.IsNullOrEmpty(settings.GetLogFileName())) { baseName = settings.GetLogFileName(); }
        // With at most one file and a configured name, rotation is skipped and the single file is
        // emptied once it reaches the limit; 5 MB means 5 * 1048576 = 5242880 bytes.
        // The product is taken in long, as a size of 2048 MB or more overflows an int when the
        // count is not positive and LimitTotalLogSize leaves the size uncapped.
        if (settings.GetMaxFileCount() <= 1 && !string.IsNullOrEmpty(settings.GetLogFileName())) {
            path = directory + ResourceStrings.Lookup(-1509009718) + settings.GetLogFileName() + extension; FileInfo file = new FileInfo(path);
            if (File.Exists(path) && (ulong)file.Length >= (ulong)((long)settings.GetMaxFileSizeMb() * 1048576)) {
                try { File.WriteAllText(path, string.Empty); } catch (Exception) { }
            } return path;
        }
        // Uses the first index whose file is missing or below the size limit. Example with three 5
        // MB files: if .0 and .1 are full and .2 is missing, .2 is returned.
        for (index = 0; index < settings.GetMaxFileCount(); index++) {
            path = directory + ResourceStrings.Lookup(-1509009718) + baseName + ResourceStrings.Lookup(-1509015918) + index + extension; FileInfo file = new FileInfo(path);
            if (File.Exists(path) && (ulong)file.Length < (ulong)((long)settings.GetMaxFileSizeMb() * 1048576) || !File.Exists(path)) { break; }
            // When every slot is full, the least recently written matching file is deleted and its
            // path reused, so the next append starts it fresh. With a count of zero or less the
            // loop never runs, and the index-0 default name is returned.
            if (index + 1 == settings.GetMaxFileCount()) {
                path = GetOldestFile(directory, baseName + ResourceStrings.Lookup(-1508909304) + extension);
                try { File.Delete(path); } catch (Exception) { }
                break;
            }
        }
        return path;
    }
    /// <summary>
    /// Returns the matching file in directory with the earliest last-write time; Array.Sort
    /// orders the times and moves the names along with them. When nothing matches, files[0] throws, and
    /// the catch returns a fallback index-0 path.
    /// </summary>
    private string GetOldestFile(string directory, string pattern) {
        string fallback = directory + ResourceStrings.Lookup(-1508909263) + 0 + ResourceStrings.Lookup(-1508909290);
        try {
            string[] files = Directory.GetFiles(directory, pattern); DateTime[] times = new DateTime[files.Length];
            for (int index = 0; index < files.Length; index++) { times[index] = new FileInfo(files[index]).LastWriteTime; }
            Array.Sort(times, files); return files[0];
        } catch (Exception) { }
        return fallback;
    }
    /// <summary>
    /// Matches the category case-insensitively and exactly against comma-separated entries. Entries
    /// are not trimmed, so "a, b" holds " b". A null or empty filter excludes nothing.
    /// </summary>
    private bool IsExcluded(string category) {
        if (settings != null && !string.IsNullOrEmpty(settings.GetExcludeFilter())) {
            foreach (string entry in settings.GetExcludeFilter().ToLower().Split(new char[] { ',' })) { if (entry.Equals(category.ToLower())) { return true; } }
        }
        return false;
    }
    /// <summary>
    /// A null or empty include filter lets every category through, and any other filter must
    /// contain the category.
    /// </summary>
    private bool IsIncluded(string category) {
        if (settings != null && !string.IsNullOrEmpty(settings.GetIncludeFilter())) {
            foreach (string entry in settings.GetIncludeFilter().ToLower().Split(new char[] { ',' })) { if (entry.Equals(category.ToLower())) { return true; } }
        } else if (settings != null) {
            if (settings.GetIncludeFilter() == null || settings.GetIncludeFilter().Equals(string.Empty)) { return true; }
        }
        return false;
    }
    /// <summary>
    /// The default category starts empty and is used by the two-argument Log and by
    /// LogToAlternateFile.
    /// </summary>
    public string GetDefaultCategory() { return defaultCategory; } public void SetDefaultCategory(string b) { defaultCategory = b; }
    internal LogOptions GetSettings() { return settings; }
}
