/*
 * Drives a Windows Forms print job for a PDF document. It picks the pages to print, fits each page
 * to a printer paper size and orientation, and reports progress through its own events.
 * PrintDocument calls OnBeginPrint once, then OnQueryPageSettings and OnPrintPage for each page,
 * then OnEndPrint. The first of these builds pageList and rewinds pageIndex; the middle pair both
 * read pageList[pageIndex], and only OnPrintPage advances it. OnQueryPageSettings leaves its
 * result in queriedPageSettings, which OnPrintPage reads for scale and margins. Changes to
 * landscape, paper size, source or resolution are also written into originalPageSettings, which
 * seeds every later page.
 */
using ElneVio;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

internal sealed class PaperSizeResolver : PrintDocument
{
    /// <summary>
    /// The PDF being printed, which supplies page sizes, counts and the file name for every event
    /// and log entry. It is readonly and the constructor rejects null, so it is always set.
    /// </summary>
    private readonly PdfPrintDocument document;

    /// <summary>
    /// Copied into queriedPageSettings on every page query, together with customScale and margins,
    /// so a page-query handler can override them for one page.
    /// </summary>
    public PdfPrint.ScaleTypes scaleType;

    public int customScale;
    public Margins margins;

    /// <summary>
    /// Together with pageRange, turned into pageList by PageRangeCalculator at the start of each
    /// job.
    /// </summary>
    public PdfPrint.RangeTypes rangeType;
    public string pageRange;
    public bool drawWatermark;
    /// <summary>
    /// Auto picks landscape per page by comparing the shape of the page with the shape of the
    /// paper. Any other mode sets landscape exactly when it is Landscape.
    /// </summary>
    public PageRenderer.OrientationMode orientation = PageRenderer.OrientationMode.Auto;
    public bool drawFrame = true;
    public PdfWatermark watermark = new PdfWatermark();
    /// <summary>
    /// One-based page numbers to print, in print order; pages are fetched with
    /// document.Pages[pageList[n] - 1].
    /// </summary>
    private List<int> pageList = new List<int>();
    /// <summary>
    /// Paper sizes already resolved, keyed by page size in points, so repeated page sizes skip the
    /// search through the printer's paper sizes.
    /// </summary>
    private Dictionary<SizeF, PaperSize> paperSizeCache = new Dictionary<SizeF, PaperSize>();
    private PdfRotation rotation;
    /// <summary>
    /// When no printer paper size is within tolerance, lets FindPaperSize build a custom paper size
    /// instead of returning null.
    /// </summary>
    private bool createCustomSize;
    /// <summary>
    /// When set, each page is printed on the printer paper size closest to the PDF page's own size.
    /// </summary>
    private bool useSourcePaper;
    /// <summary>
    /// Position in pageList of the next page to print. After the job it equals the number of pages
    /// printed, which OnEndPrint uses to detect an early stop.
    /// </summary>
    private int pageIndex;

    /// <summary>
    /// Reported in the end event; OnEndPrint replaces it with PRINTING_CANCELLED when fewer pages
    /// than selected were printed.
    /// </summary>
    public PdfPrint.Status printStatus;
    private EventHandler<PdfPrint.DocumentPrintBeginEventArgs> beginPrintHandler;
    private EventHandler<PdfPrint.DocumentPrintEndEventArgs> endPrintHandler;
    private EventHandler<PdfPrint.DocumentPrintPageEventArgs> printPageHandler;
    private EventHandler<PdfPrint.DocumentPrintPageEventArgs> printPageDoneHandler;
    private EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> pageQuerySettingsHandler;
    /// <summary>
    /// Captured at the first page query of this instance and kept afterwards. Orientation, paper,
    /// source and resolution changes are written into it, so each later page starts from them.
    /// </summary>
    private PdfPrintPageSettings originalPageSettings; //original pdfpage settings
    /// <summary>
    /// Working copy for one page, rebuilt from originalPageSettings on every query. OnPrintPage
    /// reads its scale, custom scale and margins.
    /// </summary>
    private PdfPrintPageSettings queriedPageSettings; //queried pdfpage settings
    /// <summary>
    /// Set when a page-query handler cancels; OnPrintPage then ends the job without drawing.
    /// OnBeginPrint clears it for the next job.
    /// </summary>
    public bool printCancelled;

