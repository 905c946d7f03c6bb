/*
 * The labels a static text item picks from: one that ends clipped text with an ellipsis, one that
 * lets the background show through, and one without padding so its measured width is the text.
 */
using System.Drawing;
using System.Windows.Forms;

class AutoEllipsisLabel : Label
{
    public AutoEllipsisLabel()
    {
        AutoEllipsis = true;
    }
}

class TransparentLabel : Label
{
    public TransparentLabel()
    {
        BackColor = Color.Transparent;
    }
}

class NoPaddingLabel : Label
{
    public NoPaddingLabel()
    {
        Padding = Padding.Empty;
        Margin = Padding.Empty;
    }
}
