using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PdfViewerControl;
using PdfViewerNet;
using Xunit;

public class NavigationTests
{
    [Fact]
    public void PagesByButtonsTypedNumberAndVisitedHistory()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);

            host.Click("btnNextPage");
            Assert.Equal(2, host.Viewer.CurrentPage);
            host.Click("btnNextPage");                     // last page: stays
            Assert.Equal(2, host.Viewer.CurrentPage);
            host.Click("btnPreviousPage");
            Assert.Equal(1, host.Viewer.CurrentPage);

            host.Type("ctbPageNumber", "2");
            Assert.Equal(2, host.Viewer.CurrentPage);
            host.Click("btnPreviousPage");
            Assert.Equal(1, host.Viewer.CurrentPage);

            // visited: 1, 2, 1, 2, 1 -> back twice, forward once
            host.Click("btnPreviousView");
            Assert.Equal(2, host.Viewer.CurrentPage);
            host.Click("btnPreviousView");
            Assert.Equal(1, host.Viewer.CurrentPage);
            host.Click("btnNextView");
            Assert.Equal(2, host.Viewer.CurrentPage);
        }
    }
}

public class ZoomTests
{
    [Fact]
    public void ZoomStepsPresetTypedAndEvents()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            float fit = host.Viewer.Zoom;
            var zooms = new List<float>();
            host.Viewer.ZoomChanged += (s, e) => zooms.Add(e.Zoom);

            host.Click("btnZoomIn");
            float larger = host.Viewer.Zoom;
            Assert.True(larger > fit);
            Assert.Equal(larger, (float)Math.Round(host.View.Zoom * 100f, 2));
            host.Click("btnZoomOut");
            Assert.True(host.Viewer.Zoom < larger);
            Assert.Equal(2, zooms.Count);

            host.Type("cddZoom", "150");
            Assert.Equal(1.5f, host.View.Zoom, 3);

            // a preset level picked from the drop-down's list
            host.Click("btnDropDown");
            var popup = (CustomDropDownPopupForm)typeof(CustomDropDown).GetField("_popupForm", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host.Find<CustomDropDown>("cddZoom"));
            Assert.True(popup.Visible);
            ViewerHost.Raise(popup.ListBox.Controls.Cast<Control>().First(c => c.Text == "50%"), "OnClick", EventArgs.Empty);
            Assert.Equal(0.5f, host.View.Zoom, 3);
        }
    }

    [Fact]
    public void TypedZoomAboveThePresetsTakesTheLargestWhenNoneIs100()
    {
        using (var host = new ViewerHost())
        {
            // one 4000 pt page: the zoom stays under 100 %, so the presets end at 75 %
            host.Viewer.OpenDocument(TestPdfs.Build(new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 4000 4000] >>",
            }), "", false);
            host.Type("cddZoom", "90");
            Assert.Equal(0.75f, host.View.Zoom, 3);
        }
    }

    [Fact]
    public void RotatesBothWaysAndSwitchesViews()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            var page = host.View.GetPage(1);
            Assert.True(page.Rectangle.Height > page.Rectangle.Width);   // 200 x 300 pt
            host.Click("btnClockwise");
            Assert.True(page.Rectangle.Width > page.Rectangle.Height);
            host.Click("btnCounterClockwise");
            Assert.True(page.Rectangle.Height > page.Rectangle.Width);
            host.Click("btnCounterClockwise");
            Assert.True(page.Rectangle.Width > page.Rectangle.Height);

            host.Click("btnSinglePage");
            Assert.Equal(PageViewType.Single, host.View.PageViewType);
            host.Click("btnNextPage");
            Assert.Equal(2, host.Viewer.CurrentPage);
            host.Click("btnZoomIn");
            host.Click("btnMultiPage");
            Assert.Equal(PageViewType.Continuous, host.View.PageViewType);
            Assert.Equal(2, host.Viewer.CurrentPage);
        }
    }
}

public class DisplayTests
{
    [Fact]
    public void DrawsThePageAtItsLaidOutSizeWithTheScrollBarAtTheEdge()
    {
        using (var host = new ViewerHost(shown: true))
        {
            host.Viewer.OpenDocument(TestPdfs.Sample(), "", false);
            ViewerHost.Pump(1500);                                         // render thread, then paint
            PictureBox display = host.View.DisplayArea;
            VScrollBar bar = host.View.Controls.OfType<VScrollBar>().Single();
            Assert.True(bar.Visible);
            Assert.Equal(display.Width - 1, bar.Right);                    // follows the resized control
            object view = host.View.GetType().GetField("view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host.View);
            var renderTimer = (System.Windows.Forms.Timer)typeof(PageViewer).GetField("renderTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
            ViewerHost.Until(() => !renderTimer.Enabled, 10000);
            Assert.False(renderTimer.Enabled);                             // all pages rendered: nothing pending

            RectangleF page = host.View.GetPage(1).Rectangle;            // 200 x 300 pt, scrolled to the top
            Point origin = display.PointToScreen(Point.Empty);
            int y = origin.Y + (int)(page.Y + page.Height * 0.75f);        // a blank row of the page
            using (var screen = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(screen))
            {
                Func<float, Color> at = x => { g.CopyFromScreen(origin.X + (int)x, y, 0, 0, screen.Size); return screen.GetPixel(0, 0); };
                Assert.Equal(Color.White.ToArgb(), at(page.Right - 3).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), at(page.Right + 3).ToArgb());
            }
        }
    }
}
