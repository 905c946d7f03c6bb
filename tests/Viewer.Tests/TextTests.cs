using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PdfViewerControl;
using PdfViewerNet;
using Xunit;

public class SearchTests
{
    /// <summary>Ticks or unticks an option in the search field's options pop-up, opened from its button.</summary>
    private static void Option(ViewerHost host, string checkBox, bool ticked)
    {
        host.Click("btnSearchOptions");
        var popup = (Form)typeof(CustomSearchField).GetField("optionsPopup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host.Find<CustomSearchField>("customSearchField1"));
        CheckBox box = popup.Controls.OfType<CheckBox>().Single(c => c.Name == checkBox);
        if (box.Checked != ticked) ViewerHost.Raise(box, "OnClick", System.EventArgs.Empty);
        popup.Hide();
    }

    [Fact]
    public void FindsWithCaseAndWholeWordOptionsBothWaysAndReportsAbsentText()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);   // page 1: "Hello World hello", page 2: "Second page"
            var found = new List<int>();
            NotFoundTextEventArgs notFound = null;
            host.Viewer.FoundText += (s, e) => found.Add(e.Page);
            host.Viewer.NotFoundText += (s, e) => { notFound = e; e.AvoidDisplayingDialog = true; };

            host.Type("tbSearch", "hello");                // match numbers on the page: "Hello", "hello"
            Assert.Equal(0, host.View.SearchMatchIndex);
            host.Click("btnNextFound");
            Assert.Equal(1, host.View.SearchMatchIndex);
            host.Click("btnPreviousFound");
            Assert.Equal(0, host.View.SearchMatchIndex);
            Assert.Null(notFound);
            host.Click("btnPreviousFound");                // nothing before the first match
            Assert.NotNull(notFound);
            notFound = null;

            Option(host, "cbIsCaseSensitive", true);       // case: only the last word
            host.Type("tbSearch", "hello");
            Assert.Equal(0, host.View.SearchMatchIndex);
            Assert.Null(notFound);
            host.Click("btnNextFound");
            Assert.NotNull(notFound);
            notFound = null;

            Option(host, "cbIsCaseSensitive", false);
            Option(host, "cbWholeWordOnly", true);
            host.Type("tbSearch", "page");                 // the last word on page 2
            Assert.Equal(2, host.Viewer.CurrentPage);
            Assert.Equal(2, found.Last());
            Assert.Null(notFound);
            host.Click("btnPreviousPage");
            host.Type("tbSearch", "hell");
            Assert.NotNull(notFound);
            Assert.Equal("hell", notFound.Text);
            notFound = null;

            // page 1 ends "hello\r\nwww.example.com": one space stands for the line break
            host.Type("tbSearch", "hello  www.example.com");
            ViewerHost.Pump(300);                          // the match is painted highlighted
            Assert.Null(notFound);
            host.Type("tbSearch", "hellowww.example.comx");   // runs past the page's end
            Assert.NotNull(notFound);
        }
    }
}

public class SelectionTests
{
    [Fact]
    public void SelectsAllTextAndCopiesItFromTheContextMenu()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            ContextMenuStrip menu = host.View.DisplayArea.ContextMenuStrip;
            ToolStripItem copy = menu.Items["copySelectToolStripMenuItem"];
            Clipboard.SetText("before");

            menu.Show(host.View.DisplayArea, 50, 50);     // nothing selected: no copying
            Assert.False(copy.Enabled);
            menu.Items["selectAllTextToolStripMenuItem"].PerformClick();
            menu.Close();
            ViewerHost.AfterProgress();

            menu.Show(host.View.DisplayArea, 50, 50);
            Assert.True(copy.Enabled);
            copy.PerformClick();
            menu.Close();
            string copied = Clipboard.GetText();
            Assert.Contains("Hello World hello", copied);
            Assert.Contains("Second page", copied);
        }
    }
}
