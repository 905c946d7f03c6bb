using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PdfViewerNet;
using Xunit;

public class SearchTests
{
    [Fact]
    public void FindsWithCaseAndWholeWordOptionsBothWaysAndReportsAbsentText()
    {
        using (var host = new ViewerHost())
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);   // page 1: "Hello World hello"
            var found = new List<int>();
            NotFoundTextEventArgs notFound = null;
            host.Viewer.FoundText += (s, e) => found.Add(e.Page);
            host.Viewer.NotFoundText += (s, e) => { notFound = e; e.AvoidDisplayingDialog = true; };

            host.Viewer.FindNext("hello", false, false);     // match numbers on the page: "Hello", "hello"
            Assert.Equal(0, host.View.Int32_2);
            host.Viewer.FindNext("hello", false, false);
            Assert.Equal(1, host.View.Int32_2);
            host.Viewer.FindPrevious("hello", false, false);
            Assert.Equal(0, host.View.Int32_2);
            Assert.Null(notFound);

            host.Viewer.CloseDocument();
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            host.Viewer.FindNext("hello", true, false);       // case: only the last word
            Assert.Equal(0, host.View.Int32_2);
            host.Viewer.FindNext("hello", true, false);
            Assert.NotNull(notFound);
            notFound = null;

            host.Viewer.CurrentPage = 1;
            host.Viewer.FindNext("Second", false, true);
            Assert.Equal(2, host.Viewer.CurrentPage);
            Assert.Equal(2, found.Last());
            host.Viewer.CurrentPage = 1;
            host.Viewer.FindNext("page", false, true);        // the last word on page 2
            Assert.Equal(2, host.Viewer.CurrentPage);
            Assert.Null(notFound);
            host.Viewer.CurrentPage = 1;
            host.Viewer.FindNext("hell", false, true);
            Assert.NotNull(notFound);
            Assert.Equal("hell", notFound.Text);
            notFound = null;
            host.Viewer.CurrentPage = 1;
            host.Viewer.FindNext("absent", false, false);
            Assert.NotNull(notFound);
        }
    }
}

public class SelectionTests
{
    [Fact]
    public void SelectsAllTextAndCopiesIt()
    {
        using (var host = new ViewerHost())
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            SelectionEventArgs selection = null;
            host.Viewer.SelectionChanged += (s, e) => selection = e;
            Clipboard.SetText("before");

            host.Viewer.SelectAllText();
            host.Viewer.CopySelection();
            string copied = Clipboard.GetText();
            Assert.Contains("Hello World hello", copied);
            Assert.Contains("Second page", copied);

            host.Toolbar.method_38();
            Clipboard.SetText("before");
            host.Viewer.CopySelection();
            Assert.Equal("before", Clipboard.GetText());
        }
    }
}
