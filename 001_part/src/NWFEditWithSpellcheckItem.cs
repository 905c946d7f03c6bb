/*
 * Provides a text entry box whose native SpellingChecker follows the editing: text changes,
 * selection changes and focus entry all call the checker's Paint, a right-button release runs
 * DoRetroSpellcheck at the pointer, and spellcheck and spellcheckInteractively check the whole box
 * silently or with interaction. As with the plain entry item, getControl returns the TextBox while
 * a ContainerControl carries placement and error padding. The checker is freed only in
 * Dispose(true). Return submits through NativeModule.kPress for single-line boxes or when bit 0x20 of
 * the item type is set, and several Ctrl shortcuts are marked handled.
 */
using System;
using System.Windows.Forms;

class NWFEditWithSpellcheckItem : NWFViewItem
{
    TextBox control;

    ContainerControl containerControl;

    int numLines;

    unsafe SpellingChecker* spellingChecker;

    public unsafe NWFEditWithSpellcheckItem(NWFView* view, ScreenTemplateItem* sti)
        : base(view, sti)
    {
        bool success = false;
        try
        {
            control = new TextBox();
            // If constructSpellingChecker throws, the inner finally frees the raw block, and a
            // null allocation leaves spellingChecker null.
            SpellingChecker* pcheckr = (SpellingChecker*)NativeModule.@new(8u);
            bool constructed = false;
            SpellingChecker* checker;
            try
            {
                checker = pcheckr != null ? NativeModule.constructSpellingChecker(pcheckr) : null;
                constructed = true;
            }
            finally
            {
                // clean up partially constructed class to prevent memory leak
                if (!constructed)
                    NativeModule.delete(pcheckr, 8u);
            }
            spellingChecker = checker;

            containerControl = new ContainerControl();
            control.Dock = DockStyle.Fill;
            containerControl.Controls.Add(control);
            control.PreviewKeyDown += previewKeyDown;
            control.KeyDown += keyDown;
            control.TextChanged += textChanged;
            control.MouseUp += mouseUp;
            control.Enter += enter;
            success = true;
        }
        finally
        {
            if (!success)
                base.Dispose(true);
        }
    }

    unsafe void doRelease()
    {
        // Frees with the same size that the constructor passed to NativeModule.@new, and clears
        // spellingChecker so a second release frees nothing.
        NativeModule.delete(spellingChecker, 8u);
        spellingChecker = null;
        GC.KeepAlive(this);
    }


    public override void addToContainer(ControlContainer container)
    {
        this.container = container;
        container.addControl(containerControl);
        GC.KeepAlive(this);
    }

    public override void removeFromContainer()
    {
        container.removeControl(containerControl);
        container = null;
    }

    public override unsafe void getRect(tagRECT* box)
    {
        container.getControlRect(containerControl, box);
        GC.KeepAlive(this);
    }

    public override unsafe void move(tagRECT* box)
    {
        // Unlike the plain entry item, this does not shift the caller's box by the error padding.
        container.moveControl(containerControl, box);
        GC.KeepAlive(this);
    }

    public override void setErrorState()
    {
        containerControl.Padding = new Padding(NativeModule.ConvertMeasurementForHighDpi(3));
        GC.KeepAlive(this);
    }

    public override void clearErrorState()
    {
        containerControl.Padding = Padding.Empty;
        GC.KeepAlive(this);
    }

    public override unsafe int getEntryType()
    {
        return ((DialogBoxItem*)screenTemplateItem)->scrnType;
    }

    public override void undo()
    {
        control.Undo();
        GC.KeepAlive(this);
    }

    public override void copy()
    {
        control.Copy();
        GC.KeepAlive(this);
    }

    public override void cut()
    {
        control.Cut();
        GC.KeepAlive(this);
    }

    public override void paste()
    {
        control.Paste();
        GC.KeepAlive(this);
    }

    public override void clear()
    {
        control.Clear();
        GC.KeepAlive(this);
    }

    public override void selectAll()
    {
        control.SelectAll();
        GC.KeepAlive(this);
    }

    public override unsafe void spellcheck()
    {
        spellingChecker->DoSpellcheckSilently(control);
        GC.KeepAlive(this);
    }

    public override unsafe void spellcheckInteractively()
    {
        spellingChecker->CheckTextBox(control);
        GC.KeepAlive(this);
    }

    public override unsafe void setScreenField(std.wstring* field)
    {
        setText(field);
    }

    public void previewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        if (e.KeyCode == System.Windows.Forms.Keys.Return)
            e.IsInputKey = true;
        GC.KeepAlive(this);
    }

    public unsafe void keyDown(object sender, KeyEventArgs e)
    {
        // With Ctrl held, only these key codes are marked handled; every other Ctrl combination
        // passes through unchanged.
        if (e.Control)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.D1:
                case System.Windows.Forms.Keys.D2:
                case System.Windows.Forms.Keys.D5:
                case System.Windows.Forms.Keys.E:
                case System.Windows.Forms.Keys.J:
                case System.Windows.Forms.Keys.L:
                case System.Windows.Forms.Keys.R:
                case System.Windows.Forms.Keys.Oemplus:
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        // Return submits through kPress when the box is single-line or bit 0x20 is set; in a
        // multi-line box without that bit it is left to the TextBox.
        if (e.KeyCode == System.Windows.Forms.Keys.Return)
        {
            if ((!control.Multiline)
            || (0 != (screenTemplateItem->itemType & 0x20)))
            {
                e.Handled = true;
                NativeModule.kPress(view);
                GC.KeepAlive(this);
            }
        }
    }

    public unsafe void textChanged(object sender, EventArgs e)
    {
        // Each text, selection or focus change hands the TextBox to the checker's Paint, so its
        // drawing follows the current text.
        spellingChecker->Paint(control);
        GC.KeepAlive(this);
    }

    public unsafe void mouseUp(Object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            // Only a right-button release starts DoRetroSpellcheck, with the pointer position as
            // the event reports it.
            spellingChecker->DoRetroSpellcheck(control, e.X, e.Y);
        }
        GC.KeepAlive(this);
    }

    public unsafe void selectionChanged(Object sender, EventArgs e)
    {
        spellingChecker->Paint(control);
        GC.KeepAlive(this);
    }

    public unsafe void enter(Object sender, EventArgs e)
    {
        spellingChecker->Paint(control);
        GC.KeepAlive(this);
    }

    public override Control getControl()
    {
        return control;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
        // The finally makes base.Dispose(true) run even when freeing the checker throws.
        if (disposing)
        {
            try
            {
                doRelease();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
            base.Dispose(false);

    }
}
