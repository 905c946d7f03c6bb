/*
 * Short example host for the 001 screen items (NWFItems). It plays the native screen host, which
 * is not in this repository: a Form wrapped in a ControlContainer, native blocks for the view, the
 * template items and the strings, and a submit action registered for NativeModule.kPress that prints
 * the fields. Run under X (or Xvfb): mono NwfExample.exe
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

unsafe class ExampleScreen : Form
{
    internal readonly List<string> submits = new List<string>();
    readonly List<NWFViewItem> items = new List<NWFViewItem>();
    readonly List<IntPtr> blocks = new List<IntPtr>();
    readonly ControlContainer container;
    readonly NWFView* view;
    readonly IntPtr bandItem;
    internal readonly NWFStaticTextItem plainLabel, ellipsisLabel, transparentLabel;
    internal readonly NWFEditItem nameEdit, toEdit, notesEdit;
    internal readonly NWFEditWithSpellcheckItem commentEdit;
    internal readonly NWFDocChoicesItem docChoices;
    internal readonly NWFGraphicButtonItem okButton;
    internal readonly NWFGraphicTextButtonItem sendButton;

    [STAThread]
    static void Main()
    {
        Application.Run(new ExampleScreen());
    }

    public ExampleScreen()
    {
        Text = "NWF items example";
        ClientSize = new Size(420, 360);
        container = new ControlContainer(this);
        view = (NWFView*)alloc(1);
        NativeModule.registerScreen(view, submit);
        ScreenTemplateItem* band = template(0, 0);
        bandItem = (IntPtr)band;
        NWFViewItem.onBackground = sti => sti == bandItem;

        plainLabel = place(new NWFStaticTextItem(view, template(0, 0)), 10, 12, 100, 30, "Name:");
        nameEdit = place(new NWFEditItem(view, template(0, 1)), 110, 10, 410, 30, "Ada");
        ellipsisLabel = place(new NWFStaticTextItem(view, template(0x400000, 0)), 10, 42, 100, 60, "To (one name a line)");
        toEdit = new NWFEditItem(view, template(0, 2));
        TextBox to = (TextBox)toEdit.getControl();
        to.Multiline = true;
        to.AutoCompleteCustomSource.AddRange(new[] { "Ada Lovelace", "Alan Turing", "Grace Hopper" });
        to.AutoCompleteSource = AutoCompleteSource.CustomSource;
        toEdit.completesNames = true;
        place(toEdit, 110, 40, 410, 90, null);
        transparentLabel = place(new NWFStaticTextItem(view, band), 10, 102, 100, 120, "Notes:");
        notesEdit = new NWFEditItem(view, template(0x20, 3));
        ((TextBox)notesEdit.getControl()).Multiline = true;
        place(notesEdit, 110, 100, 410, 150, null);
        notesEdit.appendLine(str("First line"));
        notesEdit.appendLine(str("Second line"));
        commentEdit = new NWFEditWithSpellcheckItem(view, template(0, 4));
        place(commentEdit, 110, 160, 410, 160 + ((TextBox)commentEdit.getControl()).PreferredHeight, "I recieve the files");
        docChoices = new NWFDocChoicesItem(view, template(0, 0));
        ((ListBox)docChoices.getControl()).IntegralHeight = false;
        place(docChoices, 110, 190, 410, 190 + docChoices.measureHeight(4), null);
        string[] docs = { "Invoice.pdf", "Letter.docx", "Notes.txt" };
        for (int i = 0; i < docs.Length; i++)
            docChoices.appendDocChoicesLine(str(docs[i]), 0, i);
        okButton = new NWFGraphicButtonItem(view, template(0x20000, 0));
        ((GraphicButton)okButton.getControl()).normalImage = image(64, 24, Color.SeaGreen);
        place(okButton, 110, 290, 110 + okButton.measureWidth(), 290 + okButton.measureHeight(0), null);
        sendButton = new NWFGraphicTextButtonItem(view, template(0, 0));
        sendButton.getControl().BackgroundImage = image(80, 24, Color.SteelBlue);
        place(sendButton, 190, 290, 190 + sendButton.measureWidth(), 290 + sendButton.measureHeight(0), "Send");
        okButton.getControl().Click += (o, e) => NativeModule.kPress(view);
        sendButton.getControl().Click += (o, e) => NativeModule.kPress(view);
    }

    void submit()
    {
        string line = string.Format("name={0}|to={1}|notes={2}|comment={3}|doc={4}",
            nameEdit.getControl().Text, toEdit.getControl().Text.Replace("\n", ","),
            notesEdit.countLines(), commentEdit.getControl().Text, docChoices.getSelectedIndex());
        submits.Add(line);
        Console.WriteLine(line);
    }

    T place<T>(T item, int left, int top, int right, int bottom, string text) where T : NWFViewItem
    {
        item.addToContainer(container);
        tagRECT box = new tagRECT { left = left, top = top, right = right, bottom = bottom };
        item.move(&box);
        if (text != null)
            item.setScreenField(str(text));
        items.Add(item);
        return item;
    }

    IntPtr alloc(int size)
    {
        IntPtr p = (IntPtr)NativeModule.@new((uint)size);
        blocks.Add(p);
        return p;
    }

    ScreenTemplateItem* template(int itemType, int scrnType)
    {
        DialogBoxItem* item = (DialogBoxItem*)alloc(sizeof(DialogBoxItem));
        item->itemType = itemType;
        item->scrnType = scrnType;
        return (ScreenTemplateItem*)item;
    }

    internal std.wstring* str(string s)
    {
        IntPtr p = Marshal.StringToHGlobalUni(s);
        blocks.Add(p);
        return (std.wstring*)p;
    }

    static Bitmap image(int width, int height, Color color)
    {
        Bitmap b = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(b))
            g.Clear(color);
        return b;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        e.Graphics.FillRectangle(Brushes.LightSteelBlue, 0, 98, ClientSize.Width, 24);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        foreach (NWFViewItem item in items)
        {
            item.removeFromContainer();
            item.Dispose();
        }
        NativeModule.registerScreen(view, null);
        NWFViewItem.onBackground = null;
        foreach (IntPtr p in blocks)
            Marshal.FreeHGlobal(p);
        base.OnFormClosed(e);
    }
}
