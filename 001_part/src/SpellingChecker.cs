/*
 * The spelling checker the edit items hold in a native block: the block keeps a GCHandle to a
 * SpellCheckSession, which checks the words of a TextBox against the en_US Hunspell dictionary
 * (WeCantSpell.Hunspell, loaded once), underlines misspelled words with a red wave, offers
 * suggestions on a right click and walks the box with a dialog. Without the dictionary every word
 * counts as correct.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WeCantSpell.Hunspell;

[StructLayout(LayoutKind.Sequential)]
struct SpellingChecker
{
    internal IntPtr handle;

    internal SpellCheckSession session
    {
        get { return (SpellCheckSession)GCHandle.FromIntPtr(handle).Target; }
    }

    public void CheckTextBox(TextBox tb) { session.checkTextBox(tb); }

    public void DoSpellcheckSilently(TextBox tb) { session.check(tb); }

    public void Paint(TextBox tb) { session.paint(tb); }

    public void DoRetroSpellcheck(TextBox tb, int x, int y) { session.retroSpellcheck(tb, x, y); }
}

class SpellCheckSession
{
    internal static string dictionaryPath = "/usr/share/hunspell/en_US.dic";
    static WordList wordList;
    static bool loaded;
    static readonly HashSet<string> added = new HashSet<string>();
    static readonly Regex wordPattern = new Regex(@"[\p{L}]+(?:'[\p{L}]+)*");

    internal class Miss { public int start; public string word; }

    readonly HashSet<string> ignored = new HashSet<string>();
    internal List<Miss> misspelled = new List<Miss>();
    string checkedText;
    Underliner underliner;
    internal ContextMenuStrip menu;
    // The session that checks a TextBox, found by the box.
    internal static readonly System.Runtime.CompilerServices.ConditionalWeakTable<TextBox, SpellCheckSession> sessions =
        new System.Runtime.CompilerServices.ConditionalWeakTable<TextBox, SpellCheckSession>();

    static WordList words()
    {
        if (!loaded)
        {
            loaded = true;
            if (System.IO.File.Exists(dictionaryPath))
                wordList = WordList.CreateFromFiles(dictionaryPath);
        }
        return wordList;
    }

    bool isCorrect(string word)
    {
        return words() == null || ignored.Contains(word) || added.Contains(word) || wordList.Check(word);
    }

    internal static List<string> suggest(string word)
    {
        return words() == null ? new List<string>() : wordList.Suggest(word).Take(8).ToList();
    }

    void recheck(TextBox tb)
    {
        checkedText = tb.Text;
        misspelled = wordPattern.Matches(checkedText).Cast<Match>().Where(m => !isCorrect(m.Value))
            .Select(m => new Miss { start = m.Index, word = m.Value }).ToList();
    }

    internal void check(TextBox tb)
    {
        recheck(tb);
        paint(tb);
    }

    internal void paint(TextBox tb)
    {
        if (tb.Text != checkedText)
            recheck(tb);
        if (underliner == null)
        {
            underliner = new Underliner(this, tb);
            sessions.Add(tb, this);
        }
        tb.Invalidate();
    }

    internal void release()
    {
        underliner?.ReleaseHandle();
        menu?.Dispose();
    }

    static void replace(TextBox tb, Miss miss, string text)
    {
        tb.Select(miss.start, miss.word.Length);
        tb.SelectedText = text;
    }

    internal void retroSpellcheck(TextBox tb, int x, int y)
    {
        if (tb.Text != checkedText)
            recheck(tb);
        int at = tb.GetCharIndexFromPosition(new Point(x, y));
        Miss miss = misspelled.FirstOrDefault(m => m.start <= at && at <= m.start + m.word.Length);
        if (miss == null)
            return;
        menu?.Dispose();
        menu = new ContextMenuStrip();
        foreach (string s in suggest(miss.word))
        {
            string choice = s;
            menu.Items.Add(choice, null, (o, e) => replace(tb, miss, choice));
        }
        if (menu.Items.Count == 0)
            menu.Items.Add("(no suggestions)").Enabled = false;
        menu.Items.Add(new ToolStripSeparator());
        menu.Items.Add("Ignore", null, (o, e) => { ignored.Add(miss.word); check(tb); });
        menu.Items.Add("Add to dictionary", null, (o, e) => { added.Add(miss.word); check(tb); });
        menu.Show(tb, new Point(x, y));
    }

    internal void checkTextBox(TextBox tb)
    {
        int from = 0;
        while (true)
        {
            recheck(tb);
            Miss miss = misspelled.FirstOrDefault(m => m.start >= from);
            if (miss == null)
                break;
            tb.Select(miss.start, miss.word.Length);
            tb.ScrollToCaret();
            using (SpellDialog dialog = new SpellDialog(miss.word, suggest(miss.word)))
            {
                dialog.ShowDialog(tb.FindForm());
                switch (dialog.choice)
                {
                    case "Change":
                        replace(tb, miss, dialog.replacement.Text);
                        from = miss.start + dialog.replacement.Text.Length;
                        break;
                    case "Ignore all":
                        ignored.Add(miss.word);
                        break;
                    case "Add":
                        added.Add(miss.word);
                        break;
                    case "Ignore":
                        from = miss.start + miss.word.Length;
                        break;
                    default:
                        check(tb);
                        return;
                }
            }
        }
        check(tb);
    }

    // Draws the red wave under the misspelled words after the TextBox has painted itself. Mono
    // hands each message to every NativeWindow of a handle in turn, the TextBox's own first, so
    // there the underliner only watches; elsewhere it passes the message on.
    class Underliner : NativeWindow
    {
        static readonly bool onMono = Type.GetType("Mono.Runtime") != null;
        readonly SpellCheckSession session;
        readonly TextBox tb;

        public Underliner(SpellCheckSession session, TextBox tb)
        {
            this.session = session;
            this.tb = tb;
            if (tb.IsHandleCreated)
                AssignHandle(tb.Handle);
            tb.HandleCreated += (o, e) => AssignHandle(tb.Handle);
            tb.HandleDestroyed += (o, e) => ReleaseHandle();
        }

        protected override void WndProc(ref Message m)
        {
            if (!onMono)
                base.WndProc(ref m);
            if (m.Msg == 0x000F && session.checkedText == tb.Text)
                using (Graphics g = tb.CreateGraphics())
                using (Pen pen = new Pen(Color.Red))
                    foreach (Miss miss in session.misspelled)
                    {
                        Point p = tb.GetPositionFromCharIndex(miss.start);
                        int w = TextRenderer.MeasureText(g, miss.word, tb.Font, Size.Empty, TextFormatFlags.NoPadding).Width;
                        int y = Math.Min(p.Y + tb.Font.Height - 1, tb.ClientSize.Height - 3);
                        List<Point> wave = new List<Point>();
                        for (int x = 0; x <= w; x += 2)
                            wave.Add(new Point(p.X + x, y + (x / 2 % 2) * 2));
                        if (wave.Count > 1)
                            g.DrawLines(pen, wave.ToArray());
                    }
        }
    }
}

// The dialog of the interactive check: the word, its suggestions and the five choices.
class SpellDialog : Form
{
    internal string choice = "Cancel";
    internal readonly TextBox replacement = new TextBox();
    internal readonly ListBox suggestions = new ListBox();

    public SpellDialog(string word, List<string> suggested)
    {
        Text = "Spelling";
        ClientSize = new Size(330, 190);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Controls.Add(new Label { Text = "Not in dictionary: " + word, Bounds = new Rectangle(10, 10, 210, 20) });
        replacement.Bounds = new Rectangle(10, 34, 210, 20);
        replacement.Text = suggested.Count > 0 ? suggested[0] : word;
        suggestions.Bounds = new Rectangle(10, 60, 210, 120);
        suggestions.Items.AddRange(suggested.ToArray());
        suggestions.SelectedIndexChanged += (o, e) => replacement.Text = (string)suggestions.SelectedItem;
        suggestions.DoubleClick += (o, e) => close("Change");
        Controls.Add(replacement);
        Controls.Add(suggestions);
        string[] names = { "Change", "Ignore", "Ignore all", "Add", "Cancel" };
        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i];
            Button b = new Button { Text = name, Bounds = new Rectangle(230, 10 + i * 34, 90, 26) };
            b.Click += (o, e) => close(name);
            Controls.Add(b);
        }
    }

    void close(string name)
    {
        choice = name;
        DialogResult = name == "Cancel" ? DialogResult.Cancel : DialogResult.OK;
    }
}
