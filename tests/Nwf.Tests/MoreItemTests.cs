using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public unsafe class SpellcheckTests
{
    static SpellCheckSession Session(NWFEditWithSpellcheckItem item)
    {
        SpellCheckSession.sessions.TryGetValue((TextBox)item.getControl(), out SpellCheckSession s);
        return s;
    }

    [Fact]
    public void Misspelling_is_found_as_typed_and_replaced_from_the_suggestions()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            TextBox box = (TextBox)f.commentEdit.getControl();
            SpellCheckSession session = Session(f.commentEdit);
            Assert.Equal(new[] { "recieve" }, session.misspelled.Select(m => m.word));
            box.AppendText(" todya");
            Assert.Equal(new[] { "recieve", "todya" }, session.misspelled.Select(m => m.word));

            Point at = box.GetPositionFromCharIndex(4);
            Ui.Raise(box, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, at.X, at.Y + 4, 0));
            Assert.Equal("receive", session.menu.Items[0].Text);
            session.menu.Items[0].PerformClick();
            session.menu.Close();
            Assert.Equal("I receive the files todya", box.Text);
            Assert.Equal(new[] { "todya" }, session.misspelled.Select(m => m.word));
        }
        finally { f.Close(); }
    }

    [Fact]
    public void Silent_check_marks_the_misspelt_word()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            TextBox box = (TextBox)f.commentEdit.getControl();
            SpellCheckSession session = Session(f.commentEdit);
            session.misspelled.Clear();
            f.commentEdit.spellcheck();
            Ui.Pump();
            SpellCheckSession.Miss miss = Assert.Single(session.misspelled);
            Assert.Equal(2, miss.start);
            Point p = box.GetPositionFromCharIndex(2);
            int w = TextRenderer.MeasureText("recieve", box.Font).Width;
            bool red = Enumerable.Range(p.Y, box.ClientSize.Height - p.Y).Any(y =>
                Enumerable.Range(p.X, w).Any(x => Ui.Pixel(box, x, y) is Color c && c.R > 200 && c.G < 60 && c.B < 60));
            Assert.True(red);
        }
        finally { f.Close(); }
    }
}

public class SpellDialogTests
{
    [Fact]
    public void Dialog_check_changes_ignores_and_cancels()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            TextBox box = (TextBox)f.notesEdit.getControl();
            box.Text = "I recieve teh fiels";
            string[] answers = { "Change", "Ignore", "Cancel" };
            int asked = 0;
            SpellDialog answered = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                SpellDialog d = Application.OpenForms.OfType<SpellDialog>().FirstOrDefault();
                if (d == null || d == answered || !d.Visible || asked == answers.Length)
                    return;
                string answer = answers[asked++];
                (answered = d).Controls.OfType<Button>().First(b => b.Text == answer).PerformClick();
            };
            timer.Start();
            f.notesEdit.spellcheckInteractively();
            timer.Dispose();
            Assert.Equal(3, asked);
            Assert.Equal("I receive teh fiels", box.Text);
            Assert.Equal("fiels", box.SelectedText);
        }
        finally { f.Close(); }
    }
}

public unsafe class DocChoicesTests
{
    [Fact]
    public void Lines_appended_are_shown_selected_and_read_back()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            ListBox list = (ListBox)f.docChoices.getControl();
            Assert.Equal(new[] { "Invoice.pdf", "Letter.docx", "Notes.txt" }, list.Items.Cast<string>());
            Assert.Equal(list.ItemHeight * 4 + 2, list.Height);
            Assert.True(list.ClientSize.Height >= list.ItemHeight * list.Items.Count);
            Assert.Equal(-1, f.docChoices.getSelectedIndex());
            f.docChoices.selectLine(1, true);
            Assert.Equal(1, f.docChoices.getSelectedIndex());
            Assert.Equal(3, f.docChoices.appendDocChoicesLine(f.str("Memo.txt"), 0, 3));
            Assert.Equal(1, f.docChoices.getSelectedIndex());
            f.docChoices.selectLine(3, false);
            Assert.Equal(new[] { 1, 3 }, list.SelectedIndices.Cast<int>());
            f.docChoices.clearLines(1, 2);
            Assert.Equal(new[] { "Invoice.pdf", "Memo.txt" }, list.Items.Cast<string>());
            f.docChoices.clearLines(0, -1);
            Assert.Equal(0, list.Items.Count);
            Assert.Equal(-1, f.docChoices.getSelectedIndex());
        }
        finally { f.Close(); }
    }
}

public unsafe class GraphicButtonTests
{
    [Fact]
    public void Buttons_show_their_image_measure_and_report_a_click()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            GraphicButton ok = (GraphicButton)f.okButton.getControl();
            Assert.Equal(new Size(64, 24), new Size(f.okButton.measureWidth(), f.okButton.measureHeight(0)));
            tagRECT r;
            f.okButton.getTrueDimensions(&r);
            Assert.Equal(Rectangle.FromLTRB(0, 0, 64, 24), Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom));
            Assert.True(ok.TabStop);
            Assert.True(Ui.Same(Color.SeaGreen, Ui.Pixel(ok, 1, 1)));
            ok.PerformClick();
            Assert.Single(f.submits);

            Button send = (Button)f.sendButton.getControl();
            Assert.Equal("Send", send.Text);
            Assert.Equal(new Size(NativeModule.ConvertMeasurementForHighDpi(80), NativeModule.ConvertMeasurementForHighDpi(24)), send.Size);
            Assert.True(Ui.Same(Color.SteelBlue, Ui.Pixel(send, 2, 2)));
            Point caption = Enumerable.Range(0, send.Width).SelectMany(x => Enumerable.Range(0, send.Height), (x, y) => new Point(x, y))
                .FirstOrDefault(p => !Ui.Same(Color.SteelBlue, Ui.Pixel(send, p.X, p.Y)));
            Assert.NotEqual(Point.Empty, caption);
            send.PerformClick();
            Assert.Equal(2, f.submits.Count);
        }
        finally { f.Close(); }
    }

    [Fact]
    public void Graphic_button_without_image_measures_zero_and_leaves_tab_order()
    {
        ExampleScreen f = Ui.Open();
        try
        {
            DialogBoxItem sti = default;
            NWFView view = default;
            using (NWFGraphicButtonItem item = new NWFGraphicButtonItem(&view, (ScreenTemplateItem*)&sti))
            {
                Assert.Equal(0, item.measureWidth() + item.measureHeight(0));
                Assert.False(item.getControl().TabStop);
            }
        }
        finally { f.Close(); }
    }
}
