/*
 * Objects found on a page (text objects, links, images, web links, characters) as PdfPage fills
 * them, and a rendered page image as the viewer keeps it. Rectangles are in the page's
 * SizeForCustomDPI space with a top-left origin.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ElneVio;

internal enum ObjectKind
{
    Text,
    Link,
    Image,
}

internal class Annotation
{
    private IntPtr handle;
    private ObjectKind kind;
    private RectangleF rectangle;
    private int pageNumber;
    private float fontSize;

    public IntPtr GetHandle() { return handle; }
    public void SetHandle(IntPtr value) { handle = value; }
    public ObjectKind GetKind() { return kind; }
    public void SetKind(ObjectKind value) { kind = value; }
    public RectangleF GetRectangle() { return rectangle; }
    public void SetRectangle(RectangleF value) { rectangle = value; }
    public int GetPageNumber() { return pageNumber; }
    public void SetPageNumber(int value) { pageNumber = value; }
    public float GetFontSize() { return fontSize; }
    public void SetFontSize(float value) { fontSize = value; }
}

/// <summary>
/// An image object of a page; its bitmap is extracted on first use.
/// </summary>
internal sealed class ImageAnnotation : Annotation, IDisposable
{
    private Image image;

    public Image GetImage()
    {
        if (image == null && GetHandle() != IntPtr.Zero)
        {
            image = NativeMethods.GetImageObjectBitmap(GetHandle());
        }
        return image;
    }

    /// <summary>
    /// A copy of the image, which stays valid after the page releases its images.
    /// </summary>
    public Bitmap GetBitmap()
    {
        Image source = GetImage();
        return source == null ? null : new Bitmap(source);
    }

    public void Dispose()
    {
        if (image != null)
        {
            image.Dispose();
            image = null;
        }
    }
}

/// <summary>
/// A link annotation of a page with its destination and action.
/// </summary>
internal sealed class Markup : Annotation
{
    private readonly PdfDestination destination;
    private readonly PdfAction action;
    private readonly Destination target;

    public Markup(PdfDestination destination, PdfAction action)
    {
        this.destination = destination;
        this.action = action;
        this.target = new Destination(destination, action);
    }

    public PdfDestination GetPdfDestination() { return destination; }
    public PdfAction GetPdfAction() { return action; }
    public Destination GetDestination() { return target; }
}

/// <summary>
/// A web link found in the page text: its URL and the areas it covers.
/// </summary>
internal sealed class FormField : Annotation
{
    private readonly List<RectangleF> areas = new List<RectangleF>();

    public string Url { get; set; }

    public List<RectangleF> GetAreas() { return areas; }
}

/// <summary>
/// One character of a page's text with its box.
/// </summary>
internal sealed class PageCharacter
{
    public PageCharacter(PdfPage page)
    {
        Page = page;
    }

    /// <summary>
    /// The character that stands for "none" (no page).
    /// </summary>
    public static readonly PageCharacter Empty = new PageCharacter(null);

    public bool IsEmpty()
    {
        return Page == null;
    }

    public RectangleF Rectangle { get; set; }

    public PdfPage Page { get; set; }

    public char Text { get; set; }
}

/// <summary>
/// A rendered page as the viewer keeps it: page number, render started, bitmap (null until
/// rendered).
/// </summary>
internal sealed class PageImage
{
    public int PageNumber;
    public bool RenderStarted;
    public Bitmap Bitmap;
}
