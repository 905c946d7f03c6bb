/*
 * Provides a text entry box with interactive spellchecking, name autocompletion and a vertical
 * scrollbar that is shown only when the lines overflow. getControl returns the TextBox, but the
 * container holds a separate ContainerControl, and placement, rectangle and error padding all go
 * through it. A native SpellingChecker is allocated in the constructor and freed only by
 * Dispose(true). Code that changes the text with the TextChanged handler detached calls
 * checkForVerticalScrollbar itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;

class NWFEditItem : NWFViewItem
{
    TextBox control;

    ContainerControl containerControl;

    int numLines;

    unsafe SpellingChecker* spellingChecker;

    bool showingVerticalScrollbar;

    public unsafe NWFEditItem(NWFView* view, ScreenTemplateItem* sti)
       : base(view, sti)
    {
        bool success = false;
        try
        {
            control = new TextBox();
			
			// The block from NativeModule.@new is constructed in place; the inner finally frees it only
			// if constructSpellingChecker throws, and a null allocation leaves spellingChecker
			// null.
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
			
            showingVerticalScrollbar = false;
            containerControl = new ContainerControl();
            control.Dock = DockStyle.Fill;
            containerControl.Controls.Add(control);
            control.PreviewKeyDown += handlePreviewKeyDown;
            control.KeyDown += handleKeyDown;
            control.KeyPress += handleKeyPress;
            control.TextChanged += handleTextChanged;
            control.Enter += handleEnter;
			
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
        // Called only from Dispose(true); it frees with the same size passed to NativeModule.@new,
        // and clears spellingChecker so a second release frees nothing.
        NativeModule.delete(spellingChecker, 8u);
        spellingChecker = null;
        GC.KeepAlive(this);
    }

    public override Control getControl()
    {
        return control;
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
        container.moveControl(containerControl, box);

        // After the container moves it, the caller's box is shifted down by the top padding, so
        // with a top padding of 3 a box with top 40 comes back with top 43.
        int delta = containerControl.Padding.Top;
        box->top += delta;

		GC.KeepAlive(this);
    }

    public override void setErrorState()
    {
        // Error state exists only as this padding, which move reads back; clearErrorState returns
        // it to zero.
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
        // Reads scrnType by treating the template item as a DialogBoxItem, so the template item
        // must have that layout.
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

    public override unsafe void spellcheckInteractively()
    {
        spellingChecker->CheckTextBox(control);
		GC.KeepAlive(this);
    }

    public override int countLines()
    {
        // An empty box has zero Lines, and text that ends in a line break gains an empty last
        // entry.
        int retVal = control.Lines.Length;
		GC.KeepAlive(this);
		return retVal;
    }

    public override unsafe int appendLine(std.wstring* theLine)
    {
        // The handler is detached so the two AppendText calls don't each start a scrollbar check;
        // one explicit check runs after the line is in place.
        control.TextChanged -= handleTextChanged;
        // A line break is added only between lines, so the first append into an empty box starts
        // no blank line.
        if (control.Text.Length > 0)
        {
            control.AppendText(Environment.NewLine);
        }
        String theString = StringConverter.convert(theLine);
        control.AppendText(theString);
        control.TextChanged += handleTextChanged;

        checkForVerticalScrollbar();
		return 0;
    }

    public override unsafe void setScreenField(std.wstring* field)
    {
        setText(field);
    }

    public override void selectLine(int whichLine, bool onlyOne)
    {
        String sline = control.Lines[whichLine];
        if (onlyOne)
            control.DeselectAll();

        if (!string.IsNullOrEmpty(sline))// it is if the line is empty
        {
            // Selects the line's text from the start of line whichLine on.
            int sp = 0;
            for (int i = 0; i < whichLine; i++)
                sp = control.Text.IndexOf('\n', sp) + 1;
            sp = control.Text.IndexOf(sline, sp, StringComparison.CurrentCulture);
            if (-1 != sp)
            {
                control.SelectionStart = sp;
                control.SelectionLength = sline.Length;
            }
        }

        GC.KeepAlive(this);
    }

    public void handlePreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        // Marking Return as an input key lets it reach the TextBox's KeyDown instead of being
        // handled as a dialog key.
        if (e.KeyCode == System.Windows.Forms.Keys.Return)
            e.IsInputKey = true;
        GC.KeepAlive(this);
    }

    public unsafe void handleKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == System.Windows.Forms.Keys.Return)
        {
            // Return submits through kPress with the view, instead of inserting a line break, when
            // the box is single-line or bit 0x20 of the item type is set.
            if ((!control.Multiline)
            || 0 != (screenTemplateItem->itemType & 0x20))
            {
                e.Handled = true;
                NativeModule.kPress(view);
				GC.KeepAlive(this);
                return;
            }
        }

        // The autocomplete mode follows autoCompleteNames on every key, and it is assigned only
        // when it differs from the current mode.
        if (true == autoCompleteNames())
        {
            if (control.AutoCompleteMode != AutoCompleteMode.Append)
            {
                control.AutoCompleteMode = AutoCompleteMode.Append;
            }
        }
        else if (control.AutoCompleteMode != AutoCompleteMode.None)
        {
            control.AutoCompleteMode = AutoCompleteMode.None;
        }
        GC.KeepAlive(this);
    }

    public unsafe void handleKeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == (char)Keys.Return)
        {
            // Swallows the Return character in the same cases in which handleKeyDown submits, so
            // no line break is typed.
            if ((!control.Multiline)
            || 0 != (screenTemplateItem->itemType & 0x20))
            {
                e.Handled = true;
                GC.KeepAlive(this);
                return;
            }
        }

        // after using Auto Complete, delete was partially completing what it had autompleted.
        // This never happens when the whole control !Multiline
        // because the whole line is covered.
        if (autoCompleteNames()
                && control.Multiline &&
            e.KeyChar != (char)Keys.Back)
        {
            // The selection spans eSelStart to eSelEnd; currentLineStart is the start of the
            // caret's line, and currentLineEnd becomes the end of the line where the selection
            // ends.
            int eSelStart = control.SelectionStart; int currentLineStart, currentLineEnd;
            int eSelEnd = eSelStart + control.SelectionLength;
            int lineOfEselStart = lineFromCharIndex(eSelStart);
            currentLineStart = control.GetFirstCharIndexFromLine(lineOfEselStart);
            int lineOfEselEnd = lineFromCharIndex(eSelEnd);
            int eSelEndLineStart = control.GetFirstCharIndexFromLine(lineOfEselEnd);

            // An empty box has no Lines entry to index, so its line end is taken as 0.
            if (control.Lines.Length == 0)
            {
                currentLineEnd = 0;
            }
            else
            {
                currentLineEnd = control.Lines[lineOfEselEnd].Length + eSelEndLineStart;
            }

            // if we are at the end of the last line.
            // also applies if we are in the middle of a single line.
            if (currentLineEnd == eSelEnd)
            {
                // Reached only when the selection ends exactly at the end of its line, where an
                // appended completion sits.
                if (e.KeyChar == (char)Keys.Return)
                {
                    // selection start is just moving to where it is currently.
                    control.SelectionStart = currentLineEnd;
                    control.SelectionLength = 0;
                    // With a completion selected, Return accepts it by moving the caret to the
                    // line end and is swallowed; with no selection it goes through and inserts a
                    // line break.
                    if (eSelStart != eSelEnd)
                        e.Handled = true;

                }
                else
                {
                    // what the user can see
                    String str = control.Text.Substring(currentLineStart, eSelStart - currentLineStart);
                    // what the user has added to the display
                    str += e.KeyChar;
                    // what they hav added to the display, if a contraction of their current input is found in the autocomplete.
                    String replStr = null;
                    // find current input of text to display
                    foreach (String line in control.AutoCompleteCustomSource)
                    {
                        // Compares the typed prefix with the start of each candidate,
                        // case-sensitively, and the first match in source order wins; for example,
                        // typed "ab" plus key "c" gives "abc", which matches "abcdef".
                        if (0 == String.Compare(line, 0, str, 0, str.Length))
                        {
                            // found it.
                            replStr = line;
                            break;
                        }
                    }
                    // if found it, then override the input to be a continguous replacement.
                    if (replStr != null)
                    {
                        control.TextChanged -= handleTextChanged;

                        e.Handled = true;
                        if (control.Lines.Length == 0)
                        {
                            control.Text = replStr;
                        }
                        else
                        {
                            // The whole current line, including any completion that was selected,
                            // is cut out, and the matched candidate is inserted in its place.
                            String leftText = control.Text.Remove(currentLineStart, currentLineEnd - currentLineStart);
                            control.Text = leftText.Insert(currentLineStart, replStr);
                        }

                        // selection start is already where the final replacement should start
                        // thus replStr.Length - 1 works better.
                        control.SelectionStart = eSelStart + 1;
                        // The caret goes just after the typed key, and the rest of the candidate
                        // stays selected. Trace: line start 10, caret 12 after "ab", key "c",
                        // candidate "abcdef" gives start 13 and length 10 - 12 + 6 - 1 = 3, which
                        // selects "def".
                        control.SelectionLength = currentLineStart - eSelStart + replStr.Length - 1;
                        control.ScrollToCaret();

                        control.TextChanged += handleTextChanged;
                        checkForVerticalScrollbar();
                    }
                }
            }
        }
    }

    // The line of Lines that holds a char index (Mono's GetLineFromCharIndex counts from 1).
    int lineFromCharIndex(int index)
    {
        return control.Text.Substring(0, index).Split('\n').Length - 1;
    }

    public void handleEnter(object sender, EventArgs e)
    {
        control.SelectAll();
		GC.KeepAlive(this);
    }

    public void handleTextChanged(object sender, EventArgs e)
    {
        checkForVerticalScrollbar();
    }

    public override void setItemMaxEntry(uint maxChars)
    {
        control.MaxLength = (int)maxChars;
		GC.KeepAlive(this);
    }

    protected void checkForVerticalScrollbar()
    {
        bool need = false;

        // this only makes sense when there is more than one line,
        // so check that first since it's cheaper than getting the size
        // of each line of text and knowing how much they collectively consume of this control's client area height
        if (control.Lines.Length > 1)
        {
            short firstLineY = (short)control.GetPositionFromCharIndex(control.GetFirstCharIndexFromLine(0)).Y;
            short linehgt = (short)((short)control.GetPositionFromCharIndex(control.GetFirstCharIndexFromLine(1)).Y - firstLineY);

            // add fudge for borders, edge insets, etc.
            int height = control.ClientSize.Height;
            need = (linehgt * control.Lines.Length) > (height - 6);
        }

        // ScrollBars is assigned only when the need changes, and handleEnter is detached around
        // the assignment so it cannot select all the text while the scrollbars switch.
        if (need != showingVerticalScrollbar)
        {
            showingVerticalScrollbar = need;
            control.Enter -= handleEnter;
            control.ScrollBars = need ? ScrollBars.Vertical : ScrollBars.None;
            control.Enter += handleEnter;
        }

        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
        // The finally makes base.Dispose(true) run even if freeing the checker throws, while the
        // finalizer path never touches the native checker.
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
