/*
 * Pairs an XGraphics surface with a bounds rectangle, an optional parent component and an
 * arbitrary tag object for drawing one region. The five-argument constructor builds the rectangle
 * from its four numbers.
 */
using PdfEdit.Drawing;

internal sealed class PageHost {
    private ComponentBase parent;
    public PageHost() { }
    public PageHost(XGraphics graphics, double x, double y, double width, double height) { this.graphics = graphics; this.bounds = new XRect(x, y, width, height); }
    public PageHost(XGraphics graphics, XRect bounds) { this.graphics = graphics; this.bounds = bounds; }
    public XGraphics GetGraphics() { return graphics; } public void SetGraphics(XGraphics value) { graphics = value; }
    public object GetTag() { return tag; } public void SetTag(object value) { tag = value; }
    public XRect GetBounds() { return bounds; } public void SetBounds(XRect value) { bounds = value; }
    public ComponentBase GetParent() { return parent; } public void SetParent(ComponentBase value) { parent = value; }
    private XGraphics graphics; private object tag; private XRect bounds;
}
