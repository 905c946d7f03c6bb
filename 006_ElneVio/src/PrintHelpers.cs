/*
 * Small helpers the print documents call (PaperSizeResolver, PdfMultiDocumentPrinter, PageRenderer):
 * the page range of a job, the paper size comparison, printer metrics, watermark image helpers and
 * the log message ids. Written from their callers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using ElneVio;

/// <summary>
/// Builds the one-based page numbers of a job: from the range text ("1-3,5"), else from the
/// printer's FromPage..ToPage when it asks for some pages, else all pages; then keeps the even or
/// odd page numbers. Pages outside the document are left out. The passed list is filled in place.
/// </summary>
internal static class PageRangeCalculator
{
    public static void Calculate(ref List<int> pages, string range, PdfPrint.RangeTypes type, int pageCount, PrinterSettings ps)
    {
        if (pages == null)
        {
            pages = new List<int>();
        }
        pages.Clear();
        List<int> selected = ParseRange(range, pageCount);
        if (selected == null)
        {
            selected = new List<int>();
            int from = 1, to = pageCount;
            if (ps != null && ps.PrintRange == PrintRange.SomePages)
            {
                from = Math.Max(1, ps.FromPage);
                to = Math.Min(pageCount, ps.ToPage);
            }
            for (int i = from; i <= to; i++)
            {
                selected.Add(i);
            }
        }
        foreach (int page in selected)
        {
            if (page < 1 || page > pageCount)
            {
                continue;
            }
            if (type == PdfPrint.RangeTypes.Even && page % 2 != 0 || type == PdfPrint.RangeTypes.Odd && page % 2 == 0)
            {
                continue;
            }
            pages.Add(page);
        }
    }

    /// <summary>
    /// The page numbers of a range text in its order, null for an empty text; throws FormatException
    /// for a text that is no range (letters, "3-1", "0").
    /// </summary>
    internal static List<int> ParseRange(string range, int pageCount)
    {
        if (string.IsNullOrWhiteSpace(range))
        {
            return null;
        }
        List<int> result = new List<int>();
        foreach (string part in range.Split(','))
        {
            string[] bounds = part.Split('-');
            if (bounds.Length > 2)
            {
                throw new FormatException(part);
            }
            int from = int.Parse(bounds[0].Trim());
            int to = bounds.Length == 2 ? (bounds[1].Trim().Length == 0 ? pageCount : int.Parse(bounds[1].Trim())) : from;
            if (from < 1 || to < from)
            {
                throw new FormatException(part);
            }
            for (int i = from; i <= to; i++)
            {
                result.Add(i);
            }
        }
        return result;
    }
}

internal static class PaperSizeComparer
{
    /// <summary>
    /// True when the candidate's width or height differs from the current paper; false for no
    /// candidate, so a page without a matching paper keeps the current one.
    /// </summary>
    public static bool AreDifferent(PaperSize candidate, PaperSize current)
    {
        if (candidate == null)
        {
            return false;
        }
        if (current == null)
        {
            return true;
        }
        return candidate.Width != current.Width || candidate.Height != current.Height;
    }
}

/// <summary>
/// Printer metrics in hundredths of an inch (dpi as dots per inch): getter and setter pairs.
/// </summary>
internal sealed class PageMetrics
{
    private float dpiX, dpiY, hardMarginX, hardMarginY, printableWidth, printableHeight;

    public float GetDpiX() { return dpiX; }
    public void SetDpiX(float value) { dpiX = value; }
    public float GetDpiY() { return dpiY; }
    public void SetDpiY(float value) { dpiY = value; }
    public float GetHardMarginX() { return hardMarginX; }
    public void SetHardMarginX(float value) { hardMarginX = value; }
    public float GetHardMarginY() { return hardMarginY; }
    public void SetHardMarginY(float value) { hardMarginY = value; }
    public float GetPrintableWidth() { return printableWidth; }
    public void SetPrintableWidth(float value) { printableWidth = value; }
    public float GetPrintableHeight() { return printableHeight; }
    public void SetPrintableHeight(float value) { printableHeight = value; }
}

internal static class ImageHelper
{
    /// <summary>The image resized to width x height.</summary>
    public static Image Resize(Bitmap source, int width, int height)
    {
        Bitmap result = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppArgb);
        using (Graphics g = Graphics.FromImage(result))
        {
            g.DrawImage(source, 0, 0, result.Width, result.Height);
        }
        return result;
    }

    /// <summary>A copy of the image with its alpha multiplied by opacityPercent / 100.</summary>
    public static Image WithOpacity(Image source, float opacityPercent)
    {
        Bitmap result = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
        ColorMatrix matrix = new ColorMatrix { Matrix33 = opacityPercent / 100f };
        using (ImageAttributes attributes = new ImageAttributes())
        using (Graphics g = Graphics.FromImage(result))
        {
            attributes.SetColorMatrix(matrix);
            g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
        }
        return result;
    }
}

internal static class MessageConstId
{
    public const string NOTHING_PRINTED_ID = "Nothing printed";
    public const string PROCESS_ABORTED_ID = "Process aborted";
}
