using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ElneVio;
using PdfViewerControl;
using PdfViewerNet;
using Xunit;
using LinkClickedEventArgs = PdfViewerNet.LinkClickedEventArgs;

public class BookmarkAndLinkTests
{
    private static PageViewer ViewOf(ViewerHost host)
    {
        return (PageViewer)host.View.GetType().GetField("view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host.View);
    }

    /// <summary>Moves the mouse over the link's centre on the page display and clicks there.</summary>
    private static void ClickLink(ViewerHost host, Annotation link)
    {
        PageViewer view = ViewOf(host);
        PdfPage page = view.Document.Pages[link.GetPageNumber() - 1];
        RectangleF r = view.ToScreenRect(link.GetRectangle(), page, view.GetZoom(), view.GetRotation());
        int x = (int)(r.X + r.Width / 2), y = (int)(r.Y + r.Height / 2);
        ViewerHost.Raise(host.View.DisplayArea, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
        ViewerHost.Raise(host.View.DisplayArea, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }

    [Fact]
    public void BookmarksShowAndDoubleClickGoesToThePage()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            host.Click("btnBookmark");
            SplitContainer split = host.Viewer.Controls.OfType<SplitContainer>().Single();
            TreeView tree = split.Panel1.Controls.OfType<TreeView>().Single();
            Assert.False(split.Panel1Collapsed);
            TreeNode chapter2 = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Chapter 2");

            ViewerHost.Raise(tree, "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(chapter2, MouseButtons.Left, 2, 0, 0));
            Assert.Equal(2, host.Viewer.CurrentPage);
        }
    }

    [Fact]
    public void PageLinkGoesToItsTargetAndWebLinkOpensTheAddress()
    {
        using (var host = new ViewerHost())
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            var links = new List<LinkClickedEventArgs>();
            host.Viewer.LinkClicked += (s, e) => links.Add(e);
            PdfPage page1 = ViewOf(host).Document.Pages[0];

            ClickLink(host, page1.GetLinkObjects().First());
            Assert.Equal(DestinationType.ScrollToPage, links.Single().LinkType);
            Assert.Equal(2, host.Viewer.CurrentPage);

            host.Viewer.CurrentPage = 1;
            string log = Environment.GetEnvironmentVariable("XDG_OPEN_LOG");
            ClickLink(host, page1.GetFormObjects().Cast<FormField>().First(f => f.Url.Contains("example.com")));
            Assert.Equal(DestinationType.ExecuteURL, links.Last().LinkType);
            ViewerHost.Until(() => File.Exists(log) && File.ReadAllText(log).Contains("example.com"), 5000);
            Assert.Contains("example.com", File.ReadAllText(log));
        }
    }

    [Fact]
    public void LaunchLinkHandsTheFileToTheOpenerAndRunsNothing()
    {
        using (var host = new ViewerHost())
        {
            string ran = host.TempName(".ran");
            string program = host.Write(Encoding.ASCII.GetBytes("#!/bin/sh\ntouch " + ran + "\n"), "viewer-test-" + Guid.NewGuid().ToString("N") + ".sh");
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
            host.Viewer.OpenDocument(host.Write(TestPdfs.Build(new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Annots [4 0 R] >>",
                "<< /Type /Annot /Subtype /Link /Rect [20 20 80 60] /Border [0 0 0] /A << /S /Launch /F (" + Path.GetFileName(program) + ") >> >>",
            })), "", false);
            string log = Environment.GetEnvironmentVariable("XDG_OPEN_LOG");
            ClickLink(host, ViewOf(host).Document.Pages[0].GetLinkObjects().Single());
            ViewerHost.Until(() => File.Exists(log) && File.ReadAllText(log).Contains(program), 5000);
            Assert.Contains(program, File.ReadAllText(log));
            Assert.False(File.Exists(ran));
        }
    }
}

public class DocumentTests
{
    [Fact]
    public void DocumentInformationListsFileAndProperties()
    {
        using (var host = new ViewerHost(shown: true))
        {
            string path = host.Write(TestPdfs.Sample());
            host.Viewer.OpenDocument(path, "", false);
            List<string> rows = null;
            ViewerHost.AnswerWhenOpen<DocumentInfoForm>(f =>
            {
                rows = f.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList();
                f.Close();
            });
            host.Click("btnDocumentInfo");
            Assert.Contains(path, rows);
            Assert.Contains("2", rows);                               // page count
        }
    }

    /// <summary>Saves with the toolbar's button, giving the file name in the save dialog and closing the message that follows.</summary>
    private static void SaveAs(ViewerHost host, string target)
    {
        ViewerHost.AnswerWhenOpen<Form>(f =>
        {
            Descendants(f).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = target;   // "File name:"
            Descendants(f).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
        }, f => Descendants(f).Any(c => c.GetType().Name == "MWFFileView"));
        ViewerHost.AnswerWhenOpen<Form>(f => f.Close(), f => f.GetType().Name == "MessageBoxForm");
        host.Click("btnSave");
    }

