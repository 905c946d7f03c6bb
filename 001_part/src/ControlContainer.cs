/*
 * Stand-in for the native host's control container: wraps the Form or Panel that the host shows
 * and places the items' controls in it.
 */
using System.Drawing;
using System.Windows.Forms;

class ControlContainer
{
    readonly Control host;

    public ControlContainer(Control host)
    {
        this.host = host;
    }

    public void addControl(Control c)
    {
        host.Controls.Add(c);
    }

    public void removeControl(Control c)
    {
        host.Controls.Remove(c);
    }

    public unsafe void getControlRect(Control c, tagRECT* r)
    {
        Rectangle b = c.Bounds;
        r->left = b.Left;
        r->top = b.Top;
        r->right = b.Right;
        r->bottom = b.Bottom;
    }

    public unsafe void moveControl(Control c, tagRECT* r)
    {
        c.Bounds = Rectangle.FromLTRB(r->left, r->top, r->right, r->bottom);
    }
}
