/*
 * Shows an image button whose size comes only from its normal image: measureWidth, measureHeight
 * and getTrueDimensions all report that image's width and height, or zero when no image is set.
 * The button stays in the tab order only when bit 0x20000 of the template item type is set.
 * getRect and move act through the container stored by addToContainer, so they need that call
 * first.
 */
using System;
using System.Windows.Forms;

class NWFGraphicButtonItem : NWFViewItem
{
    GraphicButton control;

    public unsafe NWFGraphicButtonItem(NWFView* view, ScreenTemplateItem* sti)
        : base(view, sti)
    {
        // A throw before success is set leaves the finally to dispose the base part, so
        // construction does not leave it undisposed.
        bool success = false;
        try
        {
            control = new GraphicButton();
            if ((sti->itemType & 0x20000) == 0)
                control.TabStop = false;
            GC.KeepAlive(this);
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

    public override unsafe void move(tagRECT* box)
    {
        container.moveControl(control, box);
        GC.KeepAlive(this);
    }

    public override int measureWidth()
    {
        if (control.normalImage != null)
        {
            int retVal = control.normalImage.Width;
            GC.KeepAlive(this);
            return retVal;
        }

        GC.KeepAlive(this);
        return 0;
    }

    public override int measureHeight(int desiredLines)
    {
        if (control.normalImage != null)
        {
            int retVal = control.normalImage.Height;
            GC.KeepAlive(this);
            return retVal;
        }

        GC.KeepAlive(this);
        return 0;
    }

    public override unsafe void getTrueDimensions(tagRECT* dimensions)
    {
        // With no normal image the result is the empty rectangle 0,0,0,0 rather than a failure,
        // matching the zero sizes from the measure methods.
        dimensions->left = 0;
        dimensions->top = 0;
        if (control.normalImage != null)
        {
            dimensions->right = control.normalImage.Width;
            dimensions->bottom = control.normalImage.Height;
        }
        else
        {
            dimensions->right = 0;
            dimensions->bottom = 0;
        }

        GC.KeepAlive(this);
    }

    public override Control getControl()
    {
        return control;
    }
}
