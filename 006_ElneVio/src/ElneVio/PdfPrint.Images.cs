/*
 * Print to image files: the pages FromPage..ToPage rendered by the engine (RenderPageAsImage) at the
 * settings' resolution, turned to the colour type and bit depth and saved one numbered file per page
 * (ProductInfo.BuildNumberedFileName); the TIFF settings write all pages into one TIFF. PNG, JPEG,
 * BMP and GIF go through System.Drawing; TIFF through LibTiff.NET, as libgdiplus ignores TIFF
 * compression and writes neither several pages nor 8 bits. Without a valid licence every image
 * carries the licence notice, as printed pages do.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;

namespace ElneVio
{
    public partial class PdfPrint
    {
        public Status Print(string pdfFile, string password, string imageFile, PdfPrintImageSettings settings)
        {
            return PrintImages(null, pdfFile, password, imageFile, settings ?? new PdfPrintImageSettings(), TiffCompression.CompressionLZW, false);
        }

        public Status Print(byte[] content, string password, string imageFile, PdfPrintImageSettings settings)
        {
            return PrintImages(content, null, password, imageFile, settings ?? new PdfPrintImageSettings(), TiffCompression.CompressionLZW, false);
        }

        /// <summary>BMP files at DpiX/DpiY.</summary>
        public Status Print(string pdfFile, string password, string imageFile, PdfPrintImageSettingsBmp settings)
        {
            return PrintImages(null, pdfFile, password, imageFile, FromBmp(settings ?? new PdfPrintImageSettingsBmp()), TiffCompression.CompressionLZW, false);
        }

        public Status Print(byte[] content, string password, string imageFile, PdfPrintImageSettingsBmp settings)
        {
            return PrintImages(content, null, password, imageFile, FromBmp(settings ?? new PdfPrintImageSettingsBmp()), TiffCompression.CompressionLZW, false);
        }

        /// <summary>One TIFF file holding the pages FromPage..ToPage.</summary>
        public Status Print(string pdfFile, string password, string imageFile, PdfPrintImageSettingsTiff settings)
        {
            settings = settings ?? new PdfPrintImageSettingsTiff();
            return PrintImages(null, pdfFile, password, imageFile, FromTiff(settings), settings.TiffCompression, true);
        }

        public Status Print(byte[] content, string password, string imageFile, PdfPrintImageSettingsTiff settings)
        {
            settings = settings ?? new PdfPrintImageSettingsTiff();
            return PrintImages(content, null, password, imageFile, FromTiff(settings), settings.TiffCompression, true);
        }

        private static PdfPrintImageSettings FromBmp(PdfPrintImageSettingsBmp bmp)
        {
            return new PdfPrintImageSettings { FromPage = bmp.FromPage, ToPage = bmp.ToPage, ZoomFactor = bmp.ZoomFactor, ResolutionX = bmp.DpiX, ResolutionY = bmp.DpiY, ImageType = ImageType.Bmp, CheckPdfFile = bmp.CheckPdfFile };
        }

        private static PdfPrintImageSettings FromTiff(PdfPrintImageSettingsTiff tiff)
        {
            return new PdfPrintImageSettings { FromPage = tiff.FromPage, ToPage = tiff.ToPage, ZoomFactor = tiff.ZoomFactor, ResolutionX = tiff.ResolutionX, ResolutionY = tiff.ResolutionY, ColorType = tiff.ColorType, ColorBits = tiff.ColorBits, ImageType = ImageType.Tiff };
        }

        private Status PrintImages(byte[] content, string path, string password, string imageFile, PdfPrintImageSettings settings, TiffCompression compression, bool oneTiff)
        {
            if (string.IsNullOrEmpty(imageFile))
            {
                return Status.FILENAME_NOT_SET;
            }
            PdfPrintDocument document = null;
            Tiff tiff = null;
            try
            {
                byte[] bytes = content ?? ReadFile(path);
                if (settings.CheckPdfFile && bytes != null && !IsSupportedFile(bytes))
                {
                    return Status.INVALID_PDF;
                }
                Status status = Status.OK;
                document = OpenDocument(content, path, password, true, ref status);
                if (document == null)
                {
                    return status;
                }
                if (settings.FromPage < 1 || settings.ToPage < settings.FromPage)
                {
                    return Status.INVALID_PRINT_RANGE;
                }
                if (settings.ToPage > document.Pages.Count)
                {
                    return Status.PAGE_NUMBER_DOESNT_EXIST;
                }
                ImageType type = settings.ImageType == ImageType.FindFromFileName ? TypeFromFileName(imageFile) : settings.ImageType;
                string extension = ExtensionOf(type);
                if (extension == null)
                {
                    return Status.INVALID_IMAGE_TYPE;
                }
                if (oneTiff)
                {
                    tiff = Tiff.Open(imageFile, "w") ?? throw new IOException(imageFile);
                }
                for (int page = settings.FromPage; page <= settings.ToPage; page++)
                {
                    using (Bitmap image = RenderImage(document, page, settings, type))
                    {
                        if (tiff != null)
                        {
                            WriteTiffPage(tiff, image, settings.ColorType, compression);
                        }
                        else
                        {
                            SaveImage(image, ProductInfo.BuildNumberedFileName(imageFile, page, extension), type, settings, compression);
                        }
                    }
                }
                return Status.OK;
            }
            catch (Exception ex)
            {
                Logger.Instance().Log(ex.ToString(), LogLevel.ERROR);
                return Status.UNKNOWN_ERROR;
            }
            finally
            {
                if (tiff != null)
                {
                    tiff.Dispose();
                }
                if (document != null)
                {
                    document.Dispose();
                }
            }
        }

        /// <summary>FindFromFileName's answer: Bmp, Jpeg, Png, Gif or Tiff from the extension; FindFromFileName when none fits.</summary>
        private static ImageType TypeFromFileName(string imageFile)
        {
            switch (Path.GetExtension(imageFile).ToLowerInvariant())
            {
                case ".bmp": return ImageType.Bmp;
                case ".jpg":
                case ".jpeg": return ImageType.Jpeg;
                case ".png": return ImageType.Png;
                case ".gif": return ImageType.Gif;
                case ".tif":
                case ".tiff": return ImageType.Tiff;
                default: return ImageType.FindFromFileName;
            }
        }

        private static string ExtensionOf(ImageType type)
        {
            switch (type)
            {
                case ImageType.Bmp: return "bmp";
                case ImageType.Jpeg: return "jpg";
                case ImageType.Png: return "png";
                case ImageType.Gif: return "gif";
                case ImageType.Tiff: return "tif";
                default: return null;
            }
        }

        /// <summary>The page at the resolution (points × dpi / 72), the licence notice when unlicensed, then colour type and bits.</summary>
        private Bitmap RenderImage(PdfPrintDocument document, int pageNumber, PdfPrintImageSettings settings, ImageType type)
        {
            SizeF size = document.Pages[pageNumber - 1].OriginalSizeFor72DPI;
            int width = Math.Max(1, (int)Math.Round(size.Width * settings.ResolutionX / 72f));
            int height = Math.Max(1, (int)Math.Round(size.Height * settings.ResolutionY / 72f));
            using (Bitmap rendered = (Bitmap)document.RenderPageAsImage(pageNumber, width, height, settings.ResolutionX, settings.ResolutionY, RenderFlags.Annotations | RenderFlags.ForPrinting))
            {
                if (!licensed)
                {
                    using (Graphics graphics = Graphics.FromImage(rendered))
                    {
                        PageRenderer.DrawOverlay(graphics, new RectangleF(0, 0, width, height));
                    }
                }
                return ConvertImage(rendered, settings.ColorType, type == ImageType.Jpeg ? ColorBitsType.Bit24 : settings.ColorBits);
            }
        }

        /// <summary>
        /// A copy in the pixel format of the bits (Bitmap.Clone keeps 32 bits under Mono): 8 bits index a
        /// grey ramp, or 3-3-2 colours for Original; 16 bits keep 5-6-5 colours in 24 bits, as no
        /// libgdiplus encoder writes 16 bits (PNG and JPEG refuse them, BMP and TIFF write 24).
        /// </summary>
        private static Bitmap ConvertImage(Bitmap source, ColorType colorType, ColorBitsType bits)
        {
            int width = source.Width, height = source.Height;
            PixelFormat format = bits == ColorBitsType.Bit8 ? PixelFormat.Format8bppIndexed : bits == ColorBitsType.Bit32 ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
            Bitmap target = new Bitmap(width, height, format);
            target.SetResolution(source.HorizontalResolution, source.VerticalResolution);
            bool grey = colorType != ColorType.Original;
            if (format == PixelFormat.Format8bppIndexed)
            {
                ColorPalette palette = target.Palette;
                for (int i = 0; i < 256; i++)
                {
                    palette.Entries[i] = grey ? Color.FromArgb(i, i, i) : Color.FromArgb((i >> 5) * 255 / 7, ((i >> 2) & 7) * 255 / 7, (i & 3) * 255 / 3);
                }
                target.Palette = palette;
            }
            BitmapData from = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData to = target.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, format);
            try
            {
                byte[] row = new byte[width * 4];
                byte[] outRow = new byte[Math.Abs(to.Stride)];
                int pixelBytes = Image.GetPixelFormatSize(format) / 8;
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(from.Scan0 + y * from.Stride, row, 0, row.Length);
                    for (int x = 0; x < width; x++)
                    {
                        int b = row[x * 4], g = row[x * 4 + 1], r = row[x * 4 + 2], a = row[x * 4 + 3];
                        if (grey)
                        {
                            int luma = (r * 299 + g * 587 + b * 114) / 1000;
                            r = g = b = colorType == ColorType.BlackWhite ? (luma < 128 ? 0 : 255) : luma;
                        }
                        if (bits == ColorBitsType.Bit16)
                        {
                            r = (r >> 3) * 255 / 31;
                            g = (g >> 2) * 255 / 63;
                            b = (b >> 3) * 255 / 31;
                        }
                        int o = x * pixelBytes;
                        if (pixelBytes == 1)
                        {
                            outRow[o] = (byte)(grey ? r : (r >> 5) << 5 | (g >> 5) << 2 | b >> 6);
                            continue;
                        }
                        outRow[o] = (byte)b;
                        outRow[o + 1] = (byte)g;
                        outRow[o + 2] = (byte)r;
                        if (pixelBytes == 4)
                        {
                            outRow[o + 3] = (byte)a;
                        }
                    }
                    Marshal.Copy(outRow, 0, to.Scan0 + y * to.Stride, outRow.Length);
                }
            }
            finally
            {
                source.UnlockBits(from);
                target.UnlockBits(to);
            }
            return target;
        }

        private static void SaveImage(Bitmap image, string fileName, ImageType type, PdfPrintImageSettings settings, TiffCompression compression)
        {
            switch (type)
            {
                case ImageType.Tiff:
                    using (Tiff tiff = Tiff.Open(fileName, "w") ?? throw new IOException(fileName))
                    {
                        WriteTiffPage(tiff, image, settings.ColorType, compression);
                    }
                    return;
                case ImageType.Jpeg:
                    ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(Encoder.Quality, settings.Quality);
                        image.Save(fileName, jpeg, parameters);
                    }
                    return;
                case ImageType.Bmp:
                    image.Save(fileName, ImageFormat.Bmp);
                    // libgdiplus writes no resolution into a BMP: biXPelsPerMeter and biYPelsPerMeter
                    using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Write))
                    {
                        file.Position = 38;
                        file.Write(BitConverter.GetBytes((int)Math.Round(settings.ResolutionX / 0.0254)), 0, 4);
                        file.Write(BitConverter.GetBytes((int)Math.Round(settings.ResolutionY / 0.0254)), 0, 4);
                    }
                    return;
                default:
                    image.Save(fileName, type == ImageType.Gif ? ImageFormat.Gif : ImageFormat.Png);
                    return;
            }
        }

        /// <summary>
        /// One TIFF directory (page) from an image of ConvertImage: 8 bits grey or palette, 24 bits RGB,
        /// 32 bits RGBA. The "PDF Document" compression is Deflate, the compression of PDF streams.
        /// </summary>
        private static void WriteTiffPage(Tiff tiff, Bitmap image, ColorType colorType, TiffCompression compression)
        {
            int width = image.Width, height = image.Height;
            int samples = Image.GetPixelFormatSize(image.PixelFormat) / 8;
            tiff.SetField(TiffTag.IMAGEWIDTH, width);
            tiff.SetField(TiffTag.IMAGELENGTH, height);
            tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
            tiff.SetField(TiffTag.SAMPLESPERPIXEL, samples);
            tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
            tiff.SetField(TiffTag.ROWSPERSTRIP, height);
            tiff.SetField(TiffTag.XRESOLUTION, image.HorizontalResolution);
            tiff.SetField(TiffTag.YRESOLUTION, image.VerticalResolution);
            tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
            tiff.SetField(TiffTag.COMPRESSION, compression == TiffCompression.CompressionNone ? Compression.NONE : compression == TiffCompression.CompressionLZW ? Compression.LZW : Compression.ADOBE_DEFLATE);
            if (samples == 1 && colorType != ColorType.Original)
            {
                tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
            }
            else if (samples == 1)
            {
                short[] red = new short[256], green = new short[256], blue = new short[256];
                Color[] entries = image.Palette.Entries;
                for (int i = 0; i < 256; i++)
                {
                    red[i] = (short)(entries[i].R * 257);
                    green[i] = (short)(entries[i].G * 257);
                    blue[i] = (short)(entries[i].B * 257);
                }
                tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.PALETTE);
                tiff.SetField(TiffTag.COLORMAP, red, green, blue);
            }
            else
            {
                tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                if (samples == 4)
                {
                    tiff.SetField(TiffTag.EXTRASAMPLES, 1, new short[] { (short)ExtraSample.UNASSALPHA });
                }
            }
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, image.PixelFormat);
            try
            {
                byte[] row = new byte[width * samples];
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    for (int x = 0; samples > 1 && x < width; x++)
                    {
                        // BGR(A) → RGB(A)
                        byte b = row[x * samples];
                        row[x * samples] = row[x * samples + 2];
                        row[x * samples + 2] = b;
                    }
                    tiff.WriteScanline(row, y);
                }
            }
            finally
            {
                image.UnlockBits(data);
            }
            tiff.WriteDirectory();
        }
    }
}
