/// <summary>
/// Holds the logger's settings as plain get and set pairs, which Logger.LoadSettings fills from the
/// INI file and Logger.Log reads on every call. The encryption flag is stored inverted behind the
/// Unencrypted accessors, and the enabled flag has only an internal setter.
/// </summary>
internal sealed class LogOptions {
    /// <summary>
    /// Defaults are an INFO minimum and one file of 5 MB. The filters and key path start null,
    /// which the category checks treat as no restriction.
    /// </summary>
    private bool isPlainText, consoleOutput, includeThreadInfo; private string includeFilter, excludeFilter, keyFilePath; private bool isEnabled; private LogLevel minimumLevel = LogLevel.INFO; private int maxFileCount = 0x1, maxFileSizeMb = 0x5;
    /// <summary>
    /// Lines are encrypted until SetUnencrypted(true) clears this.
    /// </summary>
    private bool encrypted = true;
    private string logDirectory = string.Empty, logFileName = string.Empty;
    public LogOptions() { }
    public bool GetIncludeThreadInfo() { return includeThreadInfo; } public void SetIncludeThreadInfo(bool value) { includeThreadInfo = value; } public string GetExcludeFilter() { return excludeFilter; } public void SetExcludeFilter(string value) { excludeFilter = value; }
    public string GetIncludeFilter() { return includeFilter; } public void SetIncludeFilter(string value) { includeFilter = value; } public string GetLogFileName() { return logFileName; } public void SetLogFileName(string value) { logFileName = value; }
    public string GetLogDirectory() { return logDirectory; } public void SetLogDirectory(string value) { logDirectory = value; } public bool GetConsoleOutput() { return consoleOutput; } public void SetConsoleOutput(bool value) { consoleOutput = value; }
    /// <summary>
    /// IsPlainText and Unencrypted both skip encryption, but only Unencrypted also switches Log to
    /// the other file extension; Logger sets IsPlainText from its key check.
    /// </summary>
    public bool GetIsPlainText() { return isPlainText; } public void SetIsPlainText(bool value) { isPlainText = value; } public bool GetUnencrypted() { return !encrypted; } public void SetUnencrypted(bool value) { encrypted = !value; }
    public int GetMaxFileCount() { return maxFileCount; } public void SetMaxFileCount(int value) { maxFileCount = value; } public int GetMaxFileSizeMb() { return maxFileSizeMb; } public void SetMaxFileSizeMb(int value) { maxFileSizeMb = value; }
    public LogLevel GetMinimumLevel() { return minimumLevel; } public void SetMinimumLevel(LogLevel value) { minimumLevel = value; } public string GetKeyFilePath() { return keyFilePath; } public void SetKeyFilePath(string value) { keyFilePath = value; }
    /// <summary>
    /// Internal setter, called by LoadSettings with the value read from the INI file.
    /// </summary>
    public bool GetIsEnabled() { return isEnabled; } public bool fzd() { return GetIsEnabled(); } internal void SetIsEnabled(bool value) { isEnabled = value; }
}
