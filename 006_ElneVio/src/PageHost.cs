/*
 * Pairs an XGraphics surface with a bounds rectangle, an optional parent component and an
 * arbitrary tag object for drawing one region. The five-argument constructor builds the rectangle
 * from its four numbers.
 */
using PdfEdit.Drawing;

internal sealed class PageHost {
    private ComponentBase parent;
    public PageHost() { }
    public PageHost(XGraphics b, double c, double d, double e, double f) { graphics = b; bounds = new XRect(c, d, e, f); }
    public PageHost(XGraphics b, XRect c) { graphics = b; bounds = c; }
    public XGraphics GetGraphics() { return graphics; } public void SetGraphics(XGraphics b) { graphics = b; }
    public object GetTag() { return tag; } public void SetTag(object b) { tag = b; }
    public XRect GetBounds() { return bounds; } public void SetBounds(XRect b) { bounds = b; }
    public ComponentBase GetParent() { return parent; } public void SetParent(ComponentBase b) { parent = b; }
    private XGraphics graphics; private object tag; private XRect bounds;
}
