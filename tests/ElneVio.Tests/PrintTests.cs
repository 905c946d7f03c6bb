/*
 * PdfPrint to the CUPS queue "PDF" (cups-pdf): each job's output is the newest PDF in
 * $CUPS_PDF_OUT, opened with the engine to count and measure its pages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ElneVio;
using Xunit;

internal static class PrintPdfs
{
    /// <summary>One page per size (points), each filled black with a 10 pt white border and its number.</summary>
    public static byte[] Make(params SizeF[] sizes)
    {
        List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
        List<string> kids = new List<string>();
        for (int i = 0; i < sizes.Length; i++)
        {
            float w = sizes[i].Width, h = sizes[i].Height;
            string content = string.Format(CultureInfo.InvariantCulture, "0 g 10 10 {0} {1} re f 1 g BT /F1 12 Tf 20 20 Td (Page {2}) Tj ET", w - 20, h - 20, i + 1);
            kids.Add((objects.Count + 1) + " 0 R");
            objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>", w, h, objects.Count + 2));
            objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
        }
        objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + sizes.Length + " >>";
        return TestPdfs.Build(objects);
    }

    public static byte[] Portrait(int pages) { return Make(Enumerable.Repeat(new SizeF(200, 300), pages).ToArray()); }

    public static string ToFile(byte[] content)
    {
        string path = Path.Combine(Path.GetTempPath(), "pp-" + Guid.NewGuid().ToString("N") + ".pdf");
        File.WriteAllBytes(path, content);
        return path;
    }
}

public class PrintTests
{
    private static PdfPrint NewPrint() { return new PdfPrint("Example Licensee Ltd.", "LICENSE-KEY-PLACEHOLDER"); }

    [Fact]
    public void PrintsAFileWithItsEventsAndTheLicenceNotice()
    {
        string file = PrintPdfs.ToFile(PrintPdfs.Portrait(3));
        PdfPrint print = NewPrint();
        List<string> events = new List<string>();
        print.DocumentPrintBegin += (s, e) => events.Add("begin " + e.NumberOfPagesToPrint + "/" + e.TotalNumberOfPages);
        print.DocumentPrintPageBegin += (s, e) => events.Add("page " + e.CurrentPageIndex + ":" + e.PageNumber + "/" + e.TotalNumberOfPagesToPrint);
        print.DocumentPrintPageEnd += (s, e) => events.Add("done " + e.PageNumber);
        print.DocumentPrintEnd += (s, e) => events.Add("end " + e.NumberOfPrintedPages + " " + e.Status);
        PdfPrint.Status status = PdfPrint.Status.UNKNOWN_ERROR;

        string output = CupsOutput.After(() => status = print.Print(file, new PrinterSettings(), null, null));

        Assert.Equal(PdfPrint.Status.OK, status);
        Assert.Equal(3, CupsOutput.Pages(output));
        Assert.Equal(new[] { "begin 3/3", "page 0:1/3", "done 1", "page 1:2/3", "done 2", "page 2:3/3", "done 3", "end 3 OK" }, events);
        // no valid key: the licence notice is drawn on every page
        for (int page = 1; page <= 3; page++)
        {
            Assert.True(CupsOutput.HasLicenceNotice(output, page), "no notice on page " + page);
        }
    }

    [Theory]
    [InlineData("1,3", PdfPrint.RangeTypes.EvenAndOdd, 1, 2)]
    [InlineData("2-", PdfPrint.RangeTypes.EvenAndOdd, 1, 3)]
    [InlineData(null, PdfPrint.RangeTypes.Even, 1, 2)]
    [InlineData("1-3", PdfPrint.RangeTypes.Odd, 2, 4)]
    public void PrintsBytesOfTheRangeAndCopiesAsked(string pages, PdfPrint.RangeTypes range, short copies, int expected)
    {
        PdfPrint print = NewPrint();
        print.Pages = pages;
        print.RangeType = range;
        PdfPrint.Status status = PdfPrint.Status.UNKNOWN_ERROR;

        string output = CupsOutput.After(() => status = print.Print(PrintPdfs.Portrait(4), new PrinterSettings { Copies = copies }, null, null));

        Assert.Equal(PdfPrint.Status.OK, status);
        Assert.Equal(expected, CupsOutput.Pages(output));
    }

    [Fact]
    public void PrintsSomePagesChosenInThePrinterSettings()
    {
        PrinterSettings settings = new PrinterSettings { PrintRange = PrintRange.SomePages, FromPage = 2, ToPage = 3 };
        string output = CupsOutput.After(() => Assert.Equal(PdfPrint.Status.OK, NewPrint().Print(PrintPdfs.Portrait(4), settings, null, null)));
        Assert.Equal(2, CupsOutput.Pages(output));
    }

    /// <summary>The black box of the printed page, in points, found on a 72 dpi rendering of the output.</summary>
    private static RectangleF BlackBox(string output, out SizeF paper)
    {
        using (PdfPrintDocument doc = CupsOutput.Open(output))
        {
            paper = doc.Pages[0].OriginalSizeFor72DPI;
            using (Bitmap bmp = doc.RenderPageAsImage(1, (int)paper.Width, (int)paper.Height, 72, 72, RenderFlags.Annotations) as Bitmap)
            {
                int minX = int.MaxValue, minY = int.MaxValue, maxX = -1, maxY = -1;
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (c.R < 60 && c.G < 60 && c.B < 60)
                        {
                            minX = Math.Min(minX, x); minY = Math.Min(minY, y); maxX = Math.Max(maxX, x); maxY = Math.Max(maxY, y);
                        }
                    }
                return RectangleF.FromLTRB(minX, minY, maxX + 1, maxY + 1);
            }
        }
    }

    [Theory]
    [InlineData(PdfPrint.ScaleTypes.Shrink, 0, 180, 280)]          // smaller than A4: actual size
    [InlineData(PdfPrint.ScaleTypes.FitToMargins, 0, 504, 784)]    // 200 x 300 grown to 560 x 840
    [InlineData(PdfPrint.ScaleTypes.CustomScale, 50, 252, 392)]
    public void ScalesThePageOnTheA4Paper(PdfPrint.ScaleTypes scale, int custom, float width, float height)
    {
        PdfPrint print = NewPrint();
        print.Scale = scale;
        print.CustomScale = custom;
        string output = CupsOutput.After(() => Assert.Equal(PdfPrint.Status.OK, print.Print(PrintPdfs.Portrait(1), new PrinterSettings(), null, null)));

        SizeF paper;
        RectangleF box = BlackBox(output, out paper);
        Assert.InRange(paper.Width, 590, 600);
        Assert.InRange(box.Width, width - 8, width + 8);
        Assert.InRange(box.Height, height - 8, height + 8);
        // centred
        Assert.InRange(box.X + box.Width / 2, paper.Width / 2 - 8, paper.Width / 2 + 8);
    }

    [Theory]
    [InlineData(true, false, true)]
    [InlineData(false, true, true)]
    [InlineData(false, false, false)]
    public void TurnsTheJobForAWidePage(bool autoRotate, bool landscape, bool wide)
    {
        PdfPrint print = NewPrint();
        print.IsAutoRotate = autoRotate;
        print.IsLandscape = landscape;
        PrinterSettings settings = new PrinterSettings();
        settings.DefaultPageSettings.Landscape = landscape;
        string output = CupsOutput.After(() => Assert.Equal(PdfPrint.Status.OK, print.Print(PrintPdfs.Make(new SizeF(400, 200)), settings, null, null)));

        using (PdfPrintDocument doc = CupsOutput.Open(output))
        {
            SizeF paper = doc.Pages[0].OriginalSizeFor72DPI;
            Assert.Equal(wide, paper.Width > paper.Height);
        }
    }

    [Fact]
    public void CancelStopsTheJob()
    {
        PdfPrint print = NewPrint();
        int pages = 0;
        PdfPrint.Status ended = PdfPrint.Status.OK;
        print.DocumentPrintPageEnd += (s, e) => { pages++; print.CancelCurrentPrinting(); };
        print.DocumentPrintEnd += (s, e) => ended = e.Status;
        PdfPrint.Status status = PdfPrint.Status.OK;
        string output = CupsOutput.After(() => status = print.Print(PrintPdfs.Portrait(4), new PrinterSettings(), null, null));

        Assert.Equal(PdfPrint.Status.PRINTING_CANCELLED, status);
        Assert.Equal(PdfPrint.Status.PRINTING_CANCELLED, ended);
        Assert.Equal(1, pages);
        Assert.True(CupsOutput.Pages(output) < 4);
    }

    [Fact]
    public void GivesTheStatusOfEachFailure()
    {
        PdfPrint print = NewPrint();
        string missing = Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N") + ".pdf");
        Assert.Equal(PdfPrint.Status.FILE_DOESNT_EXIST, print.Print(missing, new PrinterSettings(), null, null));
        Assert.Equal(PdfPrint.Status.FILENAME_NOT_SET, print.Print((string)null, new PrinterSettings(), null, null));
        Assert.Equal(PdfPrint.Status.INVALID_PDF, print.Print(Encoding.ASCII.GetBytes("plain text"), new PrinterSettings(), null, null));
        Assert.Equal(PdfPrint.Status.PASSWORD_NOT_PROVIDED, print.Print(TestPdfs.Encrypted(), new PrinterSettings(), null, null));
        Assert.Equal(PdfPrint.Status.PASSWORD_INVALID, print.Print(TestPdfs.Encrypted(), new PrinterSettings(), "wrong", null));
        print.Pages = "2-1";
        Assert.Equal(PdfPrint.Status.INVALID_PRINT_RANGE, print.Print(PrintPdfs.Portrait(2), new PrinterSettings(), null, null));
        print.Pages = "1,x";
        Assert.Equal(PdfPrint.Status.INVALID_PRINT_RANGE, print.Print(PrintPdfs.Portrait(2), new PrinterSettings(), null, null));
        print.Pages = "3";
        Assert.Equal(PdfPrint.Status.PAGE_NUMBER_DOESNT_EXIST, print.Print(PrintPdfs.Portrait(2), new PrinterSettings(), null, null));
        print.Pages = null;
        print.PrinterName = "NoSuchPrinter";
        Assert.Equal(PdfPrint.Status.PRINTER_DOESNT_EXIST, print.Print(PrintPdfs.Portrait(2), new PrinterSettings(), null, null));
        Assert.Equal(PdfPrint.Status.PRINTER_DOESNT_EXIST, print.Print(new MultiPdfDocumentPrintSettings("job")));
    }

    [Fact]
    public void PrintsAnEncryptedFileWithItsPassword()
    {
        string output = CupsOutput.After(() => Assert.Equal(PdfPrint.Status.OK, NewPrint().Print(TestPdfs.Encrypted(), new PrinterSettings(), TestPdfs.UserPassword, null)));
        Assert.Equal(1, CupsOutput.Pages(output));
    }

    [Fact]
    public void TellsSupportedAndProtectedFiles()
    {
        PdfPrint print = NewPrint();
        string plain = PrintPdfs.ToFile(PrintPdfs.Portrait(1));
        string encrypted = PrintPdfs.ToFile(TestPdfs.Encrypted());
        string text = Path.ChangeExtension(plain, ".txt");
        File.WriteAllText(text, "not a pdf");

        Assert.Equal(new[] { true, true, false, false }, new[] { print.IsSupportedFile(plain), print.IsSupportedFile(encrypted), print.IsSupportedFile(text), print.IsSupportedFile(text + ".gone") });
        Assert.Equal(new[] { false, true, false }, new[] { print.IsPasswordProtected(plain), print.IsPasswordProtected(File.ReadAllBytes(encrypted)), print.IsPasswordProtected(text) });
        Assert.True(print.IsValidPassword(plain, null));
        Assert.True(print.IsValidPassword(File.ReadAllBytes(encrypted), TestPdfs.UserPassword));
        Assert.True(print.IsValidPassword(encrypted, TestPdfs.OwnerPassword));
        Assert.False(print.IsValidPassword(encrypted, "wrong"));
        Assert.False(print.IsValidPassword(text, null));
    }

    [Fact]
    public void PrintsSeveralDocumentsInOneJob()
    {
        PdfPrint print = NewPrint();
        MultiPdfDocumentPrintSettings job = new MultiPdfDocumentPrintSettings("two documents");
        SinglePdfDocumentPrintSettings first = new SinglePdfDocumentPrintSettings(PrintPdfs.ToFile(PrintPdfs.Portrait(3))) { Pages = "1-2" };
        SinglePdfDocumentPrintSettings second = new SinglePdfDocumentPrintSettings(TestPdfs.Encrypted(), TestPdfs.UserPassword);
        job.DocumentList.Add(first);
        job.DocumentList.Add(second);
        // the settings are joined to the print object by Print; own printer settings give own copies
        first.PrinterSettings = new PrinterSettings { Copies = 2 };
        second.PrinterSettings = new PrinterSettings { Copies = 1 };
        List<string> events = new List<string>();
        print.MultiDocumentPrintBegin += (s, e) => events.Add("begin " + e.Info.NumberOfDocuments + " " + e.Info.MultiDocumentNumberOfPagesForPrint);
        print.SingleDocumentPrintBegin += (s, e) => events.Add("doc " + e.Info.CurrentDocumentIndex);
        print.MultiDocumentPrintPageBegin += (s, e) => events.Add("p" + e.Info.CurrentDocumentOriginalPageNumber);
        print.SingleDocumentPrintEnd += (s, e) => events.Add("docend " + e.NumberOfPrintedPages);
        print.MultiDocumentPrintEnd += (s, e) => events.Add("end " + e.NumberOfPrintedPages + " " + e.Status);
        PdfPrint.Status status = PdfPrint.Status.UNKNOWN_ERROR;

        string output = CupsOutput.After(() => status = print.Print(job));

        Assert.Equal(PdfPrint.Status.OK, status);
        Assert.Equal(5, CupsOutput.Pages(output));
        Assert.Equal(new[] { "begin 3 5", "doc 0", "p1", "p2", "docend 2", "doc 1", "p1", "p2", "docend 2", "doc 2", "p1", "docend 1", "end 5 OK" }, events);
        job.Dispose();
    }
}
