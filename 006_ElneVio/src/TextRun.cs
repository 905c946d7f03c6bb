/*
 * A run of characters of one page on one line, as PageViewer builds it for highlighting:
 * the page, the box the run covers and its text.
 */
using System.Drawing;
using ElneVio;

internal sealed class TextRun
{
    private readonly PdfPage page;
    private RectangleF rectangle;
    private string text;

    public TextRun(PdfPage page, RectangleF rect, string text)
    {
        this.page = page;
        this.rectangle = rect;
        this.text = text;
    }

    public RectangleF GetRectangle() { return rectangle; }
    public void SetRectangle(RectangleF value) { rectangle = value; }
    public PdfPage GetPage() { return page; }
    public string GetText() { return text; }
    public void SetText(string value) { text = value; }
}
