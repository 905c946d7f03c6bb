/*
 * Groups the values passed around while drawing text with an XGraphics.
 */
using PdfEdit.Drawing;

internal sealed class TextDrawState
{
    public XGraphics graphics;
    public XBrush brush;
    public XFont font;
    public XPoint position;
    public double scale;
    public XPoint anchor;
    public int lineCount;
    public double angle;

    /// <summary>
    /// Fills only graphics, brush, font and position. The scale, anchor, lineCount and angle fields
    /// keep their defaults until set.
    /// </summary>
    public TextDrawState(XGraphics graphics, XBrush brush, XFont font, XPoint position)
    {
        this.graphics = graphics;
        this.brush = brush;
        this.font = font;
        this.position = position;
    }
}
