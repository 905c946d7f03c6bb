using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using PdfViewerNet;
using ElneVio;
using System.Threading;

namespace PdfViewerControl
{
    internal partial class CustomToolbar : UserControl
    {
        #region Fields

        /// <summary>
        /// Backing delegates for the custom event accessors below; the matching On... methods copy
        /// them to a local before invoking, so each field is read once per raise.
        /// </summary>
        private EventHandler<PdfPrint.DocumentPrintBeginEventArgs> documentPrintBeginHandler;
        private EventHandler<PdfPrint.DocumentPrintEndEventArgs> documentPrintEndHandler;
        private EventHandler<PdfPrint.DocumentPrintPageEventArgs> documentPrintPageBeginHandler;
        private EventHandler<PdfPrint.DocumentPrintPageEventArgs> documentPrintPageEndHandler;
        private EventHandler<DocumentSavedEventArgs> documentSavedHandler;
        private EventHandler<FoundTextEventArgs> foundTextHandler;
        private EventHandler<NotFoundTextEventArgs> notFoundTextHandler;
        /// <summary>
        /// Used as the bar colour of the shared progress dialog in PrepareProgress.
        /// </summary>
        private Color toolbarColor;
        private bool showToolTips;
        /// <summary>
        /// Created on first use by the PdfPrint_0 getter, or replaced by method_51; holds the
        /// object that validates, password-checks and prints documents.
        /// </summary>
        private PdfPrint pdfPrint;
        /// <summary>
        /// Stored by the ShowBookmarks setter as the combined result of the request, whether the
        /// loaded document has bookmarks, and whether the bookmark button is enabled, so a request
        /// to show bookmarks on a document without any ends up false.
        /// </summary>
        private bool showBookmarks;
        private bool extraFlag;
        private bool disablePrinting;
        /// <summary>
        /// Host rectangle set through SetHostLocation and SetHostSize; used to place the progress
        /// and not-found dialogs when the toolbar has no ParentForm. A zero width or height means
        /// the dialogs keep their current location.
        /// </summary>
        private int hostLeft;
        private int hostTop;
        private int hostWidth;
        private int hostHeight;
        /// <summary>
        /// Static, so one not-found dialog is created lazily and reused by every toolbar instance
        /// in the process.
        /// </summary>
        private static NotFoundDialog notFoundDialog;
        /// <summary>
        /// Static and shared by all instances; created by PrepareProgress on the worker thread that
        /// shows it, while the UI thread reads Visible to detect when the user closes it and ends
        /// it with EndDialog.
        /// </summary>
        private static CustomProgress progressDialog;
        /// <summary>
        /// Result of the last LicenseManager lookup in method_51, returned again when the same name
        /// and key are passed.
        /// </summary>
        private LicenseManager.DisplayMode licenseStatus;
        /// <summary>
        /// Static status of the latest print request: STARTED, PRINTING_CANCELLED or UNKNOWN_ERROR
        /// from StartPrinting, then the result of PdfPrint_0.Print written by the timer tick.
        /// </summary>
        private static PdfPrint.Status printStatus;
        /// <summary>
        /// Lazily created timer that runs the actual print job after the dialog has closed.
        /// </summary>
        private System.Windows.Forms.Timer printTimer;
        /// <summary>
        /// Settings chosen in the print dialog, kept so the timer tick can pass them to
        /// PdfPrint_0.Print.
        /// </summary>
        private PrinterSettings printerSettings;
        private Image propertiesImage;
        private Color selectColor;
        private TWPDFViewer view;
        private SplitContainer contentContainer;
        private TreeView bookmarkView;
        private PdfViewer parentControl;
        /// <summary>
        /// Start folder and file name handed to the open-file dialog in ShowOpenDialog.
        /// </summary>
        private string initialOpenDirectory;
        private string initialOpenFileName;
        /// <summary>
        /// Last license name and key passed to method_51; the PdfPrint_0 getter also passes them to
        /// the PdfPrint constructor when it builds the object lazily.
        /// </summary>
        private string licenseName = "";
        private string licenseKey = "";
        private bool flagOption = true;
        /// <summary>
        /// Controls that GetFittingControls itself hid for lack of width; membership lets the next
        /// layout pass show them again when the toolbar is wide enough.
        /// </summary>
        private List<Control> hiddenControls = new List<Control>();
        /// <summary>
        /// Controls that the Show... properties have switched off; GetFittingControls skips them,
        /// so a narrow-to-wide relayout never brings them back.
        /// </summary>
        private List<Control> excludedControls = new List<Control>();
        /// <summary>
        /// Continuous is the starting mode and is passed to View.LoadDocument on every open, so a
        /// mode chosen before a document is loaded takes effect at load time.
        /// </summary>
        private PageViewType pageViewType = PageViewType.Continuous;
        private bool showZoom = true;
        private bool showEmail = true;
        private bool showSave = true;
        private bool showPrint = true;
        private bool showOpen = true;
        private bool showPageNavigation = true;
        private bool showRotate = true;
        private bool showPageViewType = true;
        private bool showVisitedPages = true;
        private bool showSearch = true;
        private bool showBookmarkButton = true;
        private bool showDocumentInfo = true;
        /// <summary>
        /// Page counters shown when the printing progress dialog opens; pdfPrint_DocumentPrintBegin
        /// resets them for each job.
        /// </summary>
        private int printCurrentPage = 1;
        private int printTotalPages = 1;

        #endregion

        /// <summary>
        /// Builds the designer controls only; the toolbar is not tied to a viewer until
        /// InitializeToolbar runs.
        /// </summary>
        public CustomToolbar()
        {
            InitializeComponent();
        }

        #region Public events
        #region DocumentPrintBegin

