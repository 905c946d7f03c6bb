using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public unsafe class StaticTextTests
{
    [Fact]
    public unsafe void Labels_show_and_measure_their_text()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            Label plain = (Label)f.plainLabel.getControl(), ellipsis = (Label)f.ellipsisLabel.getControl(),
                transparent = (Label)f.transparentLabel.getControl();
            Assert.IsType<NoPaddingLabel>(plain);
            Assert.IsType<AutoEllipsisLabel>(ellipsis);
            Assert.IsType<TransparentLabel>(transparent);
            Assert.Equal("Name:", plain.Text);
            Assert.True(ellipsis.AutoEllipsis && f.ellipsisLabel.measureWidth() > ellipsis.Width);
            Assert.True(Ui.Same(Color.LightSteelBlue, Ui.Pixel(transparent, transparent.Width - 2, 2)));
            Assert.True(Ui.Same(f.BackColor, Ui.Pixel(plain, plain.Width - 2, 2)));

            f.plainLabel.setText(f.str("Name:\rsecond line"));
            Assert.Equal(new[] { "Name:", "second line" }, plain.Text.Split(new[] { "\r\n" }, StringSplitOptions.None));
            int line = TextRenderer.MeasureText("second line", plain.Font).Width;
            int width = f.plainLabel.measureWidth();
            Assert.InRange(width, line - 8, line * 2);
            tagRECT r;
            f.plainLabel.getRect(&r);
            Assert.Equal(plain.Bounds, Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom));
        }
        finally { f.Close(); }
    }
}

public unsafe class EditTests
{
    static TextBox Box(NWFViewItem item) => (TextBox)item.getControl();

    [Fact]
    public void Return_submits_through_kPress_single_line_and_flagged_multiline()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            Assert.Same(f, Box(f.nameEdit).Parent.Parent);
            Assert.True(Box(f.nameEdit).Visible);
            KeyEventArgs down = Ui.Key(Keys.Return);
            Ui.Raise(Box(f.nameEdit), "OnKeyDown", down);
            KeyPressEventArgs press = new KeyPressEventArgs('\r');
            Ui.Raise(Box(f.nameEdit), "OnKeyPress", press);
            Assert.True(down.Handled && press.Handled);
            Assert.Equal("name=Ada|to=|notes=2|comment=I recieve the files|doc=-1", Assert.Single(f.submits));

            Ui.Raise(Box(f.notesEdit), "OnKeyDown", Ui.Key(Keys.Return));
            Assert.Equal(2, f.submits.Count);

            // Multi-line without flag 0x20: Return stays a line break.
            KeyPressEventArgs newline = new KeyPressEventArgs('\r');
            Ui.Raise(Box(f.toEdit), "OnKeyDown", Ui.Key(Keys.Return));
            Ui.Raise(Box(f.toEdit), "OnKeyPress", newline);
            Assert.Equal(2, f.submits.Count);
            Assert.False(newline.Handled);
        }
        finally { f.Close(); }
    }

    [Fact]
    public void Lines_append_count_select_and_clear()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            TextBox box = Box(f.notesEdit);
            Assert.Equal(2, f.notesEdit.countLines());
            f.notesEdit.appendLine(f.str("First line"));
            Assert.Equal(3, f.notesEdit.countLines());
            f.notesEdit.selectLine(2, true);
            Assert.Equal("First line", box.SelectedText);
            Assert.Equal(box.Text.LastIndexOf("First line"), box.SelectionStart);
            f.notesEdit.selectAll();
            Assert.Equal(box.Text, box.SelectedText);
            f.notesEdit.clear();
            Assert.Equal(0, f.notesEdit.countLines());
        }
        finally { f.Close(); }
    }

    [Fact]
    public void Scrollbar_shows_only_while_lines_overflow()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            TextBox box = Box(f.notesEdit);
            box.Text = box.Text;
            Assert.Equal(ScrollBars.None, box.ScrollBars);
            for (int i = 0; i < 8; i++)
                f.notesEdit.appendLine(f.str("line " + i));
            Assert.Equal(ScrollBars.Vertical, box.ScrollBars);
            box.Text = "one\r\ntwo";
            Assert.Equal(ScrollBars.None, box.ScrollBars);
        }
        finally { f.Close(); }
    }

    [Fact]
    public void Names_complete_as_typed_in_a_multiline_field()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            TextBox box = Box(f.toEdit);
            Ui.Raise(box, "OnKeyDown", Ui.Key(Keys.G));
            Assert.Equal(AutoCompleteMode.Append, box.AutoCompleteMode);
            KeyPressEventArgs g = new KeyPressEventArgs('G');
            Ui.Raise(box, "OnKeyPress", g);
            Assert.True(g.Handled);
            Assert.Equal("Grace Hopper", box.Text);
            Assert.Equal("race Hopper", box.SelectedText);
            Ui.Raise(box, "OnKeyPress", new KeyPressEventArgs('r'));
            Assert.Equal("Grace Hopper", box.Text);
            Assert.Equal("ace Hopper", box.SelectedText);

            KeyPressEventArgs accept = new KeyPressEventArgs('\r');
            Ui.Raise(box, "OnKeyPress", accept);
            Assert.True(accept.Handled);
            Assert.Equal(12, box.SelectionStart);
            Assert.Equal(0, box.SelectionLength);

            box.AppendText("\r\n");
            Ui.Raise(box, "OnKeyPress", new KeyPressEventArgs('A'));
            Assert.Equal(new[] { "Grace Hopper", "Ada Lovelace" }, box.Lines);
            Assert.Equal("da Lovelace", box.SelectedText);

            // A prefix no name has is typed as is.
            box.SelectionStart = box.Text.Length;
            KeyPressEventArgs z = new KeyPressEventArgs('Z');
            Ui.Raise(box, "OnKeyPress", z);
            Assert.False(z.Handled);
        }
        finally { f.Close(); }
    }

    [Fact]
    public unsafe void Error_state_pads_the_box_and_move_shifts_it()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            Control holder = Box(f.nameEdit).Parent;
            f.nameEdit.setErrorState();
            Assert.Equal(new Padding(NativeModule.ConvertMeasurementForHighDpi(3)), holder.Padding);
            tagRECT box = new tagRECT { left = 110, top = 10, right = 410, bottom = 36 };
            f.nameEdit.move(&box);
            Assert.Equal(10 + holder.Padding.Top, box.top);
            Assert.Equal(new Rectangle(110, 10, 300, 26), holder.Bounds);
            Assert.Equal(new Rectangle(3, 3, 294, 20), Box(f.nameEdit).Bounds);
            f.nameEdit.clearErrorState();
            Assert.Equal(Padding.Empty, holder.Padding);
            Assert.Equal(1, f.nameEdit.getEntryType());
        }
        finally { f.Close(); }
    }

    [Fact]
    public void Undo_cut_copy_paste()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            TextBox box = Box(f.nameEdit);
            box.Text = "Ada Lovelace";
            box.Select(0, 4);
            f.nameEdit.cut();
            Assert.Equal("Lovelace", box.Text);
            f.nameEdit.undo();
            Assert.Equal("Ada Lovelace", box.Text);
            box.Select(4, 8);
            f.nameEdit.copy();
            box.Select(0, 3);
            f.nameEdit.paste();
            Assert.Equal("Lovelace Lovelace", box.Text);
        }
        finally { f.Close(); }
    }
}
