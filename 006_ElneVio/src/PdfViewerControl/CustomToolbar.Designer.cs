using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ElneVio;
using PdfViewerNet;

namespace PdfViewerControl
{
    internal partial class CustomToolbar : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfViewerControl.CustomToolbar));
            this.lPages = new System.Windows.Forms.Label();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnEmail = new PdfViewerControl.FlatButton();
            this.btnSave = new PdfViewerControl.FlatButton();
            this.customSearchField1 = new PdfViewerControl.CustomSearchField();
            this.separatorSearch = new PdfViewerControl.CustomSeparator();
            this.separatorRotate = new PdfViewerControl.CustomSeparator();
            this.separatorVisited = new PdfViewerControl.CustomSeparator();
            this.separatorPages = new PdfViewerControl.CustomSeparator();
            this.separatorPageViewType = new PdfViewerControl.CustomSeparator();
            this.separatorZoom = new PdfViewerControl.CustomSeparator();
            this.separatorOpenPrint = new PdfViewerControl.CustomSeparator();
            this.btnBookmark = new PdfViewerControl.FlatButton();
            this.btnDocumentInfo = new PdfViewerControl.FlatButton();
            this.cddZoom = new PdfViewerControl.CustomDropDown();
            this.ctbPageNumber = new PdfViewerControl.CustomTextBox();
            this.btnCounterClockwise = new PdfViewerControl.FlatButton();
            this.btnClockwise = new PdfViewerControl.FlatButton();
            this.btnNextView = new PdfViewerControl.FlatButton();
            this.btnPreviousView = new PdfViewerControl.FlatButton();
            this.btnPreviousPage = new PdfViewerControl.FlatButton();
            this.btnNextPage = new PdfViewerControl.FlatButton();
            this.btnMultiPage = new PdfViewerControl.FlatButton();
            this.btnSinglePage = new PdfViewerControl.FlatButton();
            this.btnZoomOut = new PdfViewerControl.FlatButton();
            this.btnZoomIn = new PdfViewerControl.FlatButton();
            this.btnPrint = new PdfViewerControl.FlatButton();
            this.btnOpen = new PdfViewerControl.FlatButton();
            this.SuspendLayout();
            // 
            // lPages
            // 
            this.lPages.AutoSize = true;
            this.lPages.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPages.Location = new System.Drawing.Point(544, 16);
            this.lPages.Name = "lPages";
            this.lPages.Size = new System.Drawing.Size(22, 16);
            this.lPages.TabIndex = 37;
            this.lPages.Tag = "C4|7";
            this.lPages.Text = "/0";
            this.lPages.SizeChanged += new System.EventHandler(this.lPages_SizeChanged);
            // 
            // btnEmail
            // 
            this.btnEmail.BackgroundImage = ButtonImages.email_default;
            this.btnEmail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnEmail.FlatAppearance.BorderSize = 0;
            this.btnEmail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEmail.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnEmail.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnEmail.Location = new System.Drawing.Point(75, 12);
            this.btnEmail.Margin = new System.Windows.Forms.Padding(0);
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Size = new System.Drawing.Size(24, 24);
            this.btnEmail.TabIndex = 56;
            this.btnEmail.Tag = "A3|9";
            this.btnEmail.UseVisualStyleBackColor = false;
            this.btnEmail.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnEmail.Click += new System.EventHandler(this.btnEmail_Click);
            this.btnEmail.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnEmail.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnEmail.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnEmail.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnSave
            // 
            this.btnSave.BackgroundImage = ButtonImages.save_default;
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnSave.Location = new System.Drawing.Point(39, 12);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(24, 24);
            this.btnSave.TabIndex = 55;
            this.btnSave.Tag = "A2|9";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnSave.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnSave.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnSave.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnSave.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // customSearchField1
            // 
            this.customSearchField1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.customSearchField1.AutoSize = true;
            this.customSearchField1.BackColor = System.Drawing.Color.White;
            this.customSearchField1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.customSearchField1.Location = new System.Drawing.Point(965, 10);
            this.customSearchField1.Name = "customSearchField1";
            this.customSearchField1.OriginalHeight = 29;
            this.customSearchField1.Size = new System.Drawing.Size(280, 30);
            this.customSearchField1.TabIndex = 17;
            this.customSearchField1.Tag = "G2|8";
            // 
            // separatorSearch
            // 
            this.separatorSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.separatorSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.separatorSearch.Location = new System.Drawing.Point(952, 12);
            this.separatorSearch.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.separatorSearch.Name = "separatorSearch";
            this.separatorSearch.Size = new System.Drawing.Size(1, 24);
            this.separatorSearch.TabIndex = 54;
            this.separatorSearch.TabStop = false;
            this.separatorSearch.Tag = "G1|3";
            // 
            // separatorRotate
            // 
            this.separatorRotate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.separatorRotate.Location = new System.Drawing.Point(746, 12);
            this.separatorRotate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.separatorRotate.Name = "separatorRotate";
            this.separatorRotate.Size = new System.Drawing.Size(1, 24);
            this.separatorRotate.TabIndex = 53;
            this.separatorRotate.TabStop = false;
            this.separatorRotate.Tag = "E3|4";
            // 
            // separatorVisited
            // 
            this.separatorVisited.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.separatorVisited.Location = new System.Drawing.Point(661, 12);
            this.separatorVisited.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.separatorVisited.Name = "separatorVisited";
            this.separatorVisited.Size = new System.Drawing.Size(1, 24);
            this.separatorVisited.TabIndex = 52;
            this.separatorVisited.TabStop = false;
            this.separatorVisited.Tag = "D3|1";
            // 
            // separatorPages
            // 
            this.separatorPages.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.separatorPages.Location = new System.Drawing.Point(593, 12);
            this.separatorPages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.separatorPages.Name = "separatorPages";
            this.separatorPages.Size = new System.Drawing.Size(1, 24);
            this.separatorPages.TabIndex = 51;
            this.separatorPages.TabStop = false;
            this.separatorPages.Tag = "C5|7";
            // 
            // separatorPageViewType
            // 
            this.separatorPageViewType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.separatorPageViewType.Location = new System.Drawing.Point(424, 12);
            this.separatorPageViewType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.separatorPageViewType.Name = "separatorPageViewType";
            this.separatorPageViewType.Size = new System.Drawing.Size(1, 24);
            this.separatorPageViewType.TabIndex = 50;
            this.separatorPageViewType.TabStop = false;
            this.separatorPageViewType.Tag = "B7|6";
            // 
            // separatorZoom
            // 
            this.separatorZoom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.separatorZoom.Location = new System.Drawing.Point(339, 12);
            this.separatorZoom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.separatorZoom.Name = "separatorZoom";
            this.separatorZoom.Size = new System.Drawing.Size(1, 24);
            this.separatorZoom.TabIndex = 49;
            this.separatorZoom.TabStop = false;
            this.separatorZoom.Tag = "B4|5";
            // 
            // separatorOpenPrint
            // 
            this.separatorOpenPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.separatorOpenPrint.Location = new System.Drawing.Point(147, 12);
            this.separatorOpenPrint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.separatorOpenPrint.Name = "separatorOpenPrint";
            this.separatorOpenPrint.Size = new System.Drawing.Size(1, 24);
            this.separatorOpenPrint.TabIndex = 48;
            this.separatorOpenPrint.TabStop = false;
            this.separatorOpenPrint.Tag = "A5|9";
            // 
            // btnBookmark
            // 
            this.btnBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBookmark.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("bookmark_default")));
            this.btnBookmark.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnBookmark.FlatAppearance.BorderSize = 0;
            this.btnBookmark.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBookmark.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBookmark.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBookmark.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnBookmark.Location = new System.Drawing.Point(916, 12);
            this.btnBookmark.Name = "btnBookmark";
            this.btnBookmark.Size = new System.Drawing.Size(24, 24);
            this.btnBookmark.TabIndex = 16;
            this.btnBookmark.Tag = "F2|3";
            this.btnBookmark.UseVisualStyleBackColor = true;
            this.btnBookmark.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnBookmark.Click += new System.EventHandler(this.btnBookmark_Click);
            this.btnBookmark.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnBookmark.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnBookmark.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnBookmark.MouseLeave += new System.EventHandler(this.btnBookmark_MouseLeave);
            // 
            // btnDocumentInfo
            // 
            this.btnDocumentInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDocumentInfo.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("documentinfo_default")));
            this.btnDocumentInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDocumentInfo.FlatAppearance.BorderSize = 0;
            this.btnDocumentInfo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDocumentInfo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDocumentInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDocumentInfo.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnDocumentInfo.Location = new System.Drawing.Point(880, 12);
            this.btnDocumentInfo.Name = "btnDocumentInfo";
            this.btnDocumentInfo.Size = new System.Drawing.Size(24, 24);
            this.btnDocumentInfo.TabIndex = 15;
            this.btnDocumentInfo.Tag = "F1|2";
            this.btnDocumentInfo.UseVisualStyleBackColor = true;
            this.btnDocumentInfo.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnDocumentInfo.Click += new System.EventHandler(this.btnDocumentInfo_Click);
            this.btnDocumentInfo.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnDocumentInfo.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnDocumentInfo.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnDocumentInfo.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // cddZoom
            // 
            this.cddZoom.AutoSize = true;
            this.cddZoom.BackColor = System.Drawing.Color.White;
            this.cddZoom.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.cddZoom.FitToPage = "";
            this.cddZoom.Location = new System.Drawing.Point(232, 10);
            this.cddZoom.Name = "cddZoom";
            this.cddZoom.OriginalHeight = 30;
            this.cddZoom.Size = new System.Drawing.Size(95, 30);
            this.cddZoom.TabIndex = 5;
            this.cddZoom.Tag = "B3|5";
            this.cddZoom.Value = "100%";
            this.cddZoom.ValueChanged += new System.EventHandler(this.cddZoom_ValueChanged);
            // 
            // ctbPageNumber
            // 
            this.ctbPageNumber.BackColor = System.Drawing.Color.White;
            this.ctbPageNumber.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.ctbPageNumber.Location = new System.Drawing.Point(509, 10);
            this.ctbPageNumber.Name = "ctbPageNumber";
            this.ctbPageNumber.OriginalHeight = 30;
            this.ctbPageNumber.Size = new System.Drawing.Size(32, 30);
            this.ctbPageNumber.TabIndex = 10;
            this.ctbPageNumber.Tag = "C3|7";
            this.ctbPageNumber.Value = "";
            this.ctbPageNumber.ValueChanged += new System.EventHandler(this.ctbPageNumber_ValueChanged);
            // 
            // btnCounterClockwise
            // 
            this.btnCounterClockwise.BackgroundImage = ButtonImages.counterclockwise_default;
            this.btnCounterClockwise.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCounterClockwise.FlatAppearance.BorderSize = 0;
            this.btnCounterClockwise.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCounterClockwise.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCounterClockwise.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCounterClockwise.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnCounterClockwise.Location = new System.Drawing.Point(710, 12);
            this.btnCounterClockwise.Name = "btnCounterClockwise";
            this.btnCounterClockwise.Size = new System.Drawing.Size(24, 24);
            this.btnCounterClockwise.TabIndex = 14;
            this.btnCounterClockwise.Tag = "E2|4";
            this.btnCounterClockwise.UseVisualStyleBackColor = true;
            this.btnCounterClockwise.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnCounterClockwise.Click += new System.EventHandler(this.btnCounterClockwise_Click);
            this.btnCounterClockwise.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnCounterClockwise.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnCounterClockwise.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnCounterClockwise.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnClockwise
            // 
            this.btnClockwise.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("clockwise_default")));
            this.btnClockwise.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnClockwise.FlatAppearance.BorderSize = 0;
            this.btnClockwise.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClockwise.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClockwise.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClockwise.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnClockwise.Location = new System.Drawing.Point(674, 12);
            this.btnClockwise.Name = "btnClockwise";
            this.btnClockwise.Size = new System.Drawing.Size(24, 24);
            this.btnClockwise.TabIndex = 13;
            this.btnClockwise.Tag = "E1|4";
            this.btnClockwise.UseVisualStyleBackColor = true;
            this.btnClockwise.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnClockwise.Click += new System.EventHandler(this.btnClockwise_Click);
            this.btnClockwise.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnClockwise.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnClockwise.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnClockwise.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnNextView
            // 
            this.btnNextView.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("nextview_default")));
            this.btnNextView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnNextView.FlatAppearance.BorderSize = 0;
            this.btnNextView.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnNextView.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnNextView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextView.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnNextView.Location = new System.Drawing.Point(631, 12);
            this.btnNextView.Name = "btnNextView";
            this.btnNextView.Size = new System.Drawing.Size(24, 24);
            this.btnNextView.TabIndex = 12;
            this.btnNextView.Tag = "D2|1";
            this.btnNextView.UseVisualStyleBackColor = true;
            this.btnNextView.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnNextView.Click += new System.EventHandler(this.btnNextView_Click);
            this.btnNextView.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnNextView.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnNextView.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnNextView.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnPreviousView
            // 
            this.btnPreviousView.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("previousview_default")));
            this.btnPreviousView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPreviousView.FlatAppearance.BorderSize = 0;
            this.btnPreviousView.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPreviousView.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPreviousView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreviousView.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnPreviousView.Location = new System.Drawing.Point(603, 12);
            this.btnPreviousView.Name = "btnPreviousView";
            this.btnPreviousView.Size = new System.Drawing.Size(24, 24);
            this.btnPreviousView.TabIndex = 11;
            this.btnPreviousView.Tag = "D1|1";
            this.btnPreviousView.UseVisualStyleBackColor = true;
            this.btnPreviousView.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnPreviousView.Click += new System.EventHandler(this.btnPreviousView_Click);
            this.btnPreviousView.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnPreviousView.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnPreviousView.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnPreviousView.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnPreviousPage
            // 
            this.btnPreviousPage.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("previouspage_default")));
            this.btnPreviousPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPreviousPage.FlatAppearance.BorderSize = 0;
            this.btnPreviousPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPreviousPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPreviousPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreviousPage.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnPreviousPage.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnPreviousPage.Location = new System.Drawing.Point(437, 12);
            this.btnPreviousPage.Margin = new System.Windows.Forms.Padding(0);
            this.btnPreviousPage.Name = "btnPreviousPage";
            this.btnPreviousPage.Size = new System.Drawing.Size(24, 24);
            this.btnPreviousPage.TabIndex = 8;
            this.btnPreviousPage.Tag = "C1|7";
            this.btnPreviousPage.UseVisualStyleBackColor = true;
            this.btnPreviousPage.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnPreviousPage.Click += new System.EventHandler(this.btnPreviousPage_Click);
            this.btnPreviousPage.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnPreviousPage.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnPreviousPage.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnPreviousPage.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnNextPage
            // 
            this.btnNextPage.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("nextpage_default")));
            this.btnNextPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnNextPage.FlatAppearance.BorderSize = 0;
            this.btnNextPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnNextPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnNextPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextPage.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnNextPage.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnNextPage.Location = new System.Drawing.Point(473, 12);
            this.btnNextPage.Margin = new System.Windows.Forms.Padding(0);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new System.Drawing.Size(24, 24);
            this.btnNextPage.TabIndex = 9;
            this.btnNextPage.Tag = "C2|7";
            this.btnNextPage.UseVisualStyleBackColor = true;
            this.btnNextPage.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnNextPage.Click += new System.EventHandler(this.btnNextPage_Click);
            this.btnNextPage.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnNextPage.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnNextPage.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnNextPage.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnMultiPage
            // 
            this.btnMultiPage.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("multipage_default")));
            this.btnMultiPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnMultiPage.FlatAppearance.BorderSize = 0;
            this.btnMultiPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMultiPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMultiPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMultiPage.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnMultiPage.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnMultiPage.Location = new System.Drawing.Point(352, 12);
            this.btnMultiPage.Margin = new System.Windows.Forms.Padding(0);
            this.btnMultiPage.Name = "btnMultiPage";
            this.btnMultiPage.Size = new System.Drawing.Size(24, 24);
            this.btnMultiPage.TabIndex = 6;
            this.btnMultiPage.Tag = "B5|6";
            this.btnMultiPage.UseVisualStyleBackColor = true;
            this.btnMultiPage.EnabledChanged += new System.EventHandler(this.btnMultiPage_EnabledChanged);
            this.btnMultiPage.Click += new System.EventHandler(this.btnMultiPage_Click);
            this.btnMultiPage.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnMultiPage.Leave += new System.EventHandler(this.btnMultiPage_MouseLeave);
            this.btnMultiPage.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnMultiPage.MouseLeave += new System.EventHandler(this.btnMultiPage_MouseLeave);
            // 
            // btnSinglePage
            // 
            this.btnSinglePage.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("singlepage_default")));
            this.btnSinglePage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSinglePage.FlatAppearance.BorderSize = 0;
            this.btnSinglePage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSinglePage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSinglePage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSinglePage.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnSinglePage.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnSinglePage.Location = new System.Drawing.Point(388, 12);
            this.btnSinglePage.Margin = new System.Windows.Forms.Padding(0);
            this.btnSinglePage.Name = "btnSinglePage";
            this.btnSinglePage.Size = new System.Drawing.Size(24, 24);
            this.btnSinglePage.TabIndex = 7;
            this.btnSinglePage.Tag = "B6|6";
            this.btnSinglePage.UseVisualStyleBackColor = true;
            this.btnSinglePage.EnabledChanged += new System.EventHandler(this.btnSinglePage_EnabledChanged);
            this.btnSinglePage.Click += new System.EventHandler(this.btnSinglePage_Click);
            this.btnSinglePage.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnSinglePage.Leave += new System.EventHandler(this.btnSinglePage_MouseLeave);
            this.btnSinglePage.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnSinglePage.MouseLeave += new System.EventHandler(this.btnSinglePage_MouseLeave);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("zoomout_default")));
            this.btnZoomOut.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnZoomOut.FlatAppearance.BorderSize = 0;
            this.btnZoomOut.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnZoomOut.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnZoomOut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZoomOut.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnZoomOut.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnZoomOut.Location = new System.Drawing.Point(196, 12);
            this.btnZoomOut.Margin = new System.Windows.Forms.Padding(0);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(24, 24);
            this.btnZoomOut.TabIndex = 4;
            this.btnZoomOut.Tag = "B2|5";
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            this.btnZoomOut.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnZoomOut.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnZoomOut.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnZoomOut.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("zoomin_default")));
            this.btnZoomIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnZoomIn.FlatAppearance.BorderSize = 0;
            this.btnZoomIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnZoomIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnZoomIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZoomIn.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnZoomIn.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnZoomIn.Location = new System.Drawing.Point(160, 12);
            this.btnZoomIn.Margin = new System.Windows.Forms.Padding(0);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(24, 24);
            this.btnZoomIn.TabIndex = 3;
            this.btnZoomIn.Tag = "B1|5";
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            this.btnZoomIn.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnZoomIn.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnZoomIn.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnZoomIn.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnPrint
            // 
            this.btnPrint.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("print_default")));
            this.btnPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnPrint.Location = new System.Drawing.Point(111, 12);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(0);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(24, 24);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.Tag = "A4|9";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.btnPrint.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnPrint.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnPrint.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnPrint.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // btnOpen
            // 
            this.btnOpen.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnOpen.BackgroundImage = ((System.Drawing.Image)(ButtonImages.ResourceManager.GetObject("open_default")));
            this.btnOpen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            this.btnOpen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnOpen.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnOpen.Location = new System.Drawing.Point(3, 12);
            this.btnOpen.Margin = new System.Windows.Forms.Padding(0);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(24, 24);
            this.btnOpen.TabIndex = 1;
            this.btnOpen.Tag = "A1|9";
            this.btnOpen.UseVisualStyleBackColor = false;
            this.btnOpen.EnabledChanged += new System.EventHandler(this.ToolbarButton_EnabledChanged);
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            this.btnOpen.Enter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnOpen.Leave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            this.btnOpen.MouseEnter += new System.EventHandler(this.ToolbarButton_MouseEnter);
            this.btnOpen.MouseLeave += new System.EventHandler(this.ToolbarButton_MouseLeave);
            // 
            // CustomToolbar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.btnEmail);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.customSearchField1);
            this.Controls.Add(this.separatorSearch);
            this.Controls.Add(this.separatorRotate);
            this.Controls.Add(this.separatorVisited);
            this.Controls.Add(this.separatorPages);
            this.Controls.Add(this.separatorPageViewType);
            this.Controls.Add(this.separatorZoom);
            this.Controls.Add(this.separatorOpenPrint);
            this.Controls.Add(this.btnBookmark);
            this.Controls.Add(this.btnDocumentInfo);
            this.Controls.Add(this.cddZoom);
            this.Controls.Add(this.ctbPageNumber);
            this.Controls.Add(this.btnCounterClockwise);
            this.Controls.Add(this.btnClockwise);
            this.Controls.Add(this.btnNextView);
            this.Controls.Add(this.btnPreviousView);
            this.Controls.Add(this.lPages);
            this.Controls.Add(this.btnPreviousPage);
            this.Controls.Add(this.btnNextPage);
            this.Controls.Add(this.btnMultiPage);
            this.Controls.Add(this.btnSinglePage);
            this.Controls.Add(this.btnZoomOut);
            this.Controls.Add(this.btnZoomIn);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnOpen);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "CustomToolbar";
            this.Size = new System.Drawing.Size(1249, 48);
            this.Load += new System.EventHandler(this.CustomToolbar_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CustomToolbar_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CustomToolbar_MouseClick);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private FlatButton btnCounterClockwise;

        private FlatButton btnClockwise;

        private FlatButton btnNextView;

        private FlatButton btnPreviousView;

        private Label lPages;

        private FlatButton btnPreviousPage;

        private FlatButton btnNextPage;

        private System.IO.Ports.SerialPort serialPort;

        private FlatButton btnMultiPage;

        private FlatButton btnSinglePage;

        private FlatButton btnZoomOut;

        private FlatButton btnZoomIn;

        private FlatButton btnPrint;

        private FlatButton btnOpen;

        private CustomTextBox ctbPageNumber;

        private CustomDropDown cddZoom;

        private CustomSeparator separatorOpenPrint;

        private CustomSeparator separatorZoom;

        private CustomSeparator separatorPageViewType;

        private CustomSeparator separatorPages;

        private CustomSeparator separatorVisited;

        private CustomSeparator separatorRotate;

        private CustomSeparator separatorSearch;

        private CustomSearchField customSearchField1;

        private FlatButton btnDocumentInfo;

        private FlatButton btnBookmark;

        private ToolTip toolTip;

        private FlatButton btnSave;

        private FlatButton btnEmail;

	}

}