        /// <summary>
        /// The event accessors all use a lock-free pattern instead of a lock: take a snapshot of
        /// the delegate, build the combined or reduced delegate, and publish it with
        /// Interlocked.CompareExchange.
        /// </summary>
        public event EventHandler<PdfPrint.DocumentPrintBeginEventArgs> DocumentPrintBegin
        {
            add
            {
                EventHandler<PdfPrint.DocumentPrintBeginEventArgs> eventHandler = this.documentPrintBeginHandler;
                EventHandler<PdfPrint.DocumentPrintBeginEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PdfPrint.DocumentPrintBeginEventArgs> value2 = (EventHandler<PdfPrint.DocumentPrintBeginEventArgs>)Delegate.Combine(eventHandler2, value);
                    // CompareExchange stores value2 only if the field still equals the snapshot
                    // and returns what it found; when another thread changed the field meanwhile,
                    // the returned delegate differs from the snapshot and the loop retries with
                    // it.
                    eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.DocumentPrintBeginEventArgs>>(ref this.documentPrintBeginHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<PdfPrint.DocumentPrintBeginEventArgs> eventHandler = this.documentPrintBeginHandler;
                EventHandler<PdfPrint.DocumentPrintBeginEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    // Delegate.Remove returns the list without the last occurrence of value, or
                    // the unchanged list when value was not subscribed.
                    EventHandler<PdfPrint.DocumentPrintBeginEventArgs> value2 = (EventHandler<PdfPrint.DocumentPrintBeginEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.DocumentPrintBeginEventArgs>>(ref this.documentPrintBeginHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        #endregion
        #region DocumentPrintEnd

        /// <summary>
        /// Same compare-and-swap subscription as DocumentPrintBegin, for the end-of-job
        /// notification forwarded by pdfPrint_DocumentPrintEnd.
        /// </summary>
        public event EventHandler<PdfPrint.DocumentPrintEndEventArgs> DocumentPrintEnd
        {
            add
            {
                EventHandler<PdfPrint.DocumentPrintEndEventArgs> eventHandler = this.documentPrintEndHandler;
                EventHandler<PdfPrint.DocumentPrintEndEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PdfPrint.DocumentPrintEndEventArgs> value2 = (EventHandler<PdfPrint.DocumentPrintEndEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.DocumentPrintEndEventArgs>>(ref this.documentPrintEndHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<PdfPrint.DocumentPrintEndEventArgs> eventHandler = this.documentPrintEndHandler;
                EventHandler<PdfPrint.DocumentPrintEndEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PdfPrint.DocumentPrintEndEventArgs> value2 = (EventHandler<PdfPrint.DocumentPrintEndEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.DocumentPrintEndEventArgs>>(ref this.documentPrintEndHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        #endregion
        #region DocumentPrintPageBegin

        /// <summary>
        /// Forwarded from PdfPrint before each page; subscribers are called before the toolbar
        /// updates its progress dialog.
        /// </summary>
        public event EventHandler<PdfPrint.DocumentPrintPageEventArgs> DocumentPrintPageBegin
        {
            add
            {
                EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler = this.documentPrintPageBeginHandler;
                EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PdfPrint.DocumentPrintPageEventArgs> value2 = (EventHandler<PdfPrint.DocumentPrintPageEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.DocumentPrintPageEventArgs>>(ref this.documentPrintPageBeginHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler = this.documentPrintPageBeginHandler;
                EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PdfPrint.DocumentPrintPageEventArgs> value2 = (EventHandler<PdfPrint.DocumentPrintPageEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.DocumentPrintPageEventArgs>>(ref this.documentPrintPageBeginHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        #endregion
        #region DocumentPrintPageEnd

        /// <summary>
        /// Forwarded from PdfPrint after each page; subscribers are called before the toolbar
        /// checks whether the user has cancelled.
        /// </summary>
        public event EventHandler<PdfPrint.DocumentPrintPageEventArgs> DocumentPrintPageEnd
        {
            add
            {
                EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler = this.documentPrintPageEndHandler;
                EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PdfPrint.DocumentPrintPageEventArgs> value2 = (EventHandler<PdfPrint.DocumentPrintPageEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.DocumentPrintPageEventArgs>>(ref this.documentPrintPageEndHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler = this.documentPrintPageEndHandler;
                EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PdfPrint.DocumentPrintPageEventArgs> value2 = (EventHandler<PdfPrint.DocumentPrintPageEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.DocumentPrintPageEventArgs>>(ref this.documentPrintPageEndHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        #endregion
        #region DocumentSaved

        /// <summary>
        /// Event raised when document has been successfully saved
        /// </summary>
        public event EventHandler<DocumentSavedEventArgs> DocumentSaved
        {
            add
            {
                // Raised by SaveDocument after the target file has been written and before
                // View.FilePath is switched to the target.
                EventHandler<DocumentSavedEventArgs> eventHandler = this.documentSavedHandler;
                EventHandler<DocumentSavedEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<DocumentSavedEventArgs> value2 = (EventHandler<DocumentSavedEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<DocumentSavedEventArgs>>(ref this.documentSavedHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<DocumentSavedEventArgs> eventHandler = this.documentSavedHandler;
                EventHandler<DocumentSavedEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<DocumentSavedEventArgs> value2 = (EventHandler<DocumentSavedEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<DocumentSavedEventArgs>>(ref this.documentSavedHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        #endregion
        #region FoundText

        /// <summary>
        /// Event raised when matched text has been found
        /// </summary>
        public event EventHandler<FoundTextEventArgs> FoundText
        {
            add
            {
                // Raised by FindNext and FindPrevious for each match; a subscriber can set
                // AvoidHighlight on the arguments to suppress the on-page highlight.
                EventHandler<FoundTextEventArgs> eventHandler = this.foundTextHandler;
                EventHandler<FoundTextEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<FoundTextEventArgs> value2 = (EventHandler<FoundTextEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<FoundTextEventArgs>>(ref this.foundTextHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<FoundTextEventArgs> eventHandler = this.foundTextHandler;
                EventHandler<FoundTextEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<FoundTextEventArgs> value2 = (EventHandler<FoundTextEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<FoundTextEventArgs>>(ref this.foundTextHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        #endregion
        #region NotFoundText

        /// <summary>
        /// Event raised when match text has not been found
        /// </summary>
        public event EventHandler<NotFoundTextEventArgs> NotFoundText
        {
            add
            {
                // Raised when a search runs out of pages; setting AvoidDisplayingDialog on the
                // arguments suppresses the not-found message.
                EventHandler<NotFoundTextEventArgs> eventHandler = this.notFoundTextHandler;
                EventHandler<NotFoundTextEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<NotFoundTextEventArgs> value2 = (EventHandler<NotFoundTextEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<NotFoundTextEventArgs>>(ref this.notFoundTextHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<NotFoundTextEventArgs> eventHandler = this.notFoundTextHandler;
                EventHandler<NotFoundTextEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<NotFoundTextEventArgs> value2 = (EventHandler<NotFoundTextEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<NotFoundTextEventArgs>>(ref this.notFoundTextHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        #endregion
        #endregion

        #region Public properties
        #region ToolbarColor

        [Category("Appearance")]
        public Color ToolbarColor
        {
            get
            {
                return this.toolbarColor;
            }
            set
            {
                this.toolbarColor = value;
            }
        }

        #endregion
        #region Properties

        [Browsable(false)]
        public Image Properties
        {
            get
            {
                return this.propertiesImage;
            }
            private set
            {
                this.propertiesImage = value;
            }
        }

        #endregion
        #region SelectColor

        [Category("Appearance")]
        public Color SelectColor
        {
            get
            {
                return this.selectColor;
            }
            set
            {
                this.selectColor = value;
            }
        }

        #endregion
        #region IsFitToPage

        /// <summary>
        /// True while the dropdown text equals the FitToPage string that OpenDocument records at
        /// load time, e.g. both "87.5%", and false once the user picks another level.
        /// </summary>
        [Browsable(false)]
        public bool IsFitToPage
        {
            get { return this.cddZoom.Value.Equals(this.cddZoom.FitToPage); }
        }

        #endregion
        #region FitToPageValue

        [Browsable(false)]
        public String FitToPageValue
        {
            get { return this.cddZoom.FitToPage; }
            set { this.cddZoom.FitToPage = value; }
        }

        #endregion
        #region ShowToolTips

        [Browsable(false)]
        public bool ShowToolTips
        {
            get
            {
                return this.showToolTips;
            }
            set
            {
                // Skips work when the value is unchanged, so tooltips are not rebuilt on every
                // assignment.
                if (this.showToolTips == value)
                {
                    return;
                }
                this.showToolTips = value;
                UpdateToolTips();
            }
        }

        /// <summary>
        /// Looks the texts up in LayoutHelper.UiTexts at call time, which lets RefreshTexts pick up
        /// changed UI texts; turning tooltips off removes every tooltip from the shared ToolTip
        /// component.
        /// </summary>
        private void UpdateToolTips()
        {
            if (this.showToolTips)
            {
                toolTip.SetToolTip(this.btnBookmark, LayoutHelper.UiTexts["SHOW_BOOKMARK"]);
                toolTip.SetToolTip(this.btnDocumentInfo, LayoutHelper.UiTexts["DOCUMENT_INFORMATION"]);
                toolTip.SetToolTip(this.btnCounterClockwise, LayoutHelper.UiTexts["ROTATE_COUNTER_CLOCKWISE"]);
                toolTip.SetToolTip(this.btnClockwise, LayoutHelper.UiTexts["ROTATE_CLOCKWISE"]);
                toolTip.SetToolTip(this.btnNextView, LayoutHelper.UiTexts["NEXT_VISITED_PAGE"]);
                toolTip.SetToolTip(this.btnPreviousView, LayoutHelper.UiTexts["PREVIOUS_VISITED_PAGE"]);
                toolTip.SetToolTip(this.btnPreviousPage, LayoutHelper.UiTexts["PREVIOUS_PAGE"]);
                toolTip.SetToolTip(this.btnNextPage, LayoutHelper.UiTexts["NEXT_PAGE"]);
                toolTip.SetToolTip(this.btnMultiPage, LayoutHelper.UiTexts["MULTI_PAGE_VIEW"]);
                toolTip.SetToolTip(this.btnSinglePage, LayoutHelper.UiTexts["SINGLE_PAGE_VIEW"]);
                toolTip.SetToolTip(this.btnZoomOut, LayoutHelper.UiTexts["ZOOM_OUT"]);
                toolTip.SetToolTip(this.btnZoomIn, LayoutHelper.UiTexts["ZOOM_IN"]);
                toolTip.SetToolTip(this.btnPrint, LayoutHelper.UiTexts["PRINT_PDF_DOCUMENT"]);
                toolTip.SetToolTip(this.btnOpen, LayoutHelper.UiTexts["OPEN_PDF_DOCUMENT"]);                
                toolTip.SetToolTip(this.btnSave, LayoutHelper.UiTexts["SAVE_PDF_DOCUMENT"]);
                toolTip.SetToolTip(this.btnEmail, LayoutHelper.UiTexts["EMAIL_PDF_DOCUMENT"]);
            }
            else { toolTip.RemoveAll(); }
        }

        #endregion
        #region Zoom

        [Browsable(false)]
        public float Zoom
        {
            get
            {
                try
                {
                    // Strips the percent sign and parses the rest, so "125%" gives 125; text that
                    // does not parse, such as an emptied dropdown, lands in the catch and reads as
                    // 0.
                    return float.Parse(this.cddZoom.Value.Replace("%", ""));
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                // Zero is ignored, so this setter cannot clear the dropdown; any other value
                // becomes text like 87.5 -> "87.5%".
                if (value == 0)
                {
                    return;
                }
                this.cddZoom.Value = value.ToString() + "%";
            }
        }

        #endregion

        public void ResetSearch()
        {
            this.customSearchField1.ClearSearch();
        }

        public void FocusZoom()
        {
            this.cddZoom.Focus();
        }

        public void FocusPageNumber()
        {
            this.ctbPageNumber.Focus();
        }

        public void FocusSearch()
        {
            this.customSearchField1.FocusSearchBox();
        }

        #region PdfPrint_0

        /// <summary>
        /// Gets or sets PdfPrint object used for printing PDF documents
        /// </summary>
        [Browsable(false)]
        public PdfPrint PdfPrint_0
        {
            get
            {
                // Lazily creates the PdfPrint with the current license name and key and subscribes
                // the four forwarding handlers, so the toolbar's own print events and progress
                // handling work for this instance; the setter below stores a given object as it
                // is.
                if (this.pdfPrint == null)
                {
                    this.pdfPrint = new PdfPrint(licenseName, licenseKey);
                    this.pdfPrint.DocumentPrintBegin += new EventHandler<PdfPrint.DocumentPrintBeginEventArgs>(pdfPrint_DocumentPrintBegin);
                    this.pdfPrint.DocumentPrintEnd += new EventHandler<PdfPrint.DocumentPrintEndEventArgs>(pdfPrint_DocumentPrintEnd);
                    this.pdfPrint.DocumentPrintPageBegin += new EventHandler<PdfPrint.DocumentPrintPageEventArgs>(pdfPrint_DocumentPrintPageBegin);
                    this.pdfPrint.DocumentPrintPageEnd += new EventHandler<PdfPrint.DocumentPrintPageEventArgs>(pdfPrint_DocumentPrintPageEnd);
                }
                return this.pdfPrint;
            }
            set
            {
                this.pdfPrint = value;
            }
        }

        #endregion
        #region View

        /// <summary>
        /// Gets or sets the view object (used in CustomToolbar control for viewing PDF docuemnts)
        /// </summary>
        [Browsable(false)]
        public TWPDFViewer View
        {
            get
            {
                return this.view;
            }
            set
            {
                this.view = value;
            }
        }

        #endregion
        #region ContentContainer

        /// <summary>
        /// Gets or sets the SplitContainer that holds BookmarkView and View classed
        /// </summary>
        [Browsable(false)]
        public SplitContainer ContentContainer
        {
            get
            {
                return this.contentContainer;
            }
            set
            {
                this.contentContainer = value;
            }
        }

        #endregion
        #region BookmarkView

        /// <summary>
        /// Gets or sets the tree view object that contains documents bookmarks
        /// </summary>
        [Browsable(false)]
        public TreeView BookmarkView
        {
            get
            {
                return this.bookmarkView;
            }
            set
            {
                this.bookmarkView = value;
            }
        }

        #endregion
        #region ParentControl

        /// <summary>
        /// Get or sets the parent object i.e. PdfViewer
        /// </summary>
        [Browsable(false)]
        public PdfViewer ParentControl
        {
            get
            {
                return this.parentControl;
            }
            set
            {
                this.parentControl = value;
            }
        }

        #endregion
        #region ShowBookmarks

        [Browsable(false)]
        public bool ShowBookmarks
        {
            get
            {
                return this.showBookmarks;
            }
            set
            {
                if (this.showBookmarks == value)
                {
                    return;
                }
                // hasBookmarks is false when there is no View, no bookmark list or an empty one;
                // collapse is true unless bookmarks are both wanted and available.
                bool hasBookmarks = this.View != null && this.View.Bookmarks != null && this.View.Bookmarks.Count > 0;
                bool collapse = !(value && hasBookmarks);
                // Compares the wanted collapse state with the panel's current one so Relayout runs
                // only on a real change.
                bool collapseChanged = collapse != this.ContentContainer.Panel1Collapsed;
                if (hasBookmarks)
                {
                    // The tree is filled lazily, the first time bookmarks are shown after
                    // CloseDocument has cleared it; later toggles reuse the existing nodes.
                    if(value && this.BookmarkView.Nodes.Count == 0)
                    {
                        foreach (PdfBookmark pdfBookmark in this.View.Bookmarks)
                        {
                            this.AddBookmark(pdfBookmark);
                        }
                    }
                }
                if (collapseChanged)
                {
                    this.ContentContainer.Panel1Collapsed = collapse;
                    // Collapsing or expanding the bookmark panel changes the space left for the
                    // viewer, so the parent control lays itself out again; ParentControl must be
                    // set by then.
                    this.ParentControl.Relayout();
                }
                // Example: value true, three bookmarks, button enabled gives true; the same
                // request while the button is disabled stores false and shows the disabled image.
                this.showBookmarks = (value && hasBookmarks && btnBookmark.Enabled);
                if (this.showBookmarks)
                {
                    BackgroundImageChange(this.btnBookmark, "focus");
                    // Panel collapsed while showBookmarks is true means the panel must still be
                    // expanded, which covers the case where collapseChanged was false.
                    if (this.ContentContainer.Panel1Collapsed == this.showBookmarks)
                    {
                        this.ContentContainer.Panel1Collapsed = !this.showBookmarks;
                    }
                    return;
                }
                else
                {
                    // Restores the normal or disabled image so the button stops looking selected.
                    BackgroundImageChange(this.btnBookmark, btnBookmark.Enabled ? "default" : "disabled");
                }
                
            }
        }

        #endregion
        #region Boolean_3

        public bool Boolean_3
        {
            get { return this.flagOption; }
            set { this.flagOption = value; }
        }
        #endregion
        #region Boolean_4

        public bool Boolean_4
        {
            get
            {
                return this.extraFlag;
            }
            set
            {
                this.extraFlag = value;
            }
        }

        #endregion
        #region DisableDocumentPrinting

        public bool DisableDocumentPrinting
        {
            get
            {
                return this.disablePrinting;
            }
            set
            {
                // Print is enabled here when printing is not disabled and a document is loaded;
                // UpdateButtonStates also checks the document's print permission when it
                // recomputes the button.
                this.disablePrinting = value;

                this.btnPrint.Enabled = !value && this.View != null && this.View.HasDocument;
            }
        }

        #endregion
        #endregion

        #region Event raesing methods

        /// <summary>
        /// Raises the DocumentSaved event
        /// </summary>
        /// <param name="e">A PdfViewerNet.DocumentSavedEventArgs that contains the event data</param>
        protected virtual void OnDocumentSaved(DocumentSavedEventArgs e)
        {
            // Copying the field to a local means a concurrent unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            EventHandler<DocumentSavedEventArgs> eventHandler = this.documentSavedHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion

        #region Private methods

        private void View_CurrentPageChanged(object sender, CurrentPageEventArgs e)
        {
            // Ignores page numbers outside 1..PageCount; for page 1 of 10 the previous button is
            // disabled and the next one enabled, and the visited-page buttons follow the View's
            // history position.
            if (e.CurrentPage > 0 && e.CurrentPage <= this.View.PageCount)
            {
                this.ctbPageNumber.Value = e.CurrentPage.ToString();

                btnPreviousPage.Enabled = e.CurrentPage > 1;
                btnNextPage.Enabled = e.CurrentPage < this.View.PageCount;

                btnPreviousView.Enabled = !View.IsFirstInHistory();
                btnNextView.Enabled = !View.IsLastInHistory();
            }
        }

        private void CustomToolbar_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the zoom dropdown, the tooltips and the View's own texts in that order;
        /// UpdateZoomLevels dereferences View, so View must be set before this is called.
        /// </summary>
        public void RefreshTexts()
        {            
            this.UpdateZoomLevels();
            this.UpdateToolTips();
            if (this.View != null)
            {
                this.View.ApplyUiTexts();
            }
        }

        /// <summary>
        /// Returns the controls to show for the current width and shows or hides controls as a side
        /// effect; when the stage-minimumStage set is too wide it recurses with minimumStage + 1,
        /// which drops the lowest remaining stage.
        /// </summary>
        List<Control> GetFittingControls(int minimumStage)
        {
            List<Control> list = new List<Control>();
            foreach (Control control in this.Controls)
            {
                // Controls switched off by a Show... property are left out, and so are invisible
                // controls unless this method hid them itself; that keeps controls hidden for
                // other reasons from reappearing.
                if (this.excludedControls.Contains(control) || (!control.Visible && !this.hiddenControls.Contains(control)))
                {
                    continue;
                }

                string tagValue = control.Tag != null ? control.Tag.ToString() : "";
                // Defaults to stage 9 when the Tag is missing or has no number after '|': "A1" has
                // no second part, arr[1] throws, the catch swallows it and 9 stays; "C4|7" gives
                // 7.
                int stagePosition = 9;
                if (!string.IsNullOrEmpty(tagValue))
                {
                    try
                    {
                        var arr = tagValue.Split('|');
                        string stage = arr[1];
                        stagePosition = int.Parse(stage);
                    }
                    catch
                    {
                    }
                }

                // A control at or above the minimum stage is kept and shown, and removed from
                // hiddenControls if an earlier, narrower pass had hidden it.
                if (stagePosition >= minimumStage)
                {
                    list.Add(control);
                    this.hiddenControls.Remove(control);
                    control.Visible = true;
                    continue;
                }

                // A control below the minimum stage is hidden and remembered once; controls
                // already in hiddenControls stay hidden without further work.
                if (!this.hiddenControls.Contains(control))
                {
                    this.hiddenControls.Add(control);
                    control.Visible = false;
                    continue;
                }
            }
            // Example: a 600 px toolbar whose stage-1 set measures 1100 px retries with minimum 2,
            // then 3, until the set fits; an empty set measures 0, which stops the recursion.
            if (this.MeasureControlsWidth(list) > base.Width)
            {
                list = this.GetFittingControls(minimumStage + 1);
            }
            return list;
        }

        /// <summary>
        /// Adds up the width the given controls would need in one row: a 12 px left margin, 12 px
        /// between controls and 2 px before a label. Three 24 px buttons give 12+24+12+24+12+24 =
        /// 108. The list is sorted in place by Tag string.
        /// </summary>
        private int MeasureControlsWidth(List<Control> controls)
        {
            if (controls.Count == 0)
            {
                return 0;
            }
            controls.Sort((Control control1, Control control2) => (control1.Tag == null ? "" : control1.Tag.ToString()).CompareTo(control2.Tag == null ? "" : control2.Tag.ToString()));

            int width = 12 + controls[0].Width;
            for (int i = 1; i < controls.Count; i++)
            {
                int gap = (controls[i] is Label) ? 2 : 12;
                width += gap;

                // Labels are measured by their text with MeasureString rather than by Width,
                // matching how LayoutControls places the control that follows a label.
                if (controls[i] is Label)
                {
                    using (Graphics graphics = controls[i].CreateGraphics())
                        width += (int)(graphics.MeasureString(controls[i].Text, controls[i].Font).Width);
                }
                else
                {
                    width += controls[i].Width;
                }
            }
            return width;
        }

        /// <summary>
        /// Method that positions all controls within parent controls
        /// </summary>
        public void LayoutControls()
        {
            // Without a parent there is nothing to fit against. The toolbar shrinks to the
            // parent's width but is never widened here.
            if (base.Parent == null)
            {
                return;
            }
            if (base.Parent.Width < base.Width)
            {
                base.Width = base.Parent.Width;
            }
            if (this.Controls.Count == 0)
            {
                return;
            }
            List<Control> controls = this.GetFittingControls(1);
            if (controls.Count == 0)
            {
                base.Refresh();
                return;
            }
            // Left group: visible controls not anchored right, sorted ascending by Tag string and
            // packed from x = 12, e.g. a 24 px button at 12 puts the next button at 36 + 12 = 48,
            // or the next label at 36 + 2 = 38.
            List<Control> list = new List<Control>();
            foreach (Control control in controls)
            {
                if (control.Visible && (control.Anchor & AnchorStyles.Right) != AnchorStyles.Right)
                {
                    list.Add(control);
                }
            }
            if (list.Count == 0)
            {
                base.Refresh();
                return;
            }
            list.Sort((Control control1, Control control2) => (control1.Tag == null ? "" : control1.Tag.ToString()).CompareTo(control2.Tag == null ? "" : control2.Tag.ToString()));

            list[0].Location = new Point(12, list[0].Location.Y);
            for (int i = 1; i < list.Count; i++)
            {
                int gap = (list[i] is Label) ? 2 : 12;

                int previousRight = list[i - 1].Right;

                // A label's right edge is taken from its measured text width instead of Right, the
                // same measure MeasureControlsWidth uses.
                if (list[i - 1] is Label)
                {
                    using (Graphics graphics = list[i - 1].CreateGraphics())
                        previousRight = list[i - 1].Left + (int)(graphics.MeasureString(list[i - 1].Text, list[i - 1].Font).Width);
                }
                list[i].Location = new Point(previousRight + gap, list[i].Location.Y);                
            }
            // Right group: right-anchored controls, sorted descending by Tag so the highest key
            // sits at the right edge and the rest step leftwards.
            list = new List<Control>();
            foreach (Control control2 in controls)
            {
                if (control2.Visible && (control2.Anchor & AnchorStyles.Right) == AnchorStyles.Right)
                {
                    list.Add(control2);
                }
            }
            if (list.Count == 0)
            {
                base.Refresh();
                return;
            }
            list.Sort((Control control1, Control control2) => (control2.Tag == null ? "" : control2.Tag.ToString()).CompareTo(control1.Tag == null ? "" : control1.Tag.ToString()));

            // Example with Width 1249: a 280 px search field goes to 1249 - 12 - 280 = 957, then a
            // 24 px button to 957 - 12 - 24 = 921.
            int left = base.Width - 12 - list[0].Width;
            list[0].Location = new Point(left, list[0].Location.Y);
            for (int j = 1; j < list.Count; j++)
            {
                int previousLeft = list[j - 1].Left;
                left = previousLeft - 12 - list[j].Width;
                
                list[j].Location = new Point(left, list[j].Location.Y);
            }

            base.Refresh();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Initializes control; Must be called prior opening any PDF docuemnt or once when using the form that holds PdfViewer control
        /// </summary>
        public void InitializeToolbar()
        {
            // With a View present, registers this toolbar on it, syncs button states, listens for
            // page changes, loads the zoom levels and hooks bookmark double-clicks; BookmarkView
            // must be set when View is.
            if (this.View != null)
            {
                this.View.Toolbar = this;
                this.UpdateButtonStates();

                this.View.CurrentPageChanged += View_CurrentPageChanged;

                cddZoom.SetZoomLevels(this.View.GetAvailableZoomLevels());

                this.BookmarkView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(BookmarkView_NodeMouseDoubleClick);

                // With no Form among its ancestors, the dropdown, page box and search field are
                // each made 2 px shorter.
                if (this.ParentForm == null)
                {
                    cddZoom.Height = cddZoom.Height - 2;
                    ctbPageNumber.Height = ctbPageNumber.Height - 2;
                    customSearchField1.Height = customSearchField1.Height - 2;
                }
            }

            // The current heights, including any 2 px reduction, are stored as the controls'
            // OriginalHeight values.
            cddZoom.OriginalHeight = cddZoom.Height;
            ctbPageNumber.OriginalHeight = ctbPageNumber.Height;

            customSearchField1.OriginalHeight = customSearchField1.Height;

            if (LayoutHelper.GetDpi(this) != 96) //if DPI is not 96, adjust pages label
            {
                // Example at 144 DPI: minSize = 16 × 144 / 96 = 24, so on a 48 px toolbar the page
                // label moves to y = (48 - 24) / 2 = 12.
                int minSize = (int)(16.0f * (LayoutHelper.GetDpi(this) / 96.0f));
                lPages.Location = new Point(lPages.Location.X, (this.Height - minSize) / 2);
            }
            LayoutControls();
        }

        private void CustomToolbar_Load(object sender, EventArgs e)
        {
            // Every Load event runs the full initialisation, including the View subscriptions and
            // layout.
            InitializeToolbar();
        }

        /// <summary>
        /// Gets or sets the initial directory of the open file dialog
        /// </summary>
        public String InitialOpenDirectory
        {
            get { return this.initialOpenDirectory; }
            set { initialOpenDirectory = value; }
        }

        /// <summary>
        /// Gets or sets the initial file name of the open file dialog
        /// </summary> 
        public string InitialOpenFileName
        {
            get { return this.initialOpenFileName; }
            set { initialOpenFileName = value; }
        }

        private void BookmarkView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Nodes built by AddBookmark and AddBookmarkNode carry their PdfBookmark in Tag; nodes
            // without one are ignored, and GoToPage ignores destinations outside the document.
            PdfBookmark bookmark = e.Node.Tag as PdfBookmark;
            if (bookmark == null)
            {
                return;
            }
            this.GoToPage(bookmark.Destination.PageNumber);
        }

        public void ZoomIn()
        {
            if (this.View == null)
            {
                return;
            }
            // The dropdown changes only when View.ZoomIn reports a change; View.Zoom is a factor,
            // so 1.25 becomes 125 and then "125%".
            if (this.View.ZoomIn())
            {
                this.Zoom = (float)Math.Round(this.View.Zoom * 100f, 2);
            }
        }

        [Browsable(false)]
        public PageViewType PageViewType
        {
            get
            {
                return this.pageViewType;
            }
            set
            {
                // Assigning the current mode does nothing. Otherwise both view-mode buttons get
                // their images updated: the active one shows focus, the other default, and a
                // disabled button keeps the disabled image.
                if (this.pageViewType == value)
                {
                    return;
                }
                this.pageViewType = value;
                BackgroundImageChange(btnSinglePage, !btnSinglePage.Enabled ? "disabled" : (this.pageViewType == PageViewType.Single ? "focus" : "default"));
                BackgroundImageChange(btnMultiPage, !btnMultiPage.Enabled ? "disabled" : (this.pageViewType == PageViewType.Continuous ? "focus" : "default"));
                // The mode is stored even without a View and is passed to the next
                // View.LoadDocument.
                if (this.View == null)
                {
                    return;
                }
                this.View.SetPageViewType(value);
            }
        }

        private void btnSinglePage_Click(object sender, EventArgs e)
        {
            this.PageViewType = PageViewType.Single;
        }

        private void btnMultiPage_Click(object sender, EventArgs e)
        {
            this.PageViewType = PageViewType.Continuous;
        }

        private PdfSaveFileStatus ShowSaveDialog()
        {
            // Proposes the current document's file name; choosing a target hands the current path
            // and in-memory data to SaveDocument, while cancelling returns a Cancelled status.
            // View must be set.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "PDF documents (*.pdf)|*.pdf";
            if (!string.IsNullOrEmpty(this.View.FilePath))
            {
                saveFileDialog.FileName = Path.GetFileName(this.View.FilePath);
            }
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                return this.SaveDocument(this.View.FilePath, this.View.DocumentData, saveFileDialog.FileName);
            }
            return new PdfSaveFileStatus(PdfSaveFileStatus.PdfSaveFileResult.Cancelled, LayoutHelper.UiTexts["SAVE_WAS_CANCELLED"]);
        }

        private PdfOpenFileStatus ShowOpenDialog()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = this.InitialOpenDirectory;
            openFileDialog.FileName = this.InitialOpenFileName;
            openFileDialog.Filter = "PDF documents (*.pdf)|*.pdf";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Opens with no preset password, asks for one if needed and shows errors in
                // message boxes.
                return this.OpenDocument(openFileDialog.FileName, null, "", true, true);
            }
            return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Cancelled, LayoutHelper.UiTexts["LOAD_WAS_CANCELLED"]);
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            this.ShowOpenDialog();
        }

        private void cddZoom_ValueChanged(object sender, EventArgs e)
        {
            if (this.View == null)
            {
                return;
            }
            // Converts the dropdown percentage to the View's factor, e.g. "150%" -> 1.5, and calls
            // SetZoom only when it differs, then disables the zoom buttons at the View's limits.
            float zoom = this.Zoom / 100f;
            if (this.View.Zoom != zoom)
            {
                this.View.SetZoom(zoom);
            }
            btnZoomOut.Enabled = !this.View.IsMinZoom;
            btnZoomIn.Enabled = !this.View.IsMaxZoom;
        }

        public void ZoomOut()
        {
            if (this.View == null)
            {
                return;
            }
            if (this.View.ZoomOut())
            {
                // Writes the dropdown text directly; rounding to two decimals turns a factor of
                // 0.33333 into "33.33%".
                this.cddZoom.Value = (float)Math.Round(this.View.Zoom * 100f, 2) + "%";
            }
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }

        private void ctbPageNumber_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Text that is not an integer throws FormatException, and an out-of-range number
                // throws on purpose, so both cases share the catch that shows the error and
                // restores the View's current page.
                int pageNumber = int.Parse(this.ctbPageNumber.Value);
                if (pageNumber >= 1 && pageNumber <= this.View.PageCount)
                {
                    this.GoToPage(pageNumber);
                    // After a valid jump the page box is widened when its text measures wider than
                    // the box (for example a four-digit page in a 32 px box), and the toolbar is
                    // laid out again.
                    Graphics graphics = this.CreateGraphics();
                    SizeF size = graphics.MeasureString(this.ctbPageNumber.Value, this.ctbPageNumber.Font, 200);
                    graphics.Dispose();
                    int width = (int)size.Width;
                    if (width > this.ctbPageNumber.Width)
                    {
                        this.ctbPageNumber.Width = (int)size.Width;
                        this.LayoutControls();
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception)
            {
                MessageBox.Show(LayoutHelper.UiTexts["INVALID_PAGE_NUMBER"], LayoutHelper.UiTexts["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.ctbPageNumber.Value = this.View.CurrentPage.ToString();
            }
        }

        public void GoToPage(int pageNumber)
        {
            if (this.View != null)
            {
                // Out-of-range pages are ignored without notice, which lets the previous/next
                // handlers pass 0 or PageCount + 1 at the ends. A valid jump also syncs the page
                // box and all four navigation buttons.
                if (pageNumber >= 1 && pageNumber <= this.View.PageCount)
                {
                    this.View.GoToPage(pageNumber, true);
                    this.ctbPageNumber.Value = pageNumber.ToString();
                    btnPreviousPage.Enabled = pageNumber > 1;
                    btnNextPage.Enabled = pageNumber < this.View.PageCount;
                    btnPreviousView.Enabled = !this.View.IsFirstInHistory();
                    btnNextView.Enabled = !this.View.IsLastInHistory();
                }
            }
        }

        private void btnPreviousPage_Click(object sender, EventArgs e)
        {
            // On page 1 this asks for page 0, which GoToPage ignores.
            this.GoToPage(this.View.CurrentPage - 1);
        }

        private void btnNextPage_Click(object sender, EventArgs e)
        {
            this.GoToPage(this.View.CurrentPage + 1);
        }

        public void SetDefaultZoomLevels()
        {
            // Replaces whatever levels the View held with a fixed list of percentages from 10 to
            // 6400.
            this.View.ZoomLevels.Clear();
            this.View.ZoomLevels.Add(10f);
            this.View.ZoomLevels.Add(25f);
            this.View.ZoomLevels.Add(50f);
            this.View.ZoomLevels.Add(75f);
            this.View.ZoomLevels.Add(100f);
            this.View.ZoomLevels.Add(125f);
            this.View.ZoomLevels.Add(150f);
            this.View.ZoomLevels.Add(175f);
            this.View.ZoomLevels.Add(200f);
            this.View.ZoomLevels.Add(400f);
            this.View.ZoomLevels.Add(800f);
            this.View.ZoomLevels.Add(1200f);
            this.View.ZoomLevels.Add(2400f);
            this.View.ZoomLevels.Add(3200f);
            this.View.ZoomLevels.Add(6400f);
        }

        public void UpdateZoomLevels()
        {
            // Resets the View to the default list first, so the dropdown receives whatever
            // GetAvailableZoomLevels returns from that list.
            this.SetDefaultZoomLevels();
            cddZoom.SetZoomLevels(this.View.GetAvailableZoomLevels());
        }

        public float GetMinZoom()
        {
            return this.View.GetMinZoomLevel();
        }

        public float GetMaxZoom()
        {
            return this.View.GetMaxZoomLevel();
        }

        public List<float> GetZoomLevels()
        {
            return this.View.GetAvailableZoomLevels();
        }

        public PdfOpenFileStatus PromptOpenDocument()
        {
            return this.ShowOpenDialog();
        }

        /// <summary>
        /// Checks run in order: nothing given, no View, then either the file path or, when no path
        /// is given, the byte data. A path wins when both are present. A protected document with no
        /// password yields PasswordRequired, which OpenDocument turns into a prompt.
        /// </summary>
        private PdfOpenFileStatus ValidateDocument(string fileName, byte[] data, string password = "")
        {
            if (string.IsNullOrEmpty(fileName) && data == null)
            {
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Error, LayoutHelper.UiTexts["DOCUMENT_NOT_SET"]);
            }
            if (this.View == null)
            {
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Error, LayoutHelper.UiTexts["VIEW_NOT_LOADED"]);
            }
            if (!string.IsNullOrEmpty(fileName))
            {
                if (!File.Exists(fileName))
                {
                    return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Error, LayoutHelper.UiTexts["FILE_DOESNT_EXIST"]);
                }
                if (!this.PdfPrint_0.IsSupportedFile(fileName))
                {
                    return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.InvalidPDFFile, LayoutHelper.UiTexts["INVALID_PDF_DOCUMENT"]);
                }
                if (!string.IsNullOrEmpty(password))
                {
                    if (!this.PdfPrint_0.IsValidPassword(fileName, password))
                    {
                        return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.InvalidPassword, LayoutHelper.UiTexts["INVALID_DOCUMENT_PASSWORD"]);
                    }
                }
                else if (this.PdfPrint_0.IsPasswordProtected(fileName))
                {
                    return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.PasswordRequired, LayoutHelper.UiTexts["PASSWORD_REQUIRED"]);
                }
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.OK, "");
            }
            if (data != null)
            {
                if (!this.PdfPrint_0.IsSupportedFile(data))
                {
                    return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.InvalidPDFFile, LayoutHelper.UiTexts["INVALID_PDF_DOCUMENT"]);
                }
                if (!string.IsNullOrEmpty(password))
                {
                    if (!this.PdfPrint_0.IsValidPassword(data, password))
                    {
                        return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.InvalidPassword, LayoutHelper.UiTexts["INVALID_DOCUMENT_PASSWORD"]);
                    }
                }
                else if (this.PdfPrint_0.IsPasswordProtected(data))
                {
                    return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.PasswordRequired, LayoutHelper.UiTexts["PASSWORD_REQUIRED"]);
                }
                return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.OK, "");
            }
            return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Error, LayoutHelper.UiTexts["DOCUMENT_NOT_SET"]);
        }

        public PdfOpenFileStatus OpenDocument(string fileName, byte[] data, string password, bool askForPassword, bool showErrors)
        {
            Logger.Instance().Log("CustomToolbar.OpenDocument start " + fileName, LogLevel.INFO);
            PdfOpenFileStatus status = this.ValidateDocument(fileName, data, password);
            Logger.Instance().Log("CustomToolbar.OpenDocument 1 ", LogLevel.INFO);
            // Any result other than OK or PasswordRequired ends the open before the current
            // document is touched, so the previously loaded document stays open.
            if (status.Result != PdfOpenFileStatus.PdfOpenFileResult.OK && status.Result != PdfOpenFileStatus.PdfOpenFileResult.PasswordRequired)
            {
                if (showErrors)
                {
                    MessageBox.Show(status.Status, LayoutHelper.UiTexts["OPEN_DOCUMENT_ERROR"]);
                }
                return status;
            }
            Logger.Instance().Log("CustomToolbar.OpenDocument 2 ", LogLevel.INFO);
            if (status.Result == PdfOpenFileStatus.PdfOpenFileResult.PasswordRequired)
            {
                // Callers that pass askForPassword = false get PasswordRequired back and can
                // supply the password themselves on a second call.
                if (!askForPassword)
                {
                    return status;
                }
                PDFPasswordForm passwordForm = new PDFPasswordForm();
                if (passwordForm.ShowDialog() == DialogResult.OK)
                {
                    password = passwordForm.Password;
                    // The entered password is checked against the same source ValidateDocument
                    // used: the file when a name was given, otherwise the bytes.
                    bool validPassword = string.IsNullOrEmpty(fileName)
                        ? this.PdfPrint_0.IsValidPassword(data, password)
                        : this.PdfPrint_0.IsValidPassword(fileName, password);
                    if (!validPassword)
                    {
                        status.Result = PdfOpenFileStatus.PdfOpenFileResult.InvalidPassword;
                        status.Status = LayoutHelper.UiTexts["INVALID_PASSWORD"];
                        if (showErrors)
                        {
                            MessageBox.Show(status.Status, LayoutHelper.UiTexts["OPEN_DOCUMENT_ERROR"]);
                        }
                        return status;
                    }
                    status = new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.OK, "");
                }
                else
                {
                    return new PdfOpenFileStatus(PdfOpenFileStatus.PdfOpenFileResult.Cancelled, LayoutHelper.UiTexts["PASSWORD_NOT_ENTERED"]);
                }
            }
            Logger.Instance().Log("CustomToolbar.OpenDocument 3 ", LogLevel.INFO);
            // The old document is closed before loading, so a failed load leaves the viewer empty
            // and the branch below resets the label, page box and buttons to that empty state.
            this.CloseDocument();
            Logger.Instance().Log("CustomToolbar.OpenDocument 4 ", LogLevel.INFO);
            string errorMessage = "";
            Cursor previousCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            this.View.Cursor = Cursors.WaitCursor;
            Logger.Instance().Log("CustomToolbar.OpenDocument 5 ", LogLevel.INFO);
            bool opened = this.View.LoadDocument(fileName, data, password, this.PageViewType, ref errorMessage, -1f);
            Logger.Instance().Log("CustomToolbar.OpenDocument 6 ", LogLevel.INFO);
            this.Cursor = previousCursor;
            this.View.Cursor = previousCursor;
            Logger.Instance().Log("CustomToolbar.OpenDocument 7 ", LogLevel.INFO);
            if (!opened)
            {
                Logger.Instance().Log("CustomToolbar.OpenDocument 8a ", LogLevel.INFO);
                status.Status = errorMessage;
                status.Result = PdfOpenFileStatus.PdfOpenFileResult.Error;
                if (showErrors)
                {
                    MessageBox.Show(status.Status, "Open Document Error");
                }
                Logger.Instance().Log("CustomToolbar.OpenDocument 8b ", LogLevel.INFO);
                this.UpdateButtonStates();
                lPages.Text = "/0";
                this.ctbPageNumber.Value = "";
                Logger.Instance().Log("CustomToolbar.OpenDocument 8c ", LogLevel.INFO);
                this.LayoutControls();
                Logger.Instance().Log("CustomToolbar.OpenDocument 8d ", LogLevel.INFO);
                return status;
            }
            Logger.Instance().Log("CustomToolbar.OpenDocument 9 ", LogLevel.INFO);
            // Records the zoom the View chose at load time as the fit-to-page value, e.g. factor
            // 0.8734 -> 87.34 -> "87.34%", which is what IsFitToPage compares against.
            this.Zoom = (float)Math.Round(this.View.Zoom * 100f, 2);
            this.cddZoom.FitToPage = this.Zoom + "%";
            lPages.Text = "/" + this.View.PageCount;
            this.ctbPageNumber.Value = this.View.CurrentPage.ToString();
            Logger.Instance().Log("CustomToolbar.OpenDocument 10 ", LogLevel.INFO);
            this.UpdateButtonStates();
            Logger.Instance().Log("CustomToolbar.OpenDocument 11 ", LogLevel.INFO);
            this.UpdateZoomLevels();
            Logger.Instance().Log("CustomToolbar.OpenDocument 12 ", LogLevel.INFO);
            // When the new document has no bookmarks but the panel is open, hiding the bookmarks
            // collapses it.
            if (!(this.View != null && this.View.Bookmarks != null && this.View.Bookmarks.Count > 0) && !this.ContentContainer.Panel1Collapsed)
            {
                this.ShowBookmarks = false;
            }
            // CloseDocument collapses the panel and clears the tree but leaves showBookmarks set;
            // switching false then true makes the setter refill the tree from the new document and
            // expand the panel again.
            if (this.ShowBookmarks && this.ContentContainer.Panel1Collapsed)
            {
                this.ShowBookmarks = false;
                this.ShowBookmarks = true;
            }
            Logger.Instance().Log("CustomToolbar.OpenDocument 13 ", LogLevel.INFO);
            this.LayoutControls();
            Logger.Instance().Log("CustomToolbar.OpenDocument 14 ", LogLevel.INFO);
            return status;
        }

        public PdfSaveFileStatus SaveDocument(string sourceFileName, byte[] data, string targetFileName)
        {
            try
            {
                if (string.IsNullOrEmpty(targetFileName))
                {
                    return new PdfSaveFileStatus(PdfSaveFileStatus.PdfSaveFileResult.Error, LayoutHelper.UiTexts["OUTPUT_FILE_NAME_NOT_SET"]);
                }
                if (!string.IsNullOrEmpty(sourceFileName))
                {
                    // Paths are compared after trimming, ignoring case where the directory
                    // separator is a backslash, so "C:\a.pdf" and "c:\A.pdf " count as the same
                    // file and nothing is copied.
                    if (!string.Equals(targetFileName.Trim(), sourceFileName.Trim(), Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    {
                        // Saving elsewhere deletes any existing target and copies the source file
                        // to it; with no source path an existing target is deleted instead.
                        if (File.Exists(targetFileName))
                        {
                            File.Delete(targetFileName);
                        }
                        File.Copy(sourceFileName, targetFileName);
                    }
                }
                else if (File.Exists(targetFileName))
                {
                    File.Delete(targetFileName);
                }
                // When the document is held in memory its bytes are written over the copy, so the
                // saved file reflects the in-memory data.
                if (data != null)
                {
                    File.WriteAllBytes(targetFileName, data);
                }
                // DocumentSaved fires before View.FilePath moves to the target; any exception on
                // the way returns Error with its message, and then neither happens.
                this.OnDocumentSaved(new DocumentSavedEventArgs(sourceFileName, targetFileName));
                this.View.FilePath = targetFileName;
                return new PdfSaveFileStatus(PdfSaveFileStatus.PdfSaveFileResult.OK, LayoutHelper.UiTexts["FILE_IS_SAVED"]);
            }
            catch (Exception ex)
            {
                return new PdfSaveFileStatus(PdfSaveFileStatus.PdfSaveFileResult.Error, ex.Message);
            }
        }

        public PdfSaveFileStatus PromptSaveDocument()
        {
            return this.ShowSaveDialog();
        }

        /// <summary>
        /// Empties the viewer and resets every toolbar element tied to a document: bookmarks, page
        /// label and box, zoom, search, button states, zoom list, bookmark panel and layout.
        /// BookmarkView and ContentContainer must be set when View is.
        /// </summary>
        public void CloseDocument()
        {
            Logger.Instance().Log("CustomToolbar.CloseDocument start ", LogLevel.INFO);
            if (this.View == null)
            {
                return;
            }
            Logger.Instance().Log("CustomToolbar.CloseDocument 1 ", LogLevel.INFO);
            this.View.CloseDocument();
            Logger.Instance().Log("CustomToolbar.CloseDocument 2 ", LogLevel.INFO);
            this.BookmarkView.Nodes.Clear();
            lPages.Text = "/0";
            Logger.Instance().Log("CustomToolbar.CloseDocument 3 ", LogLevel.INFO);
            this.cddZoom.ClearValue();
            this.ctbPageNumber.Value = "";
            this.customSearchField1.ClearSearch();
            Logger.Instance().Log("CustomToolbar.CloseDocument 4 ", LogLevel.INFO);
            this.UpdateButtonStates();
            Logger.Instance().Log("CustomToolbar.CloseDocument 5 ", LogLevel.INFO);
            this.UpdateZoomLevels();
            Logger.Instance().Log("CustomToolbar.CloseDocument 6 ", LogLevel.INFO);
            this.ContentContainer.Panel1Collapsed = true;
            this.LayoutControls();
            Logger.Instance().Log("CustomToolbar.CloseDocument 7 ", LogLevel.INFO);
        }

        private void UpdateButtonStates()
        {
            if (this.View == null)
            {
                return;
            }
            // Printing needs a document, the document's print permission and
            // DisableDocumentPrinting off.
            btnPrint.Enabled = this.View.HasDocument && this.View.DocumentPermissions.Print && !this.DisableDocumentPrinting;
            btnClockwise.Enabled = this.View.HasDocument;
            btnCounterClockwise.Enabled = this.View.HasDocument;
            // The bookmark button is enabled only for a document that actually has bookmarks.
            btnBookmark.Enabled = this.View.HasDocument && this.View.Bookmarks != null && this.View.Bookmarks.Count > 0;
            btnDocumentInfo.Enabled = this.View.HasDocument;
            btnSinglePage.Enabled = this.View.HasDocument;
            btnMultiPage.Enabled = this.View.HasDocument;
            btnNextPage.Enabled = this.View.HasDocument && this.View.CurrentPage < this.View.PageCount;
            btnPreviousPage.Enabled = this.View.HasDocument && this.View.CurrentPage > 1;
            btnNextView.Enabled = this.View.HasDocument && !this.View.IsLastInHistory();
            btnPreviousView.Enabled = this.View.HasDocument && !this.View.IsFirstInHistory();
            btnZoomIn.Enabled = this.View.HasDocument;
            btnZoomOut.Enabled = this.View.HasDocument;
            cddZoom.Enabled = this.View.HasDocument;
            ctbPageNumber.Enabled = this.View.HasDocument;
            customSearchField1.Enabled = this.View.HasDocument;
            btnSave.Enabled = this.View.HasDocument;
            btnEmail.Enabled = this.View.HasDocument;
            // Each Enabled change above fires the buttons' EnabledChanged handlers, which swap in
            // the matching images; the page label turns black with a document and grey without
            // one.
            if (this.View.HasDocument)
            {
                lPages.ForeColor = Color.Black;
                return;
            }
            lPages.ForeColor = Color.FromArgb(255, 158, 158, 158);
        }

        private void btnClockwise_Click(object sender, EventArgs e)
        {
            // Rotation goes straight to the View; the public Rotate method adds a null check for
            // callers.
            this.View.Rotate(true);
        }

        private void btnCounterClockwise_Click(object sender, EventArgs e)
        {
            this.View.Rotate(false);
        }

        private void btnPreviousView_Click(object sender, EventArgs e)
        {
            this.GoToPreviousView();
        }

        private void btnNextView_Click(object sender, EventArgs e)
        {
            this.GoToNextView();
        }

        public void GoToNextView()
        {
            if (this.View == null)
            {
                return;
            }
            // After moving forward in the View's history, the visited-page buttons are enabled
            // unless the View reports the start or end of that history.
            this.View.GoForward();
            btnPreviousView.Enabled = !this.View.IsFirstInHistory();
            btnNextView.Enabled = !this.View.IsLastInHistory();
            this.Refresh();
        }

        public void GoToPreviousView()
        {
            if (this.View == null)
            {
                return;
            }
            this.View.GoBack();
            btnPreviousView.Enabled = !this.View.IsFirstInHistory();
            btnNextView.Enabled = !this.View.IsLastInHistory();
            this.Refresh();
        }

        private void AddBookmarkNode(PdfBookmark bookmark, TreeNode parentNode)
        {
            // Builds the subtree depth-first in the bookmark's own order; Tag links each node back
            // to its bookmark for the double-click handler.
            TreeNode node = new TreeNode(bookmark.Title);
            node.Tag = bookmark;
            parentNode.Nodes.Add(node);
            if (bookmark.Children != null && bookmark.Children.Count > 0)
            {
                foreach (PdfBookmark child in bookmark.Children)
                {
                    this.AddBookmarkNode(child, node);
                }
            }
        }

        private void AddBookmark(PdfBookmark bookmark)
        {
            // The root node's subtree is built before the node is added to the tree.
            TreeNode node = new TreeNode(bookmark.Title);
            node.Tag = bookmark;
            if (bookmark.Children != null && bookmark.Children.Count > 0)
            {
                foreach (PdfBookmark child in bookmark.Children)
                {
                    this.AddBookmarkNode(child, node);
                }
            }
            this.BookmarkView.Nodes.Add(node);
        }

        private void btnBookmark_Click(object sender, EventArgs e)
        {
            this.ShowBookmarks = !this.ShowBookmarks;
        }

        public void ShowDocumentInfoDialog()
        {
            if (this.View == null)
            {
                return;
            }
            // Focus is parked on a separator while the modal dialog is open and the button shows
            // its hover image; afterwards the dialog is disposed, the default image is restored
            // and focus returns to the button.
            separatorOpenPrint.Focus();
            btnDocumentInfo.BackgroundImage = ButtonImages.documentinfo_hover;
            DocumentInfoForm documentInfoForm = new DocumentInfoForm(this.View);
            documentInfoForm.ShowDialog();
            documentInfoForm.Dispose();
            btnDocumentInfo.BackgroundImage = ButtonImages.documentinfo_default;
            btnDocumentInfo.Focus();
        }

        private void btnDocumentInfo_Click(object sender, EventArgs e)
        {
            this.ShowDocumentInfoDialog();
        }

        private void SetControlAllowed(Control control, bool allowed)
        {
            // Keeps excludedControls free of duplicates: allowed removes the control if present,
            // and not allowed adds it if missing.
            if (allowed && this.excludedControls.Contains(control))
            {
                this.excludedControls.Remove(control);
            }
            if (!allowed && !this.excludedControls.Contains(control))
            {
                this.excludedControls.Add(control);
            }
        }

        private void CustomToolbar_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking empty toolbar space moves focus to the separator, taking it away from the
            // page box, zoom dropdown or search field.
            separatorOpenPrint.Focus();
        }

        public bool ShowZoom
        {
            get { return this.showZoom; }
            set
            {
                if (this.showZoom == value)
                {
                    return;
                }
                // Each Show... property uses the same steps: store the flag, set the group's
                // visibility, add or remove the group in excludedControls so layout does not
                // override the choice, then lay out again.
                this.showZoom = value;
                btnZoomIn.Visible = value;
                btnZoomOut.Visible = value;
                cddZoom.Visible = value;
                separatorZoom.Visible = value;
                SetControlAllowed(btnZoomIn, value);
                SetControlAllowed(btnZoomOut, value);
                SetControlAllowed(cddZoom, value);
                SetControlAllowed(separatorZoom, value);
                LayoutControls();
            }
        }

        public bool ShowEmail
        {
            get { return this.showEmail; }
            set
            {
                if (this.showEmail == value)
                {
                    return;
                }
                this.showEmail = value;
                btnEmail.Visible = value;
                SetControlAllowed(btnEmail, value);
                LayoutControls();
            }
        }

        public bool ShowSave
        {
            get { return this.showSave; }
            set
            {
                if (this.showSave == value)
                {
                    return;
                }
                this.showSave = value;
                btnSave.Visible = value;
                SetControlAllowed(btnSave, value);
                LayoutControls();
            }
        }

        public bool ShowPrint
        {
            get { return this.showPrint; }
            set
            {
                if (this.showPrint == value)
                {
                    return;
                }
                this.showPrint = value;
                btnPrint.Visible = value;
                // The shared separator is visible while either Open or Print is visible, but it is
                // excluded or allowed to match this property alone.
                separatorOpenPrint.Visible = btnPrint.Visible || btnOpen.Visible;
                SetControlAllowed(btnPrint, value);
                SetControlAllowed(separatorOpenPrint, value);
                LayoutControls();
            }
        }

        public bool ShowOpen
        {
            get { return this.showOpen; }
            set
            {
                if (this.showOpen == value)
                {
                    return;
                }
                this.showOpen = value;
                btnOpen.Visible = value;
                separatorOpenPrint.Visible = btnPrint.Visible || btnOpen.Visible;
                SetControlAllowed(btnOpen, value);
                SetControlAllowed(separatorOpenPrint, value);
                LayoutControls();
            }
        }

        public bool ShowPageNavigation
        {
            get { return this.showPageNavigation; }
            set
            {
                if (this.showPageNavigation == value)
                {
                    return;
                }
                this.showPageNavigation = value;
                ctbPageNumber.Visible = value;
                lPages.Visible = value;
                btnPreviousPage.Visible = value;
                btnNextPage.Visible = value;
                separatorPages.Visible = value;
                SetControlAllowed(ctbPageNumber, value);
                SetControlAllowed(lPages, value);
                SetControlAllowed(btnPreviousPage, value);
                SetControlAllowed(btnNextPage, value);
                SetControlAllowed(separatorPages, value);
                LayoutControls();
            }
        }

        public bool ShowRotate
        {
            get { return this.showRotate; }
            set
            {
                if (this.showRotate == value)
                {
                    return;
                }
                this.showRotate = value;
                btnClockwise.Visible = value;
                btnCounterClockwise.Visible = value;
                separatorRotate.Visible = value;
                SetControlAllowed(btnClockwise, value);
                SetControlAllowed(btnCounterClockwise, value);
                SetControlAllowed(separatorRotate, value);
                LayoutControls();
            }
        }

        public bool ShowPageViewType
        {
            get { return this.showPageViewType; }
            set
            {
                if (this.showPageViewType == value)
                {
                    return;
                }
                this.showPageViewType = value;
                btnMultiPage.Visible = value;
                btnSinglePage.Visible = value;
                separatorPageViewType.Visible = value;
                SetControlAllowed(btnMultiPage, value);
                SetControlAllowed(btnSinglePage, value);
                SetControlAllowed(separatorPageViewType, value);
                LayoutControls();
            }
        }

        public bool ShowVisitedPages
        {
            get { return this.showVisitedPages; }
            set
            {
                if (this.showVisitedPages == value)
                {
                    return;
                }
                this.showVisitedPages = value;
                btnPreviousView.Visible = value;
                btnNextView.Visible = value;
                separatorVisited.Visible = value;
                SetControlAllowed(btnPreviousView, value);
                SetControlAllowed(btnNextView, value);
                SetControlAllowed(separatorVisited, value);
                LayoutControls();
            }
        }

        public bool ShowSearch
        {
            get { return this.showSearch; }
            set
            {
                if (this.showSearch == value)
                {
                    return;
                }
                this.showSearch = value;
                customSearchField1.Visible = value;
                separatorSearch.Visible = value;
                SetControlAllowed(customSearchField1, value);
                SetControlAllowed(separatorSearch, value);
                LayoutControls();
            }
        }

        public bool ShowBookmarkButton
        {
            get { return this.showBookmarkButton; }
            set
            {
                if (this.showBookmarkButton == value)
                {
                    return;
                }
                this.showBookmarkButton = value;
                btnBookmark.Visible = value;
                SetControlAllowed(btnBookmark, value);
                LayoutControls();
            }
        }

        public bool ShowDocumentInfo
        {
            get { return this.showDocumentInfo; }
            set
            {
                if (this.showDocumentInfo == value)
                {
                    return;
                }
                this.showDocumentInfo = value;
                btnDocumentInfo.Visible = value;
                SetControlAllowed(btnDocumentInfo, value);
                LayoutControls();
            }
        }

        public void SelectAllText()
        {
            if (this.View == null)
            {
                return;
            }
            // With a visible parent a progress dialog runs on its own thread, and this thread
            // sleeps in 10 ms steps until the dialog is visible.
            if (this.ParentControl.Visible)
            {
                Thread thread = new Thread(new ThreadStart(this.ShowSelectAllProgress));
                thread.Start();
                SetCursor(Cursors.WaitCursor);
                while (progressDialog == null || !progressDialog.Visible)
                {
                    Thread.Sleep(10);
                }
            }
            // Selection starts from scratch; closing the progress dialog mid-way clears the
            // partial selection and stops.
            this.ClearSelection();
            for (int page = 1; page <= this.View.PageCount; page++)
            {
                // Without a visible parent no dialog exists, so every page is selected without
                // progress updates or cancellation.
                if (this.ParentControl.Visible)
                {
                    if (!progressDialog.Visible)
                    {
                        this.ClearSelection();
                        SetCursor(Cursors.Arrow);
                        return;
                    }
                    progressDialog.Current = page;
                }
                this.View.SelectPageText(page);
            }
            if (this.ParentControl.Visible)
            {
                if (progressDialog.Visible)
                {
                    progressDialog.EndDialog();
                }
                SetCursor(Cursors.Arrow);
            }
        }

        public void ClearSelection()
        {
            if (this.View == null)
            {
                return;
            }
            this.View.ClearTextSelection();
        }

        public void CopySelection()
        {
            if (this.View == null)
            {
                return;
            }
            this.View.CopySelection();
        }

        public void Rotate(bool clockwise)
        {
            if (this.View == null)
            {
                return;
            }
            this.View.Rotate(clockwise);
        }

        public void SetHostLocation(int left, int top)
        {
            this.hostLeft = left;
            this.hostTop = top;
        }

        public void SetHostSize(int width, int height)
        {
            this.hostWidth = width;
            this.hostHeight = height;
        }

        /// <summary>
        /// Places the shared dialog near the bottom right of the form, e.g. a form at (100, 50)
        /// sized 800×600 and a 300×80 dialog give (560, 540); without a form it uses the host
        /// rectangle, or keeps its location if that is unset.
        /// </summary>
        private void PrepareProgress()
        {
            if (progressDialog == null)
            {
                progressDialog = new CustomProgress();
            }
            if (this.ParentForm != null)
            {
                progressDialog.Location = new Point(this.ParentForm.Width - progressDialog.Width - 40 + this.ParentForm.Location.X, this.ParentForm.Height - progressDialog.Height - 30 + this.ParentForm.Location.Y);
            }
            else if (this.hostWidth != 0 && this.hostHeight != 0)
            {
                progressDialog.Location = new Point(this.hostWidth - progressDialog.Width - 40 + this.hostLeft, this.hostHeight - progressDialog.Height - 30 + this.hostTop);
            }
            progressDialog.BarColor = this.ToolbarColor;
        }

        private void ShowSearchNextProgress()
        {
            PrepareProgress();
            progressDialog.Caption = LayoutHelper.UiTexts["SEARCH_PROGRESS"];
            progressDialog.Current = this.View.SearchPage;
            progressDialog.Total = this.View.PageCount;
            // ShowDialog blocks this worker thread until FindNext calls EndDialog or the user
            // closes the dialog.
            progressDialog.ShowDialog();
        }

        private void ShowSearchPreviousProgress()
        {
            PrepareProgress();
            progressDialog.Caption = LayoutHelper.UiTexts["SEARCH_PROGRESS"];
            // Counts up from 1 to the start page; FindPrevious sets Current to Total - SearchPage,
            // so starting on page 8 and reaching page 5 shows 3 of 8.
            progressDialog.Current = 1;
            progressDialog.Total = this.View.SearchPage;
            progressDialog.ShowDialog();
        }

        private void ShowSelectAllProgress()
        {
            PrepareProgress();
            progressDialog.Caption = LayoutHelper.UiTexts["SELECT_ALL_TEXT_PROGRESS"];
            progressDialog.Current = 1;
            progressDialog.Total = this.View.PageCount;
            progressDialog.ShowDialog();
        }

        private void ShowPrintingProgress()
        {
            PrepareProgress();
            progressDialog.Caption = LayoutHelper.UiTexts["PRINTING_PROGRESS"];
            // Opens with the counters reset in pdfPrint_DocumentPrintBegin;
            // pdfPrint_DocumentPrintPageBegin then updates them per page.
            progressDialog.Current = this.printCurrentPage;
            progressDialog.Total = this.printTotalPages;
            progressDialog.ShowDialog();
        }

        private void SetCursor(Cursor cursor)
        {
            // Requires View and ParentControl, since the wait cursor is applied to all three.
            this.Cursor = cursor;
            this.View.Cursor = cursor;
            this.ParentControl.Cursor = cursor;
        }

        public void FindNext(string text, bool matchCase, bool wholeWord)
        {
            if (this.View == null)
            {
                return;
            }
            // The search starts on the page shown in the page box rather than View.CurrentPage; a
            // box that does not hold a number ends the search without a message.
            int currentPage = 0;
            if (!int.TryParse(this.ctbPageNumber.Value, out currentPage))
            {
                return;
            }
            this.View.SearchPage = currentPage;
            if (this.ParentControl.Visible)
            {
                SetCursor(Cursors.WaitCursor);
                Thread thread = new Thread(new ThreadStart(this.ShowSearchNextProgress));
                thread.Start();
                while (progressDialog == null || !progressDialog.Visible)
                {
                    Thread.Sleep(10);
                }
            }
            // FindPrevious leaves int.MaxValue as its start marker; here it becomes -1, the value
            // this method stores when a page has no further match.
            if (this.View.SearchMatchIndex == int.MaxValue)
            {
                this.View.SearchMatchIndex = -1;
            }
            do
            {
                if (this.ParentControl.Visible && !progressDialog.Visible)
                {
                    SetCursor(Cursors.Arrow);
                    return;
                }
                // Each pass searches the current page after the stored index; -1 moves the search
                // one page on and updates the dialog. The loop ends at a match or when SearchPage
                // passes PageCount.
                this.View.SearchMatchIndex = this.View.FindNextMatchIndex(text, this.View.SearchMatchIndex, this.View.SearchPage, matchCase, wholeWord);
                if (this.View.SearchMatchIndex == -1)
                {
                    this.View.SearchPage += 1;
                    if (this.ParentControl.Visible)
                    {
                        if (!progressDialog.Visible)
                        {
                            SetCursor(Cursors.Arrow);
                            return;
                        }
                        progressDialog.Current = this.View.SearchPage;
                    }
                }
                else
                {
                    // Example: box shows 3, pages 3 and 4 give -1, page 5 gives a match, so the
                    // box shows 5, the View goes there and the saved match index is put back after
                    // navigation.
                    if (this.View.SearchPage != currentPage)
                    {
                        int position = this.View.SearchMatchIndex;
                        this.ctbPageNumber.Value = this.View.SearchPage.ToString();
                        currentPage = this.View.SearchPage;
                        this.GoToPage(this.View.SearchPage);
                        this.View.SearchPage = this.View.CurrentPage;
                        this.View.SearchMatchIndex = position;
                    }
                    // Subscribers may set AvoidHighlight, in which case any previous highlight is
                    // cleared instead of showing the new match.
                    FoundTextEventArgs foundArgs = new FoundTextEventArgs(text, matchCase, wholeWord, true, this.View.SearchPage, false);
                    OnFoundText(foundArgs);
                    if (!foundArgs.AvoidHighlight)
                    {
                        this.View.ShowSearchMatch(text, this.View.SearchMatchIndex, this.View.SearchPage, matchCase, wholeWord);
                    }
                    else
                    {
                        this.View.ClearSearchMatch();
                    }
                    if (this.ParentControl.Visible)
                    {
                        if (!progressDialog.Visible)
                        {
                            SetCursor(Cursors.Arrow);
                            return;
                        }
                        progressDialog.EndDialog();
                    }
                }
            }
            while (this.View.SearchMatchIndex == -1 && this.View.SearchPage <= this.View.PageCount);

            if (this.ParentControl.Visible)
            {
                SetCursor(Cursors.Arrow);
                if (progressDialog.Visible)
                {
                    progressDialog.EndDialog();
                }
            }
            // Running off the end resets the View's search state before NotFoundText is raised;
            // unless a subscriber sets AvoidDisplayingDialog, a message owned by the form appears,
            // or the shared NotFoundDialog centred on the host, e.g. host 1000×700 at (0, 0) and a
            // 300×120 dialog give (350, 290).
            if (this.View.SearchMatchIndex == -1)
            {
                this.View.ResetSearch();
                this.View.Redraw();
                NotFoundTextEventArgs notFoundArgs = new NotFoundTextEventArgs(text, matchCase, wholeWord, true, false);
                OnNotFoundText(notFoundArgs);
                if (notFoundArgs.AvoidDisplayingDialog)
                {
                    this.View.ClearSearchMatch();
                    return;
                }
                if (this.ParentForm != null)
                {
                    MessageBox.Show(new WindowWrapper(this.ParentForm.Handle), LayoutHelper.UiTexts["TEXT_NOT_FOUND"]);
                    return;
                }
                if (notFoundDialog == null)
                {
                    notFoundDialog = new NotFoundDialog();
                }
                if (this.hostWidth != 0 && this.hostHeight != 0)
                {
                    notFoundDialog.Location = new Point((this.hostWidth - notFoundDialog.Width) / 2 + this.hostLeft, (this.hostHeight - notFoundDialog.Height) / 2 + this.hostTop);
                }
                notFoundDialog.Message = LayoutHelper.UiTexts["TEXT_NOT_FOUND"];
                notFoundDialog.BringToFront();
                notFoundDialog.ShowDialog();
            }
        }

        public void FindPrevious(string text, bool matchCase, bool wholeWord)
        {
            if (this.View == null)
            {
                return;
            }
            int currentPage = 0;
            if (!int.TryParse(this.ctbPageNumber.Value, out currentPage))
            {
                return;
            }
            this.View.SearchPage = currentPage;
            if (this.ParentControl.Visible)
            {
                SetCursor(Cursors.WaitCursor);
                Thread thread = new Thread(new ThreadStart(this.ShowSearchPreviousProgress));
                thread.Start();
                while (progressDialog == null || !progressDialog.Visible)
                {
                    Thread.Sleep(10);
                }
            }
            do
            {
                if (this.ParentControl.Visible && !progressDialog.Visible)
                {
                    SetCursor(Cursors.Arrow);
                    return;
                }
                // Mirrors FindNext backwards: on -1 the search steps to the previous page with
                // int.MaxValue as its start index and continues until a match or page 0.
                this.View.SearchMatchIndex = this.View.FindPreviousMatchIndex(text, this.View.SearchMatchIndex, this.View.SearchPage, matchCase, wholeWord);
                if (this.View.SearchMatchIndex == -1)
                {
                    this.View.SearchPage -= 1;
                    this.View.SearchMatchIndex = int.MaxValue;
                    if (this.ParentControl.Visible)
                    {
                        if (!progressDialog.Visible)
                        {
                            SetCursor(Cursors.Arrow);
                            return;
                        }
                        progressDialog.Current = progressDialog.Total - this.View.SearchPage;
                    }
                }
                else
                {
                    if (this.View.SearchPage != currentPage)
                    {
                        this.ctbPageNumber.Value = this.View.SearchPage.ToString();
                        currentPage = this.View.SearchPage;
                        this.GoToPage(this.View.SearchPage);
                    }
                    FoundTextEventArgs foundArgs = new FoundTextEventArgs(text, matchCase, wholeWord, false, this.View.SearchPage, false);
                    OnFoundText(foundArgs);
                    if (!foundArgs.AvoidHighlight)
                    {
                        this.View.ShowSearchMatch(text, this.View.SearchMatchIndex, this.View.SearchPage, matchCase, wholeWord);
                    }
                    else
                    {
                        this.View.ClearSearchMatch();
                    }
                    if (this.ParentControl.Visible)
                    {
                        if (!progressDialog.Visible)
                        {
                            SetCursor(Cursors.Arrow);
                            return;
                        }
                        progressDialog.EndDialog();
                    }
                }
            }
            while ((this.View.SearchMatchIndex == -1 || this.View.SearchMatchIndex == int.MaxValue) && this.View.SearchPage > 0);

            if (this.ParentControl.Visible)
            {
                SetCursor(Cursors.Arrow);
                if (progressDialog.Visible)
                {
                    progressDialog.EndDialog();
                }
            }
            // Both -1 and int.MaxValue mean no match. Without a ParentForm this uses a plain
            // MessageBox, not the NotFoundDialog that FindNext uses.
            if (this.View.SearchMatchIndex == -1 || this.View.SearchMatchIndex == int.MaxValue)
            {
                this.View.ResetSearch();
                this.View.Redraw();
                NotFoundTextEventArgs notFoundArgs = new NotFoundTextEventArgs(text, matchCase, wholeWord, false, false);
                OnNotFoundText(notFoundArgs);
                if (notFoundArgs.AvoidDisplayingDialog)
                {
                    this.View.ClearSearchMatch();
                    return;
                }
                if (this.ParentForm != null)
                {
                    MessageBox.Show(new WindowWrapper(this.ParentForm.Handle), LayoutHelper.UiTexts["TEXT_NOT_FOUND"]);
                    return;
                }
                MessageBox.Show(LayoutHelper.UiTexts["TEXT_NOT_FOUND"]);
            }
        }
        #endregion

        public LicenseManager.DisplayMode method_51(string name, string key)
        {
            // A repeated call with the same name and key returns the cached status without asking
            // LicenseManager again; name and key must not be null because Equals is called on
            // them.
            if (name.Equals(licenseName) && key.Equals(licenseKey))
            {
                return licenseStatus;
            }
                licenseName = name;
                licenseKey = key;
            
            // The status decides which fixed credentials the replacement PdfPrint is built with;
            // each branch discards the previous instance.
            licenseStatus = LicenseManager.GetDisplayMode(licenseName, licenseKey, true, ProductInfo.GetProductName(), LicenseManager.DisplayMode.RetailerOEM);
            if (licenseStatus == LicenseManager.DisplayMode.Suite || licenseStatus == LicenseManager.DisplayMode.RetailerOEM)
            {
              pdfPrint = new PdfPrint("Example Licensee Ltd.", "LICENSE-KEY-PLACEHOLDER");
            }
            else if (licenseStatus == LicenseManager.DisplayMode.Enterprise)
            {
                PdfPrint_0 = new PdfPrint("Example Licensee Ltd.", "LICENSE-KEY-PLACEHOLDER");

            }
            else
                PdfPrint_0 = new PdfPrint("Example Licensee Ltd.", "not valid");
            
                // The forwarding handlers are attached to the new instance so print events still
                // reach the toolbar's subscribers and progress dialog.
                pdfPrint.DocumentPrintBegin += new EventHandler<PdfPrint.DocumentPrintBeginEventArgs>(pdfPrint_DocumentPrintBegin);
                pdfPrint.DocumentPrintEnd += new EventHandler<PdfPrint.DocumentPrintEndEventArgs>(pdfPrint_DocumentPrintEnd);
                pdfPrint.DocumentPrintPageBegin += new EventHandler<PdfPrint.DocumentPrintPageEventArgs>(pdfPrint_DocumentPrintPageBegin);
                pdfPrint.DocumentPrintPageEnd += new EventHandler<PdfPrint.DocumentPrintPageEventArgs>(pdfPrint_DocumentPrintPageEnd);
            return licenseStatus;           
        }

        #region Printing

        void StartPrinting()
        {
            // The timer is created once and fires 500 ms after Start, so the job runs after the
            // print dialog has closed.
            if (this.printTimer == null)
            {
                this.printTimer = new System.Windows.Forms.Timer();
                this.printTimer.Interval = 500;
                this.printTimer.Tick += new EventHandler(this.printTimer_Tick);
            }
            PrinterSettings settings = new PrinterSettings();
            printStatus = PdfPrint.Status.STARTED;
            // Without a View or without print permission the status becomes UNKNOWN_ERROR and no
            // dialog appears; cancelling the dialog gives PRINTING_CANCELLED.
            if (this.View != null && this.View.DocumentPermissions != null && this.View.DocumentPermissions.Print)
            {
                PrintDialog printDialog = new PrintDialog();
                printDialog.PrinterSettings.FromPage = 1;
                printDialog.PrinterSettings.ToPage = this.View.PageCount;
                printDialog.AllowSomePages = true;
                printDialog.AllowPrintToFile = true;
                printDialog.AllowCurrentPage = true;
                printDialog.UseEXDialog = true;
                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    // Choosing "current page" is turned into a one-page range, e.g. FromPage =
                    // ToPage = 4.
                    if (printDialog.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.CurrentPage)
                    {
                        printDialog.PrinterSettings.FromPage = this.View.CurrentPage;
                        printDialog.PrinterSettings.ToPage = this.View.CurrentPage;
                    }
                    settings = printDialog.PrinterSettings;
                }
                else
                {
                    printStatus = PdfPrint.Status.PRINTING_CANCELLED;
                }
            }
            else
            {
                printStatus = PdfPrint.Status.UNKNOWN_ERROR;
            }

            if (printStatus == PdfPrint.Status.PRINTING_CANCELLED || printStatus == PdfPrint.Status.UNKNOWN_ERROR)
            {
                return;
            }
            this.printerSettings = settings;
            // Page sizing, rotation, centring and scale are copied from the parent control before
            // the job starts.
            this.PdfPrint_0.PageAutoSize = this.ParentControl.AutoPageSize;
            this.PdfPrint_0.IsAutoRotate = this.ParentControl.IsPrintAutoRotate;
            this.PdfPrint_0.IsContentCentered = this.ParentControl.IsPrintContentCentered;
            this.PdfPrint_0.Scale = this.ParentControl.PrintScale;
            printTimer.Start();
        }

        private void printTimer_Tick(object sender, EventArgs e)
        {
            // While the parent control is hidden the timer keeps running and the job waits for the
            // next tick; once it runs the timer is stopped, so each StartPrinting prints at most
            // once.
            if (this.ParentControl.Visible == false) return;
            this.printTimer.Stop();
            // In-memory bytes take precedence over the file path; the View's password and the
            // parent's watermark go with the job.
            if (this.View.DocumentData != null)
            {
                printStatus = PdfPrint_0.Print(this.View.DocumentData, printerSettings, View.Password, this.ParentControl.Watermark);
            }
            else
            {
                printStatus = PdfPrint_0.Print(this.View.FilePath, printerSettings, View.Password, this.ParentControl.Watermark);
            }
        }
        #region PrintDocument
        /// <summary>
        /// Returns right after the dialog, so a started job reports STARTED; the final result
        /// replaces printStatus later, when the timer tick runs the print.
        /// </summary>
        public PdfPrint.Status PrintDocument()
        {
            StartPrinting();
            return printStatus;
        }
        #endregion
        #region btnPrint_Click
        private void btnPrint_Click(object sender, EventArgs e)
        {
            this.PrintDocument();
        }
        #endregion
        #region btnZoomIn_Click
        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }
        #endregion
        #endregion

        #region Event raesing methods
        #region OnDocumentPrintPageBegin

        protected virtual void OnDocumentPrintPageBegin(PdfPrint.DocumentPrintPageEventArgs e)
        {
            EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler = this.documentPrintPageBeginHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        #endregion
        #region OnDocumentPrintPageEnd

        protected virtual void OnDocumentPrintPageEnd(PdfPrint.DocumentPrintPageEventArgs e)
        {
            EventHandler<PdfPrint.DocumentPrintPageEventArgs> eventHandler = this.documentPrintPageEndHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        #endregion
        #region OnDocumentPrintBegin

        protected virtual void OnDocumentPrintBegin(PdfPrint.DocumentPrintBeginEventArgs e)
        {
            EventHandler<PdfPrint.DocumentPrintBeginEventArgs> eventHandler = this.documentPrintBeginHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        #endregion
        #region OnFoundText

        protected virtual void OnFoundText(FoundTextEventArgs e)
        {
            EventHandler<FoundTextEventArgs> eventHandler = this.foundTextHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        #endregion
        #region OnNotFoundText

        protected virtual void OnNotFoundText(NotFoundTextEventArgs e)
        {
            EventHandler<NotFoundTextEventArgs> eventHandler = this.notFoundTextHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion
        #region OnDocumentPrintEnd

        protected virtual void OnDocumentPrintEnd(PdfPrint.DocumentPrintEndEventArgs e)
        {
            EventHandler<PdfPrint.DocumentPrintEndEventArgs> eventHandler = this.documentPrintEndHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion
        #endregion

        #region methods associated with printing

        #region pdfPrint_DocumentPrintPageEnd

        private void pdfPrint_DocumentPrintPageEnd(object sender, PdfPrint.DocumentPrintPageEventArgs e)
        {
            // Subscribers hear about the page first; then, if the user has closed the progress
            // dialog, the rest of the job is cancelled.
            OnDocumentPrintPageEnd(e);
            if (this.ParentControl.Visible == false) return;
            if (!progressDialog.Visible)
            {
                this.pdfPrint.CancelCurrentPrinting();
                SetCursor(Cursors.Arrow);                
            }
        }
        #endregion
        #region pdfPrint_DocumentPrintPageBegin

        private void pdfPrint_DocumentPrintPageBegin(object sender, PdfPrint.DocumentPrintPageEventArgs e)
        {
            OnDocumentPrintPageBegin(e);
            if (this.ParentControl.Visible == false) return;
            if (!progressDialog.Visible)
            {
                this.pdfPrint.CancelCurrentPrinting();
                SetCursor(Cursors.Arrow);
                return;
            }
            // Converts the zero-based page index, so index 0 of a 5-page job shows 1 of 5.
            progressDialog.Current = e.CurrentPageIndex + 1;
            progressDialog.Total = e.TotalNumberOfPagesToPrint;
        }
        #endregion
        #region pdfPrint_DocumentPrintEnd

        private void pdfPrint_DocumentPrintEnd(object sender, PdfPrint.DocumentPrintEndEventArgs e)
        {
            // Closes the dialog if the user has not already, and restores the arrow cursor after
            // the job.
            OnDocumentPrintEnd(e);
            if (this.ParentControl.Visible == false) return;
            if (progressDialog.Visible)
            {
                progressDialog.EndDialog();
            }
            SetCursor(Cursors.Arrow);
        }
        #endregion
        #region pdfPrint_DocumentPrintBegin

        private void pdfPrint_DocumentPrintBegin(object sender, PdfPrint.DocumentPrintBeginEventArgs e)
        {
            OnDocumentPrintBegin(e);
            if (this.ParentControl.Visible == false) return;
                // Resets the counters, then starts the progress thread and waits in two loops:
                // first until that thread has created the shared dialog, then until it is visible.
                SetCursor(Cursors.WaitCursor);
                printCurrentPage = 1;
                printTotalPages = e.NumberOfPagesToPrint;
                if (this.ParentControl.Visible)
                {
                    Thread thread = new Thread(new ThreadStart(this.ShowPrintingProgress));
                    thread.Start();

                    while (progressDialog == null)
                    {
                        Thread.Sleep(10);
                    }
                    while (!progressDialog.Visible)
                    {
                        Thread.Sleep(10);
                    }
                }
        }
        #endregion

        #endregion

        #region events

        #region lPages_SizeChanged

        private void lPages_SizeChanged(object sender, EventArgs e)
        {
            // AutoSize is turned off while LayoutHelper.SyncHeight gets 16 px scaled by DPI (e.g.
            // 120 DPI gives 20) and turned back on afterwards.
            lPages.AutoSize = false;
            LayoutHelper.SyncHeight(lPages, (int)(16 * LayoutHelper.GetDpi(this) / 96.0f));
            lPages.AutoSize = true;
        }
        #endregion

        #endregion
        #region BackgroundImageChange
        private void BackgroundImageChange(object button, string state)
        {
            Control control = button as Control;
            // Clearing the image first and then calling Refresh makes the control repaint with the
            // new image right away; a missing resource leaves no image.
            control.BackgroundImage = null;
            control.BackgroundImage = ModifyResourceImage(button, state);
            control.Refresh();
        }
        #endregion

        #region ModifyResourceImage
        private Image ModifyResourceImage(object button, string state)
        {
            // The resource key is the control name lowercased with "btn" removed plus the state,
            // e.g. btnZoomIn and "hover" -> "zoomin_hover"; an unknown key returns null.
            var key = ((Control)button).Name.ToLower().Replace("btn", "") + "_" + state;

            object image = ButtonImages.ResourceManager.GetObject(key);
            if (image != null)
            {
                return (System.Drawing.Image)image;
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region ToolbarButton_MouseEnter
        private void ToolbarButton_MouseEnter(object sender, EventArgs e)
        {
            // Also wired to Enter, so a button reached by keyboard shows the hover image too.
            BackgroundImageChange(sender, "hover");
        }
        #endregion
        #region ToolbarButton_MouseLeave
        private void ToolbarButton_MouseLeave(object sender, EventArgs e)
        {
            // Also wired to Leave; restores the normal or disabled image to match Enabled.
            var btn = sender as Control;
            string state = btn.Enabled ? "default" : "disabled";
            BackgroundImageChange(sender, state);
        }
        #endregion
        #region ToolbarButton_EnabledChanged
        private void ToolbarButton_EnabledChanged(object sender, EventArgs e)
        {
            var btn = sender as Control;
            string state = btn.Enabled ? "default" : "disabled";
            BackgroundImageChange(sender, state);
        }
        #endregion
        #region btnBookmark_MouseLeave
        private void btnBookmark_MouseLeave(object sender, EventArgs e)
        {
            // Keeps the focus image while the button has focus or the bookmark panel is shown.
            string state = btnBookmark.Focused || ShowBookmarks ? "focus" : "default";
            BackgroundImageChange(sender, state);
        }
        #endregion
        #region btnMultiPage_MouseLeave
        private void btnMultiPage_MouseLeave(object sender, EventArgs e)
        {            
            // The multi-page button stays highlighted while continuous mode is active, even after
            // the mouse leaves.
            string state = this.PageViewType == PageViewType.Continuous ? "focus" : "default";
            BackgroundImageChange(sender, state);
        }
        #endregion
        #region btnSinglePage_MouseLeave
        private void btnSinglePage_MouseLeave(object sender, EventArgs e)
        {
            string state = this.PageViewType == PageViewType.Single ? "focus" : "default";
            BackgroundImageChange(sender, state);
        }
        #endregion
        #region AnchorTop_MouseLeave
        private void AnchorTop_MouseLeave(object sender, EventArgs e)
        {
            string state = ShowBookmarks ? "focus" : "default";
            BackgroundImageChange(sender, state);
        }
        #endregion
        #region btnMultiPage_EnabledChanged
        private void btnMultiPage_EnabledChanged(object sender, EventArgs e)
        {
            // Enabling restores the highlight for the active mode instead of the plain default
            // image.
            string state = !btnMultiPage.Enabled ? "disabled" : (this.PageViewType == PageViewType.Continuous ? "focus" : "default");
            BackgroundImageChange(sender, state);
        }
        #endregion
        #region btnSinglePage_EnabledChanged
        private void btnSinglePage_EnabledChanged(object sender, EventArgs e)
        {
            string state = !btnSinglePage.Enabled ? "disabled" : (this.PageViewType == PageViewType.Single ? "focus" : "default");
            BackgroundImageChange(sender, state);
        }
        #endregion
        #region btnSave_Click
        private void btnSave_Click(object sender, EventArgs e)
        {
            PdfSaveFileStatus pdfSaveFileStatus = this.ShowSaveDialog();
            // Success and errors are reported in message boxes; a cancelled dialog shows nothing.
            if (pdfSaveFileStatus.Result == PdfSaveFileStatus.PdfSaveFileResult.OK)
            {
                MessageBox.Show(LayoutHelper.UiTexts["PDF_SAVE_SUCCESS"]);
            }
            else if (pdfSaveFileStatus.Result == PdfSaveFileStatus.PdfSaveFileResult.Error)
            {
                MessageBox.Show(LayoutHelper.UiTexts["PDF_SAVE_ERROR"] + " " + pdfSaveFileStatus.Status);
            }
        }
        #endregion
        #region EmailDocument
        public void EmailDocument()
        {
            if (this.View == null)
                return;
            // Documents held in memory are written to a temporary copy first; otherwise the file
            // at FilePath is attached directly.
            if (this.View.DocumentData != null)
            {
                EmailDocument(this.View.DocumentData, this.View.FilePath);
                return;
            }
            else 
            {
                EmailFile(this.View.FilePath);
            }            
        }
        #endregion
        #region EmailDocument
        public void EmailDocument(byte[] data, string fileName = "")
        {
            // The temporary copy keeps the document's file name, e.g. "C:\docs\report.pdf" becomes
            // report.pdf in the temp folder; with no name a random .pdf name is used.
            if (string.IsNullOrEmpty(fileName))
                fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            else
                fileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(fileName));
            if (File.Exists(fileName)) // the document itself, or another file, under that name: keep it
                fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");

            // The copy is deleted once EmailFile returns.
            File.WriteAllBytes(fileName, data);
            EmailFile(fileName);
            File.Delete(fileName);
        }
        #endregion
        #region EmailFile
        public void EmailFile(String fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                // With no file name the View's in-memory data is written to a randomly named
                // temporary file, which is not deleted here.
                fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
                File.WriteAllBytes(fileName, this.View.DocumentData);

            }
            // TopMost is switched off while EmailSender runs, so other windows can come in front
            // of the form, and switched back on afterwards.
            var topMost = false;
            if (this.ParentForm != null)
            {
                if (this.ParentForm.TopMost)
                {
                    topMost = true;
                    this.ParentForm.TopMost = false;
                }
            }

                EmailSender email = new EmailSender();
                email.SetAttachment(fileName);
                email.SendMail("", "");

                if (topMost)
                {
                    this.ParentForm.TopMost = true;
                }
            
        }
        #endregion
        #region btnEmail_Click
        private void btnEmail_Click(object sender, EventArgs e)
        {
            EmailDocument();
        }
        #endregion

        /// <summary>
        /// Lets a raw window handle serve as the owner for MessageBox.Show, so the not-found
        /// message belongs to the parent form.
        /// </summary>
        private class WindowWrapper : IWin32Window
        {
            private IntPtr handle;

            public WindowWrapper(IntPtr handle)
            {
                this.handle = handle;
            }

            public IntPtr Handle
            {
                get { return this.handle; }
            }
        }
    }
}
