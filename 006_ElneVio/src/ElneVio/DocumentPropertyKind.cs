namespace ElneVio
{
    /// <summary>
    /// The document properties PdfPrintDocument lists.
    /// </summary>
    internal enum DocumentPropertyKind
    {
        Title,
        FileName,
        Author,
        Subject,
        PageCount,
        CreationDate,
        Encrypted,
        ModifyDate,
        Version,
        Keywords,
        Creator,
        Trapped,
        Producer,
        FileSize,
    }
}
