/*
 * Shows document choices in a ListBox that appendDocChoicesLine fills one string at a time, and
 * getSelectedIndex reads back the first selected index, or -1 when nothing is selected. Its width
 * is the list's own width, and its height is either the current height or, when a line count is
 * given, that many rows plus a border. getRect and move act through the container stored by
 * addToContainer.
 */
using System;
using System.Windows.Forms;

class NWFDocChoicesItem : NWFViewItem
{
    ListBox control;

    public unsafe NWFDocChoicesItem(NWFView* view, ScreenTemplateItem* sti)
        : base(view, sti)
    {
        bool success = false;
        try
        {
            control = new ListBox();
            control.SelectionMode = SelectionMode.MultiExtended; // selectLine may add to the selection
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
        if (0 < desiredLines)
        {
            // Two pixels cover a one-pixel border at top and bottom; 5 lines at an ItemHeight of
            // 13 give 13 * 5 + 2 = 67, and a count of zero or less returns the current height.
            int retVal = control.ItemHeight * desiredLines + 2 * 1/*border*/;
            GC.KeepAlive(this);
            return retVal;
        }

        int retVal2 = control.Height;
        GC.KeepAlive(this);
        return retVal2;
    }

    public override int measureWidth()
    {
        int retVal = control.Width;
        GC.KeepAlive(this);
        return retVal;
    }

    public override unsafe int appendDocChoicesLine(std.wstring* theLine, int itemType, int iconIndex)
    {
        String s = StringConverter.convert(theLine);
        // Returns the index that Items.Add gives the new line.
        int retVal = control.Items.Add(s);
        GC.KeepAlive(this);
        return retVal;
    }

    public override int getSelectedIndex()
    {
        if (control.SelectedIndices.Count > 0)
        {
            int retVal = control.SelectedIndices[0];
            GC.KeepAlive(this);
            return retVal;
        }

        GC.KeepAlive(this);
        return -1;
    }

    public override void clearLines(int startLine, int endLine)
    {
        // The pair 0 and -1 clears everything; otherwise both ends are inclusive and the lines are
        // removed from endLine down, so 2 to 4 removes 4, 3, 2 and no removal shifts an index
        // still to come.
        if (0 == startLine && -1 == endLine)
            control.Items.Clear();
        else
            for (int j = endLine; j >= startLine; j--)
                control.Items.RemoveAt(j);
        GC.KeepAlive(this);
    }

    public override void selectLine(int whichLine, bool onlyOne)
    {
        // An index outside the list is ignored; with onlyOne the old selection is cleared first,
        // otherwise the line is added to it.
        if (0 <= whichLine && whichLine < control.Items.Count)
        {
            if (onlyOne)
                control.ClearSelected();
            control.SetSelected(whichLine, true);
        }

        GC.KeepAlive(this);
    }

    public override Control getControl()
    {
        return control;
    }
}
