/*
 * Keeps one PDF document together with its view state (current page, zoom, rotation, scroll,
 * selection, history, restriction flags) and draws its pages from a small bitmap cache. DrawPage
 * runs during painting: it draws cached bitmaps, paints white placeholders for missing pages and
 * queues them in pendingPages. It also starts a 50 ms WinForms timer whose tick picks the newest
 * unstarted request and renders it on a new thread through RenderPage. RenderPage stores the
 * bitmap in renderedPages, drops the request and invalidates the host control so the next paint
 * finds it. Both lists are shared between the UI thread and the workers; they are locked on
 * themselves, renderedPages first. Text selection, hit testing and highlighting turn page-space
 * rectangles into control pixels through ToScreenRect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ElneVio;
using PdfViewerNet;
using System.Windows.Forms;
using System.Threading;
using System.Security;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Security.Permissions;

/// <summary>
/// Base viewer over a PdfPrintDocument. Its virtual members (ResetView, PaintOverlay,
/// GetCharAtPoint, the IsOver…At and Get…At point overloads, PaintCursorOverlay, OnPageDisplayed,
/// RefreshLayout) return false, null, an empty character or nothing here, so any real hit testing
/// or layout comes from subclasses.
/// </summary>
class PageViewer
{
    /// <summary>
    /// Pages are reached 1-based throughout, as Document.Pages[pageNumber - 1], so every page
    /// number passed to this class must lie between 1 and Pages.Count.
    /// </summary>
    internal PdfPrintDocument Document;
    /// <summary>
    /// Drawn onto each freshly rendered bitmap in RenderPage, but only when it is non-null and its
    /// IsSet flag is true.
    /// </summary>
    private PdfWatermark watermark;
    /// <summary>
    /// Overrides the other flags: when true, IsPrintBlocked and IsCopyBlocked report true and
    /// CanExtractText refuses, whatever printBlocked, copyBlocked or the document permissions say.
    /// </summary>
    private bool restricted;
    private bool printBlocked;
    private bool copyBlocked;
    /// <summary>
    /// RenderPage stamps a notice string on every rendered page unless this is DoNotNote or
    /// Confidential.
    /// </summary>
    private LicenseManager.DisplayMode displayMode;
    private PageViewType pageViewType;
    protected PdfBookmarkCollection Bookmarks;
    private bool thumbnailMode;
    /// <summary>
    /// Zero means not yet measured; GetDpiScale fills it from the host control on first use and
    /// keeps it afterwards.
    /// </summary>
    private float dpiScale;
    /// <summary>
    /// This cache, PermissionProperties and Attachments start null and are filled lazily from
    /// Document. ClearPropertyCaches resets only the two property dictionaries.
    /// </summary>
    protected Dictionary<string, string> DocumentProperties;
    protected Dictionary<string, string> PermissionProperties;
    protected List<string> Attachments;
    protected Control HostControl;
    protected string FilePath;
    /// <summary>
    /// Raw bytes and password are only stored and handed on (CopyStateTo, the getters); nothing in
    /// this class reads them to open the document.
    /// </summary>
    protected byte[] DocumentData;
    protected string DocumentPassword;
    private float layoutHeight;
    private float marginTop;
    private float layoutWidth;
    /// <summary>
    /// GetZoomToFit returns this value as stored; no member of this class writes it.
    /// </summary>
    protected float ZoomToFit;
    private int rotation;
    /// <summary>
    /// Checked between the steps of RenderPage so workers give up quickly. ResetRendering sets it,
    /// and nothing in this class sets it back to false, so later RenderPage calls return early.
    /// </summary>
    protected bool isStopped;
    private Annotation activeAnnotation;
    /// <summary>
    /// Scroll offsets in layout pixels. GetViewportBounds uses them as the viewport origin, which
    /// ToScreenRect and DrawPage subtract from page positions.
    /// </summary>
    protected int ScrollY;
    protected int ScrollX;
    private bool hasHorizontalScroll;
    private bool hasVerticalScroll;
    private int maxScrollY;
    private int maxScrollX;
    /// <summary>
    /// 1-based page number; SetCurrentPage records the value it replaces in PreviousPage.
    /// </summary>
    protected int CurrentPage = 1;
    /// <summary>
    /// Black at alpha 100 of 255, so the notice text is drawn semi-transparent over the page.
    /// </summary>
    private Brush noticeBrush = new SolidBrush(Color.FromArgb(100, Color.Black));
    /// <summary>
    /// The font family comes from a resource string; the size is 12.75 pt bold, and the last
    /// argument is the GDI character set byte, passed through as given.
    /// </summary>
    private Font noticeFont = new Font(ResourceStrings.GetString(-1509004574), 12.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
    /// <summary>
    /// Cached viewport rectangle; GetViewportBounds rebuilds it only when the scroll offsets or the
    /// host control size differ from the stored values.
    /// </summary>
    private RectangleF viewportBounds = RectangleF.Empty;
    /// <summary>
    /// -1 until GetBestFitPage first runs; after that the stored page number is returned without
    /// looking at the control size again.
    /// </summary>
    private int bestFitPage = -1;
    /// <summary>
    /// -1 means no search hit is recorded; both values are only stored, read and copied by
    /// CopyStateTo.
    /// </summary>
    private int searchMatchIndex = -1;
    private int searchPage = -1;
    public int PreviousPage = 1;
    /// <summary>
    /// Finished bitmaps, oldest first. RenderPage evicts index 0 once the count reaches
    /// maxCachedPages + 1, so at most 6 entries exist with the default of 5. Access is guarded by
    /// lock(renderedPages).
    /// </summary>
    protected List<PageImage> renderedPages = new List<PageImage>();
    /// <summary>
    /// WinForms timer, so OnRenderTimerTick runs on the UI thread. DrawPage enables it, and the
    /// tick handler disables it once pendingPages is empty.
    /// </summary>
    protected System.Windows.Forms.Timer renderTimer = new System.Windows.Forms.Timer();
    /// <summary>
    /// Pages DrawPage asked for that are not cached yet, newest at the end. Each entry carries a
    /// RenderStarted flag so a page is handed to only one worker. Guarded by lock(pendingPages).
    /// </summary>
    protected List<PageImage> pendingPages = new List<PageImage>();
    /// <summary>
    /// Limits both queues: DrawPage trims pendingPages to this many entries, and RenderPage lets
    /// renderedPages grow to this plus one before evicting.
    /// </summary>
    protected int maxCachedPages = 5;
    /// <summary>
    /// Every worker created by CreateRenderThread is recorded here so that ResetRendering can join
    /// it.
    /// </summary>
    protected List<Thread> renderThreads = new List<Thread>();
    private Color highlightColor = Color.FromArgb(80, 0, 125, 125);
    /// <summary>
    /// Starts with the same colour as highlightColor. SetHighlightColor replaces both together, and
    /// the brush fills selection, word and annotation highlights.
    /// </summary>
    protected Brush highlightBrush = new SolidBrush(Color.FromArgb(80, 0, 125, 125));
    /// <summary>
    /// Current text selection, in page order. BuildTextRuns relies on that order to group
    /// neighbouring characters into runs. CopyStateTo shares this list object with the target
    /// viewer.
    /// </summary>
    protected List<PageCharacter> selectedChars = new List<PageCharacter>();
    /// <summary>
    /// Page numbers for back and forward navigation, with historyIndex pointing at the current
    /// entry; -1 means empty. Nothing in this class appends entries.
    /// </summary>
    public List<int> pageHistory = new List<int>();
    private int historyIndex = -1;
    /// <summary>
    /// -1 marks an unset zoom. Otherwise 1.0 is 100 percent; ZoomToNextStep and ZoomToPreviousStep
    /// convert it to percent by multiplying by 100.
    /// </summary>
    protected float Zoom = -1F;
    /// <summary>
    /// Filled by UpdateMaxZoom from the largest page and a fixed pixel budget.
    /// </summary>
    protected float MaxZoom = -1F;
    /// <summary>
    /// Leaves every field at its initializer. Document and HostControl stay null until something
    /// assigns them, for example CopyStateTo on this instance as the target.
    /// </summary>
    public PageViewer()
    {
    }
    public PageViewer(string fileName, int width, int height, ref float zoom)
    {
    }
    public int GetCurrentPage()
    {
        return CurrentPage;
    }
    /// <summary>
    /// No range check is made; the page that was current is kept in PreviousPage before the new
    /// value is stored.
    /// </summary>
    public void SetCurrentPage(int pageNumber)
    {
        PreviousPage = CurrentPage;
        CurrentPage = pageNumber;
    }
    public PdfWatermark GetWatermark()
    {
        return watermark;
    }
    public void SetWatermark(PdfWatermark value)
    {
        watermark = value;
    }
    public bool IsRestricted()
    {
        return restricted;
    }
    public void SetRestricted(bool value)
    {
        restricted = value;
    }
    /// <summary>
    /// Restricted takes priority: with restricted true the result is true even when printBlocked is
    /// false.
    /// </summary>
    public bool IsPrintBlocked()
    {
        return restricted || printBlocked;
    }
    public void SetPrintBlocked(bool value)
    {
        printBlocked = value;
    }
    /// <summary>
    /// Same rule as IsPrintBlocked, applied to copying.
    /// </summary>
    public bool IsCopyBlocked()
    {
        return restricted || copyBlocked;
    }
    public void SetCopyBlocked(bool value)
    {
        copyBlocked = value;
    }
    public LicenseManager.DisplayMode GetDisplayMode()
    {
        return displayMode;
    }
    public void SetDisplayMode(LicenseManager.DisplayMode value)
    {
        displayMode = value;
    }
    public PageViewType GetPageViewType()
    {
        return pageViewType;
    }
    public void SetPageViewType(PageViewType value)
    {
        pageViewType = value;
    }
    /// <summary>
    /// Read from Document on the first call and cached. Document must be set by then; CopyStateTo
    /// passes the cached collection on to the target.
    /// </summary>
    public PdfBookmarkCollection GetBookmarks()
    {
        if (Bookmarks == null)
        {
            Bookmarks = Document.Bookmarks;
        }

        return Bookmarks;
    }
    public bool IsThumbnailMode()
    {
        return thumbnailMode;
    }
    public void EnableThumbnailMode(bool value)
    {
        thumbnailMode = value;
    }
    /// <summary>
    /// Measured once from a Graphics of the host control, relative to the 96 DPI baseline. For
    /// example, a DpiX of 144 gives 1.5. The Graphics is disposed in finally even if reading DpiX
    /// throws.
    /// </summary>
    public float GetDpiScale()
    {
        if (dpiScale == 0)
        {
            Graphics graphics = HostControl.CreateGraphics();
            try
            {
                float dpiX = graphics.DpiX;
                dpiScale = dpiX / 96;
            }
            finally
            {
                graphics.Dispose();
            }
        }

        return dpiScale;
    }
    /// <summary>
    /// Built once from Document.DocumentProperties. Each raw key is looked up in the long code map,
    /// and the resulting resource key is looked up in the reverse code map; a non-blank trimmed
    /// result replaces the key as display name. Dictionary.Add throws ArgumentException if two raw
    /// keys end up with the same display name.
    /// </summary>
    public Dictionary<string, string> GetDocumentProperties()
    {
        if (DocumentProperties == null)
        {
            Dictionary<string, string> properties = Document.DocumentProperties;
            DocumentProperties = new Dictionary<string, string>();
            string resourceKey;
            foreach (string key in properties.Keys)
            {
                var value = properties[key];
                var displayName = key;
                // Keys missing from either map, or mapped to a null or blank text, keep their raw
                // name.
                if (LayoutHelper.GetLongCodeMap().ContainsKey(key))
                {
                    resourceKey = LayoutHelper.GetLongCodeMap()[key];
                    if (LayoutHelper.GetReverseCodeMap().ContainsKey(resourceKey))
                    {
                        // A null mapped text counts as empty, so it fails the IsNullOrEmpty test
                        // below and the raw key is kept.
                        var localized = LayoutHelper.GetReverseCodeMap()[resourceKey] == null ? string.Empty : LayoutHelper.GetReverseCodeMap()[resourceKey].Trim();
                        if (!string.IsNullOrEmpty(localized))
                        {
                            displayName = localized;
                        }
                    }
                }

                // Values are stored unchanged; only the keys are translated here, unlike
                // GetPermissionProperties.
                DocumentProperties.Add(displayName, value);
            }
        }

        return DocumentProperties;
    }
    /// <summary>
    /// Same lazy build as GetDocumentProperties, but it uses the short code map. It translates both
    /// the permission name and its value, so a value such as a yes/no code can also come out as
    /// display text.
    /// </summary>
    public Dictionary<string, string> GetPermissionProperties()
    {
        if (PermissionProperties == null)
        {
            Dictionary<string, string> permissions = Document.GetPermissionProperties();
            PermissionProperties = new Dictionary<string, string>();
            string value, keyResource;
            foreach (string key in permissions.Keys)
            {
                value = permissions[key];
                var displayName = key;
                if (LayoutHelper.GetShortCodeMap().ContainsKey(key))
                {
                    keyResource = LayoutHelper.GetShortCodeMap()[key];
                    if (LayoutHelper.GetReverseCodeMap().ContainsKey(keyResource))
                    {
                        var localizedKey = LayoutHelper.GetReverseCodeMap()[keyResource] == null ? string.Empty : LayoutHelper.GetReverseCodeMap()[keyResource].Trim();
                        if (!string.IsNullOrEmpty(localizedKey))
                        {
                            displayName = localizedKey;
                        }
                    }
                }

                // Values go through the same two lookups as the key; an unmapped or blank result
                // leaves the raw value.
                if (LayoutHelper.GetShortCodeMap().ContainsKey(value))
                {
                    var valueResource = LayoutHelper.GetShortCodeMap()[value];
                    if (LayoutHelper.GetReverseCodeMap().ContainsKey(valueResource))
                    {
                        var localizedValue = LayoutHelper.GetReverseCodeMap()[valueResource] == null ? string.Empty : LayoutHelper.GetReverseCodeMap()[valueResource].Trim();
                        if (!string.IsNullOrEmpty(localizedValue))
                        {
                            value = localizedValue;
                        }
                    }
                }

                PermissionProperties.Add(displayName, value);
            }
        }

        return PermissionProperties;
    }
    /// <summary>
    /// The next GetDocumentProperties or GetPermissionProperties call rebuilds from Document.
    /// Bookmarks and Attachments stay cached.
    /// </summary>
    public void ClearPropertyCaches()
    {
        PermissionProperties = null;
        DocumentProperties = null;
    }
    /// <summary>
    /// Read from Document once and cached; later changes to the document's attachments are not
    /// picked up.
    /// </summary>
    public List<string> GetAttachments()
    {
        if (Attachments == null)
        {
            Attachments = Document.GetAttachmentNames();
        }

        return Attachments;
    }
    /// <summary>
    /// Moves the document and view state to another viewer. Lists, the brush, the watermark and the
    /// Document are shared by reference, so clearing selectedChars in place or adding to
    /// pageHistory affects both viewers. Render caches, scroll offsets, layout sizes, permission
    /// properties and attachments are not transferred, so the target starts with empty bitmap
    /// queues.
    /// </summary>
    public void CopyStateTo(PageViewer target)
    {
        target.SetCurrentPage(CurrentPage);
        target.HostControl = HostControl;
        target.Document = Document;
        target.Bookmarks = Bookmarks;
        target.Zoom = Zoom;
        target.FilePath = FilePath;
        target.DocumentData = DocumentData;
        target.DocumentPassword = DocumentPassword;
        target.selectedChars = selectedChars;
        target.highlightBrush = highlightBrush;
        target.highlightColor = highlightColor;
        target.searchPage = searchPage;
        target.searchMatchIndex = searchMatchIndex;
        // Overwrites the PreviousPage that SetCurrentPage just set from the target's old page, so
        // the target's previous and current page are equal.
        target.PreviousPage = CurrentPage;
        target.DocumentProperties = DocumentProperties;
        target.historyIndex = historyIndex;
        target.pageHistory = pageHistory;
        target.rotation = rotation;
        target.activeAnnotation = activeAnnotation;
        target.restricted = restricted;
        target.displayMode = displayMode;
        target.thumbnailMode = thumbnailMode;
        target.watermark = watermark;
        // Passes on the combined results, so a restricted source leaves the target with
        // copyBlocked and printBlocked set to true as well as restricted.
        target.SetCopyBlocked(IsCopyBlocked());
        target.SetPrintBlocked(IsPrintBlocked());
    }
    public Control GetHostControl()
    {
        return HostControl;
    }
    public string GetFilePath()
    {
        return FilePath;
    }
    public void SetFilePath(string path)
    {
        FilePath = path;
    }
    public byte[] GetDocumentData()
    {
        return DocumentData;
    }
    public string GetDocumentPassword()
    {
        return DocumentPassword;
    }
    public float GetZoom()
    {
        return Zoom;
    }
    public void SetZoom(float zoom)
    {
        Zoom = zoom;
    }
    public float GetLayoutHeight()
    {
        return layoutHeight;
    }
    public void SetLayoutHeight(float value)
    {
        layoutHeight = value;
    }
    public float GetMarginTop()
    {
        return marginTop;
    }
    public void SetMarginTop(float value)
    {
        marginTop = value;
    }
    public float GetLayoutWidth()
    {
        return layoutWidth;
    }
    public void SetLayoutWidth(float value)
    {
        layoutWidth = value;
    }
    public virtual void ResetView()
    {
    }
    /// <summary>
    /// True for PdfContinuousView and any type derived from it; the check is on the runtime type.
    /// </summary>
    public bool IsEditableView()
    {
        return this is PdfContinuousView;
    }
    /// <summary>
    /// The visible area in layout pixels: origin at the scroll offsets, size of the host control.
    /// For example, ScrollX 0, ScrollY 300 and an 800x600 control give (0, 300, 800, 600). A new
    /// RectangleF is built only when one of those four values changed.
    /// </summary>
    public RectangleF GetViewportBounds()
    {
        if (viewportBounds.X != ScrollX || viewportBounds.Y != ScrollY || viewportBounds.Width != GetHostControl().Width || viewportBounds.Height != GetHostControl().Height)
        {
            viewportBounds = new RectangleF(ScrollX, ScrollY, GetHostControl().Width, GetHostControl().Height);
        }

        return viewportBounds;
    }
    /// <summary>
    /// Caps zoom so that the largest page stays inside a fixed budget. MaxZoom = sqrt(budget / 4 /
    /// (w·s · h·s)), where w and h are the page size and s is the DPI scale. For a 612x792 page at
    /// s = 1: 26214400 / 484704 ≈ 54.08, giving MaxZoom ≈ 7.35. In thumbnail mode the budget is
    /// quartered, so MaxZoom halves to about 3.68.
    /// </summary>
    protected void UpdateMaxZoom()
    {
        int pageNumber = GetBestFitPage();
        SizeF size = Document.Pages[pageNumber - 1].SizeForCustomDPI;
        // 104857600 is 100 × 1024 × 1024.
        float pixelBudget = 104857600;
        if (thumbnailMode)
        {
            pixelBudget /= 4;
        }

        MaxZoom = (float)Math.Sqrt((double)(pixelBudget / 4 / (size.Width * GetDpiScale() * size.Height * GetDpiScale())));
    }
    /// <summary>
    /// Returns the 1-based page whose fit-to-control scale, the smaller of width/pageWidth and
    /// height/pageHeight, is lowest: the page that needs the most shrinking. With an 800x600
    /// control, a 600x800 page scores 0.75 and a 612x792 page scores about 0.758, so the first one
    /// wins. The result is cached in bestFitPage. A document with no pages yields 0.
    /// </summary>
    protected int GetBestFitPage()
    {
        if (bestFitPage != -1)
        {
            return bestFitPage;
        }

        int index;
        int best = 0;
        float bestScale = float.MaxValue;
        float scaleX, scaleY, scale;
        int height = HostControl.Height;
        int width = HostControl.Width;
        {
            var count = Document.Pages.Count;
            index = 0;
            while (index < count)
            {
                SizeF size = Document.Pages[index].SizeForCustomDPI;
                scaleX = width / size.Width;
                scaleY = height / size.Height;
                scale = scaleX < scaleY ? scaleX : scaleY;
                // "<=" lets a later page with an equal score replace an earlier one, so ties go to
                // the last such page.
                if (scale <= bestScale)
                {
                    bestScale = scale;
                    best = index + 1;
                }

                index++;
            }
        }

        bestFitPage = best;
        return bestFitPage;
    }
    /// <summary>
    /// The height is truncated before the comparison. For example, 590.9 with the 20-pixel margin
    /// gives 610, which exceeds a 600-pixel control.
    /// </summary>
    protected bool IsBeyondViewport(float height, bool withMargin)
    {
        int extra = withMargin ? 20 : 0;
        return (int)height + extra > HostControl.Height;
    }
    /// <summary>
    /// Zoom at which the best-fit page fits the control. A height of -1 means the page's own height
    /// is used for the scrollbar test. Ten pixels are kept free on each axis, plus 17 for a
    /// vertical scrollbar when the page is taller than the control. For an 800x600 control and a
    /// 612x792 page at DPI scale 1: scaleX = 773 / 612 ≈ 1.263 and scaleY = 590 / 792 ≈ 0.745, so
    /// the result is 0.745.
    /// </summary>
    protected float CalculateZoomToFit(float height)
    {
        float scaleX, scaleY;
        int pageNumber = GetBestFitPage();
        SizeF size = Document.Pages[pageNumber - 1].SizeForCustomDPI;
        if (height == -1)
        {
            height = size.Height;
        }

        // The passed height only decides whether scrollbar space is reserved; both scale factors
        // below use the page size itself.
        int scrollBarWidth = IsBeyondViewport(height, false) ? 17 : 0;
        int availableHeight = HostControl.Height - 10;
        scaleX = (HostControl.Width - scrollBarWidth - 10) / size.Width;
        scaleY = availableHeight / size.Height;
        // Dividing by the DPI scale cancels the multiplication by GetDpiScale in DrawPage and
        // ToScreenRect, so the fitted size comes out in real control pixels.
        return scaleX < scaleY ? scaleX / GetDpiScale() : scaleY / GetDpiScale();
    }
    public float GetZoomToFit()
    {
        return ZoomToFit;
    }
    public int GetRotation()
    {
        return rotation;
    }
    public void SetRotation(int value)
    {
        rotation = value;
    }
    public int GetSearchMatchIndex()
    {
        return searchMatchIndex;
    }
    public void SetSearchMatchIndex(int value)
    {
        searchMatchIndex = value;
    }
    public int GetSearchPage()
    {
        return searchPage;
    }
    public void SetSearchPage(int value)
    {
        searchPage = value;
    }
    public virtual bool PaintOverlay(Graphics graphics)
    {
        return false;
    }
    /// <summary>
    /// Worker-thread body that rasterizes one page into renderedPages. The whole method holds
    /// lock(renderedPages), so only one page renders at a time and DrawPage on the UI thread waits
    /// for it. It takes pendingPages inside that lock, in the same order as DrawPage, so the two
    /// paths never hold the locks in opposite order. The step counter records progress for the
    /// error log.
    /// </summary>
    protected void RenderPage(int pageNumber)
    {
        int step = 0;
        int cachedIndex = -1;
        // The lock is held for the entire render, including the isStopped early returns, which
        // leave the lock through the lock statement.
        lock (renderedPages)
        {
            RectangleF pageRect = new RectangleF(0f, 0f, 0f, 0f);
            PdfPage page;
            try
            {
                page = Document.Pages[pageNumber - 1];
                step = 1;
                if (isStopped)
                {
                    return;
                }

                pageRect = page.Rectangle;
                step = 2;
                cachedIndex = FindRenderedPageIndex(pageNumber);
                step = 3;
                if (isStopped)
                {
                    return;
                }

                step = 4;
                if (cachedIndex == -1)
                {
                    step = 5;
                    // Before a new bitmap is added at 6 entries (with maxCachedPages 5), the
                    // oldest entry at index 0 is disposed and removed. Exceptions during this
                    // eviction are ignored and rendering goes on.
                    if (renderedPages.Count >= maxCachedPages + 1 && renderedPages.Count > 0)
                    {
                        try
                        {
                            step = 6;
                            if (renderedPages[0].Bitmap != null)
                            {
                                renderedPages[0].Bitmap.Dispose();
                            }

                            renderedPages.RemoveAt(0);
                            step = 7;
                        }
                        catch
                        {
                        }
                    }

                    step = 8;
                    // Bitmap size is the page rectangle scaled by customDpi/96. For example, at
                    // 192 DPI a 612x792 rectangle becomes a 1224x1584 bitmap with 32-bit ARGB
                    // pixels.
                    float dpi = PdfPage.GetCustomDpi();
                    step = 9;
                    float scale = dpi / 96;
                    // The resolution is set to the same DPI so that drawing code which honours
                    // image DPI sees the intended physical size.
                    Bitmap bitmap = new Bitmap((int)(page.Rectangle.Width * scale), (int)(page.Rectangle.Height * scale), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    step = 10;
                    bitmap.SetResolution(dpi, dpi);
                    step = 11;
                    if (isStopped)
                    {
                        step = 12;
                        bitmap.Dispose();
                        step = 13;
                        return;
                    }

                    step = 14;
                    Document.RenderIntoBitmap(pageNumber, bitmap, RenderFlags.FormsNotHidden, GetRotation());
                    step = 15;
                    var drawWatermark = watermark != null && watermark.IsSet;
                    // Combined with the non-short-circuit "|" below, the Graphics is created only
                    // when a notice or a watermark is actually needed.
                    var drawNotice = displayMode != LicenseManager.DisplayMode.DoNotNote && !(displayMode == LicenseManager.DisplayMode.Confidential);
                    step = 16;
                    if (drawNotice | drawWatermark)
                    {
                        step = 17;
                        Graphics graphics = Graphics.FromImage(bitmap);
                        if (drawNotice)
                        {
                            // Anchored 220 pixels left of the horizontal centre and 80 pixels
                            // above the bottom edge of the bitmap.
                            graphics.DrawString(ResourceStrings.GetString(-1508903806), noticeFont, noticeBrush, new Point(bitmap.Width / 2 - 220, bitmap.Height - 80));
                        }

                        step = 18;
                        if (drawWatermark)
                        {
                            step = 19;
                            // Angles other than 90, 180 and 270 leave the watermark unrotated.
                            PdfRotation pdfRotation = PdfRotation.Rotate0;
                            if (GetRotation() == 90)
                            {
                                pdfRotation = PdfRotation.Rotate90;
                            }

                            if (GetRotation() == 180)
                            {
                                pdfRotation = PdfRotation.Rotate180;
                            }

                            if (GetRotation() == 270)
                            {
                                pdfRotation = PdfRotation.Rotate270;
                            }

                            Rectangle bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                            step = 20;
                            // Uses the viewer's current zoom, so bitmaps rendered at different
                            // zoom levels carry watermarks drawn with different zoom values.
                            PageRenderer.DrawWatermark(graphics, watermark, GetZoom(), pdfRotation, bounds);
                            step = 21;
                        }

                        graphics.Dispose();
                        step = 22;
                    }

                    // Checked again after the slow rendering so that a reset during it does not
                    // publish a bitmap; the bitmap is disposed because nothing else would release
                    // it.
                    if (isStopped)
                    {
                        step = 23;
                        bitmap.Dispose();
                        return;
                    }

                    step = 24;
                    PageImage pageImage = new PageImage();
                    pageImage.PageNumber = pageNumber;
                    pageImage.Bitmap = bitmap;
                    step = 25;
                    if (isStopped)
                    {
                        step = 26;
                        bitmap.Dispose();
                        return;
                    }

                    step = 27;
                    // Appended at the end, so index 0 is always the oldest and the eviction above
                    // removes it first.
                    renderedPages.Add(pageImage);
                }

                step = 28;
                // Runs even when the page was already cached: the matching request (its newest
                // copy) is removed and a repaint is requested, so DrawPage can pick up the cached
                // bitmap.
                if (!isStopped)
                {
                    lock (pendingPages)
                    {
                        step = 29;
                        int pendingIndex = FindPendingPageIndex(pageNumber);
                        if (pendingIndex > -1)
                        {
                            step = 30;
                            pendingPages[pendingIndex].Bitmap?.Dispose();
                            pendingPages.RemoveAt(pendingIndex);
                            step = 31;
                        }
                    }

                    step = 32;
                    InvalidateView();
                    step = 33;
                }
            }
            catch (Exception exception)
            {
                // The step number, cache index and page rectangle are logged with the exception,
                // which is then swallowed, so the worker ends quietly. The pending entry stays
                // marked RenderStarted and is not picked again by the timer.
                Logger.Instance().Log(ResourceStrings.GetString(-1508903764) + step + ResourceStrings.GetString(-1508903728) + cachedIndex + ResourceStrings.GetString(-1508903738) + pageRect + " " + exception, LogLevel.ERROR);
            }
        }
    }
    /// <summary>
    /// Returns the first cached entry for the page, searching from the oldest, or -1.
    /// </summary>
    protected int FindRenderedPageIndex(int pageNumber)
    {
        for (int index = 0; index < renderedPages.Count; index++)
        {
            if (renderedPages[index].PageNumber == pageNumber)
            {
                return index;
            }
        }

        return -1;
    }
    /// <summary>
    /// Searches from the end, so the newest request for the page is found; returns -1 when none
    /// exists.
    /// </summary>
    protected int FindPendingPageIndex(int pageNumber)
    {
        for (int index = pendingPages.Count - 1; index >= 0; index--)
        {
            if (pendingPages[index].PageNumber == pageNumber)
            {
                return index;
            }
        }

        return -1;
    }
    /// <summary>
    /// Can be called from render threads. In that case it posts itself to the UI thread with
    /// BeginInvoke and returns at once, so the worker does not wait for the UI thread while it
    /// still holds its locks.
    /// </summary>
    protected void InvalidateView()
    {
        if (HostControl.InvokeRequired)
        {
            HostControl.BeginInvoke(new InvalidateDelegate(InvalidateView));
            return;
        }

        HostControl.Invalidate();
    }
    /// <summary>
    /// Paint-time entry point. A cached page is drawn from its bitmap, stretched to the page
    /// rectangle size times the DPI scale and offset by the viewport origin, and the method returns
    /// true. A missing page gets a white rectangle of the same size, is queued once in
    /// pendingPages, and the method returns false. Both lists are locked, renderedPages first, so a
    /// running RenderPage makes this call wait.
    /// </summary>
    public bool DrawPage(int pageNumber, Graphics graphics)
    {
        bool drawn = false;
        lock (renderedPages)
        {
            lock (pendingPages)
            {
                var page = Document.Pages[pageNumber - 1];
                int cachedIndex = FindRenderedPageIndex(pageNumber);
                if (cachedIndex == -1)
                {
                    // A page already waiting is not queued twice, which keeps each page to at most
                    // one pending request from this path.
                    if (FindPendingPageIndex(pageNumber) == -1)
                    {
                        PageImage pending = new PageImage();
                        pending.PageNumber = pageNumber;
                        pendingPages.Add(pending);
                        // After adding a sixth request the oldest one at index 0 is dropped, so
                        // the queue favours the pages painted most recently.
                        if (pendingPages.Count > maxCachedPages)
                        {
                            if (pendingPages[0].Bitmap != null)
                            {
                                pendingPages[0].Bitmap.Dispose();
                            }

                            pendingPages.RemoveAt(0);
                        }
                    }

                    // Placeholder position is the page rectangle origin minus the viewport origin;
                    // the size is scaled by DPI only, like the drawn bitmap.
                    graphics.FillRectangle(new SolidBrush(Color.White), page.Rectangle.X - GetViewportBounds().X, page.Rectangle.Y - GetViewportBounds().Y, page.Rectangle.Width * GetDpiScale(), page.Rectangle.Height * GetDpiScale());
                }
                else
                {
                    // Positions are truncated to whole pixels, while the size keeps its fractional
                    // value.
                    graphics.DrawImage(renderedPages[cachedIndex].Bitmap, (int)(page.Rectangle.X - GetViewportBounds().X), (int)(page.Rectangle.Y - GetViewportBounds().Y), page.Rectangle.Width * GetDpiScale(), page.Rectangle.Height * GetDpiScale());
                    drawn = true;
                }
            }
        }

        // The timer is only reconfigured when it is stopped. Removing the handler before adding it
        // means repeated starts never attach OnRenderTimerTick more than once.
        if (!renderTimer.Enabled)
        {
            renderTimer.Tick -= new EventHandler(OnRenderTimerTick);
            renderTimer.Tick += new EventHandler(OnRenderTimerTick);
            renderTimer.Interval = 50;
            renderTimer.Enabled = true;
        }

        return drawn;
    }
    /// <summary>
    /// Runs on the UI thread every 50 ms. While requests exist, it starts at most one worker per
    /// tick, taking the newest request not yet started among the last maxCachedPages + 1 entries.
    /// For example, with 8 pending entries it looks at indices 7 down to 2. When pendingPages is
    /// empty the timer switches itself off.
    /// </summary>
    private void OnRenderTimerTick(object sender, EventArgs e)
    {
        if (pendingPages.Count > 0)
        {
            int pendingIndex = -1;
            PageImage job = null;
            lock (pendingPages)
            {
                // The lower bound keeps the search within the six newest requests, so older ones
                // wait until newer ones are started or removed.
                for (int index = pendingPages.Count - 1; index >= pendingPages.Count - maxCachedPages - 1 && index >= 0; index--)
                {
                    if (!pendingPages[index].RenderStarted)
                    {
                        pendingIndex = index;
                        break;
                    }
                }

                if (pendingIndex != -1)
                {
                    job = pendingPages[pendingIndex];
                    // The flag is set inside the lock, so a later tick cannot hand the same page
                    // to a second worker.
                    job.RenderStarted = true;
                }
            }

            if (job != null)
            {
                Thread thread = CreateRenderThread(job);
                if (thread != null)
                {
                    thread.Start();
                }
                else
                {
                    // Clearing the flag lets a later tick try this page again.
                    job.RenderStarted = false;
                }
            }
        }
        else
        {
            renderTimer.Enabled = false;
        }
    }
    /// <summary>
    /// The closure captures the PageImage and renders its page number. Threads are created with the
    /// default settings, so they are foreground threads, and each is recorded so ResetRendering can
    /// join it.
    /// </summary>
    protected Thread CreateRenderThread(PageImage pageImage)
    {
        Thread thread = new Thread(delegate ()
        {
            RenderPage(pageImage.PageNumber);
        });
        renderThreads.Add(thread);
        return thread;
    }
    /// <summary>
    /// Disposes the document but leaves the reference in the field. Render threads read Document,
    /// so running ResetRendering first lets them finish before disposal.
    /// </summary>
    public void DisposeDocument()
    {
        if (Document != null)
        {
            Document.Dispose();
        }
    }
    /// <summary>
    /// Order matters. Disabling the timer stops new workers from starting. Setting isStopped makes
    /// running workers leave at their next check. Join then blocks the calling thread until each
    /// worker has ended. Only after that are the cached bitmaps disposed, so no worker can still be
    /// drawing into them. Scroll offsets and scrollbar flags are reset last.
    /// </summary>
    public void ResetRendering()
    {
        renderTimer.Enabled = false;
        isStopped = true;
        // Joined from newest to oldest; every recorded thread is waited for, including ones that
        // finished long ago.
        for (int index = renderThreads.Count - 1; index >= 0; index--)
        {
            renderThreads[index].Join();
        }

        // Runs after all workers have ended, which is why it touches renderedPages without taking
        // its lock.
        for (int index = renderedPages.Count - 1; index >= 0; index--)
        {
            renderedPages[index].Bitmap.Dispose();
            renderedPages.RemoveAt(index);
        }

        renderThreads.Clear();
        pendingPages.Clear();
        SetScrollY(0);
        SetScrollX(0);
        SetHorizontalScroll(false);
        SetVerticalScroll(false);
    }
    public Color GetHighlightColor()
    {
        return highlightColor;
    }
    public void SetHighlightColor(Color color)
    {
        highlightColor = color;
        highlightBrush = new SolidBrush(highlightColor);
    }
    public List<PageCharacter> GetSelectedChars()
    {
        return selectedChars;
    }
    public void SetSelectedChars(List<PageCharacter> chars)
    {
        selectedChars = chars;
    }
    public int MoveBackInHistory()
    {
        if (historyIndex > 0)
        {
            historyIndex--;
            return pageHistory[historyIndex];
        }

        return -1;
    }
    public int MoveForwardInHistory()
    {
        if (historyIndex < pageHistory.Count - 1)
        {
            historyIndex++;
            return pageHistory[historyIndex];
        }

        return -1;
    }
    public int GetHistoryIndex()
    {
        return historyIndex;
    }
    public void SetHistoryIndex(int index)
    {
        historyIndex = index;
    }
    public Annotation GetActiveAnnotation()
    {
        return activeAnnotation;
    }
    public void SetActiveAnnotation(Annotation annotation)
    {
        activeAnnotation = annotation;
    }
    /// <summary>
    /// The list is cleared in place, so a viewer that shares it through CopyStateTo loses its
    /// selection too. The active annotation is dropped as well.
    /// </summary>
    public void ClearSelection()
    {
        ClearSelectionList();
        if (activeAnnotation != null)
        {
            activeAnnotation = null;
        }
    }
    /// <summary>
    /// Groups the selected characters into one TextRun per contiguous stretch of a line. A
    /// character extends the current run when it is not a break, is on the same page, overlaps the
    /// run vertically, and starts less than twice its own width past the run's right edge. For
    /// example, with a run ending at X 150, a 5-wide character at X 158 (gap 8 &lt; 10) joins the
    /// run, while one at X 161 (gap 11) starts a new run.
    /// </summary>
    protected List<TextRun> BuildTextRuns()
    {
        int index;
        RectangleF bounds = RectangleF.Empty;
        string text;
        bool isBreak;
        int pageNumber;
        List<TextRun> runs = new List<TextRun>();
        text = string.Empty;
        pageNumber = -1;
        for (index = 0; index < selectedChars.Count; index++)
        {
            if (pageNumber == -1)
            {
                pageNumber = selectedChars[index].Page.PageNumber;
            }

            // A character with a zero-size rectangle counts as a break, as do LF (10) and CR (13).
            // Breaks close the current run and are never part of run text.
            isBreak = selectedChars[index].Rectangle.Width == 0 && selectedChars[index].Rectangle.Height == 0;
            if (!isBreak)
            {
                var character = selectedChars[index].Text;
                isBreak = character == 10 || character == 13;
            }

            // No run is open: a break is skipped, and any other character opens a new run with its
            // own rectangle and text.
            if (bounds == Rectangle.Empty)
            {
                if (!isBreak)
                {
                    text = selectedChars[index].Text.ToString();
                    bounds = selectedChars[index].Rectangle;
                }
            }
            else
            {
                bool sameLine = selectedChars[index].Rectangle.Top <= bounds.Bottom && selectedChars[index].Rectangle.Bottom >= bounds.Top;
                bool isNear = selectedChars[index].Rectangle.X - (bounds.X + bounds.Width) < selectedChars[index].Rectangle.Width * 2;
                var extendRun = !isBreak && sameLine && isNear && selectedChars[index].Page.PageNumber == pageNumber;
                // Updated for every character, so the page test above always compares against the
                // previous character's page.
                pageNumber = selectedChars[index].Page.PageNumber;
                if (extendRun)
                {
                    bounds = UnionRects(bounds, selectedChars[index].Rectangle, selectedChars[index].Text);
                    text += selectedChars[index].Text.ToString();
                }
                else
                {
                    // A closed run takes the page of the previous character, the last one that
                    // belonged to it.
                    runs.Add(new TextRun(selectedChars[index - 1].Page, bounds, text));
                    text = string.Empty;
                    if (isBreak)
                    {
                        bounds = RectangleF.Empty;
                    }
                    else
                    {
                        bounds = selectedChars[index].Rectangle;
                        text = selectedChars[index].Text.ToString();
                    }
                }
            }
        }

        // Adds the run still open after the last character; when the selection ends on a break, no
        // run is open here.
        if (!bounds.IsEmpty)
        {
            runs.Add(new TextRun(selectedChars[selectedChars.Count - 1].Page, bounds, text));
        }

        return runs;
    }
    public virtual PageCharacter GetCharAtPoint(Point point)
    {
        return PageCharacter.Empty;
    }
    /// <summary>
    /// Returns the first character of each match of text on the page, sorted top to bottom and then
    /// left to right. For case-insensitive search, each single character is compared in
    /// upper-invariant form. A CR or LF in the page is stepped over when the searched character is
    /// not a space. For example, "ab" matches the page characters "a\nb": at offset 1 the '\n'
    /// raises skipped to 1 and offset 1 is retried against 'b'.
    /// </summary>
    public List<PageCharacter> FindText(int pageNumber, string text, bool matchCase, bool wholeWord)
    {
        int start, offset;
        List<PageCharacter> chars = Document.Pages[pageNumber - 1].GetCharacterObjects();
        List<PageCharacter> matches = new List<PageCharacter>();
        for (start = 0; start < chars.Count; start++)
        {
            // Stops once fewer page characters remain than the search text has.
            if (start + text.Length > chars.Count)
            {
                break;
            }

            int skipped;
            string found, wanted;
            bool isMatch = true;
            skipped = 0;
            for (offset = 0; offset < text.Length; offset++)
            {
                if (start + offset + skipped >= chars.Count)
                {
                    isMatch = false;
                    break;
                }

                var character = chars[start + offset + skipped].Text;
                var code = (int)character;
                // When the searched character is a space, a line break in the page is accepted as
                // that space, so a phrase can match across a line end.
                if (code == 10 || code == 13)
                {
                    if (text[offset] != ' ')
                    {
                        // A break at offset 0 moves the start past it instead of counting it as
                        // skipped; offset-- then retries offset 0 at the new start.
                        if (offset == 0)
                        {
                            start++;
                        }
                        else
                        {
                            skipped++;
                        }

                        offset--;
                    }
                }
                else
                {
                    found = character.ToString();
                    wanted = text[offset].ToString();
                    // Upper-casing both sides makes, for example, 'e' and 'E' compare equal.
                    if (!matchCase)
                    {
                        found = found.ToString().ToUpperInvariant();
                        wanted = wanted.ToUpperInvariant();
                    }

                    if (!found.Equals(wanted))
                    {
                        isMatch = false;
                        break;
                    }
                }
            }

            bool endsWord;
            if (isMatch)
            {
                if (!wholeWord)
                {
                    matches.Add(chars[start]);
                }
                else
                {
                    // Whole-word test: the character before the match must be start of page, '.',
                    // '?', ',' or a space, and the character after must be end of page, '.', '?',
                    // '!', ',' or a space.
                    bool atStart = start == 0;
                    var next = chars.Count <= start + text.Length ? ' ' : chars[start + text.Length].Text;
                    var previous = atStart ? ' ' : chars[start - 1].Text;
                    endsWord = next.Equals('.') || next.Equals('?') || next.Equals('!') || next.Equals(',') || next.Equals(' ');
                    if ((previous.Equals('.') || previous.Equals('?') || previous.Equals(',') || previous.Equals(' ')) && endsWord)
                    {
                        matches.Add(chars[start]);
                    }
                }
            }
        }

        // Sorted by rectangle Y and then X, so results follow reading order on the page rather
        // than the order of the character list.
        matches.Sort(delegate (PageCharacter first, PageCharacter second)
        {
            int result = first.Rectangle.Y.CompareTo(second.Rectangle.Y);
            if (result != 0)
            {
                return result;
            }

            return first.Rectangle.X.CompareTo(second.Rectangle.X);
        });
        return matches;
    }
    public void SelectAnnotation(Annotation annotation, Graphics graphics)
    {
        activeAnnotation = annotation;
        PaintActiveAnnotation(graphics);
    }
    /// <summary>
    /// Rebuilds selectedChars as every character from one endpoint to the other, in page order. A
    /// null endpoint or one without a page leaves the selection empty. For example, start on page 2
    /// at index 10 and end on page 4 at index 5 select page 2 from index 10 to its end, all of page
    /// 3, and page 4 up to index 5.
    /// </summary>
    public void SelectTextRange(PageCharacter startChar, PageCharacter endChar, Graphics graphics)
    {
        selectedChars.Clear();
        if (startChar == null || endChar == null)
        {
            return;
        }

        if (startChar.Page == null || endChar.Page == null)
        {
            return;
        }

        PageCharacter first = startChar;
        List<PageCharacter> range;
        PageCharacter last = endChar;
        // Endpoints are ordered by page number first, so selecting backwards across pages gives
        // the same range as selecting forwards.
        if (startChar.Page.PageNumber > endChar.Page.PageNumber)
        {
            first = endChar;
            last = startChar;
        }

        // On one page the endpoints are put in order by their position in the page's character
        // list.
        if (startChar.Page.PageNumber == endChar.Page.PageNumber)
        {
            List<PageCharacter> pageChars = Document.Pages[first.Page.PageNumber - 1].GetCharacterObjects();
            int firstIndex = pageChars.IndexOf(first);
            int lastIndex = pageChars.IndexOf(last);
            if (firstIndex > lastIndex)
            {
                first = endChar;
                last = startChar;
            }
        }

        range = new List<PageCharacter>();
        if (first.Page.PageNumber == last.Page.PageNumber)
        {
            List<PageCharacter> pageChars = Document.Pages[first.Page.PageNumber - 1].GetCharacterObjects();
            int firstIndex = pageChars.IndexOf(first);
            int lastIndex = pageChars.IndexOf(last);
            // If the end still lies before the start, the slice wraps: from the page start through
            // last, then from first to the page end.
            if (lastIndex < firstIndex)
            {
                range = pageChars.GetRange(0, lastIndex + 1);
                range.AddRange(pageChars.GetRange(firstIndex, pageChars.Count - firstIndex));
            }
            else
            {
                range = pageChars.GetRange(firstIndex, lastIndex - firstIndex + 1);
            }
        }
        else
        {
            // First page: from the start character to the end of that page.
            List<PageCharacter> firstPageChars = Document.Pages[first.Page.PageNumber - 1].GetCharacterObjects();
            int firstIndex = firstPageChars.IndexOf(first);
            range.AddRange(firstPageChars.GetRange(firstIndex, firstPageChars.Count - firstIndex));
            int pageNumber;
            List<PageCharacter> pageChars;
            // Each later page adds characters up to last if last is found on it, and the whole
            // page otherwise.
            for (pageNumber = first.Page.PageNumber + 1; pageNumber <= last.Page.PageNumber; pageNumber++)
            {
                pageChars = Document.Pages[pageNumber - 1].GetCharacterObjects();
                int lastIndex = pageChars.IndexOf(last);
                if (lastIndex != -1)
                {
                    range.AddRange(pageChars.GetRange(0, lastIndex + 1));
                }
                else
                {
                    range.AddRange(pageChars.GetRange(0, pageChars.Count));
                }
            }
        }

        // A new list replaces the old reference, so a viewer sharing the previous list through
        // CopyStateTo keeps the old, now cleared, list. The highlight is painted right away.
        if (range != null && range.Count > 0)
        {
            selectedChars = range;
            PaintSelection(graphics);
        }
    }
    /// <summary>
    /// Converts a rectangle in page units into control pixels. It first maps the rectangle into the
    /// frame of the page rotated by angle, then scales by the DPI scale and zoom, adds the page
    /// rectangle origin, subtracts the viewport origin and truncates to integers. Angles other than
    /// 0, 90, 180 and 270 leave the rectangle unrotated.
    /// </summary>
    public RectangleF ToScreenRect(RectangleF rect, PdfPage page, float zoom, int angle)
    {
        SizeF size;
        float left, top, scale, right, bottom;
        RectangleF pageRect;
        float x = rect.X;
        float y = rect.Y;
        float width = rect.Width;
        float height = rect.Height;
        if (angle != 0)
        {
            left = rect.Left;
            top = rect.Top;
            right = rect.Right;
            bottom = rect.Bottom;
            // Each branch reassigns angle to 1, 2 or 3 after it runs, so the later angle checks
            // cannot match again. For a 612x792 page at 90 degrees, (10, 20, 30, 40) becomes left
            // 732, top 10, right 772, bottom 40, which is (732, 10, 40, 30) with width and height
            // swapped.
            if (angle == 90)
            {
                angle = 1;
                size = page.SizeForCustomDPI;
                left = size.Height - rect.Bottom;
                top = rect.X;
                size = page.SizeForCustomDPI;
                right = size.Height - rect.Top;
                bottom = rect.Right;
            }

            if (angle == 180)
            {
                angle = 2;
                size = page.SizeForCustomDPI;
                left = size.Width - rect.Right;
                size = page.SizeForCustomDPI;
                right = size.Width - rect.Left;
                size = page.SizeForCustomDPI;
                top = size.Height - rect.Bottom;
                size = page.SizeForCustomDPI;
                bottom = size.Height - rect.Top;
            }

            if (angle == 270)
            {
                angle = 3;
                left = rect.Top;
                size = page.SizeForCustomDPI;
                top = size.Width - rect.Right;
                right = rect.Bottom;
                size = page.SizeForCustomDPI;
                bottom = size.Width - rect.Left;
            }

            // Rebuilds position and size from the rotated edges; only the rotated branches change
            // them.
            x = left;
            y = top;
            width = right - left;
            height = bottom - top;
        }

        RectangleF result;
        result = default(RectangleF);
        // For example, with DPI scale 1, zoom 1.5, a page rectangle at Y 900 and a viewport at Y
        // 850, a y of 10 becomes 15 + 900 - 850 = 65.
        scale = GetDpiScale();
        float scaledX = x * scale * zoom;
        pageRect = page.Rectangle;
        // Truncation to int happens after the offsets are added, so screen positions land on whole
        // pixels.
        result.X = (int)(scaledX + pageRect.X - GetViewportBounds().X);
        float scaledY = y * scale * zoom;
        pageRect = page.Rectangle;
        result.Y = (int)(scaledY + pageRect.Y - GetViewportBounds().Y);
        result.Width = (int)(width * zoom * scale);
        result.Height = (int)(height * zoom * scale);
        return result;
    }
    /// <summary>
    /// Joins neighbouring runs on the same page whose vertical spans, truncated to integers,
    /// strictly overlap. Their text is concatenated with no separator and their rectangles are
    /// united with vertical growth. Only consecutive runs are compared. For example, spans 100–112
    /// and 105–117 merge, but 100–112 and 112–124 do not, because 112 &lt; 112 is false.
    /// </summary>
    private List<TextRun> MergeRuns(List<TextRun> runs)
    {
        TextRun current;
        List<TextRun> merged = new List<TextRun>();
        current = null;
        RectangleF bounds;
        foreach (var run in runs)
        {
            if (current == null)
            {
                current = new TextRun(run.GetPage(), run.GetRectangle(), run.GetText());
            }
            else
            {
                bool overlaps;
                if (run.GetPage().PageNumber == current.GetPage().PageNumber)
                {
                    bounds = run.GetRectangle();
                    int runBottom = (int)bounds.Bottom;
                    bounds = current.GetRectangle();
                    // Both edge tests are strict, so runs that only touch at one edge stay
                    // separate.
                    if (runBottom > (int)bounds.Top)
                    {
                        bounds = run.GetRectangle();
                        int runTop = (int)bounds.Top;
                        bounds = current.GetRectangle();
                        overlaps = runTop < (int)bounds.Bottom;
                    }
                    else
                    {
                        overlaps = false;
                    }
                }
                else
                {
                    overlaps = false;
                }

                if (overlaps)
                {
                    // Passing '\0' rather than a space lets UnionRects widen the vertical extent
                    // to cover both runs.
                    current.SetRectangle(UnionRects(current.GetRectangle(), run.GetRectangle(), '\0'));
                    current.SetText(current.GetText() + run.GetText());
                }
                else
                {
                    merged.Add(current);
                    current = new TextRun(run.GetPage(), run.GetRectangle(), run.GetText());
                }
            }
        }

        if (current != null)
        {
            merged.Add(current);
        }

        return merged;
    }
    /// <summary>
    /// Draws the selection highlight as merged runs, each grown by 1 pixel on every side and mapped
    /// to the screen. MergeRuns returns new TextRun objects, so the inflation does not change the
    /// runs built by BuildTextRuns.
    /// </summary>
    public void PaintSelection(Graphics graphics)
    {
        if (selectedChars.Count == 0)
        {
            return;
        }

        List<TextRun> runs = BuildTextRuns();
        foreach (var run in MergeRuns(runs))
        {
            // Inflating the run makes the fill cover glyph edges that the character rectangles
            // just miss.
            run.SetRectangle(InflateRect(run.GetRectangle(), 1, 1));
            RectangleF screenRect = ToScreenRect(run.GetRectangle(), run.GetPage(), GetZoom(), rotation);
            // A ScrollableView highlights only runs on the current page; other views highlight
            // every run.
            if (!(this is ScrollableView) || GetCurrentPage() == run.GetPage().PageNumber)
            {
                graphics.FillRectangle(highlightBrush, screenRect);
            }
        }
    }
    /// <summary>
    /// Highlights the active annotation's rectangle with the selection brush. It draws nothing when
    /// there is no annotation or when its image is null.
    /// </summary>
    public void PaintActiveAnnotation(Graphics graphics)
    {
        if (activeAnnotation == null)
        {
            return;
        }

        ImageAnnotation image = (ImageAnnotation)activeAnnotation;
        if (image == null || image.GetImage() == null)
        {
            return;
        }

        // The annotation's own page number picks the page whose origin and rotation are used for
        // mapping.
        RectangleF screenRect = ToScreenRect(activeAnnotation.GetRectangle(), Document.Pages[activeAnnotation.GetPageNumber() - 1], GetZoom(), rotation);
        graphics.FillRectangle(highlightBrush, screenRect);
    }
    /// <summary>
    /// Finds the character closest to point, comparing squared distances to the centres of
    /// character screen rectangles; maxDistance is a squared threshold, so 200 means about 14.1
    /// pixels. Once a rectangle contains the point, that character is taken even if it is farther
    /// away, and only containing rectangles are considered after it. Characters with empty
    /// rectangles are skipped, and with no candidate a blank PageCharacter for the page is
    /// returned.
    /// </summary>
    public PageCharacter FindNearestChar(Point point, PdfPage page, float maxDistance)
    {
        int nearestIndex, index;
        bool inside;
        float distance;
        List<PageCharacter> chars = page.GetCharacterObjects();
        nearestIndex = -1;
        index = -1;
        inside = false;
        foreach (var character in chars)
        {
            index++;
            if (!character.Rectangle.IsEmpty)
            {
                RectangleF screenRect = ToScreenRect(character.Rectangle, page, GetZoom(), rotation);
                // Before any containing rectangle is found every character is a candidate; after
                // one is found only characters that also contain the point compete.
                if (!inside || screenRect.Contains(point))
                {
                    // For example, a point 5 pixels right of and 5 pixels below a centre gives 25
                    // + 25 = 50, which is under a threshold of 200.
                    float dx = point.X - screenRect.X - screenRect.Width / 2, dy = point.Y - screenRect.Y - screenRect.Height / 2;
                    distance = dx * dx + dy * dy;
                    if (distance < maxDistance)
                    {
                        nearestIndex = index;
                        maxDistance = distance;
                    }

                    // The first containing character wins here even when a nearer non-containing
                    // one was chosen above, and its distance becomes the new bound.
                    if (!inside && screenRect.Contains(point))
                    {
                        inside = true;
                        nearestIndex = index;
                        maxDistance = distance;
                    }
                }
            }
        }

        // A new PageCharacter for the page is returned when nothing qualified.
        if (nearestIndex == -1)
        {
            return new PageCharacter(page);
        }

        return chars[nearestIndex];
    }
    public virtual bool IsOverLinkAt(Point point)
    {
        return false;
    }
    public virtual bool IsOverMarkupAt(Point point)
    {
        return false;
    }
    public virtual bool IsOverImageAt(Point point)
    {
        return false;
    }
    public virtual bool IsOverShapeAt(Point point)
    {
        return false;
    }
    public virtual bool IsOverFormFieldAt(Point point)
    {
        return false;
    }
    /// <summary>
    /// Decides from text characters: true when FindNearestChar finds a character with a non-empty
    /// rectangle within the squared distance 200 of the point.
    /// </summary>
    protected bool IsOverLinkAt(Point point, PdfPage page)
    {
        PageCharacter character = FindNearestChar(point, page, 200f);
        character.IsEmpty();
        return !character.Rectangle.IsEmpty;
    }
    public virtual Annotation GetMarkupAt(Point point)
    {
        return null;
    }
    public virtual Annotation GetFormFieldAt(Point point)
    {
        return null;
    }
    public virtual Annotation GetImageAnnotationAt(Point point)
    {
        return null;
    }
    /// <summary>
    /// Checks the page's link objects in list order and returns the first whose screen rectangle
    /// contains the point. It maps with the Zoom field directly rather than GetZoom.
    /// </summary>
    public Annotation GetMarkupAt(Point point, PdfPage page)
    {
        foreach (var markup in page.GetLinkObjects())
        {
            RectangleF screenRect = ToScreenRect(markup.GetRectangle(), page, Zoom, rotation);
            if (screenRect.Contains(point))
            {
                return markup;
            }
        }

        return null;
    }
    /// <summary>
    /// A field can cover several areas; each field is cast to FormField and all its areas are
    /// tested, and the first containing area decides.
    /// </summary>
    public Annotation GetFormFieldAt(Point point, PdfPage page)
    {
        foreach (Annotation field in page.GetFormObjects())
        {
            foreach (RectangleF area in ((FormField)field).GetAreas())
            {
                var screenRect = ToScreenRect(area, page, Zoom, rotation);
                if (screenRect.Contains(point))
                {
                    return field;
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Searches the image list from the end, so when images overlap, the one later in the list is
    /// returned.
    /// </summary>
    public Annotation GetImageAnnotationAt(Point point, PdfPage page)
    {
        for (int index = page.GetImageObjects().Count - 1; index >= 0; index--)
        {
            ImageAnnotation image = page.GetImageObjects()[index];
            RectangleF screenRect = ToScreenRect(image.GetRectangle(), page, Zoom, rotation);
            if (screenRect.Contains(point))
            {
                return image;
            }
        }

        return null;
    }
    public Annotation GetShapeAt(Point point, PdfPage page)
    {
        return null;
    }
    protected bool IsOverMarkupAt(Point point, PdfPage page)
    {
        return GetMarkupAt(point, page) != null;
    }
    protected bool IsOverFormFieldAt(Point point, PdfPage page)
    {
        return GetFormFieldAt(point, page) != null;
    }
    /// <summary>
    /// A print-blocked view, which includes a restricted one, never reports a hit on an image,
    /// whatever lies under the point.
    /// </summary>
    protected bool IsOverImageAt(Point point, PdfPage page)
    {
        if (IsPrintBlocked())
        {
            return false;
        }

        return GetImageAnnotationAt(point, page) != null;
    }
    protected bool IsOverShapeAt(Point point, PdfPage page)
    {
        return GetShapeAt(point, page) != null;
    }
    public virtual void PaintCursorOverlay(Graphics graphics, Point point)
    {
    }
    /// <summary>
    /// Counts selected characters plus one for an active annotation; for example, 12 characters and
    /// an image give 13.
    /// </summary>
    public int GetSelectionCount()
    {
        int charCount = GetSelectedChars().Count;
        int annotationCount;
        if (GetActiveAnnotation() == null)
        {
            annotationCount = 0;
        }
        else
        {
            annotationCount = 1;
        }

        return charCount + annotationCount;
    }
    /// <summary>
    /// Replaces the selection with count characters of start's page, beginning at start and
    /// stopping at the page end. A line break followed by another line break adds one to the quota,
    /// so a CR LF pair counts as one. For example, count 5 on "ab\r\ncd" selects all six
    /// characters. Returns the last selected character, or PageCharacter.Empty when nothing was
    /// selected.
    /// </summary>
    public PageCharacter SelectWordsFrom(PageCharacter start, int count)
    {
        selectedChars.Clear();
        if (start != null && start.Page != null)
        {
            List<PageCharacter> pageChars = Document.Pages[start.Page.PageNumber - 1].GetCharacterObjects();
            int extra = 0;
            int index = pageChars.IndexOf(start);
            if (index > -1)
            {
                while (selectedChars.Count < count + extra && index < pageChars.Count)
                {
                    PageCharacter character = pageChars[index];
                    selectedChars.Add(character);
                    // Raising the quota here means the second half of the pair is taken without
                    // using up one of the count characters.
                    if (character.Text == '\n' || character.Text == '\r')
                    {
                        if (pageChars.Count > index + 1)
                        {
                            if (pageChars[index + 1].Text == '\n' || pageChars[index + 1].Text == '\r')
                            {
                                extra++;
                            }
                        }
                    }

                    index++;
                }
            }
        }

        return selectedChars.Count > 0 ? selectedChars[selectedChars.Count - 1] : PageCharacter.Empty;
    }
    /// <summary>
    /// Grows first to cover second while keeping first's left edge. The width is extended to
    /// second's right edge unless second already lies inside first. For example, (100, 10, 50, 12)
    /// with an 'x' at (155, 8, 5, 16) gives (100, 8, 60, 16). An empty second returns first
    /// unchanged.
    /// </summary>
    protected RectangleF UnionRects(RectangleF first, RectangleF second, char character)
    {
        if (second.IsEmpty)
        {
            return first;
        }

        float top = first.Y;
        float bottom = first.Bottom;
        // For a space, first's vertical extent is kept, so a space glyph with a different height
        // does not stretch the run vertically.
        if (character != ' ')
        {
            top = Math.Min(first.Y, second.Y);
            bottom = Math.Max(first.Bottom, second.Bottom);
        }

        float width = first.Width;
        // When second is not contained, the new width runs from first.X to second's right edge:
        // 155 - 100 + 5 = 60 in the example above.
        if (!first.Contains(second))
        {
            width = second.X - first.X + second.Width;
        }

        return new RectangleF(first.X, top, width, bottom - top);
    }
    /// <summary>
    /// Moves each edge outward by dx or dy, so (10, 10, 20, 5) grown by 1, 1 becomes (9, 9, 22, 7).
    /// </summary>
    protected RectangleF InflateRect(RectangleF rect, float dx, float dy)
    {
        float x = rect.X - dx;
        float y = rect.Y - dy;
        float width = rect.Width + dx * 2;
        float height = rect.Height + dy * 2;
        return new RectangleF(x, y, width, height);
    }
    /// <summary>
    /// Highlights the word under point and makes it the selection. It finds the first character
    /// whose screen rectangle contains the point, then collects neighbours backwards and forwards
    /// until a space or the first character of Environment.NewLine. The word is sorted by X, united
    /// into one rectangle, grown by 1 pixel and filled. Nothing happens when no character is hit.
    /// </summary>
    protected void PaintWordUnderCursor(Graphics graphics, Point point, PdfPage page)
    {
        int index;
        List<PageCharacter> pageChars = Document.Pages[page.PageNumber - 1].GetCharacterObjects();
        PageCharacter hit = null;
        foreach (var character in pageChars)
        {
            if (ToScreenRect(character.Rectangle, page, GetZoom(), rotation).Contains(point))
            {
                hit = character;
                break;
            }
        }

        if (hit == null)
        {
            return;
        }

        List<PageCharacter> word = new List<PageCharacter>();
        selectedChars.Clear();
        index = pageChars.IndexOf(hit);
        {
            int hitIndex = index;
            // When the hit is the page's first character, both expansion loops are skipped and the
            // word list stays empty.
            if (index != 0 && index != -1)
            {
                // The backward loop starts at the hit character itself; the forward loop starts
                // there too, and the Contains check keeps it from being added twice.
                for (; index > -1 && (index < pageChars.Count && (pageChars[index].Text != ' ' && pageChars[index].Text != Environment.NewLine[0])); index--)
                {
                    if (!word.Contains(pageChars[index]))
                    {
                        word.Add(pageChars[index]);
                    }
                }

                index = hitIndex;
                for (; index > -1 && (index < pageChars.Count && (pageChars[index].Text != ' ' && pageChars[index].Text != Environment.NewLine[0])); index++)
                {
                    if (!word.Contains(pageChars[index]))
                    {
                        word.Add(pageChars[index]);
                    }
                }
            }

            selectedChars = word;
            RectangleF bounds = Rectangle.Empty;
            // Sorting by X lets UnionRects, which keeps the first rectangle's left edge, grow
            // rightwards across the whole word.
            word.Sort(delegate (PageCharacter first, PageCharacter second)
            {
                return Math.Sign(first.Rectangle.X.CompareTo(second.Rectangle.X));
            });
            foreach (var character in word)
            {
                if (bounds.IsEmpty)
                {
                    bounds = character.Rectangle;
                }
                else
                {
                    bounds = UnionRects(bounds, character.Rectangle, '\0');
                }
            }

            // The same 1-pixel growth as in PaintSelection, so word and selection highlights line
            // up.
            bounds = InflateRect(bounds, 1, 1);
            var screenRect = ToScreenRect(bounds, page, GetZoom(), rotation);
            graphics.FillRectangle(highlightBrush, screenRect);
        }
    }
    /// <summary>
    /// Clears in place, so viewers sharing the list through CopyStateTo are cleared too.
    /// </summary>
    public void ClearSelectionList()
    {
        GetSelectedChars().Clear();
    }
    /// <summary>
    /// Selects every character of every page in document order. When CanExtractText refuses, the
    /// selection is left empty.
    /// </summary>
    public void SelectAllText()
    {
        ClearSelectionList();
        if (!CanExtractText())
        {
            return;
        }

        foreach (var page in Document.Pages)
        {
            // Each page is looked up again by its PageNumber, which keeps the order of the Pages
            // collection.
            GetSelectedChars().AddRange(Document.Pages[page.PageNumber - 1].GetCharacterObjects());
        }
    }
    /// <summary>
    /// Text may be taken only when the view is not restricted, the document has at least one page
    /// and permissions, and both the ExtractContent and ExtractContentAccessibility permissions are
    /// granted.
    /// </summary>
    private bool CanExtractText()
    {
        if (IsRestricted())
        {
            return false;
        }

        if (Document == null || Document.Pages == null || Document.Pages.Count == 0)
        {
            return false;
        }

        if (Document.DocumentPermissions == null)
        {
            return false;
        }

        // Both permissions are required; either one missing refuses extraction.
        if (!Document.DocumentPermissions.ExtractContent || !Document.DocumentPermissions.ExtractContentAccessibility)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Appends the page's characters to the current selection without clearing it first. Page
    /// numbers outside 1..Count are ignored.
    /// </summary>
    public void SelectPageText(int pageNumber)
    {
        if (!CanExtractText())
        {
            return;
        }

        if (pageNumber < 1 || pageNumber > Document.Pages.Count)
        {
            return;
        }

        GetSelectedChars().AddRange(Document.Pages[pageNumber - 1].GetCharacterObjects());
    }
    /// <summary>
    /// Concatenates the selected characters exactly as stored, line break characters included, with
    /// nothing added between pages. It returns an empty string when nothing is selected.
    /// </summary>
    public string GetSelectedText()
    {
        if (selectedChars.Count != 0)
        {
            StringBuilder builder = new StringBuilder();
            foreach (var character in selectedChars)
            {
                builder.Append(character.Text);
            }

            return builder.ToString();
        }

        return string.Empty;
    }
    public Image GetSelectedImage()
    {
        if (activeAnnotation != null)
        {
            ImageAnnotation image = (ImageAnnotation)activeAnnotation;
            if (image != null)
            {
                return image.GetImage();
            }
        }

        return null;
    }
    /// <summary>
    /// Copies the selected text and then the selected image. Each Clipboard.Set call replaces the
    /// clipboard contents, so when both exist the image is what remains.
    /// </summary>
    public void CopySelectionToClipboard()
    {
        string text = GetSelectedText();
        if (!string.IsNullOrEmpty(text))
        {
            try
            {
                // Clipboard access raises ExternalException when the clipboard cannot be opened;
                // that case is logged at INFO level and the image step still runs.
                Clipboard.SetText(text);
            }
            catch (ExternalException ex)
            {
                Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1508903733) + ex.Message, LogLevel.INFO);
            }
        }

        // Failures while setting the image are swallowed without logging.
        Image image = GetSelectedImage();
        if (image != null)
        {
            try
            {
                Clipboard.SetImage(image);
            }
            catch
            {
            }
        }
    }
    public virtual void OnPageDisplayed(PdfPage page)
    {
    }
    public int GetScrollY()
    {
        return ScrollY;
    }
    /// <summary>
    /// Negative values are clamped to 0. SetScrollX below stores any value, negatives included.
    /// </summary>
    public void SetScrollY(int value)
    {
        if (value < 0)
        {
            ScrollY = 0;
            return;
        }

        ScrollY = value;
    }
    public int GetScrollX()
    {
        return ScrollX;
    }
    public void SetScrollX(int value)
    {
        ScrollX = value;
    }
    public bool HasHorizontalScroll()
    {
        return hasHorizontalScroll;
    }
    public void SetHorizontalScroll(bool value)
    {
        hasHorizontalScroll = value;
    }
    public bool HasVerticalScroll()
    {
        return hasVerticalScroll;
    }
    public void SetVerticalScroll(bool value)
    {
        hasVerticalScroll = value;
    }
    public int GetMaxScrollY()
    {
        return maxScrollY;
    }
    public void SetMaxScrollY(int value)
    {
        maxScrollY = value;
    }
    public int GetMaxScrollX()
    {
        return maxScrollX;
    }
    public void SetMaxScrollX(int value)
    {
        maxScrollX = value;
    }
    public float GetCurrentZoom()
    {
        return Zoom;
    }
    public float GetMaxZoom()
    {
        return MaxZoom;
    }
    /// <summary>
    /// Steps are zoom percentages, searched in list order for the first one above the current zoom,
    /// each rounded to two decimals. Scroll offsets are scaled by the same ratio so the view keeps
    /// its relative position. For example, zoom 1.25 and steps [50, 100, 150, 200] pick 150, a
    /// ratio of 1.2: ScrollY 400 becomes 480 and Zoom becomes 1.5. Returns false when no larger
    /// step exists.
    /// </summary>
    public bool ZoomToNextStep(List<float> steps)
    {
        float nextStep, ratio;
        // Rounding both sides to two decimals keeps tiny float differences, such as 124.99997,
        // from counting as a step change.
        float currentPercent = (float)Math.Round((double)(Zoom * 100), 2);
        nextStep = 0;
        foreach (var step in steps)
        {
            var roundedStep = (float)Math.Round((double)step, 2);
            if (roundedStep > currentPercent)
            {
                nextStep = roundedStep;
                break;
            }
        }

        ratio = 0;
        if (nextStep != 0)
        {
            ratio = nextStep / currentPercent;
        }

        if (ratio != 0)
        {
            // The scroll offsets are scaled before Zoom changes and before RefreshLayout, so the
            // layout is rebuilt around the adjusted position.
            SetScrollY((int)(GetScrollY() * ratio));
            SetScrollX((int)(GetScrollX() * ratio));
            Zoom = nextStep / 100;
            RefreshLayout(false);
            return true;
        }

        return false;
    }
    public void SetZoomAndRefresh(float zoom)
    {
        Zoom = zoom;
        RefreshLayout(false);
    }
    public void SetRotationAndRefresh(int value)
    {
        rotation = value;
        RefreshLayout(false);
    }
    /// <summary>
    /// Mirror of ZoomToNextStep: it searches from the end of the list for the first step below the
    /// current zoom. For example, zoom 1.25 with steps [50, 100, 150] picks 100, scaling the scroll
    /// offsets by 0.8. Returns false when no smaller step exists.
    /// </summary>
    public bool ZoomToPreviousStep(List<float> steps)
    {
        var currentPercent = (float)Math.Round((double)(Zoom * 100), 2);
        float previousStep = 0;
        float ratio;
        // Scanning backwards finds the largest smaller step when the list is in ascending order.
        for (int index = steps.Count - 1; index > -1; index--)
        {
            var roundedStep = (float)Math.Round((double)steps[index], 2);
            if (roundedStep < currentPercent)
            {
                previousStep = roundedStep;
                break;
            }
        }

        ratio = 0;
        if (previousStep != 0)
        {
            ratio = previousStep / currentPercent;
        }

        if (ratio != 0)
        {
            SetScrollY((int)(GetScrollY() * ratio));
            SetScrollX((int)(GetScrollX() * ratio));
            Zoom = previousStep / 100;
            RefreshLayout(false);
            return true;
        }

        return false;
    }
    /// <summary>
    /// Called with false after every zoom or rotation change in this class; this base version does
    /// nothing, so any layout rebuild comes from subclasses.
    /// </summary>
    public virtual void RefreshLayout(bool force)
    {
    }
    /// <summary>
    /// Signature InvalidateView uses to post itself to the UI thread with BeginInvoke.
    /// </summary>
    protected delegate void InvalidateDelegate();
}
