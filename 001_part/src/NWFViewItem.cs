/*
 * Base of the screen items: holds the native view and template item the host hands over, the
 * container the item is placed in, and the defaults for every call the host makes on an item.
 * Dispose() runs Dispose(true) once only.
 */
using System;
using System.Windows.Forms;

abstract class NWFViewItem : IDisposable
{
    protected unsafe NWFView* view;

    protected unsafe ScreenTemplateItem* screenTemplateItem;

    protected ControlContainer container;

    // Set by the host on fields that complete person names from the control's AutoCompleteCustomSource.
    public bool completesNames;

    // Set by the host: tells whether a template item sits on a background image or colour.
    public static Func<IntPtr, bool> onBackground;

    bool disposed;

    protected unsafe NWFViewItem(NWFView* view, ScreenTemplateItem* sti)
    {
        this.view = view;
        screenTemplateItem = sti;
    }

    public void Dispose()
    {
        if (disposed)
            return;
        disposed = true;
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
            getControl()?.Dispose();
    }

    public abstract Control getControl();

    public virtual void addToContainer(ControlContainer container)
    {
        this.container = container;
        container.addControl(getControl());
    }

    public virtual void removeFromContainer()
    {
        container.removeControl(getControl());
        container = null;
    }

    public virtual unsafe void getRect(tagRECT* box)
    {
        container.getControlRect(getControl(), box);
    }

    public virtual unsafe void move(tagRECT* box)
    {
        container.moveControl(getControl(), box);
    }

    public virtual int measureWidth()
    {
        return getControl().Width;
    }

    public virtual int measureHeight(int desiredLines)
    {
        return getControl().Height;
    }

    public virtual unsafe void getTrueDimensions(tagRECT* dimensions)
    {
        dimensions->left = 0;
        dimensions->top = 0;
        dimensions->right = measureWidth();
        dimensions->bottom = measureHeight(0);
    }

    public virtual unsafe void setText(std.wstring* text)
    {
        getControl().Text = StringConverter.convert(text);
    }

    public virtual unsafe void setScreenField(std.wstring* field)
    {
        setText(field);
    }

    public virtual unsafe int appendDocChoicesLine(std.wstring* theLine, int itemType, int iconIndex) { return 0; }

    public virtual int getSelectedIndex() { return -1; }

    public virtual void clearLines(int startLine, int endLine) { }

    public virtual void selectLine(int whichLine, bool onlyOne) { }

    public virtual void setErrorState() { }

    public virtual void clearErrorState() { }

    public virtual int getEntryType() { return 0; }

    public virtual void undo() { }

    public virtual void copy() { }

    public virtual void cut() { }

    public virtual void paste() { }

    public virtual void clear() { }

    public virtual void selectAll() { }

    public virtual void spellcheck() { }

    public virtual void spellcheckInteractively() { }

    public virtual int countLines() { return 0; }

    public virtual unsafe int appendLine(std.wstring* theLine) { return 0; }

    public virtual void setItemMaxEntry(uint maxChars) { }

    protected unsafe bool needsTransparentBackground(ScreenTemplateItem* sti)
    {
        return onBackground != null && onBackground((IntPtr)sti);
    }

    protected bool autoCompleteNames()
    {
        return completesNames;
    }
}
