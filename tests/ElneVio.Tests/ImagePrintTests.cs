/*
 * PdfPrint to image files. The numbered names carry the engine's hidden-string tokens and land
 * beside the target's folder, so each test writes under its own temporary root and asks
 * ProductInfo.BuildNumberedFileName for the names to expect.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BitMiracle.LibTiff.Classic;
using ElneVio;
using Xunit;

public class ImagePrintTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "img-" + Guid.NewGuid().ToString("N"));

    public ImagePrintTests() { Directory.CreateDirectory(Path.Combine(root, "out")); }

    public void Dispose() { Directory.Delete(root, true); }

    private static PdfPrint NewPrint() { return new PdfPrint("Example Licensee Ltd.", "LICENSE-KEY-PLACEHOLDER"); }

    private string Target(string name) { return Path.Combine(root, "out", name); }

    [Theory]
    [InlineData("page.png", PdfPrint.ImageType.FindFromFileName, "png", 144f)]
    [InlineData("page", PdfPrint.ImageType.Jpeg, "jpg", 72f)]
    public void PageRangeGivesOneFilePerPageSizedByTheResolution(string name, PdfPrint.ImageType type, string extension, float dpi)
    {
        string pdf = PrintPdfs.ToFile(PrintPdfs.Portrait(3));
        try
        {
            PdfPrintImageSettings settings = new PdfPrintImageSettings { FromPage = 2, ToPage = 3, ResolutionX = dpi, ResolutionY = dpi, ImageType = type, Quality = 50 };
            Assert.Equal(PdfPrint.Status.OK, NewPrint().Print(pdf, null, Target(name), settings));

            Assert.False(File.Exists(ProductInfo.BuildNumberedFileName(Target(name), 1, extension)));
            for (int page = 2; page <= 3; page++)
            {
                using (Bitmap image = new Bitmap(ProductInfo.BuildNumberedFileName(Target(name), page, extension)))
                {
                    Assert.Equal(type == PdfPrint.ImageType.Jpeg ? ImageFormat.Jpeg : ImageFormat.Png, image.RawFormat);
                    Assert.Equal(new Size((int)(200 * dpi / 72), (int)(300 * dpi / 72)), image.Size);
                    // unlicensed: the translucent red notice over the black page
                    bool red = false;
                    for (int y = 0; y < image.Height && !red; y += 2)
                        for (int x = 0; x < image.Width && !red; x += 2)
                        {
                            Color c = image.GetPixel(x, y);
                            red = c.R > c.G + 25;
                        }
                    Assert.True(red);
                }
            }
            Assert.Equal(2, Directory.GetFiles(root).Length);
        }
        finally
        {
            File.Delete(pdf);
        }
    }

    [Fact]
    public void GrayScaleBmpHasOnlyGreyPixelsAndItsResolution()
    {
        PdfPrintImageSettings settings = new PdfPrintImageSettings { ResolutionX = 150, ResolutionY = 150, ColorType = PdfPrint.ColorType.GrayScale, ColorBits = PdfPrint.ColorBitsType.Bit8 };
        Assert.Equal(PdfPrint.Status.OK, NewPrint().Print(TestPdfs.Sample(), null, Target("grey.bmp"), settings));

        string file = ProductInfo.BuildNumberedFileName(Target("grey.bmp"), 1, "bmp");
        using (Bitmap image = new Bitmap(file))
        {
            Assert.Equal(ImageFormat.Bmp, image.RawFormat);
            Assert.Equal(PixelFormat.Format8bppIndexed, image.PixelFormat);
            Assert.Equal(new Size(417, 625), image.Size);
            Assert.All(image.Palette.Entries, c => Assert.True(c.R == c.G && c.G == c.B));
        }
        Assert.Equal((int)Math.Round(150 / 0.0254), BitConverter.ToInt32(File.ReadAllBytes(file), 38));

        // the same page in colour keeps the sample's red and green image pixels
        PdfPrintImageSettingsBmp bmp = new PdfPrintImageSettingsBmp { DpiX = 150, DpiY = 150 };
        Assert.Equal(PdfPrint.Status.OK, NewPrint().Print(TestPdfs.Sample(), null, Target("colour"), bmp));
        using (Bitmap image = new Bitmap(ProductInfo.BuildNumberedFileName(Target("colour"), 1, "bmp")))
        {
            Assert.Equal(new Size(417, 625), image.Size);
            Color c = image.GetPixel(417 * 112 / 200, 625 * 162 / 300);
            Assert.True(c.R > 200 && c.G < 60, c.ToString());
        }
    }

    [Fact]
    public void TiffSettingsWriteOneMultiPageTiff()
    {
        PdfPrintImageSettingsTiff settings = new PdfPrintImageSettingsTiff { FromPage = 1, ToPage = 3, ResolutionX = 100, ResolutionY = 100, ColorBits = PdfPrint.ColorBitsType.Bit24 };
        Assert.Equal(PdfPrint.Status.OK, NewPrint().Print(PrintPdfs.Portrait(3), null, Target("all.tif"), settings));

        using (Tiff tiff = Tiff.Open(Target("all.tif"), "r"))
        {
            Assert.Equal(3, tiff.NumberOfDirectories());
            Assert.Equal(278, tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt());
            Assert.Equal(417, tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt());
            Assert.Equal(3, tiff.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToInt());
            Assert.Equal(Compression.LZW, (Compression)tiff.GetField(TiffTag.COMPRESSION)[0].ToInt());
            Assert.Equal(100f, tiff.GetField(TiffTag.XRESOLUTION)[0].ToFloat());
        }
    }

    [Theory]
    [InlineData(0, 1, "p.png", PdfPrint.Status.INVALID_PRINT_RANGE)]
    [InlineData(2, 3, "p.png", PdfPrint.Status.PAGE_NUMBER_DOESNT_EXIST)]
    [InlineData(1, 2, "p.xyz", PdfPrint.Status.INVALID_IMAGE_TYPE)]
    public void BadRangeMissingPageAndUnknownTypeWriteNothing(int from, int to, string name, PdfPrint.Status expected)
    {
        PdfPrintImageSettings settings = new PdfPrintImageSettings { FromPage = from, ToPage = to };
        Assert.Equal(expected, NewPrint().Print(PrintPdfs.Portrait(2), null, Target(name), settings));
        Assert.Empty(Directory.GetFiles(root));
    }
}