    [Fact]
    public void SavesACopyAndRaisesDocumentSaved()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            DocumentSavedEventArgs saved = null;
            host.Viewer.DocumentSaved += (s, e) => saved = e;
            string target = host.TempName();
            SaveAs(host, target);
            Assert.Equal(TestPdfs.Sample(), File.ReadAllBytes(target));
            Assert.NotNull(saved);
            Assert.Equal(target, host.Viewer.FileName);

            string source = host.Write(TestPdfs.Sample());              // file names differ only in case
            string upper = Path.Combine(Path.GetDirectoryName(source), Path.GetFileName(source).ToUpperInvariant());
            host.Viewer.OpenDocument(source, "", false);
            try
            {
                SaveAs(host, upper);
                Assert.Equal(TestPdfs.Sample(), File.ReadAllBytes(upper));
            }
            finally
            {
                File.Delete(upper);
            }
        }
    }

    [Fact]
    public void EmailHandsTheDocumentToTheMailOpener()
    {
        string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs"));
        string log = Path.GetTempFileName();
        string outbox = Path.Combine(Path.GetTempPath(), "viewer-test-outbox-" + Guid.NewGuid().ToString("N"));
        string oldPath = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", stubs + ":" + oldPath);
        Environment.SetEnvironmentVariable("XDG_EMAIL_LOG", log);
        Environment.SetEnvironmentVariable("XDG_EMAIL_OUTBOX", outbox);
        try
        {
            using (var host = new ViewerHost(shown: true))
            {
                host.Viewer.OpenDocument(host.Write(TestPdfs.Sample(), "viewer-mail.pdf"), "", false);
                host.Click("btnEmail");
                Assert.Contains("attach=", File.ReadAllText(log));
                string sent = Directory.GetFiles(outbox).Single();
                Assert.Equal(TestPdfs.Sample(), File.ReadAllBytes(sent));

                host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);   // in memory, with a full path once saved
                host.Viewer.SaveDocument(host.TempName());
                host.Click("btnEmail");
                Assert.Equal(2, Directory.GetFiles(outbox).Length);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", oldPath);
            File.Delete(log);
            if (Directory.Exists(outbox)) Directory.Delete(outbox, true);
        }
    }

    /// <summary>Prints with the toolbar's button, answering the print dialog with OK, and waits until the job has ended.</summary>
    private static void Print(ViewerHost host, List<string> events)
    {
        events.Clear();
        ViewerHost.AnswerWhenOpen<Form>(f =>
        {
            Button ok = Descendants(f).OfType<Button>()
                .FirstOrDefault(b => b.DialogResult == DialogResult.OK || b.Text == "OK" || b.Text == "Print");
            if (ok != null) ok.PerformClick(); else f.DialogResult = DialogResult.OK;
        });
        host.Click("btnPrint");
        ViewerHost.Until(() => events.Contains("end"));
        ViewerHost.AfterProgress();
    }

    [Fact]
    public void PrintsTwiceFromTheToolbarWithTheWatermarkAndTheViewerAnswersAfterEach()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.Watermark = new PdfWatermark { Text = "DRAFT", TextColor = Color.Blue, TextFont = new Font(FontFamily.GenericSansSerif, 36), PrintWatermark = true };
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            var events = new List<string>();
            host.Viewer.DocumentPrintBegin += (s, e) => events.Add("begin");
            host.Viewer.DocumentPrintPageEnd += (s, e) => events.Add("page");
            host.Viewer.DocumentPrintEnd += (s, e) => events.Add("end");

            string first = CupsOutput.After(() => Print(host, events));
            Assert.Equal(new[] { "begin", "page", "page", "end" }, events);
            // clearly blue pixels: the licence notice is red, page 2's own text black
            Assert.True(CupsOutput.CountPixels(first, 2, c => c.B > 150 && c.R < 120 && c.G < 120) > 20, "no watermark on the printed page");
            host.Click("btnNextPage");                                // the viewer answers after printing
            Assert.Equal(2, host.Viewer.CurrentPage);

            string second = CupsOutput.After(() => Print(host, events));
            Assert.Equal(new[] { "begin", "page", "page", "end" }, events);
            Assert.Equal(2, CupsOutput.Pages(second));
            host.Click("btnPreviousPage");
            Assert.Equal(1, host.Viewer.CurrentPage);
        }
    }

    private static IEnumerable<Control> Descendants(Control control)
    {
        foreach (Control child in control.Controls)
        {
            yield return child;
            foreach (Control grandChild in Descendants(child)) yield return grandChild;
        }
    }
}
