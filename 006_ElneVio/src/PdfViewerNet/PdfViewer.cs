/*
 * The viewer's public control: the toolbar on top, below it a split panel with the bookmark tree
 * (collapsed until shown) and the page display (TWPDFViewer). It hands the parts to each other
 * before the toolbar loads, forwards links, the mouse wheel and the parts' events, and closes the
 * document when disposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElneVio;
using PdfViewerControl;

namespace PdfViewerNet
{
    public class PdfViewer : UserControl
    {
        private readonly TWPDFViewer viewer;
        private readonly CustomToolbar toolbar;
        private readonly SplitContainer split;
        private readonly TreeView tree;
        private bool toolbarInitialized;
        private PdfWatermark watermark;

        public PdfViewer()
        {
            split = new SplitContainer { Dock = DockStyle.Fill };
            viewer = new TWPDFViewer { Dock = DockStyle.Fill };
            tree = new TreeView { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(tree);
            split.Panel2.Controls.Add(viewer);
            split.Panel1Collapsed = true;

            toolbar = new CustomToolbar { Dock = DockStyle.Top };
            toolbar.View = viewer;
            toolbar.ContentContainer = split;
            toolbar.BookmarkView = tree;
            toolbar.ParentControl = this;
            viewer.Toolbar = toolbar;
            toolbar.Load += (s, e) => toolbarInitialized = true;
            Controls.Add(split);
            Controls.Add(toolbar);

            AutoPageSize = false;
            IsPrintAutoRotate = true;
            IsPrintContentCentered = true;
            PrintScale = PdfPrint.ScaleTypes.Shrink;

            viewer.LinkClicked += (s, e) =>
            {
                LinkClicked?.Invoke(this, e);
                if (!e.Cancel) viewer.FollowLink(e);
            };
            viewer.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, e);
            viewer.DocumentLoaded += (s, e) => DocumentLoaded?.Invoke(this, e);
            viewer.CurrentPageChanged += (s, e) => CurrentPageChanged?.Invoke(this, e);
            viewer.PageMouseMove += (s, e) => PageMouseMove?.Invoke(this, e);
            viewer.ZoomChanged += (s, e) => ZoomChanged?.Invoke(this, e);
            toolbar.DocumentPrintBegin += (s, e) => DocumentPrintBegin?.Invoke(this, e);
            toolbar.DocumentPrintEnd += (s, e) => DocumentPrintEnd?.Invoke(this, e);
            toolbar.DocumentPrintPageBegin += (s, e) => DocumentPrintPageBegin?.Invoke(this, e);
            toolbar.DocumentPrintPageEnd += (s, e) => DocumentPrintPageEnd?.Invoke(this, e);
            toolbar.DocumentSaved += (s, e) => DocumentSaved?.Invoke(this, e);
            toolbar.FoundText += (s, e) => FoundText?.Invoke(this, e);
            toolbar.NotFoundText += (s, e) => NotFoundText?.Invoke(this, e);

            viewer.DisplayArea.MouseWheel += OnWheel;
            viewer.MouseWheel += OnWheel;
            MouseWheel += OnWheel;
            Resize += (s, e) => Relayout();
        }

        public event EventHandler<DocumentLoadedEventArgs> DocumentLoaded;
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;
        public event EventHandler<SelectionEventArgs> SelectionChanged;
        public event EventHandler<CurrentPageEventArgs> CurrentPageChanged;
        public event EventHandler<PageMouseMoveEventArgs> PageMouseMove;
        public event EventHandler<ZoomEventArgs> ZoomChanged;
        public event EventHandler<LinkClickedEventArgs> LinkClicked;
        public event EventHandler<PdfPrint.DocumentPrintBeginEventArgs> DocumentPrintBegin;
        public event EventHandler<PdfPrint.DocumentPrintEndEventArgs> DocumentPrintEnd;
        public event EventHandler<PdfPrint.DocumentPrintPageEventArgs> DocumentPrintPageBegin;
        public event EventHandler<PdfPrint.DocumentPrintPageEventArgs> DocumentPrintPageEnd;
        public event EventHandler<DocumentSavedEventArgs> DocumentSaved;
        public event EventHandler<FoundTextEventArgs> FoundText;
        public event EventHandler<NotFoundTextEventArgs> NotFoundText;

        /// <summary>Print pages on paper of their own size.</summary>
        public bool AutoPageSize { get; set; }

        public bool IsPrintAutoRotate { get; set; }

        public bool IsPrintContentCentered { get; set; }

        public PdfPrint.ScaleTypes PrintScale { get; set; }

        /// <summary>True when the control is hosted by a WPF window (not here).</summary>
        [Browsable(false)]
        public bool IsCalledFromWPF { get; set; }

        /// <summary>The watermark drawn on shown and printed pages.</summary>
        public PdfWatermark Watermark
        {
            get { return watermark; }
            set { watermark = value; viewer.Watermark = value; }
        }

        public bool ShowToolTips
        {
            get { return toolbar.ShowToolTips; }
            set { toolbar.ShowToolTips = value; }
        }

        public bool ShowBookmarks
        {
            get { return toolbar.ShowBookmarks; }
            set { EnsureToolbar(); toolbar.ShowBookmarks = value; }
        }

        public PageViewType PageViewType
        {
            get { return toolbar.PageViewType; }
            set { EnsureToolbar(); toolbar.PageViewType = value; }
        }

        [Browsable(false)]
        public int PageCount
        {
            get { return viewer.PageCount; }
        }

        [Browsable(false)]
        public int CurrentPage
        {
            get { return viewer.CurrentPage; }
            set { EnsureToolbar(); toolbar.GoToPage(value); }
        }

        /// <summary>The zoom in percent, as the zoom box shows it.</summary>
        [Browsable(false)]
        public float Zoom
        {
            get { return toolbar.Zoom; }
            set { EnsureToolbar(); toolbar.Zoom = value; }
        }

        [Browsable(false)]
        public string FileName
        {
            get { return viewer.FilePath; }
        }

        public PdfOpenFileStatus OpenDocument(string fileName, string password = "", bool showErrors = true)
        {
            EnsureToolbar();
            return toolbar.OpenDocument(fileName, null, password, true, showErrors);
        }

        public PdfOpenFileStatus OpenDocument(byte[] data, string password = "", bool showErrors = true)
        {
            EnsureToolbar();
            return toolbar.OpenDocument("", data, password, true, showErrors);
        }

        public void CloseDocument()
        {
            bool open = viewer.HasDocument;
            string fileName = viewer.FilePath;
            toolbar.CloseDocument();
            if (open) DocumentClosed?.Invoke(this, new DocumentClosedEventArgs(fileName));
        }

        public PdfSaveFileStatus SaveDocument(string targetFileName)
        {
            return toolbar.SaveDocument(viewer.FilePath, viewer.DocumentData, targetFileName);
        }

        public PdfPrint.Status PrintDocument()
        {
            return toolbar.PrintDocument();
        }

        public void SetLicense(string name, string key)
        {
            toolbar.method_51(name, key);
            viewer.method_0(name, key);
        }

        /// <summary>
        /// Lays the toolbar out again and, with a document open, the pages (the page display does
        /// not relayout itself).
        /// </summary>
        internal void Relayout()
        {
            toolbar.LayoutControls();
            if (viewer.HasDocument)
            {
                viewer.RefreshLayout(false);
            }
        }

        /// <summary>
        /// The toolbar initialises itself on Load, when first shown; a viewer used before (or never)
        /// shown initialises it here, once.
        /// </summary>
        private void EnsureToolbar()
        {
            if (toolbarInitialized) return;
            toolbarInitialized = true;
            toolbar.InitializeToolbar();
        }

        private void OnWheel(object sender, MouseEventArgs e)
        {
            viewer.HandleMouseWheel(e, Control.ModifierKeys == Keys.Control);
            HandledMouseEventArgs handled = e as HandledMouseEventArgs;
            if (handled != null) handled.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolbar.CloseDocument();
            }
            base.Dispose(disposing);
        }
    }
}
