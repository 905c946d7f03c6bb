/*
 * A form hosting the PDF viewer control for the tests, as a program would, plus helpers: pumping
 * the message loop, writing test PDFs to files and answering a modal window once it is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ns0;
using PdfViewerControl;
using PdfViewerNet;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

internal sealed class ViewerHost : IDisposable
{
    private readonly List<string> files = new List<string>();

    public Form Form { get; }
    public PdfViewer Viewer { get; }
    public CustomToolbar Toolbar { get; }
    public TWPDFViewer View { get; }

    /// <param name="shown">Show the form (needed for printing and painting); hidden, the toolbar shows no progress dialogs.</param>
    public ViewerHost(bool shown = false)
    {
        Form = new Form { Width = 900, Height = 700, StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) };
        Viewer = new PdfViewer { Dock = DockStyle.Fill };
        Form.Controls.Add(Viewer);
        Toolbar = Viewer.Controls.OfType<CustomToolbar>().Single();
        View = Viewer.Controls.OfType<SplitContainer>().Single().Panel2.Controls.OfType<TWPDFViewer>().Single();
        if (shown)
        {
            Form.Show();
            Pump(300);
        }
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
    /// Runs the answer on the first open form of type T (a modal window the code under test shows).
    /// </summary>
    public static void AnswerWhenOpen<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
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
