using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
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

    private static Point CentreOf(PageViewer view, Annotation link)
    {
        PdfPage page = view.Document.Pages[link.GetPageNumber() - 1];
        RectangleF r = view.ToScreenRect(link.GetRectangle(), page, view.GetZoom(), view.GetRotation());
        return new Point((int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2));
    }

    [Fact]
    public void BookmarksShowAndDoubleClickGoesToThePage()
    {
        using (var host = new ViewerHost())
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            host.Viewer.ShowBookmarks = true;
            SplitContainer split = host.Viewer.Controls.OfType<SplitContainer>().Single();
            TreeView tree = split.Panel1.Controls.OfType<TreeView>().Single();
            Assert.False(split.Panel1Collapsed);
            TreeNode chapter2 = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Chapter 2");

            Toolbar.Call(host.Toolbar, "BookmarkView_NodeMouseDoubleClick", tree, new TreeNodeMouseClickEventArgs(chapter2, MouseButtons.Left, 2, 0, 0));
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
            PageViewer view = ViewOf(host);
            PdfPage page1 = view.Document.Pages[0];

            Annotation pageLink = page1.GetLinkObjects().First();
            Toolbar.Call(host.View, "HandleLinkClick", CentreOf(view, pageLink), 1);
            Assert.Equal(DestinationType.ScrollToPage, links.Single().LinkType);
            Assert.Equal(2, host.Viewer.CurrentPage);

            host.Viewer.CurrentPage = 1;
            string log = Environment.GetEnvironmentVariable("XDG_OPEN_LOG");
            Annotation webLink = page1.GetFormObjects().Cast<FormField>().First(f => f.Url.Contains("example.com"));
            Toolbar.Call(host.View, "HandleUrlClick", CentreOf(view, webLink), 1);
            Assert.Equal(DestinationType.ExecuteURL, links.Last().LinkType);
            if (log != null)
            {
                ViewerHost.Until(() => File.Exists(log) && File.ReadAllText(log).Contains("example.com"), 5000);
                Assert.Contains("example.com", File.ReadAllText(log));
            }
        }
    }
}

public class DocumentTests
{
    [Fact]
    public void DocumentInformationListsFileAndProperties()
    {
        using (var host = new ViewerHost())
        {
            string path = host.Write(TestPdfs.Sample());
            host.Viewer.OpenDocument(path, "", false);
            List<string> rows = null;
            ViewerHost.AnswerWhenOpen<DocumentInfoForm>(f =>
            {
                rows = f.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList();
                f.Close();
            });
            host.Viewer.ShowDocumentInformation();
            Assert.Contains(path, rows);
            Assert.Contains("2", rows);                               // page count
        }
    }

    [Fact]
    public void SavesACopyAndRaisesDocumentSaved()
    {
        using (var host = new ViewerHost())
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            DocumentSavedEventArgs saved = null;
            host.Viewer.DocumentSaved += (s, e) => saved = e;
            string target = host.TempName();
            PdfSaveFileStatus status = host.Viewer.SaveDocument(target);
            Assert.Equal(TestPdfs.Sample(), File.ReadAllBytes(target));
            Assert.NotNull(saved);
            Assert.Equal(target, host.Viewer.FileName);

            string source = host.Write(TestPdfs.Sample());              // file names differ only in case
            string upper = Path.Combine(Path.GetDirectoryName(source), Path.GetFileName(source).ToUpperInvariant());
            host.Viewer.OpenDocument(source, "", false);
            try
            {
                host.Viewer.SaveDocument(upper);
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
            using (var host = new ViewerHost())
            {
                host.Viewer.OpenDocument(host.Write(TestPdfs.Sample(), "viewer-mail.pdf"), "", false);
                host.Viewer.EmailDocument();
                Assert.Contains("attach=", File.ReadAllText(log));
                string sent = Directory.GetFiles(outbox).Single();
                Assert.Equal(TestPdfs.Sample(), File.ReadAllBytes(sent));
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", oldPath);
            File.Delete(log);
            if (Directory.Exists(outbox)) Directory.Delete(outbox, true);
        }
    }

    [Fact]
    public void PrintsToTheQueueWithProgressAndWatermark()
    {
        string output = Environment.GetEnvironmentVariable("CUPS_PDF_OUT");
        if (output == null) return;                                   // needs with-services.sh
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.Watermark = new PdfWatermark { Text = "DRAFT", TextColor = Color.Red, PrintWatermark = true };
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            Assert.Same(host.Viewer.Watermark, host.View.PdfWatermark_0);
            var events = new List<string>();
            host.Viewer.DocumentPrintBegin += (s, e) => events.Add("begin");
            host.Viewer.DocumentPrintPageEnd += (s, e) => events.Add("page");
            host.Viewer.DocumentPrintEnd += (s, e) => events.Add("end");
            int before = Directory.GetFiles(output).Length;

            ViewerHost.AnswerWhenOpen<Form>(f =>
            {
                Button ok = Descendants(f).OfType<Button>()
                    .FirstOrDefault(b => b.DialogResult == DialogResult.OK || b.Text == "OK" || b.Text == "Print");
                if (ok != null) ok.PerformClick(); else f.DialogResult = DialogResult.OK;
            }, f => f != host.Form && !(f is CustomProgress));
            host.Viewer.PrintDocument();
            ViewerHost.Until(() => events.Contains("end"));
            Assert.Equal(new[] { "begin", "page", "page", "end" }, events);
            ViewerHost.Until(() => Directory.GetFiles(output).Length > before, 30000);
            Assert.True(Directory.GetFiles(output).Length > before);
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
