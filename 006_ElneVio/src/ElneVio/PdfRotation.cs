namespace ElneVio
{
    /// <summary>
    /// Page rotation in PDFium's steps of 90 degrees clockwise.
    /// </summary>
    public enum PdfRotation
    {
        Rotate0 = 0,
        Rotate90 = 1,
        Rotate180 = 2,
        Rotate270 = 3,
    }
}
