/*
 * Shows a read-only text item as a Label whose subclass is picked once, in the constructor, from
 * the template item: an AutoEllipsisLabel when bit 0x400000 of the item type is set, else a
 * TransparentLabel when needsTransparentBackground says so, else a NoPaddingLabel. setScreenField
 * routes through setText, which stores the text that measureWidth later measures. getRect works
 * through the container stored by addToContainer, so it needs that call first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

class NWFStaticTextItem : NWFViewItem
{
    Label control;

    String text;

    public unsafe NWFStaticTextItem(NWFView* view, ScreenTemplateItem* sti)
        : base(view, sti)
    {
        // If anything in the try throws, success stays false and the finally disposes the base
        // part before the exception leaves the constructor.
        bool success = false;
        try
        {
            if ((sti->itemType & 0x400000) != 0)
                control = new AutoEllipsisLabel();
            else if (needsTransparentBackground(sti))
                control = new TransparentLabel();
            else
                control = new NoPaddingLabel();
            success = true;
        }
        finally
        {
            if (!success)
                base.Dispose(true);
        }
    }

    public override void addToContainer(ControlContainer container)
    {
        this.container = container;

        container.addControl(control);
        // GC.KeepAlive keeps this object reachable up to this point, so it cannot be finalized
        // while the method still uses its fields; the other methods end with the same call for
        // this reason.
        GC.KeepAlive(this);
    }

    public override void removeFromContainer()
    {
        container.removeControl(control);
        container = null;
    }

    public override unsafe void getRect(tagRECT* box)
    {
        container.getControlRect(control, box);
        GC.KeepAlive(this);
    }

    public override int measureWidth()
    {
        // get prefered width that fit the whole text
        Graphics g = control.CreateGraphics();
        Size TextSize = g.MeasureString(text, control.Font).ToSize();

        Size PrefSize, MaxSize;

        // allow prefered width twice the witdh of the whole text
        // assume max width could be that long

        MaxSize = TextSize;
        // The doubled width is the limit handed to GetPreferredSize; for text measuring 120 by 16
        // pixels, the label is offered up to 240 pixels of width.
        MaxSize.Width = MaxSize.Width * 2;


        PrefSize = control.GetPreferredSize(MaxSize);

        g.Dispose();
        int retVal = PrefSize.Width;
        GC.KeepAlive(this);
        return retVal;
    }

    public override unsafe void setText(std.wstring* text)
    {
        String s = StringConverter.convert(text);

        // need this to be able to display on multiple lines
        s = s.Replace("\r", "\r\n");

        this.text = s;

        control.Text = s;
        control.Invalidate();
        GC.KeepAlive(this);
    }

    public override unsafe void setScreenField(std.wstring* field)
    {
        setText(field);
    }

    public override Control getControl()
    {
        return control;
    }
}
