namespace ns0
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
        private Class316 view = null;
        private List<float> zoomLevels = new List<float>();
        private string documentPath;
        private byte[] documentBytes;
        private bool contentProtected;
        private int lastPage;
        private Class0.Enum0 licenseState;
        private bool customLayout;
        private bool wheelZoom;
        private bool overText;
        private bool overImage;
        private bool mouseIsDown;
        private bool imageSelected;
        private bool selectionFinished;
        private Point doubleClickPoint;
        private Point lastMousePoint;
        private Class323 selectionStart;
        private Class323 selectionEnd;
        private Class262 selectedImage;
        private Color selectionColor;
        private bool autoScrolling;
        private bool overPageLink;
        private bool overUrlLink;
        private PdfWatermark watermark;
        private object autoScrollSender;
        private MouseEventArgs autoScrollArgs;
        private IContainer components;
        private EventHandler<LinkClickedEventArgs> linkClickedHandler;
        private EventHandler<SelectionEventArgs> selectionHandler;
        private EventHandler<DocumentLoadedEventArgs> documentLoadedHandler;
        private EventHandler<CurrentPageEventArgs> currentPageHandler;
        private EventHandler<EventArgs0> mouseMovedHandler;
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
        private Pen borderPen;
        private string searchText;
        private Class323 searchMatch;
        private CustomToolbar toolbar;
        private bool contextMenuDisabled;

        public TWPDFViewer()
        {
            this.doubleClickPoint = System.Drawing.Point.Empty;
            this.selectionStart = Class323.Class323_0;
            this.selectionEnd = Class323.Class323_0;
            this.overText = true;
            this.overImage = true;
            this.selectionColor = System.Drawing.Color.FromArgb(80, 0, 0x7d, 0x7d);
            this.borderColor = System.Drawing.Color.FromArgb(0xff, 0xcb, 0xcb, 0xcb);
            this.borderPen = new Pen(System.Drawing.Color.FromArgb(0xff, 0xcb, 0xcb, 0xcb), 1f);
            this.searchText = "";
            this.searchMatch = Class323.Class323_0;
            this.InitializeComponent();
            this.SizeChanged += new EventHandler(this.TWPDFViewer_SizeChanged);
        }

        public event EventHandler<LinkClickedEventArgs> Event_0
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

        public event EventHandler<SelectionEventArgs> Event_1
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

        public event EventHandler<DocumentLoadedEventArgs> Event_2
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

        public event EventHandler<CurrentPageEventArgs> Event_3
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

        public event EventHandler<EventArgs0> Event_4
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

        public event EventHandler<ZoomEventArgs> Event_5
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void copySelectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.view.method_46();
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (this.view != null)
            {
                this.copySelectToolStripMenuItem.Enabled = this.view.Int32_5 > 0;
            }
        }

        private void selectAllTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Toolbar != null)
            {
                this.Toolbar.method_37();
            }
            else
            {
                this.method_7();
            }
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Toolbar != null)
            {
                this.Toolbar.method_35();
            }
        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                this.view.Int32_7 = e.NewValue;
                this.method_46();
            }
        }

        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if ((this.view != null) && (e.NewValue != e.OldValue))
            {
                this.view.Int32_6 = e.NewValue;
                this.method_46();
                this.view.vmethod_0();
            }
        }

        private void pbDisplayArea_SizeChanged(object sender, EventArgs e)
        {
            if (this.customLayout)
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

        private void TWPDFViewer_SizeChanged(object sender, EventArgs e)
        {
            if (this.customLayout)
            {
                this.pbDisplayArea.Size = new System.Drawing.Size(this.Width, this.Height);
            }
        }

        [Browsable(false)]
        public Color Color_0
        {
            get
            {
                return this.selectionColor;
            }
            set
            {
                this.selectionColor = value;
                this.selectionColor = System.Drawing.Color.FromArgb(80, (int)this.selectionColor.R, (int)this.selectionColor.G, (int)this.selectionColor.B);
                if (this.view != null)
                {
                    this.view.Color_0 = value;
                }
            }
        }

        [Browsable(false)]
        public List<float> List_0
        {
            get
            {
                return this.zoomLevels;
            }
        }

        [Browsable(false)]
        public PictureBox PictureBox_0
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

        public Color Color_1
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

        private void pbDisplayArea_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(this.borderPen, 0, 0, this.Width - 1, this.Height - 1);
            if (this.view != null)
            {
                this.UpdateScrollBars();
                bool drawn = this.view.vmethod_1(e.Graphics);
                if (this.view.Int32_0 != this.lastPage)
                {
                    this.lastPage = this.view.Int32_0;
                    this.vmethod_4(new CurrentPageEventArgs(this.Int32_0));
                }
                if (drawn)
                {
                    this.DrawSelection(e.Graphics);
                }
                e.Graphics.DrawRectangle(this.borderPen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }

        public int method_21()
        {
            return this.view.Int32_6;
        }

        public int method_22()
        {
            return this.view.Int32_7;
        }

        public void method_23(int value)
        {
            if (value > (this.view.MaxVerticalScroll - this.vScrollBar.LargeChange))
            {
                value = this.view.MaxVerticalScroll - this.vScrollBar.LargeChange;
            }
            this.view.Int32_6 = value;
            this.vScrollBar.Value = this.view.Int32_6;
            this.view.vmethod_0();
            this.method_46();
        }

        public void method_24(int value)
        {
            if (value > (this.view.MaxHorizontalScroll - this.hScrollBar.LargeChange))
            {
                value = this.view.MaxHorizontalScroll - this.hScrollBar.LargeChange;
            }
            if (value < 0)
            {
                value = 0;
            }
            this.view.Int32_7 = value;
            this.hScrollBar.Value = this.view.Int32_7;
            this.method_46();
        }

        private void UpdateScrollBars()
        {
            this.vScrollBar.Visible = this.view.Boolean_4;
            this.hScrollBar.Visible = this.view.Boolean_3;
            if (this.view.MaxVerticalScroll < this.view.Int32_6)
            {
                this.view.Int32_6 = this.view.MaxVerticalScroll;
            }
            this.vScrollBar.Maximum = this.view.MaxVerticalScroll;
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
            if (this.view.MaxHorizontalScroll < this.view.Int32_7)
            {
                this.view.Int32_7 = this.view.MaxHorizontalScroll;
            }
            this.hScrollBar.Maximum = this.view.MaxHorizontalScroll;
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
            if (this.view.Int32_6 >= 0)
            {
                this.vScrollBar.Value = this.view.Int32_6;
            }
            if (this.view.Int32_7 >= 0)
            {
                this.hScrollBar.Value = this.view.Int32_7;
            }
            this.vScrollBar.Update();
        }

        public void method_26(int delta)
        {
            this.vScrollBar.Value += delta;
            this.view.vmethod_0();
            this.vScrollBar.Refresh();
        }

        [Browsable(false)]
        public int Int32_0
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.Int32_0;
                }
                return 0;
            }
        }

        [Browsable(false)]
        public int Int32_1
        {
            get
            {
                if ((this.view != null) && (this.view.class309_0 != null))
                {
                    return this.view.class309_0.list_0.Count;
                }
                return 0;
            }
        }

        [Browsable(false)]
        public int Int32_2
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.Int32_2;
                }
                return -1;
            }
            set
            {
                if (this.view != null)
                {
                    this.view.Int32_2 = value;
                }
            }
        }

        [Browsable(false)]
        public int Int32_3
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.Int32_3;
                }
                return -1;
            }
            set
            {
                if (this.view != null)
                {
                    this.view.Int32_3 = value;
                }
            }
        }

        public int method_27(string text, int index, int page, bool matchCase, bool wholeWord)
        {
            List<Class323> list = this.view.method_19(page, text, matchCase, wholeWord);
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

        public int method_28(string text, int index, int page, bool matchCase, bool wholeWord)
        {
            List<Class323> list = this.view.method_19(page, text, matchCase, wholeWord);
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

        public void method_29(string text, int index, int page, bool matchCase, bool wholeWord)
        {
            this.view.method_17();
            List<Class323> list = this.view.method_19(page, text, matchCase, wholeWord);
            if ((list.Count != 0) && (index < list.Count))
            {
                this.searchMatch = list[index];
                this.searchText = text;
                this.method_46();
            }
        }

        public void method_30()
        {
            this.view.method_17();
            this.searchMatch = Class323.Class323_0;
            this.method_46();
        }

        public void method_31()
        {
            this.searchMatch = Class323.Class323_0;
            this.searchText = "";
            if (this.view != null)
            {
                this.view.Int32_2 = -1;
                this.view.Int32_3 = this.lastPage;
            }
        }

        public bool method_32()
        {
            if (this.view == null)
            {
                return false;
            }
            bool flag = this.view.method_49(this.method_4());
            if (flag)
            {
                this.vmethod_2(new ZoomEventArgs(this.view.Single_0));
                this.method_46();
            }
            return flag;
        }

        public bool method_33()
        {
            if (this.view == null)
            {
                return false;
            }
            bool flag = this.view.method_52(this.method_4());
            if (flag)
            {
                this.vmethod_2(new ZoomEventArgs(this.view.Single_0));
                this.method_46();
            }
            return flag;
        }

        public void method_34(float zoom)
        {
            if (this.view != null)
            {
                this.view.method_50(zoom);
                this.vmethod_2(new ZoomEventArgs(this.view.Single_0));
                this.method_46();
            }
        }

        public void method_35(bool clockwise)
        {
            if (this.view != null)
            {
                int num = this.view.Int32_1;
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
                this.method_36(num);
            }
        }

        public void method_36(int rotation)
        {
            if (this.view != null)
            {
                this.view.method_51(rotation);
                this.method_46();
            }
        }

        public float method_37()
        {
            if (this.view == null)
            {
                return float.MinValue;
            }
            return this.view.Single_1;
        }

        protected virtual void vmethod_2(ZoomEventArgs e)
        {
            if (this.zoomHandler != null)
            {
                this.zoomHandler(this, e);
            }
        }

        public void method_38(bool disable)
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

        public void method_39()
        {
            Class6.Class6_0.method_10("TWPDFViewer.ClearDocument start ", Enum2.const_0);
            if (this.view != null)
            {
                this.view.method_14();
            }
            Class6.Class6_0.method_10("TWPDFViewer.ClearDocument 1 ", Enum2.const_0);
            if ((this.pbDisplayArea != null) && !this.pbDisplayArea.IsDisposed)
            {
                Class6.Class6_0.method_10("TWPDFViewer.ClearDocument 2 ", Enum2.const_0);
                this.pbDisplayArea.ContextMenuStrip = null;
            }
            else
            {
                Class6.Class6_0.method_10("pbDisplayArea is null or disposed! ", Enum2.const_0);
            }
            Class6.Class6_0.method_10("TWPDFViewer.ClearDocument end ", Enum2.const_0);
        }

        public void method_40(bool reload)
        {
            if (this.view != null)
            {
                this.method_39();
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
                this.view.PdfWatermark_0 = this.watermark;
                this.view.vmethod_13(reload);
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

        public void method_41()
        {
            if (this.view != null)
            {
                this.method_39();
                this.method_31();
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
                    this.view.method_13();
                }
                this.view = null;
            }
        }

        public void method_42(PageViewType viewType)
        {
            if (this.view != null)
            {
                this.method_39();
                if (viewType == PageViewType.Continuous)
                {
                    this.view = new Class317(this.view);
                }
                if (viewType == PageViewType.Single)
                {
                    this.view = new Class318(this.view);
                }
                if (this.view != null)
                {
                    this.view.Enum0_0 = this.licenseState;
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

        public bool method_43(string fileName, byte[] data, string password, PageViewType viewType, ref string errorMessage, float zoom = -1f)
        {
            try
            {
                Class6.Class6_0.method_10("TWPDFViewer.LoadDocument start ", Enum2.const_0);
                this.documentPath = fileName;
                this.documentBytes = data;
                errorMessage = "";
                this.method_39();
                Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 1 ", Enum2.const_0);
                if (viewType == PageViewType.Continuous)
                {
                    Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 2a ", Enum2.const_0);
                    this.view = new Class317(fileName, data, password, this.pbDisplayArea, ref zoom, this.customLayout);
                    Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 2b ", Enum2.const_0);
                }
                if (viewType == PageViewType.Single)
                {
                    Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 3a ", Enum2.const_0);
                    this.view = new Class318(fileName, data, password, this.pbDisplayArea, ref zoom, this.customLayout);
                    Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 3b ", Enum2.const_0);
                }
                Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 4 ", Enum2.const_0);
                if (this.view != null)
                {
                    this.view.Boolean_0 = this.Boolean_1;
                    this.view.Color_0 = this.Color_0;
                    this.view.Enum0_0 = this.licenseState;
                }
                Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 5 ", Enum2.const_0);
                this.view.Boolean_1 = this.customLayout;
                this.view.PdfWatermark_0 = this.watermark;
                this.vmethod_3(new DocumentLoadedEventArgs(fileName));
                Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 6 ", Enum2.const_0);
                this.UpdateScrollBars();
                Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 7 ", Enum2.const_0);
                if (this.pbDisplayArea.IsDisposed)
                {
                    Class6.Class6_0.method_10("TWPDFViewer.LoadDocument pbDisplayArea is disposed!", Enum2.const_0);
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
                Class6.Class6_0.method_10("TWPDFViewer.LoadDocument 9 ", Enum2.const_0);
                return true;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                return false;
            }
        }

        public Class321 method_44(int page)
        {
            return this.view.class309_0.list_0[page - 1];
        }

        public PdfWatermark PdfWatermark_0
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
                    this.view.PdfWatermark_0 = value;
                    this.view.vmethod_13(false);
                }
            }
        }

        [Browsable(false)]
        public PdfBookmarkCollection PdfBookmarkCollection_0
        {
            get
            {
                if (this.view == null)
                {
                    return null;
                }
                return this.view.PdfBookmarkCollection_0;
            }
        }

        [Browsable(false)]
        public DocumentPermissions DocumentPermissions_0
        {
            get
            {
                if ((this.view != null) && (this.view.class309_0 != null))
                {
                    return this.view.class309_0.DocumentPermissions;
                }
                return null;
            }
        }

        [Browsable(false)]
        public Dictionary<string, string> Dictionary_0
        {
            get
            {
                if (this.view == null)
                {
                    return new Dictionary<string, string>();
                }
                return this.view.Dictionary_0;
            }
        }

        [Browsable(false)]
        public Dictionary<string, string> Dictionary_1
        {
            get
            {
                return this.view.Dictionary_1;
            }
        }

        [Browsable(false)]
        public List<string> List_1
        {
            get
            {
                return this.view.List_0;
            }
        }

        protected virtual void vmethod_3(DocumentLoadedEventArgs e)
        {
            if (this.documentLoadedHandler != null)
            {
                this.documentLoadedHandler(this, e);
            }
        }

        public void method_45(MouseEventArgs e, bool zoom)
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
                            this.method_32();
                        }
                        else
                        {
                            this.method_33();
                        }
                    }
                }
                else
                {
                    int scroll = this.view.Int32_6 + (-(e.Delta / 2));
                    if (scroll > ((this.view.MaxVerticalScroll - this.vScrollBar.LargeChange) + 1))
                    {
                        scroll = (this.view.MaxVerticalScroll - this.vScrollBar.LargeChange) + 1;
                    }
                    if (scroll < 0)
                    {
                        scroll = 0;
                    }
                    if ((scroll > -5) && (scroll <= this.view.MaxVerticalScroll))
                    {
                        this.view.Int32_6 = scroll;
                    }
                    this.view.vmethod_0();
                    this.method_46();
                }
            }
        }

        [Browsable(false)]
        public bool Boolean_0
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

        [Browsable(false)]
        public bool Boolean_1
        {
            get
            {
                return this.contentProtected;
            }
            set
            {
                this.contentProtected = value;
                if ((this.view != null) && (this.view.Boolean_0 != value))
                {
                    this.view.Boolean_0 = value;
                    if (value)
                    {
                        this.view.method_40();
                        this.Refresh();
                    }
                }
            }
        }

        [Browsable(false)]
        public bool Boolean_2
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
                if (this.view.Boolean_0)
                {
                    return true;
                }
                if (this.view.class309_0 == null)
                {
                    return true;
                }
                if (this.view.class309_0.DocumentPermissions == null)
                {
                    return true;
                }
                return (!this.view.class309_0.DocumentPermissions.ExtractContent || !this.view.class309_0.DocumentPermissions.ExtractContentAccessibility);
            }
        }

        public bool Boolean_3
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

        [Browsable(false)]
        public bool Boolean_4
        {
            get
            {
                List<float> list = this.method_4();
                if (list.Count == 0)
                {
                    return true;
                }
                float num = (float)Math.Round((double)(this.Single_0 * 100f), 2);
                return (list[list.Count - 1] == num);
            }
        }

        [Browsable(false)]
        public bool Boolean_5
        {
            get
            {
                List<float> list = this.method_4();
                if (list.Count == 0)
                {
                    return true;
                }
                float num = (float)Math.Round((double)(this.Single_0 * 100f), 2);
                return (list[0] == num);
            }
        }

        [Browsable(false)]
        public bool Boolean_6
        {
            get
            {
                return (this.view != null);
            }
        }

        public void method_46()
        {
            this.pbDisplayArea.Invalidate();
        }

        public void method_47(int delta)
        {
            this.view.Int32_6 += (int)(delta * this.Single_0);
            this.method_46();
        }

        public void method_48()
        {
            int num = this.view.method_15();
            if (num != -1)
            {
                this.method_52(num, false);
            }
        }

        public void method_49()
        {
            int num = this.view.method_16();
            if (num != -1)
            {
                this.method_52(num, false);
            }
        }

        public bool method_50()
        {
            if (this.view == null)
            {
                return true;
            }
            return (this.view.Int32_4 < 1);
        }

        public bool method_51()
        {
            if (this.view == null)
            {
                return true;
            }
            return (this.view.Int32_4 == (this.view.list_5.Count - 1));
        }

        [Browsable(false)]
        public int Int32_4
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.Int32_4;
                }
                return -1;
            }
        }

        [Browsable(false)]
        public List<int> List_2
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.list_5;
                }
                return new List<int>();
            }
        }

        public void method_52(int page, bool addToHistory = true)
        {
            if (((this.view != null) && (this.view.class309_0 != null)) && ((page >= 1) && (this.view.class309_0.list_0.Count >= page)))
            {
                if (addToHistory && (this.view.Int32_0 != page))
                {
                    this.AddToHistory(page);
                }
                this.view.Int32_0 = page;
                Class321 pageInfo = this.view.class309_0.list_0[page - 1];
                if (this.PageViewType_0 == PageViewType.Single)
                {
                    this.view.vmethod_12(pageInfo);
                    this.hScrollBar.Visible = this.view.Boolean_3;
                    this.vScrollBar.Visible = this.view.Boolean_4;
                }
                this.view.Int32_6 = ((int)pageInfo.Rectangle.Y) - 5;
                this.method_46();
            }
        }

        [Browsable(false)]
        public PageViewType PageViewType_0
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.PageViewType_0;
                }
                return PageViewType.Continuous;
            }
        }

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
        public string String_0
        {
            get
            {
                if (this.view == null)
                {
                    return "";
                }
                return this.view.String_0;
            }
            set
            {
                if (this.view != null)
                {
                    this.view.String_0 = value;
                }
            }
        }

        [Browsable(false)]
        public byte[] Byte_0
        {
            get
            {
                if (this.view == null)
                {
                    return null;
                }
                return this.view.Byte_0;
            }
        }

        [Browsable(false)]
        public string String_1
        {
            get
            {
                if (this.view == null)
                {
                    return "";
                }
                return this.view.String_1;
            }
        }

        [Browsable(false)]
        public float Single_0
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.method_47();
                }
                return 0f;
            }
        }

        public Class0.Enum0 method_0(string name, string key)
        {
            this.licenseState = Class0.smethod_14(name, key, true, Class295.smethod_1(), Class0.Enum0.const_2);
            if (this.view != null)
            {
                this.view.Enum0_0 = this.licenseState;
            }
            return this.licenseState;
        }

        public System.Drawing.Image method_9()
        {
            if (this.view != null)
            {
                return this.view.method_45();
            }
            return null;
        }

        public string method_10()
        {
            if (this.view != null)
            {
                return this.view.method_44();
            }
            return null;
        }

        public void method_11()
        {
            if ((this.view != null) && !this.Boolean_2)
            {
                this.view.method_46();
            }
        }

        protected virtual void vmethod_0(SelectionEventArgs e)
        {
            if (this.selectionHandler != null)
            {
                this.selectionHandler(this, e);
            }
        }

        private void DrawSelection(System.Drawing.Graphics graphics)
        {
            if (!this.Boolean_2)
            {
                bool hasDoubleClick;
                bool isSelecting = ((hasDoubleClick = !this.doubleClickPoint.IsEmpty)) ? false : (!this.selectionStart.Boolean_0 && !this.selectionFinished);
                if (!hasDoubleClick && !isSelecting)
                {
                    if (!this.searchMatch.Boolean_0)
                    {
                        Class323 matchEnd = this.view.method_36(this.searchMatch, this.searchText.Length);
                        this.view.method_21(this.searchMatch, matchEnd, graphics);
                        this.vmethod_0(new SelectionEventArgs(this.view.Int32_5, SelectionType.Text));
                    }
                    else if (this.imageSelected)
                    {
                        this.view.method_20(this.selectedImage, graphics);
                        this.vmethod_0(new SelectionEventArgs(this.view.Int32_5, SelectionType.Image));
                        this.imageSelected = false;
                    }
                    else
                    {
                        this.view.method_24(graphics);
                        this.view.method_25(graphics);
                    }
                }
                else
                {
                    this.method_31();
                    if (hasDoubleClick)
                    {
                        this.view.vmethod_11(graphics, this.doubleClickPoint);
                        this.doubleClickPoint = System.Drawing.Point.Empty;
                    }
                    if (isSelecting)
                    {
                        this.view.method_21(this.selectionStart, this.selectionEnd, graphics);
                    }
                    this.vmethod_0(new SelectionEventArgs(this.view.Int32_5, SelectionType.Text));
                }
            }
        }

        public void method_6(int value)
        {
            if (this.view != null)
            {
                this.view.method_43(value);
                this.method_46();
            }
        }

        public void method_7()
        {
            if ((this.view != null) && !this.Boolean_2)
            {
                this.view.method_41();
                this.method_46();
            }
        }

        public void method_8()
        {
            if (this.view != null)
            {
                this.view.method_40();
                this.method_46();
            }
        }

        public void method_1()
        {
            this.copySelectToolStripMenuItem.Text = Class279.Dictionary_2["COPY_CONTEXT_MENU"];
            this.selectAllTextToolStripMenuItem.Text = Class279.Dictionary_2["SELECT_ALL_TEXT"];
            this.propertiesToolStripMenuItem.Text = Class279.Dictionary_2["PROPERTIES"];
            if (this.view != null)
            {
                this.view.method_1();
            }
        }

        public float method_2()
        {
            List<float> list = this.method_4();
            if (list.Count > 0)
            {
                return list[list.Count - 1];
            }
            return 0f;
        }

        public float method_3()
        {
            List<float> list = this.method_4();
            if (list.Count > 0)
            {
                return list[0];
            }
            return 0f;
        }

        public List<float> method_4()
        {
            List<float> list = new List<float>();
            if (this.view != null)
            {
                float fitZoom = (float)Math.Round((double)(this.method_37() * 100f), 2);
                float maxZoom = (float)Math.Round((double)(this.view.method_48() * 100f), 2);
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
            if (((this.view != null) && (e.Button == MouseButtons.Left)) && !this.Boolean_2)
            {
                this.mouseIsDown = true;
                if (!this.overText && !this.overImage)
                {
                    this.selectionStart = Class323.Class323_0;
                    this.selectionEnd = Class323.Class323_0;
                    this.selectedImage = null;
                    this.imageSelected = false;
                }
                else
                {
                    this.selectionFinished = false;
                    this.view.method_17();
                    if (this.overText)
                    {
                        this.selectionStart = this.view.vmethod_2(e.Location);
                        this.selectionEnd = this.view.vmethod_2(e.Location);
                    }
                    if (this.overImage)
                    {
                        this.selectedImage = this.view.vmethod_10(e.Location);
                        if (this.selectedImage != null)
                        {
                            this.imageSelected = ((Class266)this.selectedImage).Image_0 != null;
                        }
                    }
                }
            }
        }

        private void PanView(System.Drawing.Point point)
        {
            System.Drawing.Point delta = point - (System.Drawing.Size)this.lastMousePoint;
            int vertical = this.view.Int32_6 - delta.Y;
            int horizontal = this.view.Int32_7 - delta.X;
            if (vertical < 0)
            {
                vertical = 0;
            }
            if (horizontal < 0)
            {
                horizontal = 0;
            }
            this.view.Int32_6 = vertical;
            this.view.Int32_7 = horizontal;
            this.method_46();
        }

        private void ExtendSelection(object sender, MouseEventArgs e)
        {
            int bottom, right;
            int dy;
            int dx;
            System.Drawing.Point screenPoint;
            int verticalScroll = this.view.Int32_6;
            int horizontalScroll = this.view.Int32_7;
            System.Drawing.Point location = this.pbDisplayArea.Location;
            bottom = location.Y + this.pbDisplayArea.Height;
            location = this.pbDisplayArea.Location;
            right = location.X + this.pbDisplayArea.Width;
            location = e.Location;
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
                this.view.Int32_6 = verticalScroll;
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
                this.view.Int32_7 = horizontalScroll;
            }
            if (e.Y > bottom)
            {
                this.autoScrolling = true;
                verticalScroll += dy;
                if (verticalScroll > this.view.MaxVerticalScroll)
                {
                    verticalScroll = this.view.MaxVerticalScroll;
                    this.autoScrolling = false;
                }
                this.view.Int32_6 = verticalScroll;
            }
            if (e.X > right)
            {
                this.autoScrolling = true;
                horizontalScroll += dx;
                if (horizontalScroll > this.view.MaxHorizontalScroll)
                {
                    horizontalScroll = this.view.MaxHorizontalScroll;
                    this.autoScrolling = false;
                }
                this.view.Int32_7 = horizontalScroll;
            }
            this.selectionEnd = this.view.vmethod_2(new System.Drawing.Point(e.Location.X - dx, e.Location.Y - dy));
            this.method_46();
            if (this.autoScrolling)
            {
                this.autoScrollArgs = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
                this.autoScrollSender = sender;
            }
        }

        private void pbDisplayArea_MouseMove(object sender, MouseEventArgs e)
        {
            this.vmethod_5(new EventArgs0(e.Location));
            if (this.view != null)
            {
                this.autoScrolling = false;
                if (this.mouseIsDown)
                {
                    if (this.overText && !this.Boolean_2)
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
                    this.overUrlLink = this.view.vmethod_7(e.Location);
                    this.overPageLink = this.view.vmethod_4(e.Location);
                    this.overText = ((!this.overUrlLink && !this.overPageLink) && this.view.vmethod_3(e.Location)) && !this.Boolean_2;
                    this.overImage = ((!this.overText && !this.overPageLink) && (!this.overUrlLink && this.view.vmethod_5(e.Location))) && !this.Boolean_2;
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

        private void autoScrollTimer_Tick(object sender, EventArgs e)
        {
            if (this.autoScrolling)
            {
                this.pbDisplayArea_MouseMove(this.autoScrollSender, this.autoScrollArgs);
            }
        }

        protected virtual void vmethod_4(CurrentPageEventArgs e)
        {
            if (this.currentPageHandler != null)
            {
                this.currentPageHandler(this, e);
            }
        }

        protected virtual void vmethod_5(EventArgs0 e)
        {
            if (this.mouseMovedHandler != null)
            {
                this.mouseMovedHandler(this, e);
            }
        }

        private void pbDisplayArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.view != null)
            {
                if (!this.selectionStart.Boolean_0 && !this.selectionEnd.Boolean_0)
                {
                    this.selectionFinished = true;
                }
                this.mouseIsDown = false;
                this.method_46();
            }
        }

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

        private void pbDisplayArea_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.view != null)
            {
                this.doubleClickPoint = e.Location;
                this.selectionStart = Class323.Class323_0;
                this.selectionEnd = Class323.Class323_0;
                this.view.method_17();
                this.method_46();
            }
        }

        private void pbDisplayArea_MouseClick(object sender, MouseEventArgs e)
        {
            base.Parent.Focus();
            if (this.view != null)
            {
                if (!this.overText || this.Boolean_2)
                {
                    this.selectionStart = Class323.Class323_0;
                    this.selectionEnd = Class323.Class323_0;
                    this.view.List_1.Clear();
                }
                if (!this.overImage || this.Boolean_2)
                {
                    this.view.Class262_0 = null;
                }
                if (e.Button == MouseButtons.Left)
                {
                    if (this.overPageLink)
                    {
                        this.HandleLinkClick(e.Location, this.Int32_0);
                    }
                    if (this.overUrlLink)
                    {
                        this.HandleUrlClick(e.Location, this.Int32_0);
                    }
                    this.method_46();
                }
            }
        }

        private void StartProcess(string fileName, string arguments, string verb, bool hidden = false)
        {
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    if (!File.Exists(fileName))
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
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo = info;
                    process.Start();
                }
            }
            catch
            {
            }
        }

        private void OpenFile(string fileName)
        {
            this.StartProcess(fileName, "", "open", false);
        }

        protected virtual void vmethod_1(LinkClickedEventArgs e)
        {
            if (this.linkClickedHandler != null)
            {
                this.linkClickedHandler(this, e);
            }
        }

        public void method_17(LinkClickedEventArgs linkArgs)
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
                    this.method_52(page, true);
                }
                else if (linkArgs.LinkType == DestinationType.ExecuteURL)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        string target = value;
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
                        this.StartProcess(application, "", "", false);
                    }
                }
            }
        }

        private void HandleUrlClick(System.Drawing.Point point, int page)
        {
            if (this.view != null)
            {
                Class262 link = this.view.vmethod_9(point);
                if (link != null)
                {
                    Class263 urlLink = (Class263)link;
                    this.vmethod_1(new LinkClickedEventArgs(DestinationType.ExecuteURL, urlLink.Url, false));
                }
            }
        }

        private void HandleLinkClick(System.Drawing.Point point, int page)
        {
            if (this.view != null)
            {
                Class262 link = this.view.vmethod_8(point);
                if (link != null)
                {
                    Class271 pageLink = (Class271)link;
                    LinkClickedEventArgs e = new LinkClickedEventArgs(pageLink.Destination_0.Type, pageLink.Destination_0.Value, false);
                    if (pageLink.Destination_0.Type == DestinationType.ScrollToPage)
                    {
                        e.LinkValue = pageLink.Destination_0.PageNumber;
                    }
                    this.vmethod_1(e);
                }
            }
        }

        private void AddToHistory(int page)
        {
            if (this.view.list_5.Count > (this.view.Int32_4 + 1))
            {
                for (int i = this.view.list_5.Count - 1; i > this.view.Int32_4; i--)
                {
                    this.view.list_5.RemoveAt(i);
                }
            }
            if ((this.view.list_5.Count > 0) && (this.view.list_5[this.view.list_5.Count - 1] != page))
            {
                this.view.list_5.Add(page);
                this.view.Int32_4++;
            }
        }
    }
}
