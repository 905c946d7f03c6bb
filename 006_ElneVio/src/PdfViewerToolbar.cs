/*
 * Provides a toolbar control that drives a PDF document model, which must be set through
 * SetDocumentModel. The splitter, bookmark tree and viewer are set the same way, and most methods
 * dereference them without checks. Buttons, the zoom box, the page box and the search box call
 * into the model, and the toolbar mirrors the model's page, zoom, rotation, permission and loaded
 * state back into enabled flags and button images. Opening a file runs CheckOpenPdfFile, an
 * optional password prompt, CloseDocument, LoadDocument and then a toolbar refresh; saving,
 * printing and external viewing use the model's file path or byte buffer. Loading all pages,
 * searching and printing show a static ProgressDialog on a separate thread, treat its closing as
 * cancel, and update it through Invoke. As width shrinks, the layout hides controls by the
 * priority number in each Tag, then packs left-anchored controls from the left edge and
 * right-anchored ones from the right edge.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ElneVio;
using PdfViewerNet;
using Cursors = System.Windows.Forms.Cursors;
using Image = System.Drawing.Image;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

/// <summary>
/// Toolbar of the PDF viewer with several navigation commands.
/// </summary>
[DesignTimeVisible(false)]
internal sealed partial class PdfViewerToolbar : UserControl
{
    private event EventHandler<PdfPrint.DocumentPrintBeginEventArgs> DocumentPrintBegin;
    private event EventHandler<PdfPrint.DocumentPrintEndEventArgs> DocumentPrintEnd;
    private event EventHandler<PdfPrint.DocumentPrintPageEventArgs> DocumentPrintPageBegin;
    private event EventHandler<PdfPrint.DocumentPrintPageEventArgs> DocumentPrintPageEnd;
    private event EventHandler<DocumentSavedEventArgs> DocumentSaved;
    private event EventHandler<FoundTextEventArgs> FoundText;
    private event EventHandler<NotFoundTextEventArgs> NotFoundText;

    private Color progressColor;
    private Image placeholderImage;
    private Color highlightColor;
    private bool toolTipsEnabled;
    private PdfPrint pdfPrint;
    /// <summary>
    /// These hold the last two strings passed to ResolveLicense. ResolveLicense compares new
    /// arguments against them to skip re-resolving, and GetPrinter builds its lazily created
    /// PdfPrint from them.
    /// </summary>
    private string previousKeyLicenseFilePath = string.Empty;
    private string previousLicenseFilePath = string.Empty;
    private PdfDocumentModel documentModel;
    private SplitContainer spcContainer;
    private TreeView tvBookmarks;
    private PdfViewerNet.PdfViewer viewer;
    /// <summary>
    /// Holds the bookmarks panel state as last computed by SetBookmarksShown. It stays false when
    /// the document has no bookmarks or the bookmarks button is disabled, even if showing was
    /// requested.
    /// </summary>
    private bool bookmarksShown;
    private bool showDialogs = true;
    private bool searchActive;
    private bool isPrinting;
    /// <summary>
    /// Holds controls that ShowOrHideToolbarControls hid for lack of width. On the next layout pass
    /// only these and the currently visible controls are reconsidered, so a control hidden by other
    /// means is not brought back by the layout.
    /// </summary>
    private List<Control> hiddenControls = new List<Control>();
    /// <summary>
    /// Holds controls hidden on purpose through the Set*Visible methods, via
    /// ManageManualSizeChange. The responsive layout skips these entirely, so a pass at a wider
    /// width never shows them again.
    /// </summary>
    private List<Control> notModifiedControlList = new List<Control>();
    private string initialDirectory;
    private string initialFileName;
    /// <summary>
    /// Starts as Continuous. SetPageViewType returns early on an equal value, so the model is told
    /// only about real changes of mode.
    /// </summary>
    private PdfViewerNet.PageViewType pageViewType = PageViewType.Continuous;
    /// <summary>
    /// Each *Visible flag mirrors the last value given to its setter. The setter uses it to ignore
    /// repeated calls before it touches controls or runs another layout pass.
    /// </summary>
    private bool zoomGroupVisible = true;
    private bool externalOpenVisible = true;
    private bool saveVisible = true;
    private bool printVisible = true;
    private bool openVisible = true;
    private bool pageNavVisible = true;
    private bool handSelectVisible = true;
    private bool viewModeVisible = true;
    private bool rotateVisible = true;
    private bool searchVisible = true;
    private bool bookmarksVisible = true;
    private bool settingsVisible = true;
    /// <summary>
    /// The offsets and screen size are read only when there is no ParentForm, to place the progress
    /// and not-found dialogs. A zero screen width or height turns that placement off.
    /// </summary>
    private int dialogOffsetX;
    private int dialogOffsetY;
    private int screenWidth;
    private int screenHeight;
    /// <summary>
    /// Both dialog fields are static, so every toolbar instance shares them. PrepareProgressDialog
    /// replaces progressDialog with a new instance for each operation, while notFoundDialog is
    /// created once and reused.
    /// </summary>
    private static NotFoundDialog notFoundDialog;
    private static ProgressDialog progressDialog;
    /// <summary>
    /// These are the starting page and page count handed to ShowPrintingDialog. OnPrinterBegin
    /// resets them from the printer's begin event before it starts the dialog thread.
    /// </summary>
    private int currentPageToPrintForPrintingForm = 1;
    private int totalPagesToPrintForPrintingForm = 1;
    private LicenseManager.DisplayMode userLicense;
    /// <summary>
    /// Static result of the last print request. StartPrinting sets it to STARTED,
    /// PRINTING_CANCELLED or UNKNOWN_ERROR, and the timer tick later overwrites it with the value
    /// returned by Print.
    /// </summary>
    private static PdfPrint.Status printingStatus;
    /// <summary>
    /// Created on the first StartPrinting call and reused after that; its tick performs the actual
    /// print.
    /// </summary>
    private System.Windows.Forms.Timer pdfPrintTimer;
    private System.Drawing.Printing.PrinterSettings pdfPrinterSettings;

    private IContainer components;
    private DropButton btnSelect;
    private DropButton btnHand;
    private DropButton btnRotateRight;
    private DropButton btnRotateLeft;
    private Label lblPageInfo;
    private DropButton btnPreviousPage;
    private DropButton btnNextPage;
    private DropButton btnContinuousView;
    private DropButton btnSinglePageView;
    private DropButton btnZoomIn;
    private DropButton btnZoomOut;
    private DropButton btnPrint;
    private DropButton btnOpen;
    private PageNumberBox pageNumberBox;
    private ZoomBox zoomBox;
    private Separator separatorFile;
    private Separator separatorZoom;
    private Separator separatorViewMode;
    private Separator separatorPageNav;
    private Separator separatorRotate;
    private Separator separatorHandSelect;
    private Separator separatorSearch;
    private SearchBox searchBox;
    private DropButton btnSettings;
    private DropButton btnBookmarks;
    private ToolTip toolTip;
    private DropButton btnSave;
    private DropButton btnOpenExternal;

    /// <summary>
    /// All child controls, their Tag layout data and their event wiring come from
    /// InitializeComponent. No document model, splitter, tree or viewer is attached at this point.
    /// </summary>
    public PdfViewerToolbar()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Each Add/Remove pair forwards to the matching private event, so several handlers can be
    /// attached. Removing a handler that was never added leaves the event unchanged.
    /// </summary>
    public void AddPrintBeginHandler(EventHandler<PdfPrint.DocumentPrintBeginEventArgs> handler)
    {
        this.DocumentPrintBegin += handler;
    }

    public void RemovePrintBeginHandler(EventHandler<PdfPrint.DocumentPrintBeginEventArgs> handler)
    {
        this.DocumentPrintBegin -= handler;
    }

    public void AddPrintEndHandler(EventHandler<PdfPrint.DocumentPrintEndEventArgs> handler)
    {
        this.DocumentPrintEnd += handler;
    }

    public void RemovePrintEndHandler(EventHandler<PdfPrint.DocumentPrintEndEventArgs> handler)
    {
        this.DocumentPrintEnd -= handler;
    }

    public void AddPrintPageBeginHandler(EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler)
    {
        this.DocumentPrintPageBegin += handler;
    }

    public void RemovePrintPageBeginHandler(EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler)
    {
        this.DocumentPrintPageBegin -= handler;
    }

    public void AddPrintPageEndHandler(EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler)
    {
        this.DocumentPrintPageEnd += handler;
    }

    public void RemovePrintPageEndHandler(EventHandler<PdfPrint.DocumentPrintPageEventArgs> handler)
    {
        this.DocumentPrintPageEnd -= handler;
    }

    public void AddDocumentSavedHandler(EventHandler<DocumentSavedEventArgs> handler)
    {
        this.DocumentSaved += handler;
    }

    public void RemoveDocumentSavedHandler(EventHandler<DocumentSavedEventArgs> handler)
    {
        this.DocumentSaved -= handler;
    }

    public void AddTextFoundHandler(EventHandler<FoundTextEventArgs> handler)
    {
        this.FoundText += handler;
    }

    public void RemoveTextFoundHandler(EventHandler<FoundTextEventArgs> handler)
    {
        this.FoundText -= handler;
    }

    public void AddTextNotFoundHandler(EventHandler<NotFoundTextEventArgs> handler)
    {
        this.NotFoundText += handler;
    }

    public void RemoveTextNotFoundHandler(EventHandler<NotFoundTextEventArgs> handler)
    {
        this.NotFoundText -= handler;
    }

    /// <summary>
    /// Gets or sets the color of the progress dialog.
    /// </summary>
    [Category("Appearance")]
    public Color ProgressColor
    {
        get
        {
            return this.progressColor;
        }

        set
        {
            // The color is only stored here. PrepareProgressDialog applies it to each new progress
            // dialog, so a change shows from the next loading, searching or printing operation.
            this.progressColor = value;
        }
    }

    /// <summary>
    /// Gets the placeholder image.
    /// </summary>
    public Image GetPlaceholderImage()
    {
        return this.placeholderImage;
    }

    private void SetPlaceholderImage(Image value)
    {
        this.placeholderImage = value;
    }

    /// <summary>
    /// Gets or sets the highlight color.
    /// </summary>
    [Category("Appearance")]
    public Color HighlightColor
    {
        get
        {
            return this.highlightColor;
        }

        set
        {
            this.highlightColor = value;
        }
    }

    /// <summary>
    /// Gets a boolean value indicating whether Fit To Page mode is selected or not.
    /// </summary>
    public bool IsFitToPage()
    {
        // Fit-to-page is detected by plain string equality between the zoom box value and the
        // FitToPage label. For example, after OpenDocument both can read "80%".
        return this.zoomBox.Value.Equals(this.zoomBox.FitToPage);
    }

    /// <summary>
    /// Gets the Fit To Page label.
    /// </summary>
    public string GetFitToPageValue()
    {
        return this.zoomBox.FitToPage;
    }

    /// <summary>
    /// Sets the Fit To Page label.
    /// </summary>
    public void SetFitToPageValue(string value)
    {
        this.zoomBox.FitToPage = value;
    }

    /// <summary>
    /// Gets a boolean value indicating whether tool tips are shown or not.
    /// </summary>
    public bool GetToolTipsEnabled()
    {
        return this.toolTipsEnabled;
    }

    /// <summary>
    /// Shows or hides the tool tips.
    /// </summary>
    public void SetToolTipsEnabled(bool value)
    {
        // A repeated call with the same value returns before touching the tool tip, so tips are
        // re-applied or removed only on a real change.
        if (this.toolTipsEnabled == value)
        {
            return;
        }

        this.toolTipsEnabled = value;
        this.ManageToolTips();
    }

    /// <summary>
    /// With tips enabled, every call sets all button tips again from the current Translations
    /// strings, which is why RefreshAll calls it. With tips disabled, all tips are removed. The
    /// search, zoom and page boxes get no tip here.
    /// </summary>
    private void ManageToolTips()
    {
        if (this.toolTipsEnabled)
        {
            this.toolTip.SetToolTip(btnBookmarks, Translations.wordNavigation);
            this.toolTip.SetToolTip(btnSettings, Translations.wordPageView);
            this.toolTip.SetToolTip(btnSelect, Translations.wordSelect);
            this.toolTip.SetToolTip(btnHand, Translations.wordHand);
            this.toolTip.SetToolTip(btnRotateRight, Translations.wordRotateRight);
            this.toolTip.SetToolTip(btnRotateLeft, Translations.wordRotateLeft);
            this.toolTip.SetToolTip(btnPreviousPage, Translations.wordPrevPage);
            this.toolTip.SetToolTip(btnNextPage, Translations.wordNextPage);
            this.toolTip.SetToolTip(btnContinuousView, Translations.wordContinuousPageView);
            this.toolTip.SetToolTip(btnSinglePageView, Translations.wordSinglePageView);
            this.toolTip.SetToolTip(btnZoomIn, Translations.wordZoomIn);
            this.toolTip.SetToolTip(btnZoomOut, Translations.wordZoomOut);
            this.toolTip.SetToolTip(btnPrint, Translations.wordPrint);
            this.toolTip.SetToolTip(btnOpen, Translations.wordOpen);
            this.toolTip.SetToolTip(btnSave, Translations.wordSave);
            this.toolTip.SetToolTip(btnOpenExternal, Translations.wordOpenExternal);
            return;
        }

        this.toolTip.RemoveAll();
    }

    /// <summary>
    /// Gets the zoom level in percentage (956%; 250%; 125%, etc.).
    /// </summary>
    public float GetZoomPercent()
    {
        // Every '%' is removed and the rest is parsed with the current culture, so "125%" gives
        // 125. Any text that does not parse, such as an empty value, yields 0 instead of throwing.
        try
        {
            return float.Parse(this.zoomBox.Value.Replace("%", string.Empty));
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Sets the zoom level in percentage.
    /// </summary>
    public void SetZoomPercent(float value)
    {
        // Zero is the failure value of GetZoomPercent, so it is ignored rather than shown as "0%".
        // Other values are formatted with the current culture plus a '%' suffix, so 150.5f is
        // shown as "150.5%" where '.' is the decimal separator.
        if (value == 0)
        {
            return;
        }
        this.zoomBox.Value = value.ToString() + "%";
    }

    /// <summary>
    /// Clears all text from the search box.
    /// </summary>
    public void ClearSearchBox()
    {
        this.searchBox.TriggerClearButton();
    }

    /// <summary>
    /// Set the focus to the zoom control.
    /// </summary>
    public void FocusZoomBox()
    {
        this.zoomBox.Focus();
    }

    /// <summary>
    /// Set the focus to the page number control.
    /// </summary>
    public void FocusPageBox()
    {
        this.pageNumberBox.Focus();
    }

    /// <summary>
    /// Set the focus to the search box.
    /// </summary>
    public void FocusSearchBox()
    {
        this.searchBox.FocusSearch();
    }

    /// <summary>
    /// PdfPrint object used to print PDF files.
    /// </summary>
    public PdfPrint GetPrinter()
    {
        // On first use, this builds a PdfPrint from the two license strings remembered by
        // ResolveLicense. It wires the printer's four print events to the OnPrinter* handlers,
        // which forward them to this toolbar's subscribers and drive the progress dialog.
        if (this.pdfPrint == null)
        {
            this.pdfPrint = new PdfPrint(this.previousKeyLicenseFilePath, this.previousLicenseFilePath);
            this.pdfPrint.DocumentPrintBegin += this.OnPrinterBegin;
            this.pdfPrint.DocumentPrintEnd += this.OnPrinterEnd;
            this.pdfPrint.DocumentPrintPageBegin += this.OnPrinterPageBegin;
            this.pdfPrint.DocumentPrintPageEnd += this.OnPrinterPageEnd;
        }
        return this.pdfPrint;
    }

    /// <summary>
    /// Sets the PdfPrint object in use by the toolbar.
    /// </summary>
    public void SetPrinter(PdfPrint value)
    {
        // Stores the printer exactly as given. Unlike GetPrinter and ResolveLicense, it attaches
        // no print event handlers.
        this.pdfPrint = value;
    }

    /// <summary>
    /// Gets the document model rendering the PDF file.
    /// </summary>
    public PdfDocumentModel GetDocumentModel()
    {
        return this.documentModel;
    }

    /// <summary>
    /// Sets the document model rendering the PDF file.
    /// </summary>
    public void SetDocumentModel(PdfDocumentModel value)
    {
        this.documentModel = value;
    }

    /// <summary>
    /// Gets the SplitContainer object used on PDF viewer user interface.
    /// </summary>
    public SplitContainer GetSplitter()
    {
        return this.spcContainer;
    }

    /// <summary>
    /// Sets the SplitContainer control in use by the PDF viewer.
    /// </summary>
    public void SetSplitter(SplitContainer value)
    {
        this.spcContainer = value;
    }

    /// <summary>
    /// Gets the TreeView control object that display the bookmarks.
    /// </summary>
    public TreeView GetBookmarkTree()
    {
        return this.tvBookmarks;
    }

    /// <summary>
    /// Sets the TreeView control in use by the PDF viewer.
    /// </summary>
    public void SetBookmarkTree(TreeView value)
    {
        this.tvBookmarks = value;
    }

    /// <summary>
    /// Gets the PdfViewer control object.
    /// </summary>
    public PdfViewerNet.PdfViewer GetViewer()
    {
        return this.viewer;
    }

    /// <summary>
    /// Sets the PdfViewer control in use by the toolbar.
    /// </summary>
    public void SetViewer(PdfViewerNet.PdfViewer value)
    {
        this.viewer = value;
    }

    /// <summary>
    /// Gets the value indicating if bookmarks panel is being shown or not.
    /// </summary>
    public bool GetBookmarksShown()
    {
        return this.bookmarksShown;
    }

    /// <summary>
    /// Hides or shows bookmarks panel.
    /// </summary>
    public void SetBookmarksShown(bool value)
    {
        // An unchanged value returns early, so a repeated request neither rebuilds the tree nor
        // touches the splitter.
        if (this.bookmarksShown == value)
        {
            return;
        }

        // The panel can open only when a model is set and that model reports at least one
        // bookmark.
        bool hasBookmarks = (this.GetDocumentModel() != null) &&
                            (this.GetDocumentModel().GetBookmarks() != null) &&
                            (this.GetDocumentModel().GetBookmarks().Count > 0);

        // Panel1 stays collapsed unless showing was requested and bookmarks exist. The changed
        // flag records whether the splitter actually has to move.
        bool collapse = !(value && hasBookmarks);
        bool changed = (collapse != this.GetSplitter().Panel1Collapsed);
        // The tree is filled only when the panel is being opened and the tree is empty.
        // CloseDocument clears the tree, so top-level bookmarks are added once per document.
        if (hasBookmarks && value && (this.GetBookmarkTree().Nodes.Count == 0))
        {
            foreach (PdfBookmark bookmark in this.GetDocumentModel().GetBookmarks())
            {
                this.AddNode(bookmark);
            }
        }

        // The splitter is changed and the viewer's AdjustNow called only after a real collapse
        // change.
        if (changed)
        {
            this.GetSplitter().Panel1Collapsed = collapse;
            this.GetViewer().AdjustNow();
        }

        // The stored state also requires an enabled bookmarks button. For example, a request to
        // show with bookmarks present but the button disabled leaves bookmarksShown false and
        // draws the button in its disabled image.
        this.bookmarksShown = value && hasBookmarks && this.btnBookmarks.Enabled;

        if (this.bookmarksShown)
        {
            this.SetButtonImage(this.btnBookmarks, SelectedState);
            if (this.GetSplitter().Panel1Collapsed == this.bookmarksShown) // if synchronizing bug occurs then synchronize again
            {
                this.GetSplitter().Panel1Collapsed = !this.bookmarksShown;
                return;
            }
        }
        else
        {
            this.SetButtonImage(this.btnBookmarks,
                                this.btnBookmarks.Enabled ? NormalState : DisabledState);
        }
    }

    public bool GetShowDialogs()
    {
        return this.showDialogs;
    }

    public void SetShowDialogs(bool value)
    {
        this.showDialogs = value;
    }

    public bool GetSearchActive()
    {
        return this.searchActive;
    }

    public void SetSearchActive(bool value)
    {
        this.searchActive = value;
    }

    public bool GetIsPrinting()
    {
        return this.isPrinting;
    }

    /// <summary>
    /// Print is enabled only when no print is running and a document is loaded. This setter does
    /// not re-check the document's print permission; ManagePageButtonEnabling does.
    /// </summary>
    public void SetIsPrinting(bool value)
    {
        this.isPrinting = value;
        this.btnPrint.Enabled = !value && (this.GetDocumentModel() != null) && this.GetDocumentModel().IsLoaded();
    }

    /// <summary>
    /// Raises the DocumentSaved event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected void OnDocumentSaved(DocumentSavedEventArgs e)
    {
        if (this.DocumentSaved != null) { this.DocumentSaved(this, e); }
    }

    /// <summary>
    /// Page numbers reported by the model outside 1..page count are ignored. Otherwise the page
    /// box, previous/next buttons and rotate buttons follow the new page. For example, page 1 of 10
    /// disables previous and enables next.
    /// </summary>
    private void PdfViewer_PageChanged(object sender, CurrentPageEventArgs e)
    {
        if (e.CurrentPage > 0 && e.CurrentPage <= this.GetDocumentModel().GetPageCount())
        {
            pageNumberBox.Value = e.CurrentPage.ToString();
            btnPreviousPage.Enabled = e.CurrentPage > 1;
            btnNextPage.Enabled = e.CurrentPage < this.GetDocumentModel().GetPageCount();
            btnRotateLeft.Enabled = !this.GetDocumentModel().IsRotateLeftDisabled();
            btnRotateRight.Enabled = !this.GetDocumentModel().IsRotateRightDisabled();
        }
    }

    private void OnPaint(object sender, PaintEventArgs e)
    {
    }

    /// <summary>
    /// Refreshes zoom options, tool tips and the rendered document.
    /// </summary>
    public void RefreshAll()
    {
        // The zoom presets and tool tips are rebuilt before the model is asked to redraw. The
        // preset rebuild goes through RefreshZoomOptions, which needs a document model.
        this.RefreshZoomOptions();
        this.ManageToolTips();
        if (this.GetDocumentModel() != null)
        {
            this.GetDocumentModel().RefreshView();
        }
    }

    /// <summary>
    /// Each control that is neither manually hidden nor hidden elsewhere takes its priority from
    /// the number after '|' in its Tag, or 9 if the Tag is missing or unparsable. A priority at
    /// least equal to width shows the control and returns it; a lower priority hides it. If the
    /// shown row is still wider than the toolbar, the pass repeats with width + 1. For example,
    /// width 3 hides the priority-2 hand, select and separator controls, and width 4 also hides the
    /// priority-3 external-open button.
    /// </summary>
    private List<Control> ShowOrHideToolbarControls(int width)
    {
        List<Control> selectedByFormerPosition = new List<Control>();
        foreach (Control ctrl in this.Controls)
        {
            if (!this.notModifiedControlList.Contains(ctrl))
            {
                // A hidden control that is not in hiddenControls was hidden by other code, so this
                // pass leaves it alone.
                if (ctrl.Visible ||
                    this.hiddenControls.Contains(ctrl))
                {
                    string tagValue = ctrl.Tag != null
                                          ? ctrl.Tag.ToString()
                                          : string.Empty;
                    int globalIndex = 9;
                    if (!string.IsNullOrEmpty(tagValue))
                    {
                        try
                        {
                            globalIndex = int.Parse(tagValue.Split(new char[] { '|' })[1]);
                        }
                        catch
                        {
                        }
                    }

                    // Shown controls leave hiddenControls, and a newly hidden control is added
                    // once, so the list holds no duplicates.
                    if (globalIndex >= width)
                    {
                        selectedByFormerPosition.Add(ctrl);
                        hiddenControls.Remove(ctrl);

                        ctrl.Visible = true;
                    }
                    else
                    {
                        if (!hiddenControls.Contains(ctrl))
                        {
                            hiddenControls.Add(ctrl);
                            ctrl.Visible = false;
                        }
                    }
                }
            }
        }

        // The recursion ends once the row fits or no control remains, because CalculateNeededWidth
        // returns 0 for an empty list. Only the deepest level's list of shown controls is
        // returned.
        if (this.CalculateNeededWidth(selectedByFormerPosition) > this.Width)
        {
            selectedByFormerPosition = this.ShowOrHideToolbarControls(width + 1);
        }

        return selectedByFormerPosition;
    }

    /// <summary>
    /// Sums the row width in Tag order. It starts with PADDING plus the first control's width, then
    /// adds, for each further control, a gap (2 before a Label, PADDING otherwise) plus its width.
    /// Labels are measured by their rendered text. For example, three 24-pixel buttons need 12 + 24
    /// + 12 + 24 + 12 + 24 = 108. The caller's list is sorted in place as a side effect.
    /// </summary>
    private int CalculateNeededWidth(List<Control> selectedByFormerPosition)
    {
        if (selectedByFormerPosition.Count == 0)
        {
            return 0;
        }

        // Tags compare as strings, so the two-digit first field ("01" up to "54") gives
        // left-to-right order. A missing Tag compares as empty and sorts first.
        selectedByFormerPosition.Sort((Control x, Control y) =>
        {
            string sX = x.Tag == null ? String.Empty : x.Tag.ToString();
            string sY = y.Tag == null ? String.Empty : y.Tag.ToString();
            return sX.CompareTo(sY);
        });

        int totalNeededWidth = PADDING + selectedByFormerPosition[0].Width;
        for (int i = 1; i < selectedByFormerPosition.Count; i++)
        {
            int margin = selectedByFormerPosition[i] is Label ? 2 : PADDING;
            totalNeededWidth += margin;
            if (selectedByFormerPosition[i] is Label)
            {
                totalNeededWidth += (int)selectedByFormerPosition[i].CreateGraphics().MeasureString(selectedByFormerPosition[i].Text, selectedByFormerPosition[i].Font).Width;
            }
            else
            {
                totalNeededWidth += selectedByFormerPosition[i].Width;
            }
        }

        return totalNeededWidth;
    }

    /// <summary>
    /// Gap in pixels between toolbar controls and between the row and the toolbar edges. A Label
    /// uses 2 instead when it follows another control.
    /// </summary>
    private const int PADDING = 12;

    /// <summary>
    /// Changes the size or position of each control.
    /// </summary>
    public void LayoutToolbar()
    {
        // Without a parent there is no width to fit, so nothing is laid out. The toolbar is first
        // shrunk to its parent's width, so the fitting check compares against the space actually
        // available.
        if (this.Parent == null)
        {
            return;
        }

        if (this.Parent.Width < this.Width)
        {
            this.Width = this.Parent.Width;
        }

        if (this.Controls.Count == 0)
        {
            return;
        }

        // Starting the responsive pass at width 1 shows every candidate first; priority tiers are
        // then hidden until the row fits.
        List<Control> selectedByFormerPosition = this.ShowOrHideToolbarControls(1);
        if (selectedByFormerPosition.Count == 0)
        {
            this.Refresh();
            return;
        }

        List<Control> visibleControlsList = new List<Control>();
        foreach (Control ctrl in selectedByFormerPosition)
        {
            // Left-anchored controls are packed from the left edge here. Right-anchored ones
            // (search box, its separator, settings and bookmarks) are placed below, starting from
            // the right edge.
            if (ctrl.Visible && (ctrl.Anchor & AnchorStyles.Right) != AnchorStyles.Right)
            {
                visibleControlsList.Add(ctrl);
            }
        }

        // If no left-anchored control remains, the method stops here and right-anchored controls
        // keep their current positions.
        if (visibleControlsList.Count == 0)
        {
            this.Refresh();
            return;
        }

        visibleControlsList.Sort((Control x, Control y) =>
        {
            string sX = x.Tag == null ? String.Empty : x.Tag.ToString();
            string sY = y.Tag == null ? String.Empty : y.Tag.ToString();
            return sX.CompareTo(sY);
        });

        // The first left control starts at x = 12, and each following one starts one gap after the
        // previous right edge. A Label's right edge is its Left plus its measured text width. For
        // example, btnOpen (24 wide) goes to 12 and btnSave to 12 + 24 + 12 = 48. Y positions are
        // kept.
        int pucSize = 12;
        int subsequentSeparation;
        visibleControlsList[0].Location = new Point(pucSize, visibleControlsList[0].Location.Y);
        {
            for (int i = 1; i < visibleControlsList.Count; i++)
            {
                int margin = visibleControlsList[i] is Label ? 2 : PADDING;
                int previousControlRightPos = visibleControlsList[i - 1].Right;
                if (visibleControlsList[i - 1] is Label)
                {
                    previousControlRightPos = visibleControlsList[i - 1].Left + (int)visibleControlsList[i - 1].CreateGraphics().MeasureString(visibleControlsList[i - 1].Text, visibleControlsList[i - 1].Font).Width;
                }

                visibleControlsList[i].Location = new Point(previousControlRightPos + margin, visibleControlsList[i].Location.Y);
            }

            visibleControlsList = new List<Control>();
            foreach (Control ctrl in selectedByFormerPosition)
            {
                if (ctrl.Visible && (ctrl.Anchor & AnchorStyles.Right) == AnchorStyles.Right)
                {
                    visibleControlsList.Add(ctrl);
                }
            }

            // With no right-anchored control left, the toolbar only repaints.
            if (visibleControlsList.Count == 0)
            {
                this.Refresh();
                return;
            }

            // Right-anchored controls sort by Tag in descending order, so the highest Tag is
            // placed against the right edge and the rest step leftwards.
            visibleControlsList.Sort((Control x, Control y) =>
            {
                string sX = x.Tag == null ? String.Empty : x.Tag.ToString();
                string sY = y.Tag == null ? String.Empty : y.Tag.ToString();
                return sY.CompareTo(sX);
            });

            // In a 1249-pixel toolbar, searchBox (280) goes to 1249 - 12 - 280 = 957 and
            // separatorSearch (1) to 957 - 12 - 1 = 944. btnBookmarks (24) goes to 944 - 12 - 24 =
            // 908 and btnSettings to 908 - 12 - 24 = 872.
            subsequentSeparation = this.Width - PADDING - visibleControlsList[0].Width;
            visibleControlsList[0].Location = new Point(subsequentSeparation, visibleControlsList[0].Location.Y);
            for (int i = 1; i < visibleControlsList.Count; i++)
            {
                subsequentSeparation = visibleControlsList[i - 1].Left - PADDING - visibleControlsList[i].Width;
                visibleControlsList[i].Location = new Point(subsequentSeparation, visibleControlsList[i].Location.Y);
            }

            this.Refresh();
        }
    }

    /// <summary>
    /// Initializes or update some controls before rendering a PDF file.
    /// </summary>
    public void SetupViewer()
    {
        // With a model present, the toolbar registers itself with the model, syncs the buttons,
        // subscribes to page changes and bookmark double-clicks, and loads the model's zoom
        // presets. Each call adds these handlers again.
        if (this.GetDocumentModel() != null)
        {
            this.GetDocumentModel().SetToolbar(this);
            this.ManagePageButtonEnabling();
            this.GetDocumentModel().AddPageChangedHandler(
                new EventHandler<CurrentPageEventArgs>(PdfViewer_PageChanged));
            this.zoomBox.SetPresets(this.GetDocumentModel().GetZoomLevelList());

            this.GetBookmarkTree().NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(TreeView_NodeMouseDoubleClick);
            // When the toolbar is not hosted in a form, the zoom, page and search boxes are made 2
            // pixels shorter.
            if (this.ParentForm == null)
            {
                this.zoomBox.Height = this.zoomBox.Height - 2;
                this.pageNumberBox.Height = this.pageNumberBox.Height - 2;
                this.searchBox.Height = this.searchBox.Height - 2;
            }
        }

        // The heights are recorded after that adjustment, so the boxes' OriginalHeight and saved
        // height reflect the reduced size.
        this.zoomBox.OriginalHeight = this.zoomBox.Height;
        this.pageNumberBox.OriginalHeight = this.pageNumberBox.Height;
        this.searchBox.SetSavedHeight(this.searchBox.Height);

        // At a DPI other than 96, the page label is re-centred vertically using a text height of
        // 16 pixels scaled by DPI. At 120 DPI the height is 20, so in a 48-pixel toolbar the label
        // moves to y = (48 - 20) / 2 = 14.
        if (LayoutHelper.GetDpi(this) != 96)
        {
            int font_height = (int)(16f * (LayoutHelper.GetDpi(this) / 96f));

            this.lblPageInfo.Location = new Point(this.lblPageInfo.Location.X,
                (this.Height - font_height) / 2);
        }

        this.LayoutToolbar();
    }

    private void PdfViewer_Load(object sender, EventArgs e)
    {
        this.SetupViewer();
    }

    /// <summary>
    /// Gets the initial directory of the File Open dialog.
    /// </summary>
    public string GetInitialDirectory()
    {
        return this.initialDirectory;
    }

    /// <summary>
    /// Sets the initial directory of the File Open dialog.
    /// </summary>
    public void SetInitialDirectory(string value)
    {
        this.initialDirectory = value;
    }

    /// <summary>
    /// Gets the initial file name of the File Open dialog.
    /// </summary>
    public string GetInitialFileName()
    {
        return this.initialFileName;
    }

    /// <summary>
    /// Sets the initial file name of the File Open dialog.
    /// </summary>
    public void SetInitialFileName(string value)
    {
        this.initialFileName = value;
    }

    /// <summary>
    /// Only nodes built by AddNode carry a PdfBookmark in their Tag; other nodes are ignored. The
    /// destination page still goes through GoToPage's range check.
    /// </summary>
    private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        var node = e.Node.Tag as PdfBookmark;
        if ((object)node == null) { return; }
        this.GoToPage(node.Destination.PageNumber);
    }

    /// <summary>
    /// Zooms out and shows the new zoom level.
    /// </summary>
    public void ZoomToViewerScale()
    {
        // Asks the model to zoom out one step. Only if it did is the box updated, with the zoom
        // rounded to two decimals; for example, a zoom of 0.666666 shows "66.67%".
        if (this.GetDocumentModel() == null)
        {
            return;
        }

        if (this.GetDocumentModel().ZoomOut())
        {
            this.SetZoomPercent((float)Math.Round(this.GetDocumentModel().GetZoom() * 100, 2));
        }
    }

    /// <summary>
    /// Gets the page view type used to render the PDF file.
    /// </summary>
    public PageViewType GetPageViewType()
    {
        return this.pageViewType;
    }

    /// <summary>
    /// Sets the page view type used to render the PDF file.
    /// </summary>
    public void SetPageViewType(PageViewType value)
    {
        // Button images are updated before the model is touched, so the buttons show the new mode
        // even without a document. A disabled button keeps its disabled image.
        if (pageViewType == value)
        {
            return;
        }

        this.pageViewType = value;
        this.SetButtonImage(this.btnSinglePageView, !this.btnSinglePageView.Enabled
                                                    ? DisabledState
                                                    : this.pageViewType == PageViewType.Single
                                                    ? SelectedState
                                                    : NormalState);
        this.SetButtonImage(this.btnContinuousView, !this.btnContinuousView.Enabled
                                                    ? DisabledState
                                                    : this.pageViewType == PageViewType.Continuous
                                                    ? SelectedState
                                                    : NormalState);

        if (this.GetDocumentModel() == null)
        {
            return;
        }
        this.GetDocumentModel().SetPageViewType(value);
    }

    private void BtnShowSinglePage_Click(object sender, EventArgs e)
    {
        SetPageViewType(PageViewType.Single);
    }

    private void BtnShowContinuousPages_Click(object sender, EventArgs e)
    {
        SetPageViewType(PageViewType.Continuous);
    }

    /// <summary>
    /// Suggests the current file's name without its folder. On OK it saves the model's file path
    /// and buffer to the chosen file; closing the dialog any other way yields a Cancelled status. A
    /// document model must be set.
    /// </summary>
    private PdfSaveFileStatus ShowSavePdfFileDialog()
    {
        var fileName = new SaveFileDialog();
        fileName.Filter = Translations.saveFileDialogFilterPdf;
        if (!string.IsNullOrEmpty(this.GetDocumentModel().GetFilePath()))
        {
            fileName.FileName = System.IO.Path.GetFileName(this.GetDocumentModel().GetFilePath());
        }

        if (fileName.ShowDialog() == DialogResult.OK)
        {
            return this.SaveDocument(this.GetDocumentModel().GetFilePath(), this.GetDocumentModel().GetBuffer(), fileName.FileName);
        }
        else
        {
            return new PdfSaveFileStatus(PdfSaveFileStatus.PdfSaveFileResult.Cancelled, Translations.dialogUserCancelledSave);
        }
    }

    /// <summary>
    /// Starts in the configured initial folder and file name, then opens the chosen file with both
    /// password prompting and error message boxes enabled. PromptOpenDocument returns the resulting
    /// status, while BtnOpen_Click discards it.
    /// </summary>
    private PdfOpenFileStatus ShowOpenPdfFileDialog()
    {
        var fileName = new OpenFileDialog();

        fileName.InitialDirectory = GetInitialDirectory();
        fileName.FileName = GetInitialFileName();

        fileName.Filter = Translations.saveFileDialogFilterPdf;
        if (fileName.ShowDialog() == DialogResult.OK)
        {
            var result = this.OpenDocument(fileName.FileName, null, string.Empty, true, true);
            return result;
        }
        else
        {
            return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Cancelled, Translations.dialogUserCancelledOpen);
        }
    }

    private void BtnOpen_Click(object sender, EventArgs e)
    {
        this.ShowOpenPdfFileDialog();
    }

    private void CbxZoomLevel_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.GetDocumentModel() == null)
        {
            return;
        }

        // The box holds a percentage and the model a factor, so "150%" becomes 1.5. The model is
        // told only about a different value. The zoom buttons are then disabled at the model's
        // maximum and minimum.
        float newZoomValue = this.GetZoomPercent() / 100;
        if (this.GetDocumentModel().GetZoom() != newZoomValue)
        {
            this.GetDocumentModel().SetZoom(newZoomValue);
        }

        this.btnZoomIn.Enabled = !this.GetDocumentModel().IsMaxZoomReached();
        this.btnZoomOut.Enabled = !this.GetDocumentModel().IsMinZoomReached();
    }

    /// <summary>
    /// Zooms in and shows the new zoom level.
    /// </summary>
    public void UpdateZoomDisplay()
    {
        if (this.GetDocumentModel() == null)
        {
            return;
        }

        // Asks the model to zoom in one step. Only if it did is the box set to the new zoom,
        // rounded to two decimals with a '%' suffix.
        if (this.GetDocumentModel().ZoomIn())
        {
            this.zoomBox.Value = (float)Math.Round(this.GetDocumentModel().GetZoom() * 100, 2) + "%";
        }
    }

    private void BtnZoomIn_Click(object sender, EventArgs e)
    {
        this.UpdateZoomDisplay();
    }

    /// <summary>
    /// Any failure jumps to the catch: non-numeric text, a page outside 1..page count, or an
    /// exception inside the try. The catch shows an error box and restores the model's current page
    /// number. The explicit throw is how the range check reaches that path.
    /// </summary>
    private void PageNumberBox_ValueChanged(object sender, EventArgs e)
    {
        try
        {
            int page = int.Parse(pageNumberBox.Value);
            if (page < 1 || page > this.GetDocumentModel().GetPageCount())
            {
                throw new Exception();
            }

            GoToPage(page);

            // After a valid jump, the text is measured with a 200-pixel wrap width; if it is wider
            // than the box, the box is widened and the toolbar laid out again. The box is never
            // narrowed here.
            var objGraphics = this.CreateGraphics();
            var iTextSize = objGraphics.MeasureString(pageNumberBox.Value, pageNumberBox.Font, 200);
            objGraphics.Dispose();

            if ((int)iTextSize.Width > pageNumberBox.Width)
            {
                pageNumberBox.Width = (int)iTextSize.Width;
                LayoutToolbar();
            }
        }
        catch (Exception)
        {
            System.Windows.Forms.MessageBox.Show(Translations.messagePageNumberIncorrect, Translations.dialogTitleError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            pageNumberBox.Value = this.GetDocumentModel().GetCurrentPage().ToString();
        }
    }

    /// <summary>
    /// Sets the page number to be displayed.
    /// </summary>
    /// <param name="value">Page number.</param>
    public void GoToPage(int value)
    {
        // Calls without a model or with an out-of-range page are ignored silently. On success the
        // model moves, and the page box, previous/next buttons and rotate buttons are synced to
        // the new page.
        if (this.GetDocumentModel() == null)
        {
            return;
        }

        if ((value < 1) || (value > this.GetDocumentModel().GetPageCount()))
        {
            return;
        }

        this.GetDocumentModel().SetCurrentPage(value, true);

        pageNumberBox.Value = value.ToString();
        btnPreviousPage.Enabled = value > 1;
        btnNextPage.Enabled = value < this.GetDocumentModel().GetPageCount();
        btnRotateLeft.Enabled = !this.GetDocumentModel().IsRotateLeftDisabled();
        btnRotateRight.Enabled = !this.GetDocumentModel().IsRotateRightDisabled();
    }

    private void BtnPrevPage_Click(object sender, EventArgs e)
    {
        // On page 1 this asks for page 0, and on the last page next asks for page count + 1;
        // GoToPage ignores both.
        this.GoToPage(this.GetDocumentModel().GetCurrentPage() - 1);
    }

    private void BtnNextPage_Click(object sender, EventArgs e)
    {
        this.GoToPage(this.GetDocumentModel().GetCurrentPage() + 1);
    }

    /// <summary>
    /// Populates the ZOOM ratios list.
    /// </summary>
    public void PopulateZoomLevels()
    {
        // Resets the model's zoom value list to fixed percentages from 10 to 6400.
        // RefreshZoomOptions then hands the model's zoom level list to the zoom box. A document
        // model must be set.
        this.GetDocumentModel().GetZoomValueList().Clear();
        this.GetDocumentModel().GetZoomValueList().Add(10f);
        this.GetDocumentModel().GetZoomValueList().Add(25f);
        this.GetDocumentModel().GetZoomValueList().Add(50f);
        this.GetDocumentModel().GetZoomValueList().Add(75f);
        this.GetDocumentModel().GetZoomValueList().Add(100f);
        this.GetDocumentModel().GetZoomValueList().Add(125f);
        this.GetDocumentModel().GetZoomValueList().Add(150f);
        this.GetDocumentModel().GetZoomValueList().Add(175f);
        this.GetDocumentModel().GetZoomValueList().Add(200f);
        this.GetDocumentModel().GetZoomValueList().Add(400f);
        this.GetDocumentModel().GetZoomValueList().Add(800f);

        this.GetDocumentModel().GetZoomValueList().Add(1200f);
        this.GetDocumentModel().GetZoomValueList().Add(2400f);
        this.GetDocumentModel().GetZoomValueList().Add(3200f);
        this.GetDocumentModel().GetZoomValueList().Add(6400f);
    }

    /// <summary>
    /// Sets the standard ZOOM ratios list in the zoom control.
    /// </summary>
    public void RefreshZoomOptions()
    {
        this.PopulateZoomLevels();
        this.zoomBox.SetPresets(this.GetDocumentModel().GetZoomLevelList());
    }

    /// <summary>
    /// Gets the minimum zoom ratio available.
    /// </summary>
    public float GetMinZoom()
    {
        // These zoom accessors pass straight through to the model, so a model must be set.
        return this.GetDocumentModel().GetMinZoom();
    }

    /// <summary>
    /// Gets the maximum zoom ratio available.
    /// </summary>
    public float GetMaxZoom()
    {
        return this.GetDocumentModel().GetMaxZoom();
    }

    /// <summary>
    /// Gets the standard ZOOM ratios list.
    /// </summary>
    public List<float> GetZoomLevels()
    {
        return this.GetDocumentModel().GetZoomLevelList();
    }

    /// <summary>
    /// Displays a File Open dialog and opens the selected PDF file.
    /// </summary>
    /// <returns>Information about the PDF opening process.</returns>
    public PdfOpenFileStatus PromptOpenDocument()
    {
        return this.ShowOpenPdfFileDialog();
    }

    private PdfOpenFileStatus CheckOpenPdfFile(string fileName, byte[] pdfBuffer, string password)
    {
        // Checks run in order and the first failure wins: no document given, no model, then, for a
        // file path, existence, format support and password. A non-empty password must validate,
        // while an empty one fails only on a protected document, giving PasswordRequired so
        // OpenDocument can prompt. A file path takes precedence over a buffer passed with it.
        if (string.IsNullOrEmpty(fileName) && (pdfBuffer == null))
        {
            return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Error, Translations.errorNoDocumentSpecified);
        }

        if (this.GetDocumentModel() == null)
        {
            return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Error, Translations.errorViewerNotInitialized);
        }

        if (!string.IsNullOrEmpty(fileName))
        {
            if (!System.IO.File.Exists(fileName))
            {
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Error, Translations.errorFileNotFound);
            }

            if (!this.GetPrinter().IsSupportedFile(fileName))
            {
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.InvalidPDFFile, Translations.errorInvalidPdfFile);
            }

            if (!string.IsNullOrEmpty(password))
            {
                if (!this.GetPrinter().IsValidPassword(fileName, password))
                {
                    return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.InvalidPassword, Translations.errorInvalidPassword);
                }
            }
            else if (this.GetPrinter().IsPasswordProtected(fileName))
            {
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.PasswordRequired, Translations.messagePasswordRequired);
            }

            return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.OK, string.Empty);
        }

        // Buffer checks mirror the file checks, using the PdfPrint overloads that take bytes.
        if (pdfBuffer != null)
        {
            if (!this.GetPrinter().IsSupportedFile(pdfBuffer))
            {
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.InvalidPDFFile, Translations.errorInvalidPdfFile);
            }

            if (!string.IsNullOrEmpty(password))
            {
                if (!this.GetPrinter().IsValidPassword(pdfBuffer, password))
                {
                    return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.InvalidPassword, Translations.errorInvalidPassword);
                }
            }
            else if (this.GetPrinter().IsPasswordProtected(pdfBuffer))
            {
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.PasswordRequired, Translations.messagePasswordRequired);
            }

            return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.OK, string.Empty);
        }

        return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Error, Translations.errorNoDocumentSpecified);
    }

    /// <summary>
    /// Opens a PDF file and optionally displays a password dialog.
    /// </summary>
    /// <param name="fileName">PDF file full path.</param>
    /// <param name="pdfBuffer">System.Byte[] used to specify PDF file as a binary buffer.</param>
    /// <param name="password">PDF password if PDF file is encrypted.</param>
    /// <param name="showPasswordDialog">Display password ask dialog if needed.</param>
    /// <param name="showErrorMessage">Display PDF opening problems in a MessageBox.</param>
    /// <returns>Information about the PDF opening process.</returns>
    public PdfOpenFileStatus OpenDocument(string fileName, byte[] pdfBuffer, string password, bool showPasswordDialog, bool showErrorMessage)
    {
        // The Logger calls only trace progress through the open sequence at INFO level.
        Logger.GetInstance().Log("_____START OpenPdfFile " + fileName, LogLevel.INFO);
        var openFileStatus = this.CheckOpenPdfFile(fileName, pdfBuffer, password);
        Logger.GetInstance().Log("______CHECKED OpenPdfFile ", LogLevel.INFO);

        // Hard failures end here, with a message box if requested. PasswordRequired continues so
        // the password dialog can be offered.
        if (openFileStatus.Result != PdfOpenFileStatus.PdfOpenFileResult.OK && openFileStatus.Result != PdfOpenFileStatus.PdfOpenFileResult.PasswordRequired)
        {
            if (showErrorMessage)
            {
                System.Windows.Forms.MessageBox.Show(openFileStatus.Status, Translations.dialogTitleError);
            }
            return openFileStatus;
        }

        Logger.GetInstance().Log("______PDFVIEWER OpenPdfFile ", LogLevel.INFO);
        // If prompting is not allowed, PasswordRequired is returned as is. Otherwise the entered
        // password is validated against the buffer when there is no file name, and against the
        // file otherwise. A wrong entry returns InvalidPassword and a cancelled dialog returns
        // Cancelled, both before the current document is closed.
        if (openFileStatus.Result == PdfOpenFileStatus.PdfOpenFileResult.PasswordRequired)
        {
            if (!showPasswordDialog)
            {
                return openFileStatus;
            }
            var passwordDialog = new PasswordDialog();
            if (passwordDialog.ShowDialog() == DialogResult.OK)
            {
                password = passwordDialog.GetPassword();
                bool validPassword = string.IsNullOrEmpty(fileName)
                                         ? this.GetPrinter().IsValidPassword(pdfBuffer, password)
                                         : this.GetPrinter().IsValidPassword(fileName, password);
                if (!validPassword)
                {
                    openFileStatus.Result = PdfOpenFileStatus.PdfOpenFileResult.InvalidPassword;
                    openFileStatus.Status = Translations.messageInvalidPassword;
                    if (showErrorMessage)
                    {
                        System.Windows.Forms.MessageBox.Show(openFileStatus.Status, Translations.dialogTitleError);
                    }
                    return openFileStatus;
                }
            }
            else
            {
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Cancelled, Translations.dialogUserCancelledOpen);
            }
        }

        Logger.GetInstance().Log("______PDFVIEWER OpenPdfFile2 ", LogLevel.INFO);
        // The current document is closed only after the new one has passed every check. A failed
        // check or a cancelled prompt therefore leaves the old document displayed.
        this.CloseDocument();
        Logger.GetInstance().Log("______TRY LOAD OpenPdfFile ", LogLevel.INFO);
        string errorBuffer = string.Empty;

        // Wait cursors on the toolbar and the model are replaced with the toolbar's original
        // cursor right after LoadDocument returns.
        var initialCursor = this.Cursor;
        this.Cursor = Cursors.WaitCursor;
        this.GetDocumentModel().Cursor = Cursors.WaitCursor;
        Logger.GetInstance().Log("______LOAD OpenPdfFile ", LogLevel.INFO);
        var loadSuccesfull = this.GetDocumentModel().LoadDocument(fileName, pdfBuffer, password, this.GetPageViewType(), ref errorBuffer, -1f);
        Logger.GetInstance().Log("______LOADED OpenPdfFile ", LogLevel.INFO);
        this.Cursor = initialCursor;
        this.GetDocumentModel().Cursor = initialCursor;

        Logger.GetInstance().Log("____CHANGINING UI OpenPdfFile ", LogLevel.INFO);
        // On load failure, the model's error text becomes the status. The toolbar is reset to its
        // no-file state, since CloseDocument has already run.
        if (!loadSuccesfull)
        {
            Logger.GetInstance().Log("______LOAD FAILED OpenPdfFile ", LogLevel.INFO);
            openFileStatus.Status = errorBuffer;
            openFileStatus.Result = PdfOpenFileStatus.PdfOpenFileResult.Error;
            if (showErrorMessage)
            {
                System.Windows.Forms.MessageBox.Show(openFileStatus.Status, Translations.dialogTitleError);
            }
            Logger.GetInstance().Log("________M1LAST OpenPdfFile ", LogLevel.INFO);
            this.ManagePageButtonEnabling();
            this.lblPageInfo.Text = Translations.noFileLoadedTitle;
            this.pageNumberBox.Value = string.Empty;
            Logger.GetInstance().Log("________M5LAST OpenPdfFile ", LogLevel.INFO);
            this.LayoutToolbar();
            Logger.GetInstance().Log("________M6LAST OpenPdfFile ", LogLevel.INFO);
            return openFileStatus;
        }

        Logger.GetInstance().Log("______LOAD SUCCEEDED OpenPdfFile ", LogLevel.INFO);
        // The zoom chosen by the load becomes both the box value and the FitToPage label, so
        // IsFitToPage is true until the zoom changes. For example, a load zoom of 0.8 shows "80%"
        // in both.
        this.SetZoomPercent((float)Math.Round(this.GetDocumentModel().GetZoom() * 100, 2));
        this.zoomBox.FitToPage = this.GetZoomPercent() + "%";
        this.lblPageInfo.Text = Translations.doFileLoadedTitle + this.GetDocumentModel().GetPageCount();
        this.pageNumberBox.Value = this.GetDocumentModel().GetCurrentPage().ToString();
        Logger.GetInstance().Log("______DONE OpenPdfFile ", LogLevel.INFO);
        this.ManagePageButtonEnabling();
        Logger.GetInstance().Log("______CLEAN OpenPdfFile ", LogLevel.INFO);
        this.RefreshZoomOptions();
        Logger.GetInstance().Log("______SET OpenPdfFile ", LogLevel.INFO);

        // A new document without bookmarks closes an open panel. If the panel should be shown but
        // is collapsed, toggling off and on refills the tree, which CloseDocument emptied, and
        // reopens it.
        if (!((this.GetDocumentModel() != null) &&
               ((this.GetDocumentModel().GetBookmarks() != null) &&
                (this.GetDocumentModel().GetBookmarks().Count > 0))) && !this.GetSplitter().Panel1Collapsed)
        {
            this.SetBookmarksShown(false);
        }

        if (this.GetBookmarksShown() && this.GetSplitter().Panel1Collapsed)
        {
            this.SetBookmarksShown(false);
            this.SetBookmarksShown(true);
        }
        Logger.GetInstance().Log("______ADJUST OpenPdfFile ", LogLevel.INFO);
        this.LayoutToolbar();
        Logger.GetInstance().Log("______LAST OpenPdfFile ", LogLevel.INFO);
        return openFileStatus;
    }

    /// <summary>
    /// Saves current opened PDF as a PDF file (save as).
    /// </summary>
    /// <param name="fileName">PDF file full path.</param>
    /// <param name="pdfBuffer">System.Byte[] used to specify current opened PDF file as a binary buffer (file path will be used).</param>
    /// <param name="newFileName">New PDF file full path name.</param>
    /// <returns>Information about the PDF saving process.</returns>
    public PdfSaveFileStatus SaveDocument(string fileName, byte[] pdfBuffer, string newFileName)
    {
        // Paths are compared after trimming, ignoring case when the platform's separator is '\\'
        // and exactly otherwise. Saving to a different path deletes any existing target and copies
        // the source; saving to the same path copies nothing. Without a source path, an existing
        // target is only deleted. A non-null buffer is then written over the target.
        try
        {
            if (string.IsNullOrEmpty(newFileName))
            {
                return new PdfSaveFileStatus(PdfSaveFileStatus.PdfSaveFileResult.Error, Translations.errorInvalidFileName);
            }

            if (!string.IsNullOrEmpty(fileName))
            {
                if (!string.Equals(newFileName.Trim(), fileName.Trim(), System.IO.Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                {
                    if (System.IO.File.Exists(newFileName))
                    {
                        System.IO.File.Delete(newFileName);
                    }
                    System.IO.File.Copy(fileName, newFileName);
                }
            }
            else
            {
                if (System.IO.File.Exists(newFileName))
                {
                    System.IO.File.Delete(newFileName);
                }
            }

            if (pdfBuffer != null)
            {
                System.IO.File.WriteAllBytes(newFileName, pdfBuffer);
            }

            // DocumentSaved fires before the model's file path switches to the new name; the event
            // data carries both the old and new paths. Any exception in the steps above becomes an
            // Error status carrying the exception's message.
            this.OnDocumentSaved(new DocumentSavedEventArgs(fileName, newFileName));

            this.GetDocumentModel().SetFilePath(newFileName);
            return new PdfSaveFileStatus(PdfSaveFileStatus.PdfSaveFileResult.OK, Translations.messageFileWasSaved);
        }
        catch (Exception ex)
        {
            return new PdfSaveFileStatus(PdfSaveFileStatus.PdfSaveFileResult.Error, ex.Message);
        }
    }

    /// <summary>
    /// Opens Save As dialog.
    /// </summary>
    /// <returns>Information about the PDF saving process.</returns>
    public PdfSaveFileStatus PromptSaveDocument()
    {
        return this.ShowSavePdfFileDialog();
    }

    /// <summary>
    /// Clean current PDF document.
    /// </summary>
    public void CloseDocument()
    {
        // Returns early without a model. Otherwise the model is cleaned first, and the enabling
        // pass runs afterwards, so it reflects the cleaned model. The bookmarks panel is collapsed
        // directly through the splitter, without going through SetBookmarksShown.
        Logger.GetInstance().Log("_______PdfViewerClean START", LogLevel.INFO);
        if (this.GetDocumentModel() == null) { return; }
        Logger.GetInstance().Log("_______PdfViewerClean 2", LogLevel.INFO);
        this.GetDocumentModel().Clean();

        Logger.GetInstance().Log("_______PdfViewerClean 3", LogLevel.INFO);
        this.GetBookmarkTree().Nodes.Clear();

        this.lblPageInfo.Text = Translations.noFileLoadedTitle;

        Logger.GetInstance().Log("_______PdfViewerClean 4", LogLevel.INFO);
        this.zoomBox.ResetValue();
        this.pageNumberBox.Value = string.Empty;
        this.searchBox.TriggerClearButton();

        Logger.GetInstance().Log("_______PdfViewerClean 5", LogLevel.INFO);
        this.ManagePageButtonEnabling();

        Logger.GetInstance().Log("_______PdfViewerClean 6", LogLevel.INFO);
        this.RefreshZoomOptions();
        Logger.GetInstance().Log("_______PdfViewerClean 7", LogLevel.INFO);
        this.GetSplitter().Panel1Collapsed = true;
        this.LayoutToolbar();
        Logger.GetInstance().Log("_______PdfViewerClean END", LogLevel.INFO);
    }

    /// <summary>
    /// Every document control follows IsLoaded. Print also needs the print permission and no
    /// running print, and bookmarks need at least one bookmark. Previous/next follow the current
    /// page, and rotate follows the model's rotation limits. The page label is black when a
    /// document is loaded and grey (158, 158, 158) otherwise.
    /// </summary>
    private void ManagePageButtonEnabling()
    {
        if (this.GetDocumentModel() == null)
        {
            return;
        }

        this.btnPrint.Enabled = this.GetDocumentModel().IsLoaded() && this.GetDocumentModel().GetPermissions().Print && !this.GetIsPrinting();
        this.btnHand.Enabled = this.GetDocumentModel().IsLoaded();
        this.btnSelect.Enabled = this.GetDocumentModel().IsLoaded();
        this.btnBookmarks.Enabled = this.GetDocumentModel().IsLoaded() && (this.GetDocumentModel().GetBookmarks() != null) && (this.GetDocumentModel().GetBookmarks().Count > 0);
        this.btnSettings.Enabled = this.GetDocumentModel().IsLoaded();
        this.btnSinglePageView.Enabled = this.GetDocumentModel().IsLoaded();
        this.btnContinuousView.Enabled = this.GetDocumentModel().IsLoaded();
        this.btnNextPage.Enabled = this.GetDocumentModel().IsLoaded() && (this.GetDocumentModel().GetCurrentPage() < this.GetDocumentModel().GetPageCount());
        this.btnPreviousPage.Enabled = this.GetDocumentModel().IsLoaded() && (this.GetDocumentModel().GetCurrentPage() > 1);
        this.btnRotateRight.Enabled = this.GetDocumentModel().IsLoaded() && !this.GetDocumentModel().IsRotateRightDisabled();
        this.btnRotateLeft.Enabled = this.GetDocumentModel().IsLoaded() && !this.GetDocumentModel().IsRotateLeftDisabled();
        this.btnZoomOut.Enabled = this.GetDocumentModel().IsLoaded();
        this.btnZoomIn.Enabled = this.GetDocumentModel().IsLoaded();
        this.zoomBox.Enabled = this.GetDocumentModel().IsLoaded();
        this.pageNumberBox.Enabled = this.GetDocumentModel().IsLoaded();
        this.searchBox.Enabled = this.GetDocumentModel().IsLoaded();
        this.btnSave.Enabled = this.GetDocumentModel().IsLoaded();
        this.btnOpenExternal.Enabled = this.GetDocumentModel().IsLoaded();

        if (this.GetDocumentModel().IsLoaded())
        {
            this.lblPageInfo.ForeColor = Color.Black;
            return;
        }

        this.lblPageInfo.ForeColor = Color.FromArgb(255, 158, 158, 158);
    }

    private void BtnHand_Click(object sender, EventArgs e)
    {
        this.GetDocumentModel().SetHandTool(true);
    }

    private void BtnSelect_Click(object sender, EventArgs e)
    {
        this.GetDocumentModel().SetHandTool(false);
    }

    private void BtnRotateRight_Click(object sender, EventArgs e)
    {
        this.RotateRight();
    }

    /// <summary>
    /// Rotates the pages to the right.
    /// </summary>
    public void RotateRight()
    {
        // Both rotate buttons re-read the model's limits after each rotation, so a direction is
        // disabled as soon as the model reports it unavailable.
        if (this.GetDocumentModel() == null) { return; }
        this.GetDocumentModel().RotateRight();
        this.btnRotateLeft.Enabled = !this.GetDocumentModel().IsRotateLeftDisabled();
        this.btnRotateRight.Enabled = !this.GetDocumentModel().IsRotateRightDisabled();
        Refresh();
    }

    /// <summary>
    /// Rotates the pages to the left.
    /// </summary>
    public void RotateLeft()
    {
        if (this.GetDocumentModel() == null) { return; }
        this.GetDocumentModel().RotateLeft();
        this.btnRotateLeft.Enabled = !this.GetDocumentModel().IsRotateLeftDisabled();
        this.btnRotateRight.Enabled = !this.GetDocumentModel().IsRotateRightDisabled();
        Refresh();
    }

    /// <summary>
    /// Child overload: the node is attached to its parent before recursing, so the subtree is built
    /// depth-first in bookmark order.
    /// </summary>
    private void AddNode(PdfBookmark bookmark, TreeNode parentNode)
    {
        TreeNode currentNode = new TreeNode(bookmark.Title);
        currentNode.Tag = bookmark;
        parentNode.Nodes.Add(currentNode);

        if (bookmark.Children != null && bookmark.Children.Count > 0)
        {
            foreach (PdfBookmark child in bookmark.Children)
            {
                AddNode(child, currentNode);
            }
        }
    }

    /// <summary>
    /// Top-level overload: the whole subtree is built first, and the finished node is added to the
    /// tree once.
    /// </summary>
    private void AddNode(PdfBookmark bookmark)
    {
        TreeNode currentNode = new TreeNode(bookmark.Title);
        currentNode.Tag = bookmark;
        if (bookmark.Children != null && bookmark.Children.Count > 0)
        {
            foreach (PdfBookmark child in bookmark.Children)
            {
                AddNode(child, currentNode);
            }
        }

        this.GetBookmarkTree().Nodes.Add(currentNode);
    }

    private void BtnNavigation_Click(object sender, EventArgs e)
    {
        // Toggles the panel; SetBookmarksShown still keeps it closed when the document has no
        // bookmarks.
        this.SetBookmarksShown(!this.GetBookmarksShown());
    }

    /// <summary>
    /// Displays the view options dialog.
    /// </summary>
    public void ShowViewOptions()
    {
        if (this.GetDocumentModel() == null)
        {
            return;
        }

        // Focus sits on the file separator while the modal view-options dialog runs, and goes back
        // to the settings button afterwards. The settings button shows its selected image for as
        // long as the dialog is open.
        this.separatorFile.Focus();
        this.btnSettings.BackgroundImage = ButtonImages.GetSettingsSelectedImage();
        var viewOptions = new ViewOptionsDialog(this.GetDocumentModel());
        viewOptions.ShowDialog();
        this.btnSettings.BackgroundImage = ButtonImages.GetSettingsNormalImage();
        this.btnSettings.Focus();
    }

    private void BtnSettings_Click(object sender, EventArgs e)
    {
        this.ShowViewOptions();
    }

    /// <summary>
    /// Hiding adds the control to notModifiedControlList and showing removes it, with no
    /// duplicates. The responsive layout skips every listed control.
    /// </summary>
    private void ManageManualSizeChange(Control control, bool visible)
    {
        if (visible && notModifiedControlList.Contains(control)) { notModifiedControlList.Remove(control); }
        if (!visible && !notModifiedControlList.Contains(control)) { notModifiedControlList.Add(control); }
    }

    private void OnMouseClick(object sender, MouseEventArgs e)
    {
        // A click on empty toolbar space moves focus to the file separator.
        this.separatorFile.Focus();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the zoom controls are shown or not.
    /// </summary>
    public bool IsZoomGroupVisible()
    {
        return this.zoomGroupVisible;
    }

    /// <summary>
    /// Hides or shows the zoom controls.
    /// </summary>
    public void SetZoomGroupVisible(bool value)
    {
        if (this.zoomGroupVisible == value) { return; }

        // Every Set*Visible setter follows the same steps: store the flag, set Visible on the
        // group's controls, record them as manually hidden or shown, then lay out the toolbar
        // again.
        this.zoomGroupVisible = value;
        this.btnZoomOut.Visible = value;
        this.btnZoomIn.Visible = value;
        this.zoomBox.Visible = value;
        this.separatorZoom.Visible = value;
        this.ManageManualSizeChange(this.btnZoomOut, value);
        this.ManageManualSizeChange(this.btnZoomIn, value);
        this.ManageManualSizeChange(this.zoomBox, value);
        this.ManageManualSizeChange(this.separatorZoom, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the external open button is shown or not.
    /// </summary>
    public bool IsExternalOpenVisible()
    {
        return this.externalOpenVisible;
    }

    /// <summary>
    /// Hides or shows the external open button.
    /// </summary>
    public void SetExternalOpenVisible(bool value)
    {
        if (this.externalOpenVisible == value) { return; }

        this.externalOpenVisible = value;
        this.btnOpenExternal.Visible = value;
        this.ManageManualSizeChange(this.btnOpenExternal, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the Save button is shown or not.
    /// </summary>
    public bool IsSaveVisible()
    {
        return this.saveVisible;
    }

    /// <summary>
    /// Hides or shows the Save button.
    /// </summary>
    public void SetSaveVisible(bool value)
    {
        if (this.saveVisible == value) { return; }

        this.saveVisible = value;
        this.btnSave.Visible = value;
        this.ManageManualSizeChange(this.btnSave, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the Print button is shown or not.
    /// </summary>
    public bool IsPrintVisible()
    {
        return this.printVisible;
    }

    /// <summary>
    /// Hides or shows the Print button.
    /// </summary>
    public void SetPrintVisible(bool value)
    {
        if (this.printVisible == value) { return; }

        this.printVisible = value;
        this.btnPrint.Visible = value;
        // The shared file separator stays visible while either Print or Open is visible.
        this.separatorFile.Visible = this.btnPrint.Visible || this.btnOpen.Visible;
        this.ManageManualSizeChange(this.btnPrint, value);
        this.ManageManualSizeChange(this.separatorFile, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the Open button is shown or not.
    /// </summary>
    public bool IsOpenVisible()
    {
        return this.openVisible;
    }

    /// <summary>
    /// Hides or shows the Open button.
    /// </summary>
    public void SetOpenVisible(bool value)
    {
        if (this.openVisible == value) { return; }

        this.openVisible = value;
        this.btnOpen.Visible = value;
        this.separatorFile.Visible = this.btnPrint.Visible || this.btnOpen.Visible;
        this.ManageManualSizeChange(this.btnOpen, value);
        this.ManageManualSizeChange(this.separatorFile, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the page navigation controls are shown or not.
    /// </summary>
    public bool IsPageNavVisible()
    {
        return this.pageNavVisible;
    }

    /// <summary>
    /// Hides or shows the page navigation controls.
    /// </summary>
    public void SetPageNavVisible(bool value)
    {
        if (this.pageNavVisible == value) { return; }

        this.pageNavVisible = value;
        this.pageNumberBox.Visible = value;
        // The page-count label belongs to this group, so hiding navigation also hides that text.
        this.lblPageInfo.Visible = value;
        this.btnPreviousPage.Visible = value;
        this.btnNextPage.Visible = value;
        this.separatorPageNav.Visible = value;
        this.ManageManualSizeChange(this.pageNumberBox, value);
        this.ManageManualSizeChange(this.lblPageInfo, value);
        this.ManageManualSizeChange(this.btnPreviousPage, value);
        this.ManageManualSizeChange(this.btnNextPage, value);
        this.ManageManualSizeChange(this.separatorPageNav, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the hand and select buttons are shown or not.
    /// </summary>
    public bool IsHandSelectVisible()
    {
        return this.handSelectVisible;
    }

    /// <summary>
    /// Hides or shows the hand and select buttons.
    /// </summary>
    public void SetHandSelectVisible(bool value)
    {
        if (this.handSelectVisible == value) { return; }

        this.handSelectVisible = value;
        this.btnHand.Visible = value;
        this.btnSelect.Visible = value;
        this.separatorHandSelect.Visible = value;
        this.ManageManualSizeChange(this.btnHand, value);
        this.ManageManualSizeChange(this.btnSelect, value);
        this.ManageManualSizeChange(this.separatorHandSelect, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether both Single and Continuous page view buttons are shown or not.
    /// </summary>
    public bool IsViewModeVisible()
    {
        return this.viewModeVisible;
    }

    /// <summary>
    /// Hides or shows both Single and Continuous page view buttons.
    /// </summary>
    public void SetViewModeVisible(bool value)
    {
        if (this.viewModeVisible == value) { return; }

        this.viewModeVisible = value;
        this.btnContinuousView.Visible = value;
        this.btnSinglePageView.Visible = value;
        this.separatorViewMode.Visible = value;
        this.ManageManualSizeChange(this.btnContinuousView, value);
        this.ManageManualSizeChange(this.btnSinglePageView, value);
        this.ManageManualSizeChange(this.separatorViewMode, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the rotate buttons are shown or not.
    /// </summary>
    public bool IsRotateVisible()
    {
        return this.rotateVisible;
    }

    /// <summary>
    /// Hides or shows the rotate buttons.
    /// </summary>
    public void SetRotateVisible(bool value)
    {
        if (this.rotateVisible == value) { return; }

        this.rotateVisible = value;
        this.btnRotateLeft.Visible = value;
        this.btnRotateRight.Visible = value;
        this.separatorRotate.Visible = value;
        this.ManageManualSizeChange(this.btnRotateLeft, value);
        this.ManageManualSizeChange(this.btnRotateRight, value);
        this.ManageManualSizeChange(this.separatorRotate, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the search box is shown or not.
    /// </summary>
    public bool IsSearchVisible()
    {
        return this.searchVisible;
    }

    /// <summary>
    /// Hides or shows the search box.
    /// </summary>
    public void SetSearchVisible(bool value)
    {
        if (this.searchVisible == value) { return; }

        this.searchVisible = value;
        this.searchBox.Visible = value;
        this.separatorSearch.Visible = value;
        this.ManageManualSizeChange(this.searchBox, value);
        this.ManageManualSizeChange(this.separatorSearch, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the bookmarks button is shown or not.
    /// </summary>
    public bool IsBookmarksVisible()
    {
        return this.bookmarksVisible;
    }

    /// <summary>
    /// Hides or shows the bookmarks button.
    /// </summary>
    public void SetBookmarksVisible(bool value)
    {
        if (this.bookmarksVisible == value) { return; }

        this.bookmarksVisible = value;
        this.btnBookmarks.Visible = value;
        this.ManageManualSizeChange(this.btnBookmarks, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Gets a boolean value indicating whether the settings button is shown or not.
    /// </summary>
    public bool IsSettingsVisible()
    {
        return this.settingsVisible;
    }

    /// <summary>
    /// Hides or shows the settings button.
    /// </summary>
    public void SetSettingsVisible(bool value)
    {
        if (this.settingsVisible == value) { return; }

        this.settingsVisible = value;
        this.btnSettings.Visible = value;
        this.ManageManualSizeChange(this.btnSettings, value);
        this.LayoutToolbar();
    }

    /// <summary>
    /// Loads every page of the current document.
    /// </summary>
    public void LoadAllPages()
    {
        // When the viewer is visible, a background thread creates and shows the modal progress
        // dialog. This thread waits in 10 ms steps until the dialog is visible, so the loop below
        // can read its state. The pages themselves are loaded on this thread.
        if (this.GetDocumentModel() == null)
        {
            return;
        }

        if (this.GetViewer().Visible)
        {
            Thread t = new Thread(this.ShowLoadingDialog);
            t.Start();
            this.SetCursor(Cursors.WaitCursor);
            while ((progressDialog == null) || (!progressDialog.Visible))
            {
                Thread.Sleep(10);
            }
        }

        // Any running load is cancelled, then pages load in order from 1. A closed progress dialog
        // counts as cancel and is checked before each page. Progress updates go to the dialog's
        // thread through Invoke.
        this.CancelPageLoading();
        for (int page = 1; page <= this.GetDocumentModel().GetPageCount(); page++)
        {
            if (this.GetViewer().Visible)
            {
                if (!progressDialog.Visible)
                {
                    this.CancelPageLoading();
                    this.SetCursor(Cursors.Arrow);
                    return;
                }
                progressDialog.Invoke((MethodInvoker)(() => progressDialog.SetCurrent(page)));
            }
            this.GetDocumentModel().LoadPage(page);
        }

        // On normal completion, the dialog is hidden on its own thread and the arrow cursor
        // restored. With the viewer hidden, no dialog or cursor change is used at all.
        if (this.GetViewer().Visible)
        {
            if (progressDialog.Visible)
            {
                progressDialog.Invoke((MethodInvoker)(() => progressDialog.HideDialog()));
            }
            this.SetCursor(Cursors.Arrow);
        }
    }

    /// <summary>
    /// Cancels the loading of pages.
    /// </summary>
    public void CancelPageLoading()
    {
        if (this.GetDocumentModel() == null) { return; }
        // Both loading controls forward to the model and do nothing when no model is set.
        this.GetDocumentModel().CancelLoading();
    }

    /// <summary>
    /// Resumes the loading of pages.
    /// </summary>
    public void ResumeLoading()
    {
        if (this.GetDocumentModel() == null) { return; }
        this.GetDocumentModel().ResumeLoading();
    }

    /// <summary>
    /// Switches between hand and select tools.
    /// </summary>
    public void SetHandToolMode(bool value)
    {
        if (this.GetDocumentModel() == null) { return; }
        this.GetDocumentModel().SetHandTool(value);
    }

    /// <summary>
    /// Sets the offset used to place dialogs when there is no parent form.
    /// </summary>
    public void SetDialogOffset(int x, int y)
    {
        this.dialogOffsetX = x;
        this.dialogOffsetY = y;
    }

    /// <summary>
    /// Sets the screen size used to place dialogs when there is no parent form.
    /// </summary>
    public void SetScreenSize(int width, int height)
    {
        this.screenWidth = width;
        this.screenHeight = height;
    }

    /// <summary>
    /// Each call replaces the shared static dialog. With a parent form, the dialog sits near the
    /// form's bottom-right corner: a form at (100, 50) sized 1000x700 and a 300x100 dialog give
    /// (1000 - 300 - 40 + 100, 700 - 100 - 30 + 50) = (760, 620). Without a form, the screen size
    /// and offsets are used the same way; with neither, the dialog keeps its default location.
    /// </summary>
    private void PrepareProgressDialog()
    {
        progressDialog = new ProgressDialog();

        if (this.ParentForm != null)
        {
            progressDialog.Location = new Point(this.ParentForm.Width - progressDialog.Width - 40 + this.ParentForm.Location.X,
                                                this.ParentForm.Height - progressDialog.Height - 30 + this.ParentForm.Location.Y);
        }
        else if ((this.screenWidth != 0) && (this.screenHeight != 0))
        {
            progressDialog.Location = new Point(this.screenWidth - progressDialog.Width - 40 + this.dialogOffsetX,
                                                this.screenHeight - progressDialog.Height - 30 + this.dialogOffsetY);
        }

        progressDialog.SetProgressColor(this.ProgressColor);
    }

    /// <summary>
    /// The Show*Dialog methods run on their own thread, where ShowDialog blocks until the dialog
    /// closes; other code therefore reaches the dialog through Invoke. FindPrevious uses this
    /// searching variant, whose total is the page the search started on.
    /// </summary>
    private void ShowSearchingDialog()
    {
        this.PrepareProgressDialog();
        progressDialog.SetTitle(Translations.titleSearching);
        progressDialog.SetCurrent(1);
        progressDialog.SetTotal(this.GetDocumentModel().GetSearchPage());
        progressDialog.ShowDialog();
    }

    private void ShowLoadingDialog()
    {
        this.PrepareProgressDialog();
        progressDialog.SetTitle(Translations.titleLoadingPages);
        progressDialog.SetCurrent(1);
        progressDialog.SetTotal(this.GetDocumentModel().GetPageCount());
        progressDialog.ShowDialog();
    }

    private void ShowPrintingDialog()
    {
        this.PrepareProgressDialog();
        progressDialog.SetTitle(Translations.titlePrinting);
        progressDialog.SetCurrent(this.currentPageToPrintForPrintingForm);
        progressDialog.SetTotal(this.totalPagesToPrintForPrintingForm);
        progressDialog.ShowDialog();
    }

    /// <summary>
    /// Sets the same cursor on the toolbar, the model and the viewer, so all three must be set.
    /// </summary>
    private void SetCursor(Cursor cursor)
    {
        this.Cursor = cursor;
        this.GetDocumentModel().Cursor = cursor;
        this.GetViewer().Cursor = cursor;
    }

    /// <summary>
    /// Performs a search in current loaded PDF document.
    /// </summary>
    /// <param name="toFind">Text to find inside the PDF document text content.</param>
    /// <param name="caseSensitive">Determines whether searching should be case sensitive or not</param>
    /// <param name="wholeWords">Determines if whole words only should be matched or substrings as well.</param>
    public void FindNext(string toFind, bool caseSensitive, bool wholeWords)
    {
        // The search starts on the page shown in the page box. Non-numeric text there ends the
        // call without any feedback.
        if (this.GetDocumentModel() == null) { return; }

        int NewPage = 0;
        if (!int.TryParse(this.pageNumberBox.Value, out NewPage)) { return; }

        this.GetDocumentModel().SetSearchPage(NewPage);

        // The progress dialog is started the same way as in LoadAllPages, showing the search page
        // out of the page count.
        if (this.GetViewer().Visible)
        {
            this.SetCursor(Cursors.WaitCursor);
            Thread t = new Thread(() =>
            {
                this.PrepareProgressDialog();
                progressDialog.SetTitle(Translations.titleSearching);
                progressDialog.SetCurrent(this.GetDocumentModel().GetSearchPage());
                progressDialog.SetTotal(this.GetDocumentModel().GetPageCount());
                progressDialog.ShowDialog();
            });
            t.Start();

            while ((progressDialog == null) ||
                   (!progressDialog.Visible))
            {
                Thread.Sleep(10);
            }
        }

        // int.MaxValue is the from-the-page-end marker left by FindPrevious; a forward search
        // turns it into -1, the start-of-page position.
        if (this.GetDocumentModel().GetSearchPosition() == int.MaxValue)
        {
            this.GetDocumentModel().SetSearchPosition(-1);
        }
        // Each pass searches from the stored position on the stored page. A result of -1 means no
        // further match there, so the search moves to the next page starting from -1. For example,
        // starting on page 3 of 5 with matches only on page 5, pages 3 and 4 return -1, page 5
        // returns the match offset, and the loop ends.
        do
        {
            if (this.GetViewer().Visible && !progressDialog.Visible)
            {
                this.SetCursor(Cursors.Arrow);
                return;
            }
            this.GetDocumentModel().SetSearchPosition(this.GetDocumentModel().FindNextText(toFind, this.GetDocumentModel().GetSearchPosition(),
                this.GetDocumentModel().GetSearchPage(), caseSensitive, wholeWords));

            if (this.GetDocumentModel().GetSearchPosition() == -1)
            {
                this.GetDocumentModel().SetSearchPage(this.GetDocumentModel().GetSearchPage() + 1);

                if (this.GetViewer().Visible)
                {
                    if (!progressDialog.Visible)
                    {
                        this.SetCursor(Cursors.Arrow);
                        return;
                    }
                    progressDialog.Invoke((MethodInvoker)(() => progressDialog.SetCurrent(this.GetDocumentModel().GetSearchPage())));
                }
            }
            else
            {
                // For a match on another page, the view jumps there, and the search page and
                // position are then set from the model's current page and the saved offset. The
                // next call starts from this match.
                if (this.GetDocumentModel().GetSearchPage() != NewPage)
                {
                    int lastPosition = this.GetDocumentModel().GetSearchPosition();

                    this.pageNumberBox.Value = this.GetDocumentModel().GetSearchPage().ToString();

                    NewPage = this.GetDocumentModel().GetSearchPage();
                    this.GoToPage(this.GetDocumentModel().GetSearchPage());

                    this.GetDocumentModel().SetSearchPage(this.GetDocumentModel().GetCurrentPage());
                    this.GetDocumentModel().SetSearchPosition(lastPosition);
                }

                // A FoundText handler may set AvoidHighlight, in which case highlights are cleared
                // instead of marking the match. The dialog is hidden on its own thread once a
                // match is handled.
                FoundTextEventArgs args = new FoundTextEventArgs(toFind, caseSensitive,
                    wholeWords, true, this.GetDocumentModel().GetSearchPage(), false);
                this.OnTextFound(args);

                if (!args.AvoidHighlight)
                {
                    this.GetDocumentModel().HighlightText(toFind, this.GetDocumentModel().GetSearchPosition(),
                        this.GetDocumentModel().GetSearchPage(), caseSensitive, wholeWords);
                }
                else
                {
                    this.GetDocumentModel().ClearHighlights();
                }

                if (this.GetViewer().Visible)
                {
                    if (!progressDialog.Visible)
                    {
                        this.SetCursor(Cursors.Arrow);
                        return;
                    }
                    progressDialog.Invoke((MethodInvoker)(() => progressDialog.HideDialog()));
                }
            }
        } while ((this.GetDocumentModel().GetSearchPosition() == -1) &&
                (this.GetDocumentModel().GetSearchPage() <= this.GetDocumentModel().GetPageCount()));

        if (this.GetViewer().Visible)
        {
            this.SetCursor(Cursors.Arrow);
            if (progressDialog.Visible)
            {
                progressDialog.Invoke((MethodInvoker)(() => progressDialog.HideDialog()));
            }
        }

        // With no match up to the last page, highlights and selection are cleared and NotFoundText
        // is raised; a handler setting AvoidDisplayingDialog suppresses any message. Otherwise a
        // message box owned by the parent form's window is shown. Without a form, the shared
        // NotFoundDialog is centred using the screen size and offsets: a 1920x1080 screen and a
        // 400x150 dialog give (760, 465).
        if (this.GetDocumentModel().GetSearchPosition() == -1)
        {
            this.GetDocumentModel().ClearAllHighlights();
            this.GetDocumentModel().ClearSelection();

            NotFoundTextEventArgs args = new NotFoundTextEventArgs(toFind, caseSensitive,
               wholeWords, true, false);
            this.OnTextNotFound(args);
            if (args.AvoidDisplayingDialog)
            {
                this.GetDocumentModel().ClearHighlights();
                return;
            }

            if (this.ParentForm != null)
            {
                System.Windows.Forms.MessageBox.Show(
                   new WindowHandleWrapper(this.ParentForm.Handle), Translations.messageTextNotFound);
                return;
            }

            if (notFoundDialog == null)
            {
                notFoundDialog = new NotFoundDialog();
            }

            if ((this.screenWidth != 0) && (this.screenHeight != 0))
            {
                notFoundDialog.Location = new Point((this.screenWidth - notFoundDialog.Width) / 2 + this.dialogOffsetX,
                                (this.screenHeight - notFoundDialog.Height) / 2 + this.dialogOffsetY);
            }

            notFoundDialog.SetMessage(Translations.messageTextNotFound);

            notFoundDialog.BringToFront();
            notFoundDialog.ShowDialog();
        }
    }

    /// <summary>
    /// Performs a previous match search in current loaded PDF document.
    /// </summary>
    /// <param name="toFind">Text to find inside the PDF document text content.</param>
    /// <param name="caseSensitive">Determines whether searching should be case sensitive or not</param>
    /// <param name="wholeWords">Determines if whole words only should be matched or substrings as well.</param>
    public void FindPrevious(string toFind, bool caseSensitive, bool wholeWords)
    {
        if (this.GetDocumentModel() == null) { return; }

        int NewPage = 0;
        if (!int.TryParse(this.pageNumberBox.Value, out NewPage)) { return; }

        this.GetDocumentModel().SetSearchPage(NewPage);

        if (this.GetViewer().Visible)
        {
            this.SetCursor(Cursors.WaitCursor);
            Thread t = new Thread(this.ShowSearchingDialog);
            t.Start();

            while ((progressDialog == null) ||
                   (!progressDialog.Visible))
            {
                Thread.Sleep(10);
            }
        }

        // Works backwards. When a page has no earlier match, the search steps to the previous page
        // with position int.MaxValue, meaning from the page end, and the loop stops on the first
        // real match or after page 1. Progress shows the total minus the search page, where the
        // total is the start page: starting at page 5, reaching page 4 shows 1.
        do
        {
            if (this.GetViewer().Visible && !progressDialog.Visible)
            {
                this.SetCursor(Cursors.Arrow);
                return;
            }
            this.GetDocumentModel().SetSearchPosition(this.GetDocumentModel().FindPreviousText(toFind,
                this.GetDocumentModel().GetSearchPosition(), this.GetDocumentModel().GetSearchPage(), caseSensitive, wholeWords));

            if (this.GetDocumentModel().GetSearchPosition() == -1)
            {
                this.GetDocumentModel().SetSearchPage(this.GetDocumentModel().GetSearchPage() - 1);
                this.GetDocumentModel().SetSearchPosition(int.MaxValue);
                if (this.GetViewer().Visible)
                {
                    if (!progressDialog.Visible)
                    {
                        this.SetCursor(Cursors.Arrow);
                        return;
                    }
                    progressDialog.Invoke((MethodInvoker)(() => progressDialog.SetCurrent(progressDialog.GetTotal() - this.GetDocumentModel().GetSearchPage())));
                }
            }
            else
            {
                // A match on another page moves the page box and the view there before FoundText
                // is raised.
                if (this.GetDocumentModel().GetSearchPage() != NewPage)
                {
                    this.pageNumberBox.Value = this.GetDocumentModel().GetSearchPage().ToString();

                    NewPage = this.GetDocumentModel().GetSearchPage();
                    this.GoToPage(this.GetDocumentModel().GetSearchPage());
                }

                FoundTextEventArgs args = new FoundTextEventArgs(toFind, caseSensitive,
                    wholeWords, false, this.GetDocumentModel().GetSearchPage(), false);
                this.OnTextFound(args);

                if (!args.AvoidHighlight)
                {
                    this.GetDocumentModel().HighlightText(toFind,
                        this.GetDocumentModel().GetSearchPosition(), this.GetDocumentModel().GetSearchPage(), caseSensitive, wholeWords);
                }
                else
                {
                    this.GetDocumentModel().ClearHighlights();
                }

                if (this.GetViewer().Visible)
                {
                    if (!progressDialog.Visible)
                    {
                        this.SetCursor(Cursors.Arrow);
                        return;
                    }
                    progressDialog.Invoke((MethodInvoker)(() => progressDialog.HideDialog()));
                }
            }

            // -1 and int.MaxValue both mean no match yet, so only a real offset leaves the loop
            // early.
            if ((this.GetDocumentModel().GetSearchPosition() != -1) &&
                (this.GetDocumentModel().GetSearchPosition() != int.MaxValue))
            {
                break;
            }
        } while (this.GetDocumentModel().GetSearchPage() > 0);

        if (this.GetViewer().Visible)
        {
            this.SetCursor(Cursors.Arrow);
            if (progressDialog.Visible)
            {
                progressDialog.Invoke((MethodInvoker)(() => progressDialog.HideDialog()));
            }
        }

        // When nothing is found, the clearing and NotFoundText steps are the same as in FindNext.
        // Without a parent form, a plain message box is shown instead of the shared
        // NotFoundDialog.
        if ((this.GetDocumentModel().GetSearchPosition() == -1)
            || (this.GetDocumentModel().GetSearchPosition() == int.MaxValue))
        {
            this.GetDocumentModel().ClearAllHighlights();
            this.GetDocumentModel().ClearSelection();

            NotFoundTextEventArgs args = new NotFoundTextEventArgs(toFind, caseSensitive,
                wholeWords, false, false);
            this.OnTextNotFound(args);
            if (args.AvoidDisplayingDialog) { this.GetDocumentModel().ClearHighlights(); return; }

            if (this.ParentForm != null)
            {
                System.Windows.Forms.MessageBox.Show(
                   new WindowHandleWrapper(this.ParentForm.Handle), Translations.messageTextNotFound);
                return;
            }

            System.Windows.Forms.MessageBox.Show(Translations.messageTextNotFound);
        }
    }

    /// <summary>
    /// Resolves the license display mode and creates the printing object accordingly.
    /// </summary>
    /// <param name="readZeros">License name.</param>
    /// <param name="readOnes">License key.</param>
    public LicenseManager.DisplayMode ResolveLicense(string readZeros, string readOnes)
    {
        // The result is cached on the two strings: a repeat call with equal arguments returns the
        // stored mode without building a printer. A new pair is remembered and resolved through
        // LicenseManager. A new PdfPrint is then built with the first key string for Suite,
        // RetailerOEM and Enterprise modes, or the second for any other mode, and wired to the
        // same four handlers as in GetPrinter.
        if ((readZeros.Equals(this.previousKeyLicenseFilePath)) &&
            (readOnes.Equals(this.previousLicenseFilePath)))
        {
            return this.userLicense;
        }

        this.previousKeyLicenseFilePath = readZeros;
        this.previousLicenseFilePath = readOnes;

        this.userLicense = LicenseManager.GetDisplayMode(this.previousKeyLicenseFilePath, this.previousLicenseFilePath, true, ProductInfo.GetProductName(), LicenseManager.DisplayMode.RetailerOEM);
        if ((this.userLicense == LicenseManager.DisplayMode.Suite) || (this.userLicense == LicenseManager.DisplayMode.RetailerOEM) || (this.userLicense == LicenseManager.DisplayMode.Enterprise))
        {
            this.pdfPrint = new PdfPrint("LICENSE_OWNER_PLACEHOLDER", "LICENSE_KEY_PLACEHOLDER_FULL");
        }
        else
        {
            this.pdfPrint = new PdfPrint("LICENSE_OWNER_PLACEHOLDER", "LICENSE_KEY_PLACEHOLDER_BASIC");
        }

        this.pdfPrint.DocumentPrintBegin += this.OnPrinterBegin;
        this.pdfPrint.DocumentPrintEnd += this.OnPrinterEnd;
        this.pdfPrint.DocumentPrintPageBegin += this.OnPrinterPageBegin;
        this.pdfPrint.DocumentPrintPageEnd += this.OnPrinterPageEnd;

        return this.userLicense;
    }

    /// <summary>
    /// The print dialog is shown only when the document grants printing; otherwise the status is
    /// UNKNOWN_ERROR, and cancelling the dialog gives PRINTING_CANCELLED. On OK, a Current Page
    /// range is narrowed to the current page, so page 7 prints from 7 to 7. The viewer's print
    /// options are then copied onto the printer and the timer started; printing happens on a later
    /// tick.
    /// </summary>
    private void StartPrinting()
    {
        // The timer is built once. While the viewer is hidden, the tick returns and leaves the
        // timer running, so it retries every 500 ms. Otherwise the tick stops the timer and prints
        // the model's buffer if there is one, else its file path, with the viewer's watermark.
        if (this.pdfPrintTimer == null)
        {
            this.pdfPrintTimer = new System.Windows.Forms.Timer();
            this.pdfPrintTimer.Interval = 500;
            this.pdfPrintTimer.Tick += (object sender, EventArgs e) =>
            {
                if (!this.GetViewer().Visible) { return; }

                this.pdfPrintTimer.Stop();

                if (this.GetDocumentModel().GetBuffer() != null)
                {
                    printingStatus = this.GetPrinter().Print(this.GetDocumentModel().GetBuffer(), this.pdfPrinterSettings, this.GetDocumentModel().GetPassword(), this.GetViewer().Watermark);
                    return;
                }

                printingStatus = this.GetPrinter().Print(this.GetDocumentModel().GetFilePath(), this.pdfPrinterSettings, this.GetDocumentModel().GetPassword(), this.GetViewer().Watermark);
            };
        }

        // A fresh default PrinterSettings is the fallback; it is replaced by the dialog's settings
        // only on OK.
        System.Drawing.Printing.PrinterSettings selectedPrinter = new System.Drawing.Printing.PrinterSettings();
        printingStatus = PdfPrint.Status.STARTED;

        if ((this.GetDocumentModel() != null) &&
            (this.GetDocumentModel().GetPermissions() != null) &&
            this.GetDocumentModel().GetPermissions().Print)
        {
            var printDialog = new PrintDialog();
            printDialog.PrinterSettings.FromPage = 1;
            printDialog.PrinterSettings.ToPage = this.GetDocumentModel().GetPageCount();
            printDialog.AllowSomePages = true;
            printDialog.AllowPrintToFile = true;
            printDialog.AllowCurrentPage = true;
            printDialog.UseEXDialog = true;
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                if (printDialog.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.CurrentPage)
                {
                    printDialog.PrinterSettings.FromPage = this.GetDocumentModel().GetCurrentPage();
                    printDialog.PrinterSettings.ToPage = this.GetDocumentModel().GetCurrentPage();
                }

                selectedPrinter = printDialog.PrinterSettings;
            }
            else
            {
                printingStatus = PdfPrint.Status.PRINTING_CANCELLED;
            }
        }
        else
        {
            printingStatus = PdfPrint.Status.UNKNOWN_ERROR;
        }

        if ((printingStatus != PdfPrint.Status.PRINTING_CANCELLED) &&
            (printingStatus != PdfPrint.Status.UNKNOWN_ERROR))
        {
            // When the viewer asks for it, its printer resolution is applied to the default page
            // settings before the settings are stored for the tick.
            if (this.GetViewer().OverridePrinterResolution)
            {
                selectedPrinter.DefaultPageSettings.PrinterResolution = this.GetViewer().PrinterResolution;
            }

            this.pdfPrinterSettings = selectedPrinter;
            this.GetPrinter().PrinterName = null;

            this.GetPrinter().PageAutoSize = this.GetViewer().AutoPageSize;
            this.GetPrinter().IsAutoRotate = this.GetViewer().IsPrintAutoRotate;
            this.GetPrinter().IsContentCentered = this.GetViewer().IsPrintContentCentered;
            this.GetPrinter().Scale = this.GetViewer().PrintScale;
            this.GetPrinter().CustomScale = this.GetViewer().PrintCustomScale;
            this.GetPrinter().Margins = this.GetViewer().PrintMargins;

            this.pdfPrintTimer.Start();
        }
    }

    /// <summary>
    /// Shows PDF printing dialog and prints the PDF file.
    /// </summary>
    /// <returns>Information about the PDF printing process.</returns>
    public PdfPrint.Status PrintDocument()
    {
        // Returns the status as it stands when StartPrinting returns: STARTED, PRINTING_CANCELLED
        // or UNKNOWN_ERROR. The result of the actual print is stored later by the timer tick.
        this.StartPrinting();
        return printingStatus;
    }

    private void BtnPdfPrint_Click(object sender, EventArgs e)
    {
        this.PrintDocument();
    }

    /// <summary>
    /// Raises the DocumentPrintPageBegin event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected void OnPrintPageBegin(PdfPrint.DocumentPrintPageEventArgs e)
    {
        if (this.DocumentPrintPageBegin != null) { this.DocumentPrintPageBegin(this, e); }
    }

    /// <summary>
    /// Raises the DocumentPrintPageEnd event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected void OnPrintPageEnd(PdfPrint.DocumentPrintPageEventArgs e)
    {
        if (this.DocumentPrintPageEnd != null) { this.DocumentPrintPageEnd(this, e); }
    }

    /// <summary>
    /// Raises the DocumentPrintBegin event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected void OnPrintBegin(PdfPrint.DocumentPrintBeginEventArgs e)
    {
        if (this.DocumentPrintBegin != null) { this.DocumentPrintBegin(this, e); }
    }

    /// <summary>
    /// Raises the FoundText event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected void OnTextFound(FoundTextEventArgs e)
    {
        if (this.FoundText != null) { this.FoundText(this, e); }
    }

    /// <summary>
    /// Raises the NotFoundText event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected void OnTextNotFound(NotFoundTextEventArgs e)
    {
        if (this.NotFoundText != null) { this.NotFoundText(this, e); }
    }

    /// <summary>
    /// Raises the DocumentPrintEnd event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected void OnPrintEnd(PdfPrint.DocumentPrintEndEventArgs e)
    {
        // Subscribers are notified first. Then, when the viewer is visible, the progress dialog is
        // hidden on its own thread and the arrow cursor is restored.
        if (this.DocumentPrintEnd != null)
        {
            this.DocumentPrintEnd(this, e);
        }

        if (!this.GetViewer().Visible) { return; }

        if (progressDialog.Visible)
        {
            progressDialog.Invoke((MethodInvoker)(() => progressDialog.HideDialog()));
        }

        this.SetCursor(Cursors.Arrow);
    }

    /// <summary>
    /// A closed progress dialog acts as cancel: at each page end, and likewise at each page begin,
    /// a dialog that is no longer visible cancels the current print job.
    /// </summary>
    private void OnPrinterPageEnd(object sender, PdfPrint.DocumentPrintPageEventArgs e)
    {
        this.OnPrintPageEnd(e);
        if (!this.GetViewer().Visible) { return; }

        if (!progressDialog.Visible)
        {
            this.pdfPrint.CancelCurrentPrinting();
            this.SetCursor(Cursors.Arrow);
            return;
        }
    }

    private void OnPrinterPageBegin(object sender, PdfPrint.DocumentPrintPageEventArgs e)
    {
        this.OnPrintPageBegin(e);
        if (!this.GetViewer().Visible) { return; }

        if (!progressDialog.Visible)
        {
            this.pdfPrint.CancelCurrentPrinting();
            this.SetCursor(Cursors.Arrow);
            return;
        }

        // Page indexes from the printer are zero-based, so index 0 shows as page 1 of the pages to
        // print.
        progressDialog.Invoke((MethodInvoker)(() =>
        {
            progressDialog.SetCurrent(e.CurrentPageIndex + 1);
            progressDialog.SetTotal(e.TotalNumberOfPagesToPrint);
        }));
    }

    private void OnPrinterEnd(object sender, PdfPrint.DocumentPrintEndEventArgs e)
    {
        this.OnPrintEnd(e);
        if (!this.GetViewer().Visible) { return; }

        if (progressDialog.Visible)
        {
            progressDialog.Invoke((MethodInvoker)(() => progressDialog.HideDialog()));
        }

        this.SetCursor(Cursors.Arrow);
    }

    /// <summary>
    /// Subscribers are notified first. With the viewer visible, the wait cursor is set, the
    /// counters are reset, and the progress dialog is started on its own thread. This thread waits
    /// in 10 ms steps until the dialog shows, so the page handlers can rely on it.
    /// </summary>
    private void OnPrinterBegin(object sender, PdfPrint.DocumentPrintBeginEventArgs e)
    {
        this.OnPrintBegin(e);
        if (!this.GetViewer().Visible) { return; }

        this.SetCursor(Cursors.WaitCursor);

        this.currentPageToPrintForPrintingForm = 1;
        this.totalPagesToPrintForPrintingForm = e.NumberOfPagesToPrint;

        if (this.GetViewer().Visible)
        {
            Thread t = new Thread(this.ShowPrintingDialog);
            t.Start();
            while ((progressDialog == null) ||
                   (!progressDialog.Visible))
            {
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// AutoSize is switched off while the font is set to 16 scaled by DPI, then switched back on.
    /// At 120 DPI the size becomes 20.
    /// </summary>
    private void LblPageInfo_SizeChanged(object sender, EventArgs e)
    {
        lblPageInfo.AutoSize = false;
        LayoutHelper.SetFontSize(this.lblPageInfo, (int)(16 * LayoutHelper.GetDpi(this) / 96f));
        lblPageInfo.AutoSize = true;
    }

    /// <summary>
    /// The image is cleared before the new one is assigned, and the control is repainted. If the
    /// resource is missing, the button is left with no image, because GetButtonBackground returns
    /// null.
    /// </summary>
    private void SetButtonImage(object sender, string state)
    {
        (sender as Control).BackgroundImage = null;
        (sender as Control).BackgroundImage = this.GetButtonBackground(sender, state);
        (sender as Control).Refresh();
    }

    /// <summary>
    /// The resource key is the control's lower-cased name with ButtonName removed, followed by
    /// ImageNameSeparator and the state. It is looked up in the ButtonImages resource manager.
    /// </summary>
    private Image GetButtonBackground(object sender, string state)
    {
        string buttonResourceName = ((Control)sender).Name.ToLower().Replace(ButtonName, string.Empty) + ImageNameSeparator + state;
        object currentImage = ButtonImages.GetResourceManager().GetObject(buttonResourceName);
        if (currentImage != null)
        {
            return (Image)currentImage;
        }
        return null;
    }

    /// <summary>
    /// Keyboard focus (Enter) and mouse hover both show the hover image. Leaving restores the
    /// normal or disabled image according to Enabled.
    /// </summary>
    private void OnMouseOver(object sender, EventArgs e)
    {
        SetButtonImage(sender, HoverState);
    }

    private void ToolbarButton_MouseLeave(object sender, EventArgs e)
    {
        string state = (sender as Control).Enabled ? NormalState : DisabledState;
        SetButtonImage(sender, state);
    }

    /// <summary>
    /// Keeps each button's image in step whenever code such as ManagePageButtonEnabling enables or
    /// disables it.
    /// </summary>
    private void ToolbarButton_EnabledChanged(object sender, EventArgs e)
    {
        string state = (sender as Control).Enabled ? NormalState : DisabledState;
        SetButtonImage(sender, state);
    }

    /// <summary>
    /// After the mouse leaves, the bookmarks button keeps its selected image while it has focus or
    /// the panel is shown.
    /// </summary>
    private void SetNavigationButtonBackground(object sender, EventArgs e)
    {
        string state = this.btnBookmarks.Focused || this.GetBookmarksShown()
                          ? SelectedState
                          : NormalState;
        SetButtonImage(sender, state);
    }

    /// <summary>
    /// On leaving, each view-mode button returns to selected or normal according to the current
    /// page view type, so the active mode stays marked.
    /// </summary>
    private void SetViewButtonBackground(object sender, EventArgs e)
    {
        string state = this.GetPageViewType() == PageViewType.Continuous
                       ? SelectedState
                       : NormalState;
        SetButtonImage(sender, state);
    }

    private void SetPageViewButtonBackground(object sender, EventArgs e)
    {
        string state = this.GetPageViewType() == PageViewType.Single
                       ? SelectedState
                       : NormalState;
        SetButtonImage(sender, state);
    }

    private void SetBookmarksButtonBackground(object sender, EventArgs e)
    {
        string state = !this.GetBookmarksShown()
                       ? NormalState
                       : SelectedState;
        SetButtonImage(sender, state);
    }

    /// <summary>
    /// Disabled takes precedence over selected; otherwise continuous mode shows the selected image.
    /// </summary>
    private void SetContinuousViewButtonEnabledState(object sender, EventArgs e)
    {
        string state = !this.btnContinuousView.Enabled
                       ? DisabledState
                       : this.GetPageViewType() == PageViewType.Continuous
                       ? SelectedState
                       : NormalState;
        SetButtonImage(sender, state);
    }

    /// <summary>
    /// Only OK and Error results produce a message; a cancelled dialog is silent.
    /// </summary>
    private void BtnSave_Click(object sender, EventArgs e)
    {
        PdfSaveFileStatus saveStatus = this.ShowSavePdfFileDialog();
        if (saveStatus.Result == PdfSaveFileStatus.PdfSaveFileResult.OK)
        {
            System.Windows.Forms.MessageBox.Show(Translations.messageDocumentSaved);
        }

        if (saveStatus.Result == PdfSaveFileStatus.PdfSaveFileResult.Error)
        {
            System.Windows.Forms.MessageBox.Show(Translations.messageSaveFailed + MessageSeparator + saveStatus.Status);
        }
    }

    /// <summary>
    /// Opens the current document in the default external PDF application.
    /// </summary>
    public void OpenInExternalViewer()
    {
        if (this.GetDocumentModel() == null)
        {
            return;
        }

        // A document held as a buffer is written to a temporary file named after the model's file
        // path when there is one. Otherwise the model's file path is opened directly.
        if (this.GetDocumentModel().GetBuffer() != null)
        {
            this.OpenBytesExternally(this.GetDocumentModel().GetBuffer(), this.GetDocumentModel().GetFilePath());
            return;
        }

        this.OpenFileExternally(this.GetDocumentModel().GetFilePath());
    }

    /// <summary>
    /// Writes the PDF buffer to a temporary file and opens it in the default external PDF application.
    /// </summary>
    public void OpenBytesExternally(byte[] pdfBuffer, string fileName)
    {
        // With no name, GetTempFileName reserves a temp path, and the PDF is written to that path
        // plus PdfExtension, which is a separate file. With a name, only its file part is kept and
        // placed in the temp folder, so any file of that name there is overwritten. The copy is
        // deleted as soon as the launcher's Open returns.
        fileName = string.IsNullOrEmpty(fileName)
                       ? System.IO.Path.GetTempFileName() + PdfExtension
                       : System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(fileName));
        System.IO.File.WriteAllBytes(fileName, pdfBuffer);
        this.OpenFileExternally(fileName);
        System.IO.File.Delete(fileName);
    }

    /// <summary>
    /// Opens a PDF file in the default external PDF application.
    /// </summary>
    public void OpenFileExternally(string fileName)
    {
        // An empty name falls back to writing the model's buffer to a new temp file with
        // PdfExtension. A TopMost parent form has TopMost switched off during the launch and
        // restored afterwards; a form that was not TopMost is left as it is.
        if (string.IsNullOrEmpty(fileName))
        {
            fileName = System.IO.Path.GetTempFileName() + PdfExtension;
            System.IO.File.WriteAllBytes(fileName, this.GetDocumentModel().GetBuffer());
        }

        bool wasTopMost = false;
        if ((this.ParentForm != null) && this.ParentForm.TopMost)
        {
            wasTopMost = true;
            this.ParentForm.TopMost = false;
        }

        var launcher = new ExternalDocumentLauncher();
        launcher.SetFilePath(fileName);
        launcher.Open(string.Empty, string.Empty);

        if (wasTopMost)
        {
            this.ParentForm.TopMost = true;
        }
    }

    private void BtnOpenExternal_Click(object sender, EventArgs e)
    {
        this.OpenInExternalViewer();
    }

    /// <summary>
    /// The designer container owns the tool tip, so disposing it releases the tool tip as well.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control with its size, starting location and event wiring, and gives each a
    /// Tag of the form "order|priority". The two-digit order sets the left-to-right sequence for
    /// LayoutToolbar. The priority is the tier below which ShowOrHideToolbarControls hides a
    /// control: hand and select (2) go first, settings and search (6) later, and the file and
    /// page-navigation controls (9) last. The search box, its separator, settings and bookmarks are
    /// anchored right.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(PdfViewerToolbar));
        this.lblPageInfo = new Label();
        this.toolTip = new ToolTip(this.components);
        this.btnOpenExternal = new DropButton();
        this.btnSave = new DropButton();
        this.searchBox = new SearchBox();
        this.separatorSearch = new Separator();
        this.separatorHandSelect = new Separator();
        this.separatorRotate = new Separator();
        this.separatorPageNav = new Separator();
        this.separatorViewMode = new Separator();
        this.separatorZoom = new Separator();
        this.separatorFile = new Separator();
        this.btnBookmarks = new DropButton();
        this.btnSettings = new DropButton();
        this.zoomBox = new ZoomBox();
        this.pageNumberBox = new PageNumberBox();
        this.btnSelect = new DropButton();
        this.btnHand = new DropButton();
        this.btnRotateRight = new DropButton();
        this.btnRotateLeft = new DropButton();
        this.btnPreviousPage = new DropButton();
        this.btnNextPage = new DropButton();
        this.btnContinuousView = new DropButton();
        this.btnSinglePageView = new DropButton();
        this.btnZoomIn = new DropButton();
        this.btnZoomOut = new DropButton();
        this.btnPrint = new DropButton();
        this.btnOpen = new DropButton();
        this.SuspendLayout();
        // 
        // lblPageInfo
        // 
        this.lblPageInfo.AutoSize = true;
        this.lblPageInfo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.lblPageInfo.Location = new Point(544, 16);
        this.lblPageInfo.Name = "lblPageInfo";
        this.lblPageInfo.Size = new Size(22, 16);
        this.lblPageInfo.TabIndex = 37;
        this.lblPageInfo.Tag = "16|9";
        this.lblPageInfo.Text = Translations.noFileLoadedTitle;
        this.lblPageInfo.SizeChanged += new EventHandler(this.LblPageInfo_SizeChanged);
        // 
        // btnOpenExternal
        // 
        this.btnOpenExternal.BackgroundImage = ButtonImages.GetOpenExternalImage();
        this.btnOpenExternal.BackgroundImageLayout = ImageLayout.None;
        this.btnOpenExternal.FlatAppearance.BorderSize = 0;
        this.btnOpenExternal.FlatStyle = FlatStyle.Flat;
        this.btnOpenExternal.ForeColor = SystemColors.ControlLight;
        this.btnOpenExternal.ImageAlign = ContentAlignment.TopLeft;
        this.btnOpenExternal.Location = new Point(75, 12);
        this.btnOpenExternal.Margin = new Padding(0);
        this.btnOpenExternal.Name = "btnOpenExternal";
        this.btnOpenExternal.Size = new Size(24, 24);
        this.btnOpenExternal.TabIndex = 56;
        this.btnOpenExternal.Tag = "03|3";
        this.btnOpenExternal.UseVisualStyleBackColor = false;
        this.btnOpenExternal.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnOpenExternal.Click += new EventHandler(this.BtnOpenExternal_Click);
        this.btnOpenExternal.Enter += new EventHandler(this.OnMouseOver);
        this.btnOpenExternal.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnOpenExternal.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnOpenExternal.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnSave
        // 
        this.btnSave.BackgroundImage = ButtonImages.GetSaveImage();
        this.btnSave.BackgroundImageLayout = ImageLayout.None;
        this.btnSave.FlatAppearance.BorderSize = 0;
        this.btnSave.FlatStyle = FlatStyle.Flat;
        this.btnSave.ForeColor = SystemColors.ControlLight;
        this.btnSave.ImageAlign = ContentAlignment.TopLeft;
        this.btnSave.Location = new Point(39, 12);
        this.btnSave.Margin = new Padding(0);
        this.btnSave.Name = "btnSave";
        this.btnSave.Size = new Size(24, 24);
        this.btnSave.TabIndex = 55;
        this.btnSave.Tag = "02|9";
        this.btnSave.UseVisualStyleBackColor = false;
        this.btnSave.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnSave.Click += new EventHandler(this.BtnSave_Click);
        this.btnSave.Enter += new EventHandler(this.OnMouseOver);
        this.btnSave.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnSave.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnSave.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // searchBox
        // 
        this.searchBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.searchBox.AutoSize = true;
        this.searchBox.BackColor = Color.White;
        this.searchBox.BorderColor = Color.FromArgb(203, 203, 203);
        this.searchBox.Location = new Point(965, 10);
        this.searchBox.Name = "searchBox";
        this.searchBox.SetSavedHeight(29);
        this.searchBox.Size = new Size(280, 30);
        this.searchBox.TabIndex = 17;
        this.searchBox.Tag = "54|6";
        // 
        // separatorSearch
        // 
        this.separatorSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.separatorSearch.BackColor = Color.FromArgb(203, 203, 203);
        this.separatorSearch.Location = new Point(952, 12);
        this.separatorSearch.Margin = new Padding(4, 5, 4, 5);
        this.separatorSearch.Name = "separatorSearch";
        this.separatorSearch.Size = new Size(1, 24);
        this.separatorSearch.TabIndex = 54;
        this.separatorSearch.TabStop = false;
        this.separatorSearch.Tag = "53|6";
        // 
        // separatorHandSelect
        // 
        this.separatorHandSelect.BackColor = Color.FromArgb(203, 203, 203);
        this.separatorHandSelect.Location = new Point(746, 12);
        this.separatorHandSelect.Margin = new Padding(4, 5, 4, 5);
        this.separatorHandSelect.Name = "separatorHandSelect";
        this.separatorHandSelect.Size = new Size(1, 24);
        this.separatorHandSelect.TabIndex = 53;
        this.separatorHandSelect.TabStop = false;
        this.separatorHandSelect.Tag = "23|2";
        // 
        // separatorRotate
        // 
        this.separatorRotate.BackColor = Color.FromArgb(203, 203, 203);
        this.separatorRotate.Location = new Point(661, 12);
        this.separatorRotate.Margin = new Padding(4, 5, 4, 5);
        this.separatorRotate.Name = "separatorRotate";
        this.separatorRotate.Size = new Size(1, 24);
        this.separatorRotate.TabIndex = 52;
        this.separatorRotate.TabStop = false;
        this.separatorRotate.Tag = "20|4";
        // 
        // separatorPageNav
        // 
        this.separatorPageNav.BackColor = Color.FromArgb(203, 203, 203);
        this.separatorPageNav.Location = new Point(593, 12);
        this.separatorPageNav.Margin = new Padding(4, 5, 4, 5);
        this.separatorPageNav.Name = "separatorPageNav";
        this.separatorPageNav.Size = new Size(1, 24);
        this.separatorPageNav.TabIndex = 51;
        this.separatorPageNav.TabStop = false;
        this.separatorPageNav.Tag = "17|7";
        // 
        // separatorViewMode
        // 
        this.separatorViewMode.BackColor = Color.FromArgb(203, 203, 203);
        this.separatorViewMode.Location = new Point(424, 12);
        this.separatorViewMode.Margin = new Padding(4, 5, 4, 5);
        this.separatorViewMode.Name = "separatorViewMode";
        this.separatorViewMode.Size = new Size(1, 24);
        this.separatorViewMode.TabIndex = 50;
        this.separatorViewMode.TabStop = false;
        this.separatorViewMode.Tag = "12|5";
        // 
        // separatorZoom
        // 
        this.separatorZoom.BackColor = Color.FromArgb(203, 203, 203);
        this.separatorZoom.Location = new Point(339, 12);
        this.separatorZoom.Margin = new Padding(4, 5, 4, 5);
        this.separatorZoom.Name = "separatorZoom";
        this.separatorZoom.Size = new Size(1, 24);
        this.separatorZoom.TabIndex = 49;
        this.separatorZoom.TabStop = false;
        this.separatorZoom.Tag = "09|8";
        // 
        // separatorFile
        // 
        this.separatorFile.BackColor = Color.FromArgb(203, 203, 203);
        this.separatorFile.Location = new Point(147, 12);
        this.separatorFile.Margin = new Padding(4, 5, 4, 5);
        this.separatorFile.Name = "separatorFile";
        this.separatorFile.Size = new Size(1, 24);
        this.separatorFile.TabIndex = 48;
        this.separatorFile.TabStop = false;
        this.separatorFile.Tag = "05|9";
        // 
        // btnBookmarks
        // 
        this.btnBookmarks.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btnBookmarks.BackgroundImage = ((Image)(resources.GetObject("btnBookmarks.BackgroundImage")));
        this.btnBookmarks.BackgroundImageLayout = ImageLayout.None;
        this.btnBookmarks.FlatAppearance.BorderSize = 0;
        this.btnBookmarks.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnBookmarks.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnBookmarks.FlatStyle = FlatStyle.Flat;
        this.btnBookmarks.ImageAlign = ContentAlignment.TopLeft;
        this.btnBookmarks.Location = new Point(916, 12);
        this.btnBookmarks.Name = "btnBookmarks";
        this.btnBookmarks.Size = new Size(24, 24);
        this.btnBookmarks.TabIndex = 16;
        this.btnBookmarks.Tag = "52|7";
        this.btnBookmarks.UseVisualStyleBackColor = true;
        this.btnBookmarks.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnBookmarks.Click += new EventHandler(this.BtnNavigation_Click);
        this.btnBookmarks.Enter += new EventHandler(this.OnMouseOver);
        this.btnBookmarks.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnBookmarks.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnBookmarks.MouseLeave += new EventHandler(this.SetNavigationButtonBackground);
        // 
        // btnSettings
        // 
        this.btnSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btnSettings.BackgroundImage = ((Image)(resources.GetObject("btnSettings.BackgroundImage")));
        this.btnSettings.BackgroundImageLayout = ImageLayout.None;
        this.btnSettings.FlatAppearance.BorderSize = 0;
        this.btnSettings.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnSettings.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnSettings.FlatStyle = FlatStyle.Flat;
        this.btnSettings.ImageAlign = ContentAlignment.TopLeft;
        this.btnSettings.Location = new Point(880, 12);
        this.btnSettings.Name = "btnSettings";
        this.btnSettings.Size = new Size(24, 24);
        this.btnSettings.TabIndex = 15;
        this.btnSettings.Tag = "51|6";
        this.btnSettings.UseVisualStyleBackColor = true;
        this.btnSettings.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnSettings.Click += new EventHandler(this.BtnSettings_Click);
        this.btnSettings.Enter += new EventHandler(this.OnMouseOver);
        this.btnSettings.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnSettings.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnSettings.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // zoomBox
        // 
        this.zoomBox.AutoSize = true;
        this.zoomBox.BackColor = Color.White;
        this.zoomBox.BorderColor = Color.FromArgb(203, 203, 203);
        this.zoomBox.FitToPage = string.Empty;
        this.zoomBox.Location = new Point(232, 10);
        this.zoomBox.Name = "zoomBox";
        this.zoomBox.OriginalHeight = 30;
        this.zoomBox.Size = new Size(95, 30);
        this.zoomBox.TabIndex = 5;
        this.zoomBox.Tag = "08|8";
        this.zoomBox.Value = "100%";
        this.zoomBox.AddValueChanged(new EventHandler(this.CbxZoomLevel_SelectedIndexChanged));
        // 
        // pageNumberBox
        // 
        this.pageNumberBox.BackColor = Color.White;
        this.pageNumberBox.BorderColor = Color.FromArgb(203, 203, 203);
        this.pageNumberBox.Location = new Point(509, 10);
        this.pageNumberBox.Name = "pageNumberBox";
        this.pageNumberBox.OriginalHeight = 30;
        this.pageNumberBox.Size = new Size(32, 30);
        this.pageNumberBox.TabIndex = 10;
        this.pageNumberBox.Tag = "15|9";
        this.pageNumberBox.Value = string.Empty;
        this.pageNumberBox.AddValueChanged(new EventHandler(this.PageNumberBox_ValueChanged));
        // 
        // btnSelect
        // 
        this.btnSelect.BackgroundImage = ButtonImages.GetSelectImage();
        this.btnSelect.BackgroundImageLayout = ImageLayout.None;
        this.btnSelect.FlatAppearance.BorderSize = 0;
        this.btnSelect.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnSelect.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnSelect.FlatStyle = FlatStyle.Flat;
        this.btnSelect.ImageAlign = ContentAlignment.TopLeft;
        this.btnSelect.Location = new Point(710, 12);
        this.btnSelect.Name = "btnSelect";
        this.btnSelect.Size = new Size(24, 24);
        this.btnSelect.TabIndex = 14;
        this.btnSelect.Tag = "22|2";
        this.btnSelect.UseVisualStyleBackColor = true;
        this.btnSelect.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnSelect.Click += new EventHandler(this.BtnSelect_Click);
        this.btnSelect.Enter += new EventHandler(this.OnMouseOver);
        this.btnSelect.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnSelect.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnSelect.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnHand
        // 
        this.btnHand.BackgroundImage = ((Image)(resources.GetObject("btnHand.BackgroundImage")));
        this.btnHand.BackgroundImageLayout = ImageLayout.None;
        this.btnHand.FlatAppearance.BorderSize = 0;
        this.btnHand.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnHand.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnHand.FlatStyle = FlatStyle.Flat;
        this.btnHand.ImageAlign = ContentAlignment.TopLeft;
        this.btnHand.Location = new Point(674, 12);
        this.btnHand.Name = "btnHand";
        this.btnHand.Size = new Size(24, 24);
        this.btnHand.TabIndex = 13;
        this.btnHand.Tag = "21|2";
        this.btnHand.UseVisualStyleBackColor = true;
        this.btnHand.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnHand.Click += new EventHandler(this.BtnHand_Click);
        this.btnHand.Enter += new EventHandler(this.OnMouseOver);
        this.btnHand.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnHand.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnHand.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnRotateRight
        // 
        this.btnRotateRight.BackgroundImage = ((Image)(resources.GetObject("btnRotateRight.BackgroundImage")));
        this.btnRotateRight.BackgroundImageLayout = ImageLayout.None;
        this.btnRotateRight.FlatAppearance.BorderSize = 0;
        this.btnRotateRight.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnRotateRight.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnRotateRight.FlatStyle = FlatStyle.Flat;
        this.btnRotateRight.ImageAlign = ContentAlignment.TopLeft;
        this.btnRotateRight.Location = new Point(631, 12);
        this.btnRotateRight.Name = "btnRotateRight";
        this.btnRotateRight.Size = new Size(24, 24);
        this.btnRotateRight.TabIndex = 12;
        this.btnRotateRight.Tag = "19|4";
        this.btnRotateRight.UseVisualStyleBackColor = true;
        this.btnRotateRight.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnRotateRight.Click += new EventHandler(this.BtnRotateRight_Click);
        this.btnRotateRight.Enter += new EventHandler(this.OnMouseOver);
        this.btnRotateRight.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnRotateRight.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnRotateRight.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnRotateLeft
        // 
        this.btnRotateLeft.BackgroundImage = ((Image)(resources.GetObject("btnRotateLeft.BackgroundImage")));
        this.btnRotateLeft.BackgroundImageLayout = ImageLayout.None;
        this.btnRotateLeft.FlatAppearance.BorderSize = 0;
        this.btnRotateLeft.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnRotateLeft.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnRotateLeft.FlatStyle = FlatStyle.Flat;
        this.btnRotateLeft.ImageAlign = ContentAlignment.TopLeft;
        this.btnRotateLeft.Location = new Point(603, 12);
        this.btnRotateLeft.Name = "btnRotateLeft";
        this.btnRotateLeft.Size = new Size(24, 24);
        this.btnRotateLeft.TabIndex = 11;
        this.btnRotateLeft.Tag = "18|4";
        this.btnRotateLeft.UseVisualStyleBackColor = true;
        this.btnRotateLeft.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnRotateLeft.Click += (object sender, EventArgs e) => this.RotateLeft();
        this.btnRotateLeft.Enter += new EventHandler(this.OnMouseOver);
        this.btnRotateLeft.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnRotateLeft.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnRotateLeft.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnPreviousPage
        // 
        this.btnPreviousPage.BackgroundImage = ((Image)(resources.GetObject("btnPreviousPage.BackgroundImage")));
        this.btnPreviousPage.BackgroundImageLayout = ImageLayout.None;
        this.btnPreviousPage.FlatAppearance.BorderSize = 0;
        this.btnPreviousPage.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnPreviousPage.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnPreviousPage.FlatStyle = FlatStyle.Flat;
        this.btnPreviousPage.ForeColor = SystemColors.ControlLight;
        this.btnPreviousPage.ImageAlign = ContentAlignment.TopLeft;
        this.btnPreviousPage.Location = new Point(437, 12);
        this.btnPreviousPage.Margin = new Padding(0);
        this.btnPreviousPage.Name = "btnPreviousPage";
        this.btnPreviousPage.Size = new Size(24, 24);
        this.btnPreviousPage.TabIndex = 8;
        this.btnPreviousPage.Tag = "13|9";
        this.btnPreviousPage.UseVisualStyleBackColor = true;
        this.btnPreviousPage.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnPreviousPage.Click += new EventHandler(this.BtnPrevPage_Click);
        this.btnPreviousPage.Enter += new EventHandler(this.OnMouseOver);
        this.btnPreviousPage.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnPreviousPage.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnPreviousPage.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnNextPage
        // 
        this.btnNextPage.BackgroundImage = ((Image)(resources.GetObject("btnNextPage.BackgroundImage")));
        this.btnNextPage.BackgroundImageLayout = ImageLayout.None;
        this.btnNextPage.FlatAppearance.BorderSize = 0;
        this.btnNextPage.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnNextPage.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnNextPage.FlatStyle = FlatStyle.Flat;
        this.btnNextPage.ForeColor = SystemColors.ControlLight;
        this.btnNextPage.ImageAlign = ContentAlignment.TopLeft;
        this.btnNextPage.Location = new Point(473, 12);
        this.btnNextPage.Margin = new Padding(0);
        this.btnNextPage.Name = "btnNextPage";
        this.btnNextPage.Size = new Size(24, 24);
        this.btnNextPage.TabIndex = 9;
        this.btnNextPage.Tag = "14|9";
        this.btnNextPage.UseVisualStyleBackColor = true;
        this.btnNextPage.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnNextPage.Click += new EventHandler(this.BtnNextPage_Click);
        this.btnNextPage.Enter += new EventHandler(this.OnMouseOver);
        this.btnNextPage.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnNextPage.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnNextPage.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnContinuousView
        // 
        this.btnContinuousView.BackgroundImage = ((Image)(resources.GetObject("btnContinuousView.BackgroundImage")));
        this.btnContinuousView.BackgroundImageLayout = ImageLayout.None;
        this.btnContinuousView.FlatAppearance.BorderSize = 0;
        this.btnContinuousView.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnContinuousView.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnContinuousView.FlatStyle = FlatStyle.Flat;
        this.btnContinuousView.ForeColor = SystemColors.ControlLight;
        this.btnContinuousView.ImageAlign = ContentAlignment.TopLeft;
        this.btnContinuousView.Location = new Point(352, 12);
        this.btnContinuousView.Margin = new Padding(0);
        this.btnContinuousView.Name = "btnContinuousView";
        this.btnContinuousView.Size = new Size(24, 24);
        this.btnContinuousView.TabIndex = 6;
        this.btnContinuousView.Tag = "10|5";
        this.btnContinuousView.UseVisualStyleBackColor = true;
        this.btnContinuousView.EnabledChanged += new EventHandler(this.SetContinuousViewButtonEnabledState);
        this.btnContinuousView.Click += new EventHandler(this.BtnShowContinuousPages_Click);
        this.btnContinuousView.Enter += new EventHandler(this.OnMouseOver);
        this.btnContinuousView.Leave += new EventHandler(this.SetViewButtonBackground);
        this.btnContinuousView.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnContinuousView.MouseLeave += new EventHandler(this.SetViewButtonBackground);
        // 
        // btnSinglePageView
        // 
        this.btnSinglePageView.BackgroundImage = ((Image)(resources.GetObject("btnSinglePageView.BackgroundImage")));
        this.btnSinglePageView.BackgroundImageLayout = ImageLayout.None;
        this.btnSinglePageView.FlatAppearance.BorderSize = 0;
        this.btnSinglePageView.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnSinglePageView.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnSinglePageView.FlatStyle = FlatStyle.Flat;
        this.btnSinglePageView.ForeColor = SystemColors.ControlLight;
        this.btnSinglePageView.ImageAlign = ContentAlignment.TopLeft;
        this.btnSinglePageView.Location = new Point(388, 12);
        this.btnSinglePageView.Margin = new Padding(0);
        this.btnSinglePageView.Name = "btnSinglePageView";
        this.btnSinglePageView.Size = new Size(24, 24);
        this.btnSinglePageView.TabIndex = 7;
        this.btnSinglePageView.Tag = "11|5";
        this.btnSinglePageView.UseVisualStyleBackColor = true;
        this.btnSinglePageView.EnabledChanged += (object sender, EventArgs e) =>
        {
            string state = !this.btnSinglePageView.Enabled
                           ? DisabledState
                           : this.GetPageViewType() == PageViewType.Single
                           ? SelectedState
                           : NormalState;
            SetButtonImage(sender, state);
        };
        this.btnSinglePageView.Click += new EventHandler(this.BtnShowSinglePage_Click);
        this.btnSinglePageView.Enter += new EventHandler(this.OnMouseOver);
        this.btnSinglePageView.Leave += new EventHandler(this.SetPageViewButtonBackground);
        this.btnSinglePageView.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnSinglePageView.MouseLeave += new EventHandler(this.SetPageViewButtonBackground);
        // 
        // btnZoomIn
        // 
        this.btnZoomIn.BackgroundImage = ((Image)(resources.GetObject("btnZoomIn.BackgroundImage")));
        this.btnZoomIn.BackgroundImageLayout = ImageLayout.None;
        this.btnZoomIn.FlatAppearance.BorderSize = 0;
        this.btnZoomIn.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnZoomIn.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnZoomIn.FlatStyle = FlatStyle.Flat;
        this.btnZoomIn.ForeColor = SystemColors.ControlLight;
        this.btnZoomIn.ImageAlign = ContentAlignment.TopLeft;
        this.btnZoomIn.Location = new Point(196, 12);
        this.btnZoomIn.Margin = new Padding(0);
        this.btnZoomIn.Name = "btnZoomIn";
        this.btnZoomIn.Size = new Size(24, 24);
        this.btnZoomIn.TabIndex = 4;
        this.btnZoomIn.Tag = "07|8";
        this.btnZoomIn.UseVisualStyleBackColor = true;
        this.btnZoomIn.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnZoomIn.Click += new EventHandler(this.BtnZoomIn_Click);
        this.btnZoomIn.Enter += new EventHandler(this.OnMouseOver);
        this.btnZoomIn.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnZoomIn.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnZoomIn.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnZoomOut
        // 
        this.btnZoomOut.BackgroundImage = ((Image)(resources.GetObject("btnZoomOut.BackgroundImage")));
        this.btnZoomOut.BackgroundImageLayout = ImageLayout.None;
        this.btnZoomOut.FlatAppearance.BorderSize = 0;
        this.btnZoomOut.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnZoomOut.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnZoomOut.FlatStyle = FlatStyle.Flat;
        this.btnZoomOut.ForeColor = SystemColors.ControlLight;
        this.btnZoomOut.ImageAlign = ContentAlignment.TopLeft;
        this.btnZoomOut.Location = new Point(160, 12);
        this.btnZoomOut.Margin = new Padding(0);
        this.btnZoomOut.Name = "btnZoomOut";
        this.btnZoomOut.Size = new Size(24, 24);
        this.btnZoomOut.TabIndex = 3;
        this.btnZoomOut.Tag = "06|8";
        this.btnZoomOut.UseVisualStyleBackColor = true;
        this.btnZoomOut.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnZoomOut.Click += (object sender, EventArgs e) => this.ZoomToViewerScale();
        this.btnZoomOut.Enter += new EventHandler(this.OnMouseOver);
        this.btnZoomOut.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnZoomOut.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnZoomOut.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnPrint
        // 
        this.btnPrint.BackgroundImage = ((Image)(resources.GetObject("btnPrint.BackgroundImage")));
        this.btnPrint.BackgroundImageLayout = ImageLayout.None;
        this.btnPrint.FlatAppearance.BorderSize = 0;
        this.btnPrint.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnPrint.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnPrint.FlatStyle = FlatStyle.Flat;
        this.btnPrint.ForeColor = SystemColors.ControlLight;
        this.btnPrint.ImageAlign = ContentAlignment.TopLeft;
        this.btnPrint.Location = new Point(111, 12);
        this.btnPrint.Margin = new Padding(0);
        this.btnPrint.Name = "btnPrint";
        this.btnPrint.Size = new Size(24, 24);
        this.btnPrint.TabIndex = 2;
        this.btnPrint.Tag = "04|9";
        this.btnPrint.UseVisualStyleBackColor = true;
        this.btnPrint.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnPrint.Click += new EventHandler(this.BtnPdfPrint_Click);
        this.btnPrint.Enter += new EventHandler(this.OnMouseOver);
        this.btnPrint.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnPrint.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnPrint.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // btnOpen
        // 
        this.btnOpen.BackColor = Color.WhiteSmoke;
        this.btnOpen.BackgroundImage = ((Image)(resources.GetObject("btnOpen.BackgroundImage")));
        this.btnOpen.BackgroundImageLayout = ImageLayout.None;
        this.btnOpen.FlatAppearance.BorderSize = 0;
        this.btnOpen.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.btnOpen.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.btnOpen.FlatStyle = FlatStyle.Flat;
        this.btnOpen.ForeColor = SystemColors.ControlLight;
        this.btnOpen.ImageAlign = ContentAlignment.TopLeft;
        this.btnOpen.Location = new Point(3, 12);
        this.btnOpen.Margin = new Padding(0);
        this.btnOpen.Name = "btnOpen";
        this.btnOpen.Size = new Size(24, 24);
        this.btnOpen.TabIndex = 1;
        this.btnOpen.Tag = "01|9";
        this.btnOpen.UseVisualStyleBackColor = false;
        this.btnOpen.EnabledChanged += new EventHandler(this.ToolbarButton_EnabledChanged);
        this.btnOpen.Click += new EventHandler(this.BtnOpen_Click);
        this.btnOpen.Enter += new EventHandler(this.OnMouseOver);
        this.btnOpen.Leave += new EventHandler(this.ToolbarButton_MouseLeave);
        this.btnOpen.MouseEnter += new EventHandler(this.OnMouseOver);
        this.btnOpen.MouseLeave += new EventHandler(this.ToolbarButton_MouseLeave);
        // 
        // PdfViewerToolbar
        // 
        this.AutoScaleMode = AutoScaleMode.Inherit;
        this.BackColor = Color.WhiteSmoke;
        this.Controls.Add(this.btnOpenExternal);
        this.Controls.Add(this.btnSave);
        this.Controls.Add(this.searchBox);
        this.Controls.Add(this.separatorSearch);
        this.Controls.Add(this.separatorHandSelect);
        this.Controls.Add(this.separatorRotate);
        this.Controls.Add(this.separatorPageNav);
        this.Controls.Add(this.separatorViewMode);
        this.Controls.Add(this.separatorZoom);
        this.Controls.Add(this.separatorFile);
        this.Controls.Add(this.btnBookmarks);
        this.Controls.Add(this.btnSettings);
        this.Controls.Add(this.zoomBox);
        this.Controls.Add(this.pageNumberBox);
        this.Controls.Add(this.btnSelect);
        this.Controls.Add(this.btnHand);
        this.Controls.Add(this.btnRotateRight);
        this.Controls.Add(this.btnRotateLeft);
        this.Controls.Add(this.lblPageInfo);
        this.Controls.Add(this.btnPreviousPage);
        this.Controls.Add(this.btnNextPage);
        this.Controls.Add(this.btnContinuousView);
        this.Controls.Add(this.btnSinglePageView);
        this.Controls.Add(this.btnZoomIn);
        this.Controls.Add(this.btnZoomOut);
        this.Controls.Add(this.btnPrint);
        this.Controls.Add(this.btnOpen);
        this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
        this.ForeColor = SystemColors.ControlText;
        this.Name = "PdfViewerToolbar";
        this.Size = new Size(1249, 48);
        this.Load += new EventHandler(this.PdfViewer_Load);
        this.Paint += new PaintEventHandler(this.OnPaint);
        this.MouseClick += new MouseEventHandler(this.OnMouseClick);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Wraps a raw window handle as an IWin32Window, so the not-found message box can be owned by
    /// the parent form's window.
    /// </summary>
    private sealed class WindowHandleWrapper : IWin32Window
    {
        private IntPtr handle;

        public WindowHandleWrapper(IntPtr handle)
        {
            this.handle = handle;
        }

        public IntPtr Handle
        {
            get
            {
                return this.handle;
            }
        }
    }
}
