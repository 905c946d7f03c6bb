using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ElneVio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    private static PdfPrintDocument Open(byte[] content, string password = null, bool flatten = false)
    {
        return PdfPrintDocument.OpenDocument(content, password, flatten, false, false, false);
    }

    private static void Near(float expected, float actual)
    {
        Assert.InRange(actual, expected - 1.5f, expected + 1.5f);
    }

    private static bool IsRed(Color c) { return c.R > 200 && c.G < 60 && c.B < 60; }

    private static int CountNonWhite(Bitmap bitmap)
    {
        int count = 0;
        for (int y = 0; y < bitmap.Height; y++)
            for (int x = 0; x < bitmap.Width; x++)
            {
                Color c = bitmap.GetPixel(x, y);
                if (c.A > 0 && (c.R < 250 || c.G < 250 || c.B < 250)) count++;
            }
        return count;
    }

    [Fact]
    public void OpensFromFileAndBytesWithPageCountAndSizes()
    {
        string path = Path.Combine(Path.GetTempPath(), "elnevio-sample-" + Guid.NewGuid().ToString("N") + ".pdf");
        File.WriteAllBytes(path, TestPdfs.Sample());
        try
        {
            using (PdfPrintDocument fromFile = PdfPrintDocument.OpenDocument(path, null, false, false, false, false))
            using (PdfPrintDocument fromBytes = Open(TestPdfs.Sample()))
            {
                foreach (PdfPrintDocument doc in new[] { fromFile, fromBytes })
                {
                    Assert.Equal(2, doc.Pages.Count);
                    Assert.Equal(new SizeF(200, 300), doc.Pages[0].OriginalSizeFor72DPI);
                    Assert.Equal(new SizeF(400, 200), doc.Pages[1].OriginalSizeFor72DPI);
                    Assert.Equal(400 * 146f / 96f, doc.Pages[1].SizeForCustomDPI.Width, 2);
                }
                Assert.Equal(path, fromFile.FileName);
            }
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void UserAndOwnerPasswordsOpenWithTheirPermissions()
    {
        byte[] pdf = TestPdfs.Encrypted();
        using (PdfPrintDocument doc = Open(pdf, TestPdfs.UserPassword))
        {
            Assert.Single(doc.Pages);
            Assert.Contains("Secret", doc.GetText(1));
            Assert.True(doc.DocumentPermissions.Print);
            Assert.False(doc.DocumentPermissions.Modify);
            Assert.False(doc.DocumentPermissions.ExtractContent);
        }
        using (PdfPrintDocument doc = Open(pdf, TestPdfs.OwnerPassword))
        {
            Assert.True(doc.DocumentPermissions.Modify);
        }
    }

    [Fact]
    public void RendersPageToBitmapAtSizeAndRotation()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            // 72 dpi: the image's red sample covers x 100-125, y 150-175 (top-left origin)
            using (Bitmap upright = (Bitmap)doc.RenderPageAsImage(1, 200, 300, 72, 72, RenderFlags.None))
            {
                Assert.True(IsRed(upright.GetPixel(112, 162)));
                Assert.False(IsRed(upright.GetPixel(112, 137)));
            }
            // turned 90 degrees clockwise: x' = 300 - y, y' = x
            using (Bitmap turned = new Bitmap(300, 200, PixelFormat.Format32bppArgb))
            {
                doc.RenderIntoBitmap(1, turned, RenderFlags.None, 90);
                Assert.True(IsRed(turned.GetPixel(137, 112)));
                Assert.False(IsRed(turned.GetPixel(112, 162)));
            }
            using (Bitmap page2 = (Bitmap)doc.RenderPageAsImage(2, 400, 200, 72, 72, RenderFlags.None))
            {
                Assert.True(CountNonWhite(page2) > 50);
            }
        }
    }

    [Fact]
    public void RendersOnWorkerThreadsBesideOtherCalls()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            int good = 0;
            System.Threading.Thread[] workers = Enumerable.Range(0, 4).Select(i => new System.Threading.Thread(() =>
            {
                for (int n = 0; n < 10; n++)
                {
                    using (Bitmap page = new Bitmap(200, 300, PixelFormat.Format32bppArgb))
                    {
                        doc.RenderIntoBitmap(1, page, RenderFlags.FormsNotHidden, 0);
                        if (IsRed(page.GetPixel(112, 162))) System.Threading.Interlocked.Increment(ref good);
                    }
                }
            })).ToArray();
            foreach (System.Threading.Thread worker in workers) worker.Start();
            for (int n = 0; n < 20; n++)
            {
                Assert.Equal(2, doc.Search("hello", false, false).Items.Count);
            }
            foreach (System.Threading.Thread worker in workers) worker.Join();
            Assert.Equal(40, good);
        }
    }

    [Fact]
    public void RenderPageToGraphicsDrawsThroughBitmap()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        using (Bitmap target = new Bitmap(400, 400, PixelFormat.Format32bppArgb))
        {
            target.SetResolution(72, 72);
            using (Graphics g = Graphics.FromImage(target))
            {
                g.Clear(Color.White);
                // 144 dpi into bounds at 100,100: the red sample lands at (100 + 225, 100 + 325) / 2
                doc.RenderPageToGraphics(1, g, 144, 144, new Rectangle(100, 100, 400, 600), RenderFlags.Annotations | RenderFlags.ForPrinting, PdfRotation.Rotate0);
            }
            Assert.True(IsRed(target.GetPixel(162, 212)));
            Assert.Equal(Color.White.ToArgb(), target.GetPixel(20, 20).ToArgb());
        }
    }

    [Fact]
    public void ReadsCharactersWithBoxes()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            Assert.StartsWith("Hello World hello", doc.GetText(1));
            List<PageCharacter> chars = doc.Pages[0].GetCharacterObjects();
            Assert.Equal("Hello World hello", new string(chars.Take(17).Select(c => c.Text).ToArray()));
            RectangleF h = chars[0].Rectangle;
            float scale = 146f / 96f;
            // "H" at x 20 pt, baseline 250 pt from the foot, cap height ~17 pt
            Assert.InRange(h.Left, 19 * scale, 24 * scale);
            Assert.InRange(h.Top, 30 * scale, 50 * scale);
            Assert.InRange(h.Bottom, 45 * scale, 52 * scale);
            Assert.True(chars[1].Rectangle.Left > h.Left);
            Assert.Same(doc.Pages[0], chars[0].Page);
        }
    }

    [Fact]
    public void SearchesWithCaseAndWholeWordOptions()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            PdfMatches any = doc.Search("hello", false, false);
            Assert.Equal(2, any.Items.Count);
            Assert.All(any.Items, m => Assert.Equal(1, m.Page));
            Assert.Equal("Hello", any.Items[0].Text);
            Assert.InRange(any.Items[0].Location.X, 19, 24);

            PdfMatch exact = Assert.Single(doc.Search("hello", true, false).Items);
            Assert.True(exact.Location.X > any.Items[0].Location.X);

            Assert.NotEmpty(doc.Search("hell", false, false).Items);
            Assert.Empty(doc.Search("hell", false, true).Items);
            Assert.Equal(2, Assert.Single(doc.Search("Second", true, true).Items).Page);
            Assert.Empty(doc.Search("missing", false, false).Items);
        }
    }

    [Fact]
    public void ReadsBookmarksWithChildrenAndDestinations()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            Assert.Equal(new[] { "Chapter 1", "Chapter 2" }, doc.Bookmarks.Select(b => b.Title).ToArray());
            PdfBookmark child = Assert.Single(doc.Bookmarks[0].Children);
            Assert.Equal("Section 1.1", child.Title);
            Assert.Equal(DestinationType.ScrollToPage, child.Destination.Type);
            Assert.Equal(2, child.Destination.PageNumber);
            Assert.Equal(1, doc.Bookmarks[0].Destination.PageNumber);
            Assert.Empty(doc.Bookmarks[1].Children);
        }
    }

    [Fact]
    public void ReadsLinksWithDestinationsAndActions()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            List<Markup> links = doc.Pages[0].GetLinkObjects();
            Assert.Equal(2, links.Count);
            float scale = 146f / 96f;

            Destination toPage = links[0].GetDestination();
            Assert.Equal(DestinationType.ScrollToPage, toPage.Type);
            Assert.Equal(2, toPage.PageNumber);
            RectangleF r = links[0].GetRectangle();
            Near(20 * scale, r.Left);
            Near((300 - 60) * scale, r.Top);
            Near(60 * scale, r.Width);

            Destination web = links[1].GetDestination();
            Assert.Equal(DestinationType.ExecuteURL, web.Type);
            Assert.Equal("http://example.org/", web.Value);
            Assert.Equal(-1, web.PageNumber);

            FormField webLink = Assert.Single(doc.Pages[0].GetFormObjects());
            Assert.Contains("www.example.com", webLink.Url);
            Assert.NotEmpty(webLink.GetAreas());
            Assert.Empty(doc.Pages[1].GetLinkObjects());
        }
        // a go-to link whose named destination is missing: no destination, a current-document action
        using (PdfPrintDocument doc = Open(TestPdfs.Build(new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Annots [<< /Type /Annot /Subtype /Link /Rect [20 20 80 60] /A << /S /GoTo /D (missing) >> >>] >>",
        })))
        {
            Destination missing = Assert.Single(doc.Pages[0].GetLinkObjects()).GetDestination();
            Assert.Equal(DestinationType.ScrollToPage, missing.Type);
            Assert.Equal(string.Empty, missing.Value);
            Assert.Equal(-1, missing.PageNumber);
        }
    }

    [Fact]
    public void ReadsImagesAndTextObjects()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            ImageAnnotation image = Assert.Single(doc.Pages[0].GetImageObjects());
            float scale = 146f / 96f;
            Near(100 * scale, image.GetRectangle().Left);
            Near(150 * scale, image.GetRectangle().Top);

            Image picture = Assert.Single(doc.GetAllImagesFromPage(1));
            Assert.Equal(new Size(2, 2), picture.Size);
            Assert.True(IsRed(((Bitmap)picture).GetPixel(0, 0)));
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), ((Bitmap)picture).GetPixel(1, 0).ToArgb());
            Assert.Throws<Exception>(() => doc.GetAllImagesFromPage(3));

            List<PageText> texts = doc.Pages[0].GetTextObjects();
            Assert.Equal(new[] { "Hello World hello", "www.example.com" }, texts.Select(t => t.GetText()).ToArray());
            Assert.Equal(24f, texts[0].GetFontSize());
            Assert.Empty(doc.Pages[1].GetImageObjects());
        }
    }

    [Fact]
    public void ReadsPropertiesAndPermissions()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            Assert.Equal("1.7", doc.GetFileVersion());
            Assert.Equal("Test title", doc.GetPDFProperty("Title"));
            Assert.Equal("Tester", doc.GetPDFProperty("Author"));
            Assert.Equal(string.Empty, doc.GetPDFProperty("Subject"));

            Dictionary<string, string> properties = doc.DocumentProperties;
            Assert.Contains("2", properties.Values);
            Assert.Contains("1.7", properties.Values);
            Assert.Contains(TestPdfs.Sample().Length.ToString(), properties.Values);

            DocumentPermissions p = doc.DocumentPermissions;
            Assert.True(p.Print && p.Modify && p.ExtractContent && p.Annotations && p.FormFill && p.AssembleDocument && p.FullQualityPrint);
            Dictionary<string, string> permissions = doc.GetPermissionProperties();
            Assert.Equal(8, permissions.Count);
            Assert.Single(permissions.Values.Distinct());
        }
    }

    [Fact]
    public void SavesACopyThatReopensWithSamePages()
    {
        using (PdfPrintDocument doc = Open(TestPdfs.Sample()))
        {
            byte[] copy = PdfPrintDocument.CollectDocumentBytes(doc.GetDocumentHandle(), NativeWriteOptions.NoIncremental, 0);
            Assert.True(copy.Length > 500);
            using (PdfPrintDocument reopened = Open(copy))
            {
                Assert.Equal(2, reopened.Pages.Count);
                Assert.Equal(2, reopened.Bookmarks.Count);
                Assert.Contains("Second page", reopened.GetText(2));
            }
            using (PdfPrintDocument flattened = Open(doc.FlattenToBytes(string.Empty)))
            {
                Assert.Equal(2, flattened.Pages.Count);
            }
        }
    }

    [Fact]
    public void FlattensFormFieldsIntoThePage()
    {
        using (PdfPrintDocument withForm = Open(TestPdfs.Form()))
        {
            Assert.NotEqual(IntPtr.Zero, withForm.GetFormHandle());
        }
        using (PdfPrintDocument flat = Open(TestPdfs.Form(), flatten: true))
        {
            Assert.Single(flat.Pages);
            Assert.Equal(IntPtr.Zero, flat.GetFormHandle());
            using (Bitmap page = (Bitmap)flat.RenderPageAsImage(1, 200, 200, 72, 72, RenderFlags.None))
            {
                // the field's box 50,50-150,100 is now page content: y 100-150 from the top
                Assert.Equal(Color.Black.ToArgb(), page.GetPixel(100, 125).ToArgb());
                Assert.Equal(Color.White.ToArgb(), page.GetPixel(100, 60).ToArgb());
            }
        }
    }

    [Fact]
    public void PlaceholderLicenceGivesNoModeAndKeepsRestrictions()
    {
        Assert.Equal(LicenseManager.DisplayMode.None,
            LicenseManager.GetDisplayMode("Example Licensee Ltd.", "not valid", true, ProductInfo.GetProductName(), LicenseManager.DisplayMode.Standard));
        Assert.Equal(LicenseManager.DisplayMode.None,
            LicenseManager.GetDisplayMode("Example Licensee Ltd.", "QUJDREVGR0g=", true, ProductInfo.GetProductName(), LicenseManager.DisplayMode.Standard));
        Assert.Equal(LicenseManager.DisplayMode.None,
            LicenseManager.GetDisplayMode("", "", true, ProductInfo.GetProductName(), LicenseManager.DisplayMode.Standard));
        Assert.True(ProductInfo.IsRestricted());
        Assert.Equal(DateTime.MinValue, LibraryInfo.LicenseCreationDate("Example Licensee Ltd.", "not valid"));
    }
}
