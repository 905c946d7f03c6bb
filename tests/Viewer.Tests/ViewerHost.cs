/*
 * A form hosting the PDF viewer control for the tests, as a program would, plus helpers: clicking
 * the viewer's buttons and typing into its boxes as a user does, pumping the message loop, waiting
 * for the toolbar's progress dialog to end, writing test PDFs to files and answering a modal
 * window once it is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PdfViewerControl;
using PdfViewerNet;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

internal sealed class ViewerHost : IDisposable
{
    private readonly List<string> files = new List<string>();

    public Form Form { get; }
    public PdfViewer Viewer { get; }
    public TWPDFViewer View { get; }

    /// <summary>The form is wide enough for the toolbar to show all its buttons (it hides some in a narrower one).</summary>
    /// <param name="shown">Show the form (needed for clicking, printing and painting); hidden, the toolbar shows no progress dialogs.</param>
    public ViewerHost(bool shown = false)
    {
        Form = new Form { Width = 1200, Height = 700, StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) };
        Viewer = new PdfViewer { Dock = DockStyle.Fill };
        Form.Controls.Add(Viewer);
        View = Viewer.Controls.OfType<SplitContainer>().Single().Panel2.Controls.OfType<TWPDFViewer>().Single();
        if (shown)
        {
            Form.Show();
            Pump(300);
        }
    }

    public T Find<T>(string name) where T : Control
    {
        return (T)Viewer.Controls.Find(name, true).Single();
    }

    /// <summary>
    /// Clicks a button of the viewer (PerformClick: the form must be shown and enabled), once the
    /// progress dialog of an earlier action has ended and again until the click's own has.
    /// </summary>
    public void Click(string button)
    {
        AfterProgress();
        Find<Button>(button).PerformClick();
        AfterProgress();
    }

    /// <summary>Types the text into a box of the viewer (the box itself or the text box inside it) and presses Enter.</summary>
    public void Type(string box, string text)
    {
        Control control = Viewer.Controls.Find(box, true).Single();
        TextBox inner = control as TextBox ?? control.Controls.OfType<TextBox>().Single();
        AfterProgress();
        inner.Text = text;
        Raise(inner, "OnKeyPress", new KeyPressEventArgs('\r'));
        AfterProgress();
    }

    /// <summary>Raises a control's event through its protected On... method, as the control does for the user's input.</summary>
    public static void Raise(object control, string onEvent, EventArgs e)
    {
        control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
    }

    /// <summary>
    /// Waits until the toolbar's progress dialog (shown on a thread of its own) has ended, when its
    /// ShowDialog enables the viewer's form again.
    /// </summary>
    public static void AfterProgress()
    {
        FieldInfo field = typeof(CustomToolbar).GetField("progressDialog", BindingFlags.Static | BindingFlags.NonPublic);
        Until(() => { var dialog = (Form)field.GetValue(null); return dialog == null || !dialog.IsHandleCreated; });
        Pump(50);
    }

    public string Write(byte[] pdf, string name = null)
    {
        string path = Path.Combine(Path.GetTempPath(), name ?? ("viewer-test-" + Guid.NewGuid().ToString("N") + ".pdf"));
        File.WriteAllBytes(path, pdf);
        files.Add(path);
        return path;
    }

    public string TempName(string extension = ".pdf")
    {
        string path = Path.Combine(Path.GetTempPath(), "viewer-test-" + Guid.NewGuid().ToString("N") + extension);
        files.Add(path);
        return path;
    }

    public static void Pump(int milliseconds)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        do
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        while (DateTime.Now < end);
    }

    public static void Until(Func<bool> condition, int milliseconds = 20000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!condition() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Runs the answer on the first open modal window of type T that the code under test shows
    /// (the toolbar's progress dialog aside).
    /// </summary>
    public static void AnswerWhenOpen<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal && !(f is CustomProgress) && (which == null || which(f)));
            if (form == null) return;
            timer.Stop();
            timer.Dispose();
            answer(form);
        };
        timer.Start();
    }

    public void Dispose()
    {
        Form.Dispose();
        foreach (string file in files)
        {
            try { File.Delete(file); } catch { }
        }
    }
}
