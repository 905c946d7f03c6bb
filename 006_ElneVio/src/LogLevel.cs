/// <summary>
/// Log levels in rising order: Logger.Log drops a level below the configured minimum.
/// </summary>
internal enum LogLevel
{
    INFO,
    MEDIUM,
    ERROR,
    UNKNOWN,
}
