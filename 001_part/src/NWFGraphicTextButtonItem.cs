/*
 * Shows a button with a caption drawn over a background image, sized from that image's width and
 * height scaled by NativeModule.ConvertMeasurementForHighDpi. setText converts the native string and
 * puts it in both the stored text and the button. getRect and move act through the container
 * stored by addToContainer, so they need that call first.
 */
using System;
using System.Windows.Forms;

class NWFGraphicTextButtonItem : NWFViewItem
{
    GraphicTextButton control;

    String text;

    public unsafe NWFGraphicTextButtonItem(NWFView* view, ScreenTemplateItem* sti)
        : base(view, sti)
    {
        // On a throw, success is never set, so the finally disposes the base part.
        bool success = false;
        try
        {
            control = new GraphicTextButton();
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

    public override int measureHeight(int desiredLines)
    {
        // BackgroundImage must already be set, because its Height is read here with no null check,
        // unlike the plain image button.
        int retVal = NativeModule.ConvertMeasurementForHighDpi(control.BackgroundImage.Height);

        GC.KeepAlive(this);
        return retVal;
    }

    public override int measureWidth()
    {
        int retVal = NativeModule.ConvertMeasurementForHighDpi(control.BackgroundImage.Width);
        GC.KeepAlive(this);
        return retVal;
    }

    public override unsafe void setText(std.wstring* text)
    {
        String s = StringConverter.convert(text);
        this.text = s;

        control.Text = s;
        GC.KeepAlive(this);
    }

    public override Control getControl()
    {
        return control;
    }
}
