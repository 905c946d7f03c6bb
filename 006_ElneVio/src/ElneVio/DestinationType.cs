namespace ElneVio
{
    /// <summary>
    /// What following a link or bookmark does (see Destination.Type).
    /// </summary>
    public enum DestinationType
    {
        Unsupported,
        ScrollToPage,
        ExternalDoc,
        ExecuteURL,
        LaunchApplication,
    }
}