    /// <summary>
    /// Throws ArgumentNullException when no document is given. StandardPrintController prints
    /// without the progress dialog that Windows Forms shows by default.
    /// </summary>
    public PaperSizeResolver(PdfPrintDocument printDocument)
    {
        if (printDocument == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-1509008704));
        }
        PrintController = new StandardPrintController();
        document = printDocument;
        Logger.Instance().Log(ResourceStrings.Lookup(-1509007540) + document.FileName, LogLevel.INFO);
    }
    public PdfRotation GetRotation()
    {
        return rotation;
    }

    public void SetRotation(PdfRotation value)
    {
        rotation = value;
    }

    public bool GetCreateCustomSize()
    {
        return createCustomSize;
    }

    public void SetCreateCustomSize(bool value)
    {
        createCustomSize = value;
    }

    public bool GetUseSourcePaper()
    {
        return useSourcePaper;
    }

    public void SetUseSourcePaper(bool value)
    {
        useSourcePaper = value;
    }

    /// <summary>
    /// Adds a handler without a lock. Delegate.Combine builds a new delegate, and CompareExchange
    /// stores it only if the field still holds the value read. If another thread changed the field
    /// meanwhile, the loop retries with the newer value, so no handler is lost. The other Add and
    /// Remove methods use the same loop.
    /// </summary>
    public void AddBeginPrintHandler(EventHandler<PdfPrint.DocumentPrintBeginEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPrintBeginEventArgs> current = beginPrintHandler;
        EventHandler<PdfPrint.DocumentPrintBeginEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPrintBeginEventArgs> value = (EventHandler<PdfPrint.DocumentPrintBeginEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref beginPrintHandler, value, comparand);
        } while (current != comparand);
    }

    /// <summary>
    /// Same retry loop with Delegate.Remove; removing a handler that was never added leaves the
    /// list as it was.
    /// </summary>
    public void RemoveBeginPrintHandler(EventHandler<PdfPrint.DocumentPrintBeginEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPrintBeginEventArgs> current = beginPrintHandler;
        EventHandler<PdfPrint.DocumentPrintBeginEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPrintBeginEventArgs> value = (EventHandler<PdfPrint.DocumentPrintBeginEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref beginPrintHandler, value, comparand);
        }
        while (current != comparand);
    }

    public void AddEndPrintHandler(EventHandler<PdfPrint.DocumentPrintEndEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPrintEndEventArgs> current = endPrintHandler;
        EventHandler<PdfPrint.DocumentPrintEndEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPrintEndEventArgs> value = (EventHandler<PdfPrint.DocumentPrintEndEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref endPrintHandler, value, comparand);
        } while (current != comparand);
    }

    public void RemoveEndPrintHandler(EventHandler<PdfPrint.DocumentPrintEndEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPrintEndEventArgs> current = endPrintHandler;
        EventHandler<PdfPrint.DocumentPrintEndEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPrintEndEventArgs> value = (EventHandler<PdfPrint.DocumentPrintEndEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref endPrintHandler, value, comparand);
        }
        while (current != comparand);
    }

    public void AddPrintPageHandler(EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> current = printPageHandler;
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPrintPageEventArgs> value = (EventHandler<PdfPrint.DocumentPrintPageEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref printPageHandler, value, comparand);
        }
        while (current != comparand);
    }

    public void RemovePrintPageHandler(EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> current = printPageHandler;
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPrintPageEventArgs> value = (EventHandler<PdfPrint.DocumentPrintPageEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref printPageHandler, value, comparand);
        }
        while (current != comparand);
    }

    public void AddPrintPageDoneHandler(EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> current = printPageDoneHandler;
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPrintPageEventArgs> value = (EventHandler<PdfPrint.DocumentPrintPageEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref printPageDoneHandler, value, comparand);
        }
        while (current != comparand);
    }

    public void RemovePrintPageDoneHandler(EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> current = printPageDoneHandler;
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPrintPageEventArgs> value = (EventHandler<PdfPrint.DocumentPrintPageEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref printPageDoneHandler, value, comparand);
        }
        while (current != comparand);
    }

    public void AddPageQuerySettingsHandler(EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> current = pageQuerySettingsHandler;
        EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> value = (EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref pageQuerySettingsHandler, value, comparand);
        } while (current != comparand);
    }

    public void RemovePageQuerySettingsHandler(EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> handler)
    {
        EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> current = pageQuerySettingsHandler;
        EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> value = (EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref pageQuerySettingsHandler, value, comparand);
        }
        while (current != comparand);
    }
    /// <summary>
    /// Returns the printer paper size matching a page size given in points, a new custom size, or
    /// null.
    /// </summary>
    internal static PaperSize FindPaperSize(PrinterSettings printerSettings, SizeF pageSize, ref Dictionary<SizeF, PaperSize> cache, bool createCustom)
    {
        // Reuses a cached result unless it is a custom size and createCustom is now false. In that
        // case the search runs again, and a failed search leaves the cached custom entry in place.
        if (cache.ContainsKey(pageSize) && cache[pageSize].Kind != PaperKind.Custom | createCustom)
        {
            return cache[pageSize];
        }
        PaperSize paperSize = null;
        // Converts points (1/72 inch) to the hundredths of an inch that PaperSize uses: an A4 page
        // of 595 x 842 points becomes 826 x 1169.
        int width = (int)Math.Round(pageSize.Width / 72f * 100f, 0);
        int height = (int)Math.Round(pageSize.Height / 72f * 100f);
        // Swaps to portrait so a wide page is matched against the same paper as its upright form;
        // orientation is set separately in OnQueryPageSettings.
        if (width > height)
        {
            int swap = width;
            width = height;
            height = swap;
        }

        float smallestDifference = float.MaxValue;
        // Keeps the paper with the smallest sum of width and height differences and stops early on
        // an exact match. Against Letter at 850 x 1100, the A4 values above differ by 24 + 69 =
        // 93.
        foreach (PaperSize candidate in printerSettings.PaperSizes)
        {
            float difference = Math.Abs(candidate.Width - width) + Math.Abs(candidate.Height - height);
            if (smallestDifference > difference)
            {
                smallestDifference = difference;
                paperSize = candidate;
                if (smallestDifference == 0f)
                {
                    break;
                }
            }
        }

        // Only a total difference of at most 2 hundredths of an inch counts as a match, so the A4
        // page above would not take Letter.
        if (smallestDifference > 2f)
        {
            paperSize = null;
        }

        // The custom size keeps the portrait dimensions computed above.
        if (createCustom && smallestDifference > 2f)
        {
            paperSize = new PaperSize(ResourceStrings.Lookup(-1508967074), width, height);
        }

        // Null results are not cached, so an unmatched size is searched again for its next page.
        if (paperSize != null)
        {
            cache[pageSize] = paperSize;
        }

        return paperSize;
    }
    /// <summary>
    /// Reads the handler field once into a local, so a handler removed on another thread between
    /// the check and the call cannot leave a null to invoke. The other Raise methods do the same.
    /// </summary>
    protected void RaisePrintBegin(PdfPrint.DocumentPrintBeginEventArgs e)
    {
        EventHandler<PdfPrint.DocumentPrintBeginEventArgs> handler = beginPrintHandler;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    protected void RaisePrintEnd(PdfPrint.DocumentPrintEndEventArgs e)
    {
        EventHandler<PdfPrint.DocumentPrintEndEventArgs> handler = endPrintHandler;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    protected void RaisePrintPage(PdfPrint.DocumentPrintPageEventArgs e)
    {
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler = printPageHandler;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    protected void RaisePrintPageDone(PdfPrint.DocumentPrintPageEventArgs e)
    {
        EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler = printPageDoneHandler;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    protected void RaisePageQuerySettings(PdfPrint.DocumentPageQuerySettingsEventArgs e)
    {
        EventHandler<PdfPrint.DocumentPageQuerySettingsEventArgs> handler = pageQuerySettingsHandler;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    /// <summary>
    /// Rebuilds pageList from the range settings and the printer, announces the job with total and
    /// selected page counts, and rewinds pageIndex and clears an earlier job's cancel for the new job.
    /// </summary>
    protected override void OnBeginPrint(PrintEventArgs e)
    {
        Logger.Instance().Log(ResourceStrings.Lookup(-1509008803) + document.FileName, LogLevel.MEDIUM);
        PageRangeCalculator.Calculate(ref pageList, pageRange, rangeType, document.Pages.Count, PrinterSettings);
        RaisePrintBegin(new PdfPrint.DocumentPrintBeginEventArgs(document, document.FileName, document.FileContent, document.Pages.Count, pageList.Count, PrinterSettings.PrinterName, 0));
        pageIndex = 0;
        printCancelled = false;
        // With nothing selected, the job is cancelled here, before any page query or page print
        // that would index pageList[pageIndex].
        if (pageList.Count == 0)
        {
            e.Cancel = true;
        }
        // Mono keeps the job's orientation for every page (a page query's change is not honoured):
        // the job takes the orientation the first page asks for.
        else if (Environment.OSVersion.Platform == PlatformID.Unix)
        {
            SizeF firstPage = document.Pages[pageList[0] - 1].OriginalSizeFor72DPI;
            PaperSize paper = DefaultPageSettings.PaperSize;
            DefaultPageSettings.Landscape = orientation == PageRenderer.OrientationMode.Auto
                ? (paper.Width > paper.Height) != (firstPage.Width > firstPage.Height)
                : orientation == PageRenderer.OrientationMode.Landscape;
        }
        Logger.Instance().Log(string.Concat(new object[]
        {
            ResourceStrings.Lookup(-1509008786),
            e.Cancel.ToString(),
            ResourceStrings.Lookup(-1509008710),
            document.FileName,
            ResourceStrings.Lookup(-1509008727),
            pageList.Count
        }), LogLevel.MEDIUM);
    }

    protected override void OnEndPrint(PrintEventArgs e)
    {
        Logger.Instance().Log(ResourceStrings.Lookup(-1509008693) + document.FileName, LogLevel.MEDIUM);
        // Fewer pages printed than selected means the job stopped early. pageIndex is then passed
        // as the count of pages printed.
        if (pageIndex < pageList.Count)
        {
            printStatus = PdfPrint.Status.PRINTING_CANCELLED;
        }
        RaisePrintEnd(new PdfPrint.DocumentPrintEndEventArgs(document, document.FileName, document.FileContent, document.Pages.Count, pageIndex, printStatus, PrinterSettings.PrinterName, 0));
        Logger.Instance().Log(ResourceStrings.Lookup(-1509008665) + document.FileName, LogLevel.INFO);
    }

    protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
    {
        // Only the first query of this instance captures the printer's settings. Later pages start
        // from this stored copy, including changes written back below.
        if (originalPageSettings == null)
        {
            originalPageSettings = PageSettingsUtil.ConvertFromStandardPageSettings(e.PageSettings);
        }
        // A fresh copy for each page, so per-page scale and margins do not carry over from the
        // previous page.
        queriedPageSettings = originalPageSettings.Copy();
        Logger.Instance().Log(ResourceStrings.Lookup(-1509007367), LogLevel.MEDIUM);

        if (GetUseSourcePaper())
        {
            Logger.Instance().Log(ResourceStrings.Lookup(-1509008621), LogLevel.MEDIUM);
            // Page numbers in pageList are one-based, hence the - 1.
            PdfPage pdfPage = document.Pages[pageList[pageIndex] - 1];
            PaperSize paperSize = FindPaperSize(PrinterSettings, pdfPage.OriginalSizeFor72DPI, ref paperSizeCache, GetCreateCustomSize());
            // The printer's paper is replaced only when the found size differs from the current
            // one. FindPaperSize may return null when nothing matches and custom sizes are off.
            if (PaperSizeComparer.AreDifferent(paperSize, queriedPageSettings.PaperSize))
            {
                e.PageSettings.PaperSize = paperSize;
                queriedPageSettings.PaperSize = paperSize;
            }
            Logger.Instance().Log(ResourceStrings.Lookup(-1509008585), LogLevel.MEDIUM);
        }
        if (orientation == PageRenderer.OrientationMode.Auto)
        {
            Logger.Instance().Log(ResourceStrings.Lookup(-1509008556), LogLevel.MEDIUM);
            PdfPage pdfPage = document.Pages[pageList[pageIndex] - 1];
            // Reads e.PageSettings, so any paper size just chosen above is the one measured.
            bool paperIsWide = e.PageSettings.PaperSize.Width > e.PageSettings.PaperSize.Height;
            Logger.Instance().Log(ResourceStrings.Lookup(-1509008568), LogLevel.MEDIUM);
            bool pageIsWide = pdfPage.OriginalSizeFor72DPI.Width > pdfPage.OriginalSizeFor72DPI.Height;
            // Landscape is needed when paper and page differ in shape. An 842 x 595 point page on
            // 850 x 1100 paper gives paperIsWide false and pageIsWide true, so landscape is true.
            bool landscape = !(paperIsWide == pageIsWide);
            if (queriedPageSettings.Landscape != landscape)
            {
                e.PageSettings.Landscape = landscape;
                // Also stored in originalPageSettings, so the next page's copy starts with this
                // orientation.
                originalPageSettings.Landscape = landscape;
                queriedPageSettings.Landscape = landscape;
            }
            Logger.Instance().Log(ResourceStrings.Lookup(-1509008531), LogLevel.MEDIUM);
        }
        else if (queriedPageSettings.Landscape != (orientation == PageRenderer.OrientationMode.Landscape))
        {
            // Fixed modes change settings only when they disagree with the current landscape flag;
            // every mode other than Landscape means portrait.
            bool landscape = orientation == PageRenderer.OrientationMode.Landscape;
            e.PageSettings.Landscape = landscape;
            originalPageSettings.Landscape = landscape;
            queriedPageSettings.Landscape = landscape;
        }
        // Scale, custom scale and margins are not printer settings. They reach OnPrintPage only
        // through queriedPageSettings.
        queriedPageSettings.Scale = scaleType;
        queriedPageSettings.CustomScale = customScale;
        queriedPageSettings.Margins = margins;
        PdfPrint.QueryPageSettingsEventArgs qpsea = new PdfPrint.QueryPageSettingsEventArgs(queriedPageSettings, document);
        // Snapshot taken before the event, so changes that handlers make to queriedPageSettings
        // can be detected afterwards.
        PdfPrintPageSettings pageSettings = queriedPageSettings.Copy();
        // Passes pageIndex as the position in the selection and pageList[pageIndex] as the
        // one-based page number.
        PdfPrint.DocumentPageQuerySettingsEventArgs pqsea = new PdfPrint.DocumentPageQuerySettingsEventArgs(document, document.FileName, document.FileContent, pageIndex, pageList[pageIndex], pageList.Count, qpsea, PrinterSettings.PrinterName, 0);
        RaisePageQuerySettings(pqsea);
        // A cancelling handler stops the whole job: e.Cancel ends it, and printCancelled makes any
        // further OnPrintPage call return at once.
        if (pqsea.QueryPageSettingsEventArgs.Cancel)
        {
            printCancelled = true;
            e.Cancel = true;
        }
        else
        {
            // Handler changes to printer-level settings are pushed to e.PageSettings and to
            // originalPageSettings, so they also hold for later pages.
            if (PageSettingsUtil.ArePageSettingsDifferent(pageSettings, queriedPageSettings))
            {
                if (pageSettings.Landscape != queriedPageSettings.Landscape)
                {
                    e.PageSettings.Landscape = queriedPageSettings.Landscape;
                    originalPageSettings.Landscape = queriedPageSettings.Landscape;
                }

                // Compared by reference, so a change is seen when the handler assigns a different
                // object.
                if (!ReferenceEquals(pageSettings.PaperSize, queriedPageSettings.PaperSize))
                {
                    e.PageSettings.PaperSize = queriedPageSettings.PaperSize;
                    originalPageSettings.PaperSize = queriedPageSettings.PaperSize;
                }

                if (!ReferenceEquals(pageSettings.PaperSource, queriedPageSettings.PaperSource))
                {
                    e.PageSettings.PaperSource = queriedPageSettings.PaperSource;
                    originalPageSettings.PaperSource = queriedPageSettings.PaperSource;
                }

                if (!ReferenceEquals(pageSettings.PrinterResolution, queriedPageSettings.PrinterResolution))
                {
                    e.PageSettings.PrinterResolution = queriedPageSettings.PrinterResolution;
                    originalPageSettings.PrinterResolution = queriedPageSettings.PrinterResolution;
                }
            }
        }
        Logger.Instance().Log(ResourceStrings.Lookup(-1509009250), LogLevel.MEDIUM);
    }

    protected override void OnPrintPage(PrintPageEventArgs e)
    {
        Logger.Instance().Log(ResourceStrings.Lookup(-1509009220), LogLevel.MEDIUM);
        // After a cancelling page query, ends the job without drawing or raising page events.
        if (printCancelled)
        {
            Logger.Instance().Log(ResourceStrings.Lookup(-1509009196), LogLevel.INFO);
            e.HasMorePages = false;
            return;
        }
        // Kept before pageIndex advances, so the done event names the page just printed.
        int printedIndex = pageIndex;
        Logger.Instance().Log(ResourceStrings.Lookup(-1509009162) + document.FileName + ResourceStrings.Lookup(-1509009176) + pageIndex, LogLevel.MEDIUM);
        RaisePrintPage(new PdfPrint.DocumentPrintPageEventArgs(document, printedIndex, pageList[pageIndex], pageList.Count, PrinterSettings.PrinterName, 0));
        if (pageIndex < pageList.Count)
        {
            // Draws page pageList[pageIndex] within the page bounds, using the scale, custom scale
            // and margins settled in the preceding query.
            PageRenderer.PrintPage(e, drawWatermark, watermark, document, pageList, pageIndex, queriedPageSettings.Scale, queriedPageSettings.CustomScale, drawFrame, queriedPageSettings.Margins, GetRotation(), e.PageSettings.Bounds);
            pageIndex++;
        }
        Logger.Instance().Log(ResourceStrings.Lookup(-1509008510) + document.FileName + ResourceStrings.Lookup(-1509009176) + pageIndex, LogLevel.MEDIUM);
        // The printer keeps calling the query and print methods while this is true. With 3
        // selected pages it is true after indexes 0 and 1 and false after 2.
        e.HasMorePages = (pageIndex < pageList.Count);
        Logger.Instance().Log(ResourceStrings.Lookup(-1509008470) + document.FileName + ResourceStrings.Lookup(-1509009176) + pageIndex, LogLevel.MEDIUM);
        // Disposing the printer's Graphics kills Mono's CUPS printing (cairo_show_page): Windows only.
        if (!e.HasMorePages && Environment.OSVersion.Platform != PlatformID.Unix)
        {
            e.Graphics.Dispose();
        }
        Logger.Instance().Log(ResourceStrings.Lookup(-1509008399) + document.FileName + ResourceStrings.Lookup(-1509009176) + pageIndex, LogLevel.MEDIUM);
        Logger.Instance().Log(ResourceStrings.Lookup(-1509008923) + document.FileName + ResourceStrings.Lookup(-1509009176) + pageIndex + ResourceStrings.Lookup(-1509008869) + e.HasMorePages.ToString(), LogLevel.MEDIUM);
        // Raised last for each page, after HasMorePages is decided.
        RaisePrintPageDone(new PdfPrint.DocumentPrintPageEventArgs(document, printedIndex, pageList[printedIndex], pageList.Count, PrinterSettings.PrinterName, 0));
    }
}
