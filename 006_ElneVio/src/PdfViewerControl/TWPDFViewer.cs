/*
 * Hosts a PDF page view inside a picture box with its own scroll bars and context menu, and turns
 * mouse, wheel and scroll-bar input into calls on a PageViewer that LoadDocument creates. The view
 * holds the document, zoom, rotation, selection and page history. This control keeps the input
 * state (hover flags, drag selection ends, pending double-click, search match) and applies it
 * while painting. Each change ends in Redraw, which only invalidates the picture box; the Paint
 * handler then syncs the scroll bars, draws the page overlay, raises CurrentPageChanged and draws
 * selections. Link clicks are only reported through LinkClicked; FollowLink navigates or starts an
 * external process when the host calls it.
 */
namespace PdfViewerControl
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using ElneVio;
    using PdfViewerNet;
    using LinkClickedEventArgs = PdfViewerNet.LinkClickedEventArgs;

    internal class TWPDFViewer : UserControl
    {
        /// <summary>
        /// The active page view, null whenever no document is open; most members test it before
        /// use. LoadDocument and SetPageViewType replace it and CloseDocument clears it.
        /// </summary>
        private PageViewer view = null;
        /// <summary>
        /// Zoom steps in percent (100 is actual size), because GetAvailableZoomLevels compares them
        /// with the fit and maximum zoom multiplied by 100. Callers fill it through ZoomLevels,
        /// which returns this same list.
        /// </summary>
        private List<float> zoomLevels = new List<float>();
        /// <summary>
        /// Path of the last load request; StartProcess also uses it as the base folder for relative
        /// link targets.
        /// </summary>
        private string documentPath;
        private byte[] documentBytes;
        /// <summary>
        /// Protection flag set by the host. It is pushed to each new view through SetRestricted and
        /// is the first thing TextExtractionBlocked checks.
        /// </summary>
        private bool contentProtected;
        /// <summary>
        /// Page number seen at the previous paint; a difference raises CurrentPageChanged.
        /// ResetSearch also uses it as the page to restart searching from.
        /// </summary>
        private int lastPage;
        /// <summary>
        /// Display mode returned by method_0, kept so it can be applied again to every view created
        /// later.
        /// </summary>
        private global::LicenseManager.DisplayMode licenseState;
        private bool customLayout;
        private bool wheelZoom;
        /// <summary>
        /// Hover flags, recomputed on each mouse move while no button is held. They start true, so
        /// a press before any move still tries to pick the character and image under the pointer.
        /// </summary>
        private bool overText;
        private bool overImage;
        /// <summary>
        /// True from a left press accepted by pbDisplayArea_MouseDown until the next mouse up;
        /// while set, moves extend the selection or pan.
        /// </summary>
        private bool mouseIsDown;
        /// <summary>
        /// Set when a press lands on an image annotation that has an image; DrawSelection uses it
        /// once and then clears it.
        /// </summary>
        private bool imageSelected;
        /// <summary>
        /// Set on mouse up when both selection ends exist. It tells DrawSelection to stop
        /// rebuilding the drag range and to paint the stored selection instead.
        /// </summary>
        private bool selectionFinished;
        /// <summary>
        /// Empty means no double-click is pending; otherwise the next paint draws the cursor
        /// overlay at this point and clears it.
        /// </summary>
        private Point doubleClickPoint;
        /// <summary>
        /// Pointer position at the previous move, used as the reference for PanView deltas.
        /// </summary>
        private Point lastMousePoint;
        private PageCharacter selectionStart;
        private PageCharacter selectionEnd;
        private Annotation selectedImage;
        private Color selectionColor;
        /// <summary>
        /// True while a drag selection has moved past an edge; the timer keeps replaying the last
        /// move until this is cleared.
        /// </summary>
        private bool autoScrolling;
        private bool overPageLink;
        private bool overUrlLink;
        private PdfWatermark watermark;
        /// <summary>
        /// Sender and copy of the last move event, replayed by autoScrollTimer_Tick so scrolling
        /// goes on while the pointer rests outside the area.
        /// </summary>
        private object autoScrollSender;
        private MouseEventArgs autoScrollArgs;
        private IContainer components;
        private EventHandler<LinkClickedEventArgs> linkClickedHandler;
        private EventHandler<SelectionEventArgs> selectionHandler;
        private EventHandler<DocumentLoadedEventArgs> documentLoadedHandler;
        private EventHandler<CurrentPageEventArgs> currentPageHandler;
        private EventHandler<PageMouseMoveEventArgs> mouseMovedHandler;
        private EventHandler<ZoomEventArgs> zoomHandler;
        private PictureBox pbDisplayArea;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private System.Windows.Forms.Timer autoScrollTimer;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copySelectToolStripMenuItem;
        private ToolStripMenuItem selectAllTextToolStripMenuItem;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private Color borderColor;
        /// <summary>
        /// Pen for the 1-pixel frame; the BorderColor setter rebuilds it, so colour and pen change
        /// together there.
        /// </summary>
        private Pen borderPen;
        /// <summary>
        /// Text and first character of the match chosen by ShowSearchMatch; the text length decides
        /// how far DrawSelection selects from the match.
        /// </summary>
        private string searchText;
        private PageCharacter searchMatch;
        private CustomToolbar toolbar;
        /// <summary>
        /// Remembered so that every later attachment of the context menu (load, relayout, view
        /// switch) honours it.
        /// </summary>
        private bool contextMenuDisabled;

        /// <summary>
        /// The selection colour starts with alpha 80, the same alpha the SelectionColor setter
        /// forces. The SizeChanged handler is hooked after InitializeComponent has created the
        /// child controls.
        /// </summary>
        public TWPDFViewer()
        {
            this.doubleClickPoint = System.Drawing.Point.Empty;
            this.selectionStart = PageCharacter.Empty;
            this.selectionEnd = PageCharacter.Empty;
            this.overText = true;
            this.overImage = true;
            this.selectionColor = System.Drawing.Color.FromArgb(80, 0, 0x7d, 0x7d);
            this.borderColor = System.Drawing.Color.FromArgb(0xff, 0xcb, 0xcb, 0xcb);
            this.borderPen = new Pen(System.Drawing.Color.FromArgb(0xff, 0xcb, 0xcb, 0xcb), 1f);
            this.searchText = "";
            this.searchMatch = PageCharacter.Empty;
            this.InitializeComponent();
            this.SizeChanged += new EventHandler(this.TWPDFViewer_SizeChanged);
        }

        /// <summary>
        /// Each public event is stored in a private delegate field through explicit add and remove
        /// accessors, and is raised by the matching protected On method, which does nothing when
        /// there are no subscribers.
        /// </summary>
        public event EventHandler<LinkClickedEventArgs> LinkClicked
        {
            add
            {
                this.linkClickedHandler += value;
            }
            remove
            {
                this.linkClickedHandler -= value;
            }
        }

        public event EventHandler<SelectionEventArgs> SelectionChanged
        {
            add
            {
                this.selectionHandler += value;
            }
            remove
            {
                this.selectionHandler -= value;
            }
        }

        public event EventHandler<DocumentLoadedEventArgs> DocumentLoaded
        {
            add
            {
                this.documentLoadedHandler += value;
            }
            remove
            {
                this.documentLoadedHandler -= value;
            }
        }

        public event EventHandler<CurrentPageEventArgs> CurrentPageChanged
        {
            add
            {
                this.currentPageHandler += value;
            }
            remove
            {
                this.currentPageHandler -= value;
            }
        }

        public event EventHandler<PageMouseMoveEventArgs> PageMouseMove
        {
            add
            {
                this.mouseMovedHandler += value;
            }
            remove
            {
                this.mouseMovedHandler -= value;
            }
        }

        public event EventHandler<ZoomEventArgs> ZoomChanged
        {
            add
            {
                this.zoomHandler += value;
            }
            remove
            {
                this.zoomHandler -= value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns the auto-scroll timer and the context menu, both created with it
            // in InitializeComponent, so disposing it disposes them.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Calls the view without a null check. The menu is attached to the display area only while
        /// a view exists: LoadDocument, RefreshLayout and SetPageViewType attach it, and
        /// ClearDocument detaches it.
        /// </summary>
        private void copySelectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.view.CopySelectionToClipboard();
        }

        /// <summary>
        /// Enables Copy only when the view reports at least one selected item; with no view the
        /// item keeps whatever state it had.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (this.view != null)
            {
                this.copySelectToolStripMenuItem.Enabled = this.view.GetSelectionCount() > 0;
            }
        }

        /// <summary>
        /// With a toolbar attached the request goes through it; without one, this control's
        /// SelectAllText runs, which does nothing while text extraction is blocked.
        /// </summary>
        private void selectAllTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Toolbar != null)
            {
                this.Toolbar.SelectAllText();
            }
            else
            {
                this.SelectAllText();
            }
        }

        /// <summary>
        /// Does nothing unless a toolbar is attached, since the toolbar is what shows the document
        /// information dialog.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Toolbar != null)
            {
                this.Toolbar.ShowDocumentInfoDialog();
            }
        }

        /// <summary>
        /// Only real moves, where the new value differs from the old, are forwarded; horizontal
        /// scrolling just shifts the view and repaints.
        /// </summary>
        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if ((this.view != null) && (e.NewValue != e.OldValue))
            {
                this.view.SetScrollX(e.NewValue);
                this.Redraw();
            }
        }

        /// <summary>
        /// Vertical scrolling also calls ResetView after asking for the repaint, which horizontal
        /// scrolling does not.
        /// </summary>
        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if ((this.view != null) && (e.NewValue != e.OldValue))
            {
                this.view.SetScrollY(e.NewValue);
                this.Redraw();
                this.view.ResetView();
            }
        }

        /// <summary>
        /// Places the scroll bars inside the 1-pixel border. The vertical bar is the area height
        /// minus 2 tall, at x = width - bar width - 1; the horizontal bar runs from x = 1 to the
        /// vertical bar's left edge. For a 495 by 403 area and a 17-pixel bar, the vertical bar
        /// sits at x 477 and is 401 tall.
        /// </summary>
        private void pbDisplayArea_SizeChanged(object sender, EventArgs e)
        {
            if (this.customLayout || Path.DirectorySeparatorChar != '\\') // under Mono the anchored scroll bars do not follow the size
            {
                this.vScrollBar.Size = new System.Drawing.Size(this.vScrollBar.Width, this.pbDisplayArea.Height - 2);
                this.vScrollBar.Location = new System.Drawing.Point((this.pbDisplayArea.Width - this.vScrollBar.Width) - 1, 1);
                this.hScrollBar.Size = new System.Drawing.Size(this.vScrollBar.Location.X, this.hScrollBar.Height);
                this.hScrollBar.Location = new System.Drawing.Point(1, (this.pbDisplayArea.Height - this.hScrollBar.Height) - 1);
            }
        }

        private void TWPDFViewer_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the child controls. Both scroll bars start hidden until UpdateScrollBars shows
        /// them for a view. The context menu is created here but is not attached to the display
        /// area until a document is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbDisplayArea = new System.Windows.Forms.PictureBox();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.autoScrollTimer = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copySelectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pbDisplayArea)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbDisplayArea
            // 
            this.pbDisplayArea.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pbDisplayArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbDisplayArea.Location = new System.Drawing.Point(0, 0);
            this.pbDisplayArea.Margin = new System.Windows.Forms.Padding(0);
            this.pbDisplayArea.Name = "pbDisplayArea";
            this.pbDisplayArea.Size = new System.Drawing.Size(495, 403);
            this.pbDisplayArea.TabIndex = 0;
            this.pbDisplayArea.TabStop = false;
            this.pbDisplayArea.SizeChanged += new System.EventHandler(this.pbDisplayArea_SizeChanged);
            this.pbDisplayArea.Paint += new System.Windows.Forms.PaintEventHandler(this.pbDisplayArea_Paint);
            this.pbDisplayArea.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbDisplayArea_MouseClick);
            this.pbDisplayArea.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pbDisplayArea_MouseDoubleClick);
            this.pbDisplayArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDisplayArea_MouseDown);
            this.pbDisplayArea.MouseLeave += new System.EventHandler(this.pbDisplayArea_MouseLeave);
            this.pbDisplayArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbDisplayArea_MouseMove);
            this.pbDisplayArea.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDisplayArea_MouseUp);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBar.Location = new System.Drawing.Point(0x1de, 1);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(0x11, 0x192);
            this.vScrollBar.TabIndex = 1;
            this.vScrollBar.TabStop = true;
            this.vScrollBar.Visible = false;
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar.Location = new System.Drawing.Point(1, 0x182);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(0x1dd, 0x11);
            this.hScrollBar.TabIndex = 2;
            this.hScrollBar.TabStop = true;
            this.hScrollBar.Visible = false;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // autoScrollTimer
            // 
            this.autoScrollTimer.Tick += new System.EventHandler(this.autoScrollTimer_Tick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copySelectToolStripMenuItem,
            this.selectAllTextToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(148, 0x46);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // copySelectToolStripMenuItem
            // 
            this.copySelectToolStripMenuItem.Name = "copySelectToolStripMenuItem";
            this.copySelectToolStripMenuItem.Size = new System.Drawing.Size(0x93, 22);
            this.copySelectToolStripMenuItem.Text = "Copy";
            this.copySelectToolStripMenuItem.Click += new System.EventHandler(this.copySelectToolStripMenuItem_Click);
            // 
            // selectAllTextToolStripMenuItem
            // 
            this.selectAllTextToolStripMenuItem.Name = "selectAllTextToolStripMenuItem";
            this.selectAllTextToolStripMenuItem.Size = new System.Drawing.Size(0x93, 22);
            this.selectAllTextToolStripMenuItem.Text = "Select All Text";
            this.selectAllTextToolStripMenuItem.Click += new System.EventHandler(this.selectAllTextToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(0x93, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // TWPDFViewer
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.pbDisplayArea);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TWPDFViewer";
            this.Size = new System.Drawing.Size(0x1ef, 0x193);
            this.Load += new System.EventHandler(this.TWPDFViewer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbDisplayArea)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// In custom layout the display area is not docked, so it is sized by hand to the whole
        /// control; its own SizeChanged handler then repositions the scroll bars.
        /// </summary>
        private void TWPDFViewer_SizeChanged(object sender, EventArgs e)
        {
            if (this.customLayout)
            {
                this.pbDisplayArea.Size = new System.Drawing.Size(this.Width, this.Height);
            }
        }

        /// <summary>
        /// Applies to the open view at once; views created later get it in LoadDocument.
        /// </summary>
        [Browsable(false)]
        public Color SelectionColor
        {
            get
            {
                return this.selectionColor;
            }
            set
            {
                this.selectionColor = value;
                // Keeps the red, green and blue of the given colour but forces alpha to 80, so
                // Color.Red becomes (80, 255, 0, 0); the getter returns this adjusted value.
                this.selectionColor = System.Drawing.Color.FromArgb(80, (int)this.selectionColor.R, (int)this.selectionColor.G, (int)this.selectionColor.B);
                if (this.view != null)
                {
                    this.view.SetHighlightColor(this.selectionColor);
                }
            }
        }

        /// <summary>
        /// Returns the live list, so callers add or remove steps on it directly. The values are
        /// percentages.
        /// </summary>
        [Browsable(false)]
        public List<float> ZoomLevels
        {
            get
            {
                return this.zoomLevels;
            }
        }

        /// <summary>
        /// The setter only replaces the reference; it does not wire events or add the new box to
        /// Controls.
        /// </summary>
        [Browsable(false)]
        public PictureBox DisplayArea
        {
            get
            {
                return this.pbDisplayArea;
            }
            set
            {
                this.pbDisplayArea = value;
            }
        }

        /// <summary>
        /// When set, the toolbar handles Select All and supplies the Properties dialog for the
        /// context menu.
        /// </summary>
        [Browsable(false)]
        public CustomToolbar Toolbar
        {
            get
            {
                return this.toolbar;
            }
            set
            {
                this.toolbar = value;
            }
        }

        /// <summary>
        /// Setting a colour rebuilds the pen that the Paint handler uses for the frame.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;
                this.borderPen = new Pen(this.borderColor, 1f);
            }
        }

        /// <summary>
        /// Paints in this order: frame, scroll-bar sync, page overlay from the view, page-change
        /// check, selection, then the frame again so the overlay cannot cover it. Selections are
        /// drawn only when PaintOverlay reports that it drew. The frame uses this control's size,
        /// not the picture box's.
        /// </summary>
        private void pbDisplayArea_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(this.borderPen, 0, 0, this.Width - 1, this.Height - 1);
            if (this.view != null)
            {
                this.UpdateScrollBars();
                bool drawn = this.view.PaintOverlay(e.Graphics);
                // Checking here means any way of scrolling (bar, wheel, drag or code) raises
                // CurrentPageChanged on the next paint.
                if (this.view.GetCurrentPage() != this.lastPage)
                {
                    this.lastPage = this.view.GetCurrentPage();
                    this.OnCurrentPageChanged(new CurrentPageEventArgs(this.CurrentPage));
                }
                if (drawn)
                {
                    this.DrawSelection(e.Graphics);
                }
                e.Graphics.DrawRectangle(this.borderPen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }

        /// <summary>
        /// The scroll getters and setters pass straight to the view and need a loaded document.
        /// </summary>
        public int GetScrollY()
        {
            return this.view.GetScrollY();
        }

        public int GetScrollX()
        {
            return this.view.GetScrollX();
        }

        public void SetScrollY(int value)
        {
            // Clamps the value to the range 0 to max - LargeChange: with max 1100 and LargeChange
            // 100, 1500 becomes 1000 and -20 becomes 0. The upper limit is applied first, so when
            // max is below LargeChange the result is still 0. The bar then copies the view's
            // value.
            if (value > (this.view.GetMaxScrollY() - this.vScrollBar.LargeChange))
            {
                value = this.view.GetMaxScrollY() - this.vScrollBar.LargeChange;
            }
            if (value < 0)
            {
                value = 0;
            }
            this.view.SetScrollY(value);
            this.vScrollBar.Value = this.view.GetScrollY();
            this.view.ResetView();
            this.Redraw();
        }

        public void SetScrollX(int value)
        {
            // Same clamp for the horizontal bar; unlike the vertical setter, there is no ResetView
            // here.
            if (value > (this.view.GetMaxScrollX() - this.hScrollBar.LargeChange))
            {
                value = this.view.GetMaxScrollX() - this.hScrollBar.LargeChange;
            }
            if (value < 0)
            {
                value = 0;
            }
            this.view.SetScrollX(value);
            this.hScrollBar.Value = this.view.GetScrollX();
            this.Redraw();
        }

        /// <summary>
        /// Copies the view's scroll range into both bars and shows each bar only when the view can
        /// scroll that way. SmallChange is 1% and LargeChange 10% of max divided by 1.1, each at
        /// least 1: max 1100 gives 10 and 100, and max 5 gives 1 and 1.
        /// </summary>
        private void UpdateScrollBars()
        {
            this.vScrollBar.Visible = this.view.HasVerticalScroll();
            this.hScrollBar.Visible = this.view.HasHorizontalScroll();
            // A position beyond a range that has shrunk, for example after zooming out, is pulled
            // back to the new maximum before the bars are set.
            if (this.view.GetMaxScrollY() < this.view.GetScrollY())
            {
                this.view.SetScrollY(this.view.GetMaxScrollY());
            }
            this.vScrollBar.Maximum = this.view.GetMaxScrollY();
            this.vScrollBar.SmallChange = (int)((this.vScrollBar.Maximum / 1.1f) * 0.01f);
            if (this.vScrollBar.SmallChange < 1)
            {
                this.vScrollBar.SmallChange = 1;
            }
            this.vScrollBar.LargeChange = (int)((this.vScrollBar.Maximum / 1.1f) * 0.1f);
            if (this.vScrollBar.LargeChange < 1)
            {
                this.vScrollBar.LargeChange = 1;
            }
            if (this.view.GetMaxScrollX() < this.view.GetScrollX())
            {
                this.view.SetScrollX(this.view.GetMaxScrollX());
            }
            this.hScrollBar.Maximum = this.view.GetMaxScrollX();
            this.hScrollBar.SmallChange = (int)((this.hScrollBar.Maximum / 1.1f) * 0.01f);
            if (this.hScrollBar.SmallChange < 1)
            {
                this.hScrollBar.SmallChange = 1;
            }
            this.hScrollBar.LargeChange = (int)((this.hScrollBar.Maximum / 1.1f) * 0.1f);
            if (this.hScrollBar.LargeChange < 1)
            {
                this.hScrollBar.LargeChange = 1;
            }
            // Negative positions from the view are not written to the bars.
            if (this.view.GetScrollY() >= 0)
            {
                this.vScrollBar.Value = this.view.GetScrollY();
            }
            if (this.view.GetScrollX() >= 0)
            {
                this.hScrollBar.Value = this.view.GetScrollX();
            }
            this.vScrollBar.Update();
        }

        /// <summary>
        /// Scrolls relative to the bar's current value, clamped by SetScrollY, and repaints the bar
        /// at once.
        /// </summary>
        public void ScrollVertically(int delta)
        {
            this.SetScrollY(this.vScrollBar.Value + delta);
            this.vScrollBar.Refresh();
        }

        /// <summary>
        /// A 1-based page number, as GoToPage compares it with 1-based pages; 0 means no document
        /// is open.
        /// </summary>
        [Browsable(false)]
        public int CurrentPage
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.GetCurrentPage();
                }
                return 0;
            }
        }

        /// <summary>
        /// 0 when there is no view or no document.
        /// </summary>
        [Browsable(false)]
        public int PageCount
        {
            get
            {
                if ((this.view != null) && (this.view.Document != null))
                {
                    return this.view.Document.Pages.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// -1 means there is no view or no current match.
        /// </summary>
        [Browsable(false)]
        public int SearchMatchIndex
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.GetSearchMatchIndex();
                }
                return -1;
            }
            set
            {
                if (this.view != null)
                {
                    this.view.SetSearchMatchIndex(value);
                }
            }
        }

        [Browsable(false)]
        public int SearchPage
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.GetSearchPage();
                }
                return -1;
            }
            set
            {
                if (this.view != null)
                {
                    this.view.SetSearchPage(value);
                }
            }
        }

        /// <summary>
        /// Runs the search on the given page and returns index + 1 while that stays inside the
        /// results, otherwise -1. With 5 matches, index 2 gives 3, index 4 gives -1, and index -1
        /// gives 0, the first match.
        /// </summary>
        public int FindNextMatchIndex(string text, int index, int page, bool matchCase, bool wholeWord)
        {
            List<PageCharacter> list = this.view.FindText(page, text, matchCase, wholeWord);
            index++;
            if (list.Count == 0)
            {
                return -1;
            }
            if (index >= list.Count)
            {
                return -1;
            }
            return index;
        }

        /// <summary>
        /// Returns index - 1, lowered to the last match when out of range, or -1 before the first.
        /// With 5 matches, index 3 gives 2, index 7 gives 4 and index 0 gives -1; with no matches
        /// the result is -1.
        /// </summary>
        public int FindPreviousMatchIndex(string text, int index, int page, bool matchCase, bool wholeWord)
        {
            List<PageCharacter> list = this.view.FindText(page, text, matchCase, wholeWord);
            index--;
            if (index >= list.Count)
            {
                return (list.Count - 1);
            }
            if (index < 0)
            {
                return -1;
            }
            return index;
        }

        /// <summary>
        /// Runs the search again, stores the chosen match and its text, and leaves the highlighting
        /// to DrawSelection on the next paint. The view's selection is cleared in every case; an
        /// index past the results keeps the previous match.
        /// </summary>
        public void ShowSearchMatch(string text, int index, int page, bool matchCase, bool wholeWord)
        {
            this.view.ClearSelection();
            List<PageCharacter> list = this.view.FindText(page, text, matchCase, wholeWord);
            if ((list.Count != 0) && (index < list.Count))
            {
                this.searchMatch = list[index];
                this.searchText = text;
                this.Redraw();
            }
        }

        /// <summary>
        /// Drops only the match and keeps searchText.
        /// </summary>
        public void ClearSearchMatch()
        {
            this.view.ClearSelection();
            this.searchMatch = PageCharacter.Empty;
            this.Redraw();
        }

        /// <summary>
        /// Does not repaint. DrawSelection also calls it when a new selection starts, so a user
        /// selection replaces the search highlight. The next search starts from the last painted
        /// page.
        /// </summary>
        public void ResetSearch()
        {
            this.searchMatch = PageCharacter.Empty;
            this.searchText = "";
            if (this.view != null)
            {
                this.view.SetSearchMatchIndex(-1);
                this.view.SetSearchPage(this.lastPage);
            }
        }

        /// <summary>
        /// Steps to the next entry of GetAvailableZoomLevels. ZoomChanged is raised and a repaint
        /// requested only when the view reports a change; without a view the result is false.
        /// </summary>
        public bool ZoomIn()
        {
            if (this.view == null)
            {
                return false;
            }
            bool flag = this.view.ZoomToNextStep(this.GetAvailableZoomLevels());
            if (flag)
            {
                this.OnZoomChanged(new ZoomEventArgs(this.view.GetZoom()));
                this.Redraw();
            }
            return flag;
        }

        /// <summary>
        /// Mirror of ZoomIn, stepping to the previous available level.
        /// </summary>
        public bool ZoomOut()
        {
            if (this.view == null)
            {
                return false;
            }
            bool flag = this.view.ZoomToPreviousStep(this.GetAvailableZoomLevels());
            if (flag)
            {
                this.OnZoomChanged(new ZoomEventArgs(this.view.GetZoom()));
                this.Redraw();
            }
            return flag;
        }

        /// <summary>
        /// Accepts any zoom, not only the listed steps, and raises ZoomChanged every time a view
        /// exists.
        /// </summary>
        public void SetZoom(float zoom)
        {
            if (this.view != null)
            {
                this.view.SetZoomAndRefresh(zoom);
                this.OnZoomChanged(new ZoomEventArgs(this.view.GetZoom()));
                this.Redraw();
            }
        }

        /// <summary>
        /// Turns by 90 degrees and wraps: clockwise from 270 gives 360 and then 0, and
        /// anticlockwise from 0 gives -90 and then 270. Only these two wraps are handled, so the
        /// view's rotation is taken to be 0, 90, 180 or 270.
        /// </summary>
        public void Rotate(bool clockwise)
        {
            if (this.view != null)
            {
                int num = this.view.GetRotation();
                if (clockwise)
                {
                    num += 90;
                }
                else
                {
                    num -= 90;
                }
                if (num == -90)
                {
                    num = 270;
                }
                if (num == 360)
                {
                    num = 0;
                }
                this.SetRotation(num);
            }
        }

        public void SetRotation(int rotation)
        {
            if (this.view != null)
            {
                this.view.SetRotationAndRefresh(rotation);
                this.Redraw();
            }
        }

        /// <summary>
        /// float.MinValue marks "no document"; GetAvailableZoomLevels calls this only when a view
        /// exists.
        /// </summary>
        public float GetZoomToFit()
        {
            if (this.view == null)
            {
                return float.MinValue;
            }
            return this.view.GetZoomToFit();
        }

        protected virtual void OnZoomChanged(ZoomEventArgs e)
        {
            if (this.zoomHandler != null)
            {
                this.zoomHandler(this, e);
            }
        }

        /// <summary>
        /// Takes effect at once and stores the flag for later attachments.
        /// </summary>
        public void SetContextMenuDisabled(bool disable)
        {
            if (disable)
            {
                this.pbDisplayArea.ContextMenuStrip = null;
            }
            else
            {
                this.pbDisplayArea.ContextMenuStrip = this.contextMenuStrip1;
            }
            this.ContextMenuDisable = disable;
        }

        /// <summary>
        /// Stops rendering in the view and detaches the context menu but keeps the view itself; the
        /// display area is checked for null or disposal before it is touched. The log lines trace
        /// each step.
        /// </summary>
        public void ClearDocument()
        {
            Logger.Instance().Log("TWPDFViewer.ClearDocument start ", LogLevel.INFO);
            if (this.view != null)
            {
                this.view.ResetRendering();
            }
            Logger.Instance().Log("TWPDFViewer.ClearDocument 1 ", LogLevel.INFO);
            if ((this.pbDisplayArea != null) && !this.pbDisplayArea.IsDisposed)
            {
                Logger.Instance().Log("TWPDFViewer.ClearDocument 2 ", LogLevel.INFO);
                this.pbDisplayArea.ContextMenuStrip = null;
            }
            else
            {
                Logger.Instance().Log("pbDisplayArea is null or disposed! ", LogLevel.INFO);
            }
            Logger.Instance().Log("TWPDFViewer.ClearDocument end ", LogLevel.INFO);
        }

        /// <summary>
        /// Releases the picture box's images, applies the watermark again, lets the view rebuild
        /// its layout (reload is passed through), syncs the scroll bars and attaches the menu
        /// again. Without a view it only detaches the menu.
        /// </summary>
        public void RefreshLayout(bool reload)
        {
            if (this.view != null)
            {
                this.ClearDocument();
                if (this.pbDisplayArea.Image != null)
                {
                    this.pbDisplayArea.Image.Dispose();
                }
                this.pbDisplayArea.Image = null;
                if (this.pbDisplayArea.InitialImage != null)
                {
                    this.pbDisplayArea.InitialImage.Dispose();
                }
                this.pbDisplayArea.InitialImage = null;
                this.view.SetWatermark(this.watermark);
                this.view.RefreshLayout(reload);
                this.UpdateScrollBars();
                if (this.ContextMenuDisable)
                {
                    this.pbDisplayArea.ContextMenuStrip = null;
                }
                else
                {
                    this.pbDisplayArea.ContextMenuStrip = this.contextMenuStrip1;
                }
            }
            else
            {
                this.pbDisplayArea.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// The order matters: ResetSearch and UpdateScrollBars use the view, so they run before the
        /// document is disposed and the view set to null. Afterwards HasDocument is false and the
        /// members fall back to their empty values.
        /// </summary>
        public void CloseDocument()
        {
            if (this.view != null)
            {
                this.ClearDocument();
                this.ResetSearch();
                this.UpdateScrollBars();
                if ((this.pbDisplayArea != null) && !this.pbDisplayArea.IsDisposed)
                {
                    if (this.pbDisplayArea.Image != null)
                    {
                        this.pbDisplayArea.Image.Dispose();
                    }
                    this.pbDisplayArea.Image = null;
                    if (this.pbDisplayArea.InitialImage != null)
                    {
                        this.pbDisplayArea.InitialImage.Dispose();
                    }
                    this.pbDisplayArea.InitialImage = null;
                }
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
                if (this.view != null)
                {
                    this.view.DisposeDocument();
                }
                this.view = null;
            }
        }

        /// <summary>
        /// Builds a view of the new type from the current one, then applies the display mode and
        /// the menu again. A type that matches neither branch keeps the current view.
        /// </summary>
        public void SetPageViewType(PageViewType viewType)
        {
            if (this.view != null)
            {
                this.ClearDocument();
                if (viewType == PageViewType.Continuous)
                {
                    this.view = new PdfContinuousView(this.view);
                }
                if (viewType == PageViewType.Single)
                {
                    this.view = new ScrollableView(this.view);
                }
                if (this.view != null)
                {
                    this.view.SetDisplayMode(this.licenseState);
                }
                if (this.ContextMenuDisable)
                {
                    this.pbDisplayArea.ContextMenuStrip = null;
                }
                else
                {
                    this.pbDisplayArea.ContextMenuStrip = this.contextMenuStrip1;
                }
                this.pbDisplayArea.Invalidate();
            }
        }

        /// <summary>
        /// Stores the path and bytes, builds a view of the requested type over the display area,
        /// and configures it: restriction, highlight colour, display mode, thumbnail mode (from
        /// customLayout) and watermark. zoom is passed by reference to the view constructor, with
        /// -1 as the default. DocumentLoaded is raised before the scroll bars are synced and the
        /// menu attached. Any exception yields false plus its message, and the stored path and
        /// bytes keep their new values.
        /// </summary>
        public bool LoadDocument(string fileName, byte[] data, string password, PageViewType viewType, ref string errorMessage, float zoom = -1f)
        {
            try
            {
                Logger.Instance().Log("TWPDFViewer.LoadDocument start ", LogLevel.INFO);
                this.documentPath = fileName;
                this.documentBytes = data;
                errorMessage = "";
                this.ClearDocument();
                Logger.Instance().Log("TWPDFViewer.LoadDocument 1 ", LogLevel.INFO);
                if (viewType == PageViewType.Continuous)
                {
                    Logger.Instance().Log("TWPDFViewer.LoadDocument 2a ", LogLevel.INFO);
                    this.view = new PdfContinuousView(fileName, data, password, this.pbDisplayArea, ref zoom, this.customLayout);
                    Logger.Instance().Log("TWPDFViewer.LoadDocument 2b ", LogLevel.INFO);
                }
                if (viewType == PageViewType.Single)
                {
                    Logger.Instance().Log("TWPDFViewer.LoadDocument 3a ", LogLevel.INFO);
                    this.view = new ScrollableView(fileName, data, password, this.pbDisplayArea, ref zoom, this.customLayout);
                    Logger.Instance().Log("TWPDFViewer.LoadDocument 3b ", LogLevel.INFO);
                }
                Logger.Instance().Log("TWPDFViewer.LoadDocument 4 ", LogLevel.INFO);
                if (this.view != null)
                {
                    this.view.SetRestricted(this.ContentProtected);
                    this.view.SetHighlightColor(this.SelectionColor);
                    this.view.SetDisplayMode(this.licenseState);
                }
                Logger.Instance().Log("TWPDFViewer.LoadDocument 5 ", LogLevel.INFO);
                // These calls are outside the null check, so when no view exists at this point the
                // exception is caught and reported through errorMessage.
                this.view.EnableThumbnailMode(this.customLayout);
                this.view.SetWatermark(this.watermark);
                this.OnDocumentLoaded(new DocumentLoadedEventArgs(fileName));
                Logger.Instance().Log("TWPDFViewer.LoadDocument 6 ", LogLevel.INFO);
                this.UpdateScrollBars();
                Logger.Instance().Log("TWPDFViewer.LoadDocument 7 ", LogLevel.INFO);
                if (this.pbDisplayArea.IsDisposed)
                {
                    Logger.Instance().Log("TWPDFViewer.LoadDocument pbDisplayArea is disposed!", LogLevel.INFO);
                }
                if (this.ContextMenuDisable)
                {
                    this.pbDisplayArea.ContextMenuStrip = null;
                }
                else
                {
                    this.pbDisplayArea.ContextMenuStrip = this.contextMenuStrip1;
                }
                this.pbDisplayArea.Invalidate();
                Logger.Instance().Log("TWPDFViewer.LoadDocument 9 ", LogLevel.INFO);
                return true;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                return false;
            }
        }

        /// <summary>
        /// Page numbers are 1-based; a loaded document and a valid number are needed, or the access
        /// throws.
        /// </summary>
        public PdfPage GetPage(int page)
        {
            return this.view.Document.Pages[page - 1];
        }

        /// <summary>
        /// With a view, setting applies the watermark and rebuilds the layout without reloading;
        /// without one, it is only stored and applied at the next load.
        /// </summary>
        public PdfWatermark Watermark
        {
            get
            {
                return this.watermark;
            }
            set
            {
                this.watermark = value;
                if (this.view != null)
                {
                    this.view.SetWatermark(value);
                    this.view.RefreshLayout(false);
                }
            }
        }

        /// <summary>
        /// null when no document is open.
        /// </summary>
        [Browsable(false)]
        public PdfBookmarkCollection Bookmarks
        {
            get
            {
                if (this.view == null)
                {
                    return null;
                }
                return this.view.GetBookmarks();
            }
        }

        [Browsable(false)]
        public DocumentPermissions DocumentPermissions
        {
            get
            {
                if ((this.view != null) && (this.view.Document != null))
                {
                    return this.view.Document.DocumentPermissions;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns an empty dictionary without a view, so callers can enumerate it without a null
        /// check.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, string> DocumentProperties
        {
            get
            {
                if (this.view == null)
                {
                    return new Dictionary<string, string>();
                }
                return this.view.GetDocumentProperties();
            }
        }

        /// <summary>
        /// Unlike DocumentProperties, this and Attachments do not check the view, so they require a
        /// loaded document.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, string> PermissionProperties
        {
            get
            {
                return this.view.GetPermissionProperties();
            }
        }

        [Browsable(false)]
        public List<string> Attachments
        {
            get
            {
                return this.view.GetAttachments();
            }
        }

        protected virtual void OnDocumentLoaded(DocumentLoadedEventArgs e)
        {
            if (this.documentLoadedHandler != null)
            {
                this.documentLoadedHandler(this, e);
            }
        }

        /// <summary>
        /// When zooming, each full notch (|Delta| at least 120) steps one zoom level and smaller
        /// deltas are ignored. When scrolling, the view moves by half the delta in the opposite
        /// direction: one notch up (120) moves up 60 and one notch down moves down 60, clamped to 0
        /// through max - LargeChange + 1. The zoom argument also overwrites WheelZoom.
        /// </summary>
        public void HandleMouseWheel(MouseEventArgs e, bool zoom)
        {
            if (this.view != null)
            {
                this.wheelZoom = zoom;
                if (this.wheelZoom)
                {
                    if (Math.Abs(e.Delta) >= 120)
                    {
                        if (e.Delta > 0)
                        {
                            this.ZoomIn();
                        }
                        else
                        {
                            this.ZoomOut();
                        }
                    }
                }
                else
                {
                    int scroll = this.view.GetScrollY() + (-(e.Delta / 2));
                    if (scroll > ((this.view.GetMaxScrollY() - this.vScrollBar.LargeChange) + 1))
                    {
                        scroll = (this.view.GetMaxScrollY() - this.vScrollBar.LargeChange) + 1;
                    }
                    if (scroll < 0)
                    {
                        scroll = 0;
                    }
                    if ((scroll > -5) && (scroll <= this.view.GetMaxScrollY()))
                    {
                        this.view.SetScrollY(scroll);
                    }
                    this.view.ResetView();
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// HandleMouseWheel also overwrites this on every call.
        /// </summary>
        [Browsable(false)]
        public bool WheelZoom
        {
            get
            {
                return this.wheelZoom;
            }
            set
            {
                this.wheelZoom = value;
            }
        }

        /// <summary>
        /// Acts only when the view's current restriction differs. Turning protection on clears any
        /// selection and repaints at once with Refresh instead of Redraw.
        /// </summary>
        [Browsable(false)]
        public bool ContentProtected
        {
            get
            {
                return this.contentProtected;
            }
            set
            {
                this.contentProtected = value;
                if ((this.view != null) && (this.view.IsRestricted() != value))
                {
                    this.view.SetRestricted(value);
                    if (value)
                    {
                        this.view.ClearSelectionList();
                        this.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// True unless a view with a document and permissions exists, neither this control nor the
        /// view restricts content, and the permissions allow both content and accessibility
        /// extraction. Mouse selection, copying, select-all and selection drawing all check it.
        /// </summary>
        [Browsable(false)]
        public bool TextExtractionBlocked
        {
            get
            {
                if (this.contentProtected)
                {
                    return true;
                }
                if (this.view == null)
                {
                    return true;
                }
                if (this.view.IsRestricted())
                {
                    return true;
                }
                if (this.view.Document == null)
                {
                    return true;
                }
                if (this.view.Document.DocumentPermissions == null)
                {
                    return true;
                }
                return (!this.view.Document.DocumentPermissions.ExtractContent || !this.view.Document.DocumentPermissions.ExtractContentAccessibility);
            }
        }

        /// <summary>
        /// Custom layout undocks the display area and removes the scroll-bar anchors, leaving
        /// sizing to the two SizeChanged handlers. The current value is also passed to the view
        /// when a document is loaded.
        /// </summary>
        public bool CustomLayout
        {
            get
            {
                return this.customLayout;
            }
            set
            {
                this.customLayout = value;
                this.pbDisplayArea.Dock = value ? System.Windows.Forms.DockStyle.None : System.Windows.Forms.DockStyle.Fill;
                this.vScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)((value ? System.Windows.Forms.AnchorStyles.None : ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right))));
                this.hScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)((value ? System.Windows.Forms.AnchorStyles.None : ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))));
            }
        }

        /// <summary>
        /// Compares the current zoom in percent, rounded to 2 decimals, with the largest available
        /// level, so a zoom of 2.0 matches a top level of 200. With no levels, meaning no view,
        /// both IsMaxZoom and IsMinZoom are true.
        /// </summary>
        [Browsable(false)]
        public bool IsMaxZoom
        {
            get
            {
                List<float> list = this.GetAvailableZoomLevels();
                if (list.Count == 0)
                {
                    return true;
                }
                float num = (float)Math.Round((double)(this.Zoom * 100f), 2);
                return (list[list.Count - 1] == num);
            }
        }

        /// <summary>
        /// Same comparison against the smallest available level.
        /// </summary>
        [Browsable(false)]
        public bool IsMinZoom
        {
            get
            {
                List<float> list = this.GetAvailableZoomLevels();
                if (list.Count == 0)
                {
                    return true;
                }
                float num = (float)Math.Round((double)(this.Zoom * 100f), 2);
                return (list[0] == num);
            }
        }

        [Browsable(false)]
        public bool HasDocument
        {
            get
            {
                return (this.view != null);
            }
        }

        /// <summary>
        /// Only invalidates the box; painting and all selection work happen later in
        /// pbDisplayArea_Paint.
        /// </summary>
        public void Redraw()
        {
            this.pbDisplayArea.Invalidate();
        }

        /// <summary>
        /// Scales the delta by the zoom (20 at zoom 1.5 scrolls 30) with no clamping here;
        /// UpdateScrollBars pulls a position past the maximum back on the next paint.
        /// </summary>
        public void ScrollByZoomed(int delta)
        {
            this.view.SetScrollY(this.view.GetScrollY() + (int)(delta * this.Zoom));
            this.Redraw();
        }

        /// <summary>
        /// Shows the previous page without recording it again, so moving through history does not
        /// cut it short. -1 from the view means there is nowhere to go.
        /// </summary>
        public void GoBack()
        {
            int num = this.view.MoveBackInHistory();
            if (num != -1)
            {
                this.GoToPage(num, false);
            }
        }

        public void GoForward()
        {
            int num = this.view.MoveForwardInHistory();
            if (num != -1)
            {
                this.GoToPage(num, false);
            }
        }

        /// <summary>
        /// True without a view or when the history index is 0 or below.
        /// </summary>
        public bool IsFirstInHistory()
        {
            if (this.view == null)
            {
                return true;
            }
            return (this.view.GetHistoryIndex() < 1);
        }

        public bool IsLastInHistory()
        {
            if (this.view == null)
            {
                return true;
            }
            return (this.view.GetHistoryIndex() == (this.view.pageHistory.Count - 1));
        }

        [Browsable(false)]
        public int HistoryIndex
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.GetHistoryIndex();
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the view's own list, not a copy; AddToHistory edits this list in place.
        /// </summary>
        [Browsable(false)]
        public List<int> PageHistory
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.pageHistory;
                }
                return new List<int>();
            }
        }

        /// <summary>
        /// Accepts only pages 1 through PageCount and ignores the call without a document. The page
        /// is added to history only when it differs from the current page. In single-page view the
        /// page is displayed first and the bars' visibility updated. The view then scrolls to the
        /// page top minus 5, so a page at Y 1650 scrolls to 1645.
        /// </summary>
        public void GoToPage(int page, bool addToHistory = true)
        {
            if (((this.view != null) && (this.view.Document != null)) && ((page >= 1) && (this.view.Document.Pages.Count >= page)))
            {
                if (addToHistory && (this.view.GetCurrentPage() != page))
                {
                    this.AddToHistory(page);
                }
                this.view.SetCurrentPage(page);
                PdfPage pageInfo = this.view.Document.Pages[page - 1];
                if (this.PageViewType == PageViewType.Single)
                {
                    this.view.OnPageDisplayed(pageInfo);
                    this.hScrollBar.Visible = this.view.HasHorizontalScroll();
                    this.vScrollBar.Visible = this.view.HasVerticalScroll();
                }
                this.view.SetScrollY(((int)pageInfo.Rectangle.Y) - 5);
                this.Redraw();
            }
        }

        /// <summary>
        /// Continuous when no document is open.
        /// </summary>
        [Browsable(false)]
        public PageViewType PageViewType
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.GetPageViewType();
                }
                return PageViewType.Continuous;
            }
        }

        /// <summary>
        /// Setting this alone does not change the menu already attached; SetContextMenuDisabled
        /// applies it at once.
        /// </summary>
        public bool ContextMenuDisable
        {
            get
            {
                return this.contextMenuDisabled;
            }
            set
            {
                this.contextMenuDisabled = value;
            }
        }

        [Browsable(false)]
        public string FilePath
        {
            get
            {
                if (this.view == null)
                {
                    return "";
                }
                return this.view.GetFilePath();
            }
            set
            {
                if (this.view != null)
                {
                    this.view.SetFilePath(value);
                }
            }
        }

        /// <summary>
        /// Read from the view, not from the bytes stored by LoadDocument.
        /// </summary>
        [Browsable(false)]
        public byte[] DocumentData
        {
            get
            {
                if (this.view == null)
                {
                    return null;
                }
                return this.view.GetDocumentData();
            }
        }

        [Browsable(false)]
        public string Password
        {
            get
            {
                if (this.view == null)
                {
                    return "";
                }
                return this.view.GetDocumentPassword();
            }
        }

        [Browsable(false)]
        public float Zoom
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.GetCurrentZoom();
                }
                return 0f;
            }
        }

        /// <summary>
        /// Gets a display mode from LicenseManager.GetDisplayMode for the given name and key,
        /// passing the product name and RetailerOEM as further arguments. The result is stored,
        /// applied to any open view and returned; views created later get it in LoadDocument and
        /// SetPageViewType.
        /// </summary>
        public global::LicenseManager.DisplayMode method_0(string name, string key)
        {
            this.licenseState = global::LicenseManager.GetDisplayMode(name, key, true, ProductInfo.GetProductName(), global::LicenseManager.DisplayMode.RetailerOEM);
            if (this.view != null)
            {
                this.view.SetDisplayMode(this.licenseState);
            }
            return this.licenseState;
        }

        public System.Drawing.Image GetSelectedImage()
        {
            if (this.view != null)
            {
                return this.view.GetSelectedImage();
            }
            return null;
        }

        /// <summary>
        /// null when no document is open.
        /// </summary>
        public string GetSelectedText()
        {
            if (this.view != null)
            {
                return this.view.GetSelectedText();
            }
            return null;
        }

        /// <summary>
        /// Copying through here checks TextExtractionBlocked; the context-menu Copy calls the view
        /// directly.
        /// </summary>
        public void CopySelection()
        {
            if ((this.view != null) && !this.TextExtractionBlocked)
            {
                this.view.CopySelectionToClipboard();
            }
        }

        protected virtual void OnSelectionChanged(SelectionEventArgs e)
        {
            if (this.selectionHandler != null)
            {
                this.selectionHandler(this, e);
            }
        }

        /// <summary>
        /// Called from Paint after the overlay. While a double-click is pending or a drag is in
        /// progress, the search highlight is dropped and the new selection drawn. Otherwise it
        /// draws, in order of priority, the search match, an image just pressed (once), or the
        /// stored selection and active annotation. SelectionChanged is raised on each paint that
        /// takes the first path or shows a match or image.
        /// </summary>
        private void DrawSelection(System.Drawing.Graphics graphics)
        {
            if (!this.TextExtractionBlocked)
            {
                bool hasDoubleClick;
                // A pending double-click comes first: then isSelecting is false even if a drag
                // start exists. A drag counts as in progress only while it has a start and mouse
                // up has not marked it finished.
                bool isSelecting = ((hasDoubleClick = !this.doubleClickPoint.IsEmpty)) ? false : (!this.selectionStart.IsEmpty() && !this.selectionFinished);
                if (!hasDoubleClick && !isSelecting)
                {
                    if (!this.searchMatch.IsEmpty())
                    {
                        // SelectWordsFrom, given the search text's length, finds the end
                        // character; the range from the match to that end is then selected and
                        // drawn.
                        PageCharacter matchEnd = this.view.SelectWordsFrom(this.searchMatch, this.searchText.Length);
                        this.view.SelectTextRange(this.searchMatch, matchEnd, graphics);
                        this.OnSelectionChanged(new SelectionEventArgs(this.view.GetSelectionCount(), SelectionType.Text));
                    }
                    else if (this.imageSelected)
                    {
                        this.view.SelectAnnotation(this.selectedImage, graphics);
                        this.OnSelectionChanged(new SelectionEventArgs(this.view.GetSelectionCount(), SelectionType.Image));
                        // Cleared so the image selection is built once per press; later paints
                        // fall through to the stored-selection branch.
                        this.imageSelected = false;
                    }
                    else
                    {
                        this.view.PaintSelection(graphics);
                        this.view.PaintActiveAnnotation(graphics);
                    }
                }
                else
                {
                    this.ResetSearch();
                    if (hasDoubleClick)
                    {
                        this.view.PaintCursorOverlay(graphics, this.doubleClickPoint);
                        // Cleared after drawing so that the next paint does not repeat the
                        // overlay.
                        this.doubleClickPoint = System.Drawing.Point.Empty;
                    }
                    if (isSelecting)
                    {
                        this.view.SelectTextRange(this.selectionStart, this.selectionEnd, graphics);
                    }
                    this.OnSelectionChanged(new SelectionEventArgs(this.view.GetSelectionCount(), SelectionType.Text));
                }
            }
        }

        /// <summary>
        /// Unlike SelectAllText, this does not check TextExtractionBlocked.
        /// </summary>
        public void SelectPageText(int value)
        {
            if (this.view != null)
            {
                this.view.SelectPageText(value);
                this.Redraw();
            }
        }

        public void SelectAllText()
        {
            if ((this.view != null) && !this.TextExtractionBlocked)
            {
                this.view.SelectAllText();
                this.Redraw();
            }
        }

        public void ClearTextSelection()
        {
            if (this.view != null)
            {
                this.view.ClearSelectionList();
                this.Redraw();
            }
        }

        /// <summary>
        /// Reads the three menu captions from LayoutHelper.UiTexts by key and drops the property
        /// caches held by the view.
        /// </summary>
        public void ApplyUiTexts()
        {
            this.copySelectToolStripMenuItem.Text = LayoutHelper.UiTexts["COPY_CONTEXT_MENU"];
            this.selectAllTextToolStripMenuItem.Text = LayoutHelper.UiTexts["SELECT_ALL_TEXT"];
            this.propertiesToolStripMenuItem.Text = LayoutHelper.UiTexts["PROPERTIES"];
            if (this.view != null)
            {
                this.view.ClearPropertyCaches();
            }
        }

        /// <summary>
        /// The last entry is the largest because GetAvailableZoomLevels sorts; 0 without a view.
        /// GetMinZoomLevel takes the first.
        /// </summary>
        public float GetMaxZoomLevel()
        {
            List<float> list = this.GetAvailableZoomLevels();
            if (list.Count > 0)
            {
                return list[list.Count - 1];
            }
            return 0f;
        }

        public float GetMinZoomLevel()
        {
            List<float> list = this.GetAvailableZoomLevels();
            if (list.Count > 0)
            {
                return list[0];
            }
            return 0f;
        }

        /// <summary>
        /// Keeps the configured steps up to the view's maximum zoom, always adds the fit zoom (both
        /// in percent, rounded to 2 decimals) and sorts. With steps 50, 100, 200, 400, a maximum of
        /// 3.0 and a fit of 0.8734, the list is 50, 87.34, 100, 200. A fit equal to a step appears
        /// twice, and without a view the list is empty.
        /// </summary>
        public List<float> GetAvailableZoomLevels()
        {
            List<float> list = new List<float>();
            if (this.view != null)
            {
                float fitZoom = (float)Math.Round((double)(this.GetZoomToFit() * 100f), 2);
                float maxZoom = (float)Math.Round((double)(this.view.GetMaxZoom() * 100f), 2);
                foreach (float level in this.zoomLevels)
                {
                    float current = level;
                    if (current <= maxZoom)
                    {
                        list.Add(current);
                    }
                }
                list.Add(fitZoom);
                list.Sort();
            }
            return list;
        }

        private void pbDisplayArea_MouseDown(object sender, MouseEventArgs e)
        {
            // Only left presses are handled, and only while extraction is allowed. A press away
            // from text and images clears the drag ends and image choice. Otherwise a new
            // selection starts: both ends are set to the character under the pointer, and over an
            // image the annotation is picked, marked selected only when it has an image.
            if (((this.view != null) && (e.Button == MouseButtons.Left)) && !this.TextExtractionBlocked)
            {
                this.mouseIsDown = true;
                if (!this.overText && !this.overImage)
                {
                    this.selectionStart = PageCharacter.Empty;
                    this.selectionEnd = PageCharacter.Empty;
                    this.selectedImage = null;
                    this.imageSelected = false;
                }
                else
                {
                    this.selectionFinished = false;
                    this.view.ClearSelection();
                    if (this.overText)
                    {
                        this.selectionStart = this.view.GetCharAtPoint(e.Location);
                        this.selectionEnd = this.view.GetCharAtPoint(e.Location);
                    }
                    if (this.overImage)
                    {
                        this.selectedImage = this.view.GetImageAnnotationAt(e.Location);
                        if (this.selectedImage != null)
                        {
                            this.imageSelected = ((ImageAnnotation)this.selectedImage).GetImage() != null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls against the pointer's travel since the last move so the page follows the
        /// pointer: dragging 30 pixels down scrolls up 30. Only the lower bounds are clamped here;
        /// the move handler updates lastMousePoint afterwards.
        /// </summary>
        private void PanView(System.Drawing.Point point)
        {
            System.Drawing.Point delta = point - (System.Drawing.Size)this.lastMousePoint;
            int vertical = this.view.GetScrollY() - delta.Y;
            int horizontal = this.view.GetScrollX() - delta.X;
            if (vertical < 0)
            {
                vertical = 0;
            }
            if (horizontal < 0)
            {
                horizontal = 0;
            }
            this.view.SetScrollY(vertical);
            this.view.SetScrollX(horizontal);
            this.Redraw();
        }

        /// <summary>
        /// Moves the selection end to the pointer and scrolls when the drag leaves the display
        /// area, setting autoScrolling while there is still room to scroll. Edges are measured in
        /// this control's coordinates from the box's location and size.
        /// </summary>
        private void ExtendSelection(object sender, MouseEventArgs e)
        {
            int bottom, right;
            int dy;
            int dx;
            System.Drawing.Point screenPoint;
            int verticalScroll = this.view.GetScrollY();
            int horizontalScroll = this.view.GetScrollX();
            System.Drawing.Point location = this.pbDisplayArea.Location;
            bottom = location.Y + this.pbDisplayArea.Height;
            location = this.pbDisplayArea.Location;
            right = location.X + this.pbDisplayArea.Width;
            location = e.Location;
            // dx and dy are how far the pointer is past the right and bottom edges, zero while
            // inside.
            dy = location.Y - bottom;
            location = e.Location;
            dx = location.X - right;
            if (dx < 0)
            {
                dx = 0;
            }
            if (dy < 0)
            {
                dy = 0;
            }
            screenPoint = this.PointToScreen(e.Location);
            // At the edge of the primary screen's working area the pointer cannot travel further
            // out, so a fixed step of 10 keeps scrolling.
            if (screenPoint.Y >= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Bottom)
            {
                dy = 10;
                this.autoScrolling = true;
            }
            if (screenPoint.X >= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right)
            {
                dx = 10;
                this.autoScrolling = true;
            }
            // Above or left of the area the view scrolls back 10 per call and auto-scroll stops at
            // 0. The negative dy or dx also pushes the hit-test point 10 pixels inward below.
            if (e.Y < this.pbDisplayArea.Location.Y)
            {
                dy = -10;
                this.autoScrolling = true;
                verticalScroll += -10;
                if (verticalScroll < 0)
                {
                    verticalScroll = 0;
                    this.autoScrolling = false;
                }
                this.view.SetScrollY(verticalScroll);
            }
            if (e.X < this.pbDisplayArea.Location.X)
            {
                dx = -10;
                this.autoScrolling = true;
                horizontalScroll += -10;
                if (horizontalScroll < 0)
                {
                    horizontalScroll = 0;
                    this.autoScrolling = false;
                }
                this.view.SetScrollX(horizontalScroll);
            }
            // Below or right of the area the view scrolls by the overshoot, so 25 pixels past the
            // bottom scrolls 25 per call, stopping at the maximum.
            if (e.Y > bottom)
            {
                this.autoScrolling = true;
                verticalScroll += dy;
                if (verticalScroll > this.view.GetMaxScrollY())
                {
                    verticalScroll = this.view.GetMaxScrollY();
                    this.autoScrolling = false;
                }
                this.view.SetScrollY(verticalScroll);
            }
            if (e.X > right)
            {
                this.autoScrolling = true;
                horizontalScroll += dx;
                if (horizontalScroll > this.view.GetMaxScrollX())
                {
                    horizontalScroll = this.view.GetMaxScrollX();
                    this.autoScrolling = false;
                }
                this.view.SetScrollX(horizontalScroll);
            }
            // The end character is taken at the pointer moved back inside by the overshoot, so it
            // falls on text near the visible edge.
            this.selectionEnd = this.view.GetCharAtPoint(new System.Drawing.Point(e.Location.X - dx, e.Location.Y - dy));
            this.Redraw();
            if (this.autoScrolling)
            {
                // Saves a copy of the event for the timer to replay.
                this.autoScrollArgs = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
                this.autoScrollSender = sender;
            }
        }

        private void pbDisplayArea_MouseMove(object sender, MouseEventArgs e)
        {
            // PageMouseMove is raised even when no document is open.
            this.OnPageMouseMove(new PageMouseMoveEventArgs(e.Location));
            if (this.view != null)
            {
                // Reset on every move; only ExtendSelection can set it again, and the timer is
                // switched to match at the end.
                this.autoScrolling = false;
                if (this.mouseIsDown)
                {
                    if (this.overText && !this.TextExtractionBlocked)
                    {
                        this.ExtendSelection(sender, e);
                    }
                    else
                    {
                        this.PanView(e.Location);
                    }
                }
                else
                {
                    // Hover order: form-field link, then markup link, then text (through
                    // IsOverLinkAt) only when over neither link, then image only when over none of
                    // the others. Text and image hover stay false while extraction is blocked. The
                    // cursor is a hand over either link, an I-beam over text, and an arrow
                    // otherwise.
                    this.overUrlLink = this.view.IsOverFormFieldAt(e.Location);
                    this.overPageLink = this.view.IsOverMarkupAt(e.Location);
                    this.overText = ((!this.overUrlLink && !this.overPageLink) && this.view.IsOverLinkAt(e.Location)) && !this.TextExtractionBlocked;
                    this.overImage = ((!this.overText && !this.overPageLink) && (!this.overUrlLink && this.view.IsOverImageAt(e.Location))) && !this.TextExtractionBlocked;
                    System.Windows.Forms.Cursor cursor = System.Windows.Forms.Cursors.Arrow;
                    if (!this.overPageLink && !this.overUrlLink)
                    {
                        if (this.overText)
                        {
                            cursor = System.Windows.Forms.Cursors.IBeam;
                        }
                    }
                    else
                    {
                        cursor = System.Windows.Forms.Cursors.Hand;
                    }
                    if (cursor != this.Cursor)
                    {
                        this.Cursor = cursor;
                    }
                }
                this.lastMousePoint = e.Location;
                this.autoScrollTimer.Enabled = this.autoScrolling;
            }
        }

        /// <summary>
        /// Replays the saved move while auto-scrolling; this runs ExtendSelection again and keeps
        /// scrolling without pointer movement, and the replay itself resets and recomputes the
        /// flag.
        /// </summary>
        private void autoScrollTimer_Tick(object sender, EventArgs e)
        {
            if (this.autoScrolling)
            {
                this.pbDisplayArea_MouseMove(this.autoScrollSender, this.autoScrollArgs);
            }
        }

        protected virtual void OnCurrentPageChanged(CurrentPageEventArgs e)
        {
            if (this.currentPageHandler != null)
            {
                this.currentPageHandler(this, e);
            }
        }

        protected virtual void OnPageMouseMove(PageMouseMoveEventArgs e)
        {
            if (this.mouseMovedHandler != null)
            {
                this.mouseMovedHandler(this, e);
            }
        }

        /// <summary>
        /// Marks a drag finished only when both ends were set, so DrawSelection stops rebuilding
        /// the range. Ends the press for the move handler.
        /// </summary>
        private void pbDisplayArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.view != null)
            {
                if (!this.selectionStart.IsEmpty() && !this.selectionEnd.IsEmpty())
                {
                    this.selectionFinished = true;
                }
                this.mouseIsDown = false;
                this.Redraw();
            }
        }

        /// <summary>
        /// Moves focus from the display area to its parent when the box has it, and resets the
        /// cursor.
        /// </summary>
        private void pbDisplayArea_MouseLeave(object sender, EventArgs e)
        {
            if (this.view != null)
            {
                if (this.pbDisplayArea.Focused)
                {
                    this.pbDisplayArea.Parent.Focus();
                }
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Drops any drag selection and stores the point; the next paint draws the cursor overlay
        /// there through DrawSelection.
        /// </summary>
        private void pbDisplayArea_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.view != null)
            {
                this.doubleClickPoint = e.Location;
                this.selectionStart = PageCharacter.Empty;
                this.selectionEnd = PageCharacter.Empty;
                this.view.ClearSelection();
                this.Redraw();
            }
        }

        /// <summary>
        /// Every click first moves focus to the parent. A click off text clears the drag ends and
        /// the view's selected characters; a click off an image clears the active annotation. A
        /// left click on a link only raises LinkClicked, once for each link flag that is set.
        /// </summary>
        private void pbDisplayArea_MouseClick(object sender, MouseEventArgs e)
        {
            base.Parent.Focus();
            if (this.view != null)
            {
                if (!this.overText || this.TextExtractionBlocked)
                {
                    this.selectionStart = PageCharacter.Empty;
                    this.selectionEnd = PageCharacter.Empty;
                    this.view.GetSelectedChars().Clear();
                }
                if (!this.overImage || this.TextExtractionBlocked)
                {
                    this.view.SetActiveAnnotation(null);
                }
                if (e.Button == MouseButtons.Left)
                {
                    if (this.overPageLink)
                    {
                        this.HandleLinkClick(e.Location, this.CurrentPage);
                    }
                    if (this.overUrlLink)
                    {
                        this.HandleUrlClick(e.Location, this.CurrentPage);
                    }
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Starts an external process for a link target; an empty name does nothing.
        /// </summary>
        private void StartProcess(string fileName, string arguments, string verb, bool hidden = false)
        {
            // Any exception while resolving or starting is caught and dropped, so a failing link
            // leaves the viewer as it was and reports nothing.
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    // A name that is not an existing file, not rooted and not an absolute URI is
                    // resolved against the loaded document's folder: with the document in folder
                    // D, "notes.txt" becomes D combined with "notes.txt". Rooted paths and
                    // absolute URIs pass unchanged.
                    if (!File.Exists(fileName) && !string.IsNullOrEmpty(this.documentPath) && !Path.IsPathRooted(fileName) && !Uri.IsWellFormedUriString(fileName, UriKind.Absolute))
                    {
                        fileName = Path.Combine(Path.GetDirectoryName(this.documentPath), fileName);
                    }
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.Arguments = arguments;
                    info.Verb = verb;
                    info.FileName = fileName;
                    if (hidden)
                    {
                        info.WindowStyle = ProcessWindowStyle.Hidden;
                    }
                    if (Environment.OSVersion.Platform == PlatformID.Unix && verb == "open")
                    {
                        // Mono's shell execute does not open documents or addresses: the desktop's opener does
                        info.FileName = "xdg-open";
                        info.Arguments = "\"" + fileName + "\"";
                        info.Verb = "";
                        info.UseShellExecute = false;
                    }
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo = info;
                    process.Start();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the target with the "open" verb in a normal window.
        /// </summary>
        private void OpenFile(string fileName)
        {
            this.StartProcess(fileName, "", "open", false);
        }

        protected virtual void OnLinkClicked(LinkClickedEventArgs e)
        {
            if (this.linkClickedHandler != null)
            {
                this.linkClickedHandler(this, e);
            }
        }

        /// <summary>
        /// Acts on LinkClicked arguments. Page links parse the value as a page number and navigate,
        /// recording history; URL and application links are opened through StartProcess. Null or
        /// empty values, non-numeric page values and other link types are ignored.
        /// </summary>
        public void FollowLink(LinkClickedEventArgs linkArgs)
        {
            if (linkArgs.LinkValue != null)
            {
                string value = linkArgs.LinkValue.ToString();
                if (linkArgs.LinkType == DestinationType.ScrollToPage)
                {
                    int page;
                    if (!int.TryParse(value, out page))
                    {
                        return;
                    }
                    this.GoToPage(page, true);
                }
                else if (linkArgs.LinkType == DestinationType.ExecuteURL)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        string target = value;
                        // One trailing dot is removed, so "report.pdf." opens "report.pdf"; a
                        // value that is only "." is kept.
                        if (target.EndsWith(".") && (target.Length > 1))
                        {
                            target = target.Substring(0, target.Length - 1);
                        }
                        this.OpenFile(target);
                    }
                }
                else if (linkArgs.LinkType == DestinationType.LaunchApplication)
                {
                    string application = linkArgs.LinkValue.ToString();
                    if (!string.IsNullOrEmpty(application))
                    {
                        this.OpenFile(application);
                    }
                }
            }
        }

        /// <summary>
        /// Raises an ExecuteURL link event carrying the Url of the form field under the point;
        /// nothing happens when there is none.
        /// </summary>
        private void HandleUrlClick(System.Drawing.Point point, int page)
        {
            if (this.view != null)
            {
                Annotation link = this.view.GetFormFieldAt(point);
                if (link != null)
                {
                    FormField urlLink = (FormField)link;
                    this.OnLinkClicked(new LinkClickedEventArgs(DestinationType.ExecuteURL, urlLink.Url, false));
                }
            }
        }

        /// <summary>
        /// Raises a link event from the destination of the markup under the point. For page
        /// destinations the value is replaced with the page number, which FollowLink later parses.
        /// </summary>
        private void HandleLinkClick(System.Drawing.Point point, int page)
        {
            if (this.view != null)
            {
                Annotation link = this.view.GetMarkupAt(point);
                if (link != null)
                {
                    Markup pageLink = (Markup)link;
                    LinkClickedEventArgs e = new LinkClickedEventArgs(pageLink.GetDestination().Type, pageLink.GetDestination().Value, false);
                    if (pageLink.GetDestination().Type == DestinationType.ScrollToPage)
                    {
                        e.LinkValue = pageLink.GetDestination().PageNumber;
                    }
                    this.OnLinkClicked(e);
                }
            }
        }

        /// <summary>
        /// Cuts off entries after the current index before adding. With history 1, 4, 7 at index 0,
        /// the 7 and the 4 are removed; going to page 9 then gives 1, 9 at index 1. A page is added
        /// only when the list already has an entry and its last entry is a different page.
        /// </summary>
        private void AddToHistory(int page)
        {
            if (this.view.pageHistory.Count > (this.view.GetHistoryIndex() + 1))
            {
                for (int i = this.view.pageHistory.Count - 1; i > this.view.GetHistoryIndex(); i--)
                {
                    this.view.pageHistory.RemoveAt(i);
                }
            }
            if ((this.view.pageHistory.Count > 0) && (this.view.pageHistory[this.view.pageHistory.Count - 1] != page))
            {
                this.view.pageHistory.Add(page);
                this.view.SetHistoryIndex(this.view.GetHistoryIndex() + 1);
            }
        }
    }
}
