/*
 * Prints PDF documents: one document through PaperSizeResolver (a PrintDocument that picks paper,
 * orientation and pages) and PageRenderer; several documents in one job through
 * PdfMultiDocumentPrinter. Printing goes through System.Drawing.Printing (UseOldPrintingSystem).
 * Without a valid licence every printed page carries the licence notice.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;

namespace ElneVio
{
    public partial class PdfPrint
    {
        public enum RangeTypes { EvenAndOdd, Even, Odd }

        /// <summary>FitToMargins, Shrink (to the printable area when larger), CustomScale (percent of fit), None (actual size).</summary>
        public enum ScaleTypes { FitToMargins, Shrink, CustomScale, None }

        public enum ColorType { Original, GrayScale, BlackWhite }

        public enum ImageType { FindFromFileName, Bmp, Jpeg, Png, Gif, Tiff }

        public enum ColorBitsType { Bit8, Bit16, Bit24, Bit32 }

        public enum TiffCompression { CompressionNone, CompressionLZW, CompressionPdfDocument }

        /// <summary>The licence owner and key give a display mode other than None.</summary>
        private readonly bool licensed;
        private PaperSizeResolver currentResolver;
        private PdfMultiDocumentPrinter currentMultiPrinter;
        /// <summary>The status of the last OpenDocument call.</summary>
        private Status lastOpenStatus;

        public PdfPrint(string licenseOwner, string licenseKey)
        {
            // IsSupportedFile and the other checks load documents before any PdfPrintDocument exists.
            NativeInitializer.EnsureInitialized();
            licensed = LicenseManager.GetDisplayMode(licenseOwner, licenseKey, true, ProductInfo.GetProductName(), LicenseManager.DisplayMode.Standard) != LicenseManager.DisplayMode.None;
            Scale = ScaleTypes.Shrink;
            CustomScale = 100;
            Margins = new Margins(0, 0, 0, 0);
            IsAutoRotate = true;
            IsContentCentered = true;
            PrintInColor = true;
            Copies = 1;
            UseOldPrintingSystem = true;
        }

        public event EventHandler<DocumentPrintBeginEventArgs> DocumentPrintBegin;
        public event EventHandler<DocumentPrintEndEventArgs> DocumentPrintEnd;
        public event EventHandler<DocumentPrintPageEventArgs> DocumentPrintPageBegin;
        public event EventHandler<DocumentPrintPageEventArgs> DocumentPrintPageEnd;
        public event EventHandler<DocumentPageQuerySettingsEventArgs> DocumentPageQuerySettings;

        public event EventHandler<MultiDocumentPrintBeginEventArgs> MultiDocumentPrintBegin;
        public event EventHandler<MultiDocumentPrintEndEventArgs> MultiDocumentPrintEnd;
        public event EventHandler<SingleDocumentPrintBeginEventArgs> SingleDocumentPrintBegin;
        public event EventHandler<SingleDocumentPrintEndEventArgs> SingleDocumentPrintEnd;
        public event EventHandler<MultiDocumentPrintPageEventArgs> MultiDocumentPrintPageBegin;
        public event EventHandler<MultiDocumentPrintPageEventArgs> MultiDocumentPrintPageEnd;
        public event EventHandler<MultiDocumentPageQuerySettingsEventArgs> MultiDocumentPageQuerySettings;

        /// <summary>The printer to use; null uses the printer of the PrinterSettings passed.</summary>
        public string PrinterName { get; set; }
        /// <summary>Each page on the paper closest to its own size.</summary>
        public bool PageAutoSize { get; set; }
        public bool IsAutoRotate { get; set; }
        public bool IsContentCentered { get; set; }
        public ScaleTypes Scale { get; set; }
        /// <summary>Percent, with ScaleTypes.CustomScale.</summary>
        public int CustomScale { get; set; }
        public Margins Margins { get; set; }
        /// <summary>Pages to print, such as "1-3,5"; null or empty prints all.</summary>
        public string Pages { get; set; }
        public RangeTypes RangeType { get; set; }
        public bool PrintInColor { get; set; }
        public bool IsLandscape { get; set; }
        public PaperSize PaperSize { get; set; }
        public PaperSource PaperSource { get; set; }
        public PrinterResolution PrinterResolution { get; set; }
        public bool AllowCustomSize { get; set; }
        public short Copies { get; set; }
        public bool UseOldPrintingSystem { get; set; }

        public Status Print(string fileName, PrinterSettings settings, string password, PdfWatermark watermark)
        {
            return PrintDocument(null, fileName, settings, password, watermark, null);
        }

        public Status Print(byte[] content, PrinterSettings settings, string password, PdfWatermark watermark)
        {
            return PrintDocument(content, null, settings, password, watermark, null);
        }

        /// <summary>Prints with the job name, watermark and printer settings of the settings object.</summary>
        public Status Print(string fileName, PdfPrintDocumentPrintSettings settings, string password)
        {
            settings = settings ?? new PdfPrintDocumentPrintSettings();
            return PrintDocument(null, fileName, settings.PrinterSettings, password, settings.Watermark, settings.PrinterJobName);
        }

        public Status Print(byte[] content, PdfPrintDocumentPrintSettings settings, string password)
        {
            settings = settings ?? new PdfPrintDocumentPrintSettings();
            return PrintDocument(content, null, settings.PrinterSettings, password, settings.Watermark, settings.PrinterJobName);
        }

        /// <summary>Prints several documents in one job, each with its own settings.</summary>
        public Status Print(MultiPdfDocumentPrintSettings settings)
        {
            if (settings == null || settings.DocumentList == null)
            {
                return Status.FILENAME_NOT_SET;
            }
            if (!string.IsNullOrEmpty(PrinterName) && !IsInstalledPrinter(PrinterName))
            {
                return Status.PRINTER_DOESNT_EXIST;
            }
            settings.SetPdfPrint(this);
            foreach (SinglePdfDocumentPrintSettings document in settings.DocumentList)
            {
                document.SetPdfPrint(this);
                document.SetMultiSettings(settings);
            }
            try
            {
                if (!IsInstalledPrinter(settings.PrinterSettings.PrinterName))
                {
                    return Status.PRINTER_DOESNT_EXIST;
                }
                foreach (SinglePdfDocumentPrintSettings document in settings.DocumentList)
                {
                    PdfPrintDocument opened = document.GetPrintDocument();
                    if (opened == null)
                    {
                        return lastOpenStatus;
                    }
                    Status rangeStatus = CheckRange(document.Pages, opened.Pages.Count);
                    if (rangeStatus != Status.OK)
                    {
                        return rangeStatus;
                    }
                    if (!IsInstalledPrinter(document.PrinterSettings.PrinterName))
                    {
                        return Status.PRINTER_DOESNT_EXIST;
                    }
                }
                PdfMultiDocumentPrinter printer = new PdfMultiDocumentPrinter(settings);
                printer.UseWatermark = !licensed;
                printer.PrinterSettings = settings.PrinterSettings;
                printer.PrintStatus = Status.OK;
                if (!string.IsNullOrEmpty(settings.JobName))
                {
                    printer.DocumentName = settings.JobName;
                }
                printer.AddMultiDocumentBeginHandler((s, e) => MultiDocumentPrintBegin?.Invoke(this, e));
                printer.AddMultiDocumentEndHandler((s, e) => MultiDocumentPrintEnd?.Invoke(this, e));
                printer.AddSingleDocumentBeginHandler((s, e) => SingleDocumentPrintBegin?.Invoke(this, e));
                printer.AddSingleDocumentEndHandler((s, e) => SingleDocumentPrintEnd?.Invoke(this, e));
                printer.AddMultiDocumentPageHandler((s, e) => MultiDocumentPrintPageBegin?.Invoke(this, e));
                printer.AddMultiDocumentPostPageHandler((s, e) => MultiDocumentPrintPageEnd?.Invoke(this, e));
                printer.AddMultiDocumentQuerySettingsHandler((s, e) => MultiDocumentPageQuerySettings?.Invoke(this, e));
                currentMultiPrinter = printer;
                printer.Print();
                return printer.PrintStatus;
            }
            catch (InvalidPrinterException ex)
            {
                Logger.Instance().Log(ex.ToString(), LogLevel.ERROR);
                return Status.PRINTER_DOESNT_EXIST;
            }
            catch (Exception ex)
            {
                Logger.Instance().Log(ex.ToString(), LogLevel.ERROR);
                return Status.UNKNOWN_ERROR;
            }
            finally
            {
                currentMultiPrinter = null;
            }
        }

        /// <summary>Stops the job that is printing: no further page is printed.</summary>
        public void CancelCurrentPrinting()
        {
            PaperSizeResolver resolver = currentResolver;
            if (resolver != null)
            {
                resolver.printCancelled = true;
            }
            PdfMultiDocumentPrinter printer = currentMultiPrinter;
            if (printer != null)
            {
                printer.cancelledByUser = true;
            }
        }

        public bool IsSupportedFile(string fileName)
        {
            byte[] content = ReadFile(fileName);
            return content != null && IsSupportedFile(content);
        }

        public bool IsSupportedFile(byte[] content)
        {
            if (content == null || content.Length == 0)
            {
                return false;
            }
            int error = NativeMethods.TryLoadDocument(content, null);
            return error == 0 || error == 4;
        }

        public bool IsPasswordProtected(string fileName)
        {
            byte[] content = ReadFile(fileName);
            return content != null && IsPasswordProtected(content);
        }

        public bool IsPasswordProtected(byte[] content)
        {
            return content != null && content.Length > 0 && NativeMethods.TryLoadDocument(content, null) == 4;
        }

        public bool IsValidPassword(string fileName, string password)
        {
            byte[] content = ReadFile(fileName);
            return content != null && IsValidPassword(content, password);
        }

        public bool IsValidPassword(byte[] content, string password)
        {
            return content != null && content.Length > 0 && NativeMethods.TryLoadDocument(content, password) == 0;
        }

        /// <summary>
        /// Opens the bytes, else the file; null with the reason in status when it can't be opened.
        /// </summary>
        internal PdfPrintDocument OpenDocument(byte[] content, string path, string password, bool applyPendingChanges, ref Status status)
        {
            status = OpenStatus(content, path, password);
            lastOpenStatus = status;
            if (status != Status.OK)
            {
                return null;
            }
            return content != null
                ? PdfPrintDocument.OpenDocument(content, password, applyPendingChanges, false, false, false)
                : PdfPrintDocument.OpenDocument(path, password, applyPendingChanges, false, false, false);
        }

        private Status OpenStatus(byte[] content, string path, string password)
        {
            if (content == null)
            {
                if (string.IsNullOrEmpty(path))
                {
                    return Status.FILENAME_NOT_SET;
                }
                if (!File.Exists(path))
                {
                    return Status.FILE_DOESNT_EXIST;
                }
                content = File.ReadAllBytes(path);
            }
            if (content.Length == 0)
            {
                return Status.INVALID_PDF;
            }
            switch (NativeMethods.TryLoadDocument(content, password))
            {
                case 0:
                    return Status.OK;
                case 4:
                    return string.IsNullOrEmpty(password) ? Status.PASSWORD_NOT_PROVIDED : Status.PASSWORD_INVALID;
                default:
                    return Status.INVALID_PDF;
            }
        }

        /// <summary>Printer settings from this object's print properties (used for several documents).</summary>
        internal PrinterSettings CreatePrinterSettings()
        {
            PrinterSettings settings = new PrinterSettings();
            if (!string.IsNullOrEmpty(PrinterName) && IsInstalledPrinter(PrinterName))
            {
                settings.PrinterName = PrinterName;
            }
            if (Copies > 0)
            {
                settings.Copies = Copies;
            }
            settings.DefaultPageSettings.Landscape = IsLandscape;
            settings.DefaultPageSettings.Color = PrintInColor;
            if (PaperSize != null)
            {
                settings.DefaultPageSettings.PaperSize = PaperSize;
            }
            if (PaperSource != null)
            {
                settings.DefaultPageSettings.PaperSource = PaperSource;
            }
            if (PrinterResolution != null)
            {
                settings.DefaultPageSettings.PrinterResolution = PrinterResolution;
            }
            return settings;
        }

        /// <summary>
        /// The Win32 job settings of a printer from PrinterSettings.
        /// </summary>
        internal static PageSettingsUtil BuildJobSettings(string printerName, PrinterSettings ps)
        {
            PageSettingsUtil job = new PageSettingsUtil(printerName);
            PdfPrintPageSettings page = job.GetPageSettings();
            page.Landscape = ps.DefaultPageSettings.Landscape;
            page.Color = ps.DefaultPageSettings.Color;
            page.PaperSize = ps.DefaultPageSettings.PaperSize;
            page.PaperSource = ps.DefaultPageSettings.PaperSource;
            page.PrinterResolution = ps.DefaultPageSettings.PrinterResolution;
            job.RebuildPageSettings();
            return job;
        }

        private Status PrintDocument(byte[] content, string path, PrinterSettings settings, string password, PdfWatermark watermark, string jobName)
        {
            if (!string.IsNullOrEmpty(PrinterName) && !IsInstalledPrinter(PrinterName))
            {
                return Status.PRINTER_DOESNT_EXIST;
            }
            PdfPrintDocument document = null;
            try
            {
                settings = settings ?? new PrinterSettings();
                if (!string.IsNullOrEmpty(PrinterName))
                {
                    settings.PrinterName = PrinterName;
                }
                if (!IsInstalledPrinter(settings.PrinterName) || !settings.IsValid)
                {
                    return Status.PRINTER_DOESNT_EXIST;
                }
                Status status = Status.OK;
                document = OpenDocument(content, path, password, true, ref status);
                if (document == null)
                {
                    return status;
                }
                status = CheckRange(Pages, document.Pages.Count);
                if (status != Status.OK)
                {
                    return status;
                }
                PaperSizeResolver resolver = new PaperSizeResolver(document);
                resolver.PrinterSettings = settings;
                if (!string.IsNullOrEmpty(jobName))
                {
                    resolver.DocumentName = jobName;
                }
                resolver.scaleType = Scale;
                resolver.customScale = CustomScale;
                resolver.margins = Margins;
                resolver.rangeType = RangeType;
                resolver.pageRange = Pages;
                resolver.drawWatermark = !licensed;
                resolver.orientation = IsAutoRotate ? PageRenderer.OrientationMode.Auto : (IsLandscape ? PageRenderer.OrientationMode.Landscape : PageRenderer.OrientationMode.Portrait);
                resolver.drawFrame = IsContentCentered;
                if (watermark != null)
                {
                    resolver.watermark = watermark;
                }
                resolver.SetUseSourcePaper(PageAutoSize);
                resolver.SetCreateCustomSize(AllowCustomSize);
                resolver.SetRotation(PdfRotation.Rotate0);
                resolver.printStatus = Status.OK;
                resolver.AddBeginPrintHandler((s, e) => DocumentPrintBegin?.Invoke(this, e));
                resolver.AddEndPrintHandler((s, e) => DocumentPrintEnd?.Invoke(this, e));
                resolver.AddPrintPageHandler((s, e) => DocumentPrintPageBegin?.Invoke(this, e));
                resolver.AddPrintPageDoneHandler((s, e) => DocumentPrintPageEnd?.Invoke(this, e));
                resolver.AddPageQuerySettingsHandler((s, e) => DocumentPageQuerySettings?.Invoke(this, e));
                currentResolver = resolver;
                resolver.Print();
                return resolver.printStatus;
            }
            catch (InvalidPrinterException ex)
            {
                Logger.Instance().Log(ex.ToString(), LogLevel.ERROR);
                return Status.PRINTER_DOESNT_EXIST;
            }
            catch (Exception ex)
            {
                Logger.Instance().Log(ex.ToString(), LogLevel.ERROR);
                return Status.UNKNOWN_ERROR;
            }
            finally
            {
                currentResolver = null;
                if (document != null)
                {
                    document.Dispose();
                }
            }
        }

        /// <summary>INVALID_PRINT_RANGE for a range text that is no range, PAGE_NUMBER_DOESNT_EXIST for a page past the end.</summary>
        private static Status CheckRange(string pages, int pageCount)
        {
            List<int> selected;
            try
            {
                selected = PageRangeCalculator.ParseRange(pages, pageCount);
            }
            catch (FormatException)
            {
                return Status.INVALID_PRINT_RANGE;
            }
            catch (OverflowException)
            {
                return Status.INVALID_PRINT_RANGE;
            }
            if (selected != null && selected.Exists(p => p > pageCount))
            {
                return Status.PAGE_NUMBER_DOESNT_EXIST;
            }
            return Status.OK;
        }

        private static bool IsInstalledPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                return false;
            }
            foreach (string installed in PrinterSettings.InstalledPrinters)
            {
                if (string.Equals(installed, printerName, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        private static byte[] ReadFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return null;
            }
            return File.ReadAllBytes(fileName);
        }
    }
}
