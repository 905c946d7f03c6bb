using System.Drawing;
using System.Drawing.Printing;

namespace ElneVio
{
    /// <summary>
    /// Collection of settings for a printing a single page (supports only standard printer settings and custom properties).
    /// </summary>
    public class PdfPrintPageSettings
    {
        /// <summary>
        /// Creates a new 'PdfPrintPageSettings'.
        /// </summary>
        public PdfPrintPageSettings()
        {
        }
        internal void SetBounds(Rectangle value)
        {
            _bounds = value;
        }
        private Rectangle _bounds;
        /// <summary>
        /// Gets the boundaries for the selected size and orientation, not accounting for the printer's margins.
        /// </summary>
        public Rectangle Bounds
        {
            get { return _bounds; }
        }
        private bool _color;
        /// <summary>
        /// Gets or sets a value indicating whether the page should be printed in color.
        /// </summary>
        public bool Color
        {
            get { return _color; }
            set { _color = value; }
        }
        internal void SetHardMarginX(float value)
        {
            _hardMarginX = value;
        }
        private float _hardMarginX;
        /// <summary>
        /// Gets the left margin of the printer.
        /// </summary>
        public float HardMarginX
        {
            get { return _hardMarginX; }
        }
        internal void SetHardMarginY(float value)
        {
            _hardMarginY = value;
        }
        private float _hardMarginY;
        /// <summary>
        /// Gets the top margin of the printer.
        /// </summary>
        public float HardMarginY
        {
            get { return _hardMarginY; }
        }
        private bool _landscape;
        /// <summary>
        /// Gets or sets a value indicating whether the page is printed in landscape or portrait orientation.
        /// </summary>
        public bool Landscape
        {
            get { return _landscape; }
            set { _landscape = value; }
        }
        private Margins _margins;
        /// <summary>
        /// Gets or sets the margins for this page.
        /// </summary>
        public Margins Margins
        {
            get { return _margins; }
            set { _margins = value; }
        }
        private PaperSize _paperSize;
        /// <summary>
        /// Gets or sets the size of the paper to print on.
        /// </summary>
        public PaperSize PaperSize
        {
            get { return _paperSize; }
            set { _paperSize = value; }
        }
        internal void SetPrintableArea(RectangleF value)
        {
            _printableArea = value;
        }
        private RectangleF _printableArea;
        /// <summary>
        /// Gets the area within the margins of the page.
        /// </summary>
        public RectangleF PrintableArea
        {
            get { return _printableArea; }
        }
        private PrinterResolution _printerResolution;
        /// <summary>
        /// Gets or sets the printer resolution for the page.
        /// </summary>
        public PrinterResolution PrinterResolution
        {
            get { return _printerResolution; }
            set { _printerResolution = value; }
        }
        private PaperSource _paperSource;
        /// <summary>
        /// Gets or sets the paper tray from which the pages are printed.
        /// </summary>
        public PaperSource PaperSource
        {
            get { return _paperSource; }
            set { _paperSource = value; }
        }
        private PdfPrint.ScaleTypes _scale;
        /// <summary>
        /// Gets or sets a value of type 'PdfPrint.ScaleTypes' indicating how the page is to be scaled when printing.
        /// </summary>
        public PdfPrint.ScaleTypes Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        private int _customScale;
        /// <summary>
        /// Gets or sets the custom scale factor (between 10% and 400%) of the output page.
        /// </summary>
        public int CustomScale
        {
            get { return _customScale; }
            set { _customScale = value; }
        }
        /// <summary>
        /// Returns a copy of a PdfPrintPageSettings object.
        /// </summary>
        /// <returns>A PdfPrintPageSettings object identical to the current instance.</returns>
        public PdfPrintPageSettings Copy()
        {
            PdfPrintPageSettings ret = new PdfPrintPageSettings();

            ret.SetBounds(this.Bounds);
            ret.Color = this.Color;
            ret.SetHardMarginX(this.HardMarginX);
            ret.SetHardMarginY(this.HardMarginY);
            ret.Landscape = this.Landscape;
            ret.Margins = this.Margins;
            ret.PaperSize = this.PaperSize;
            ret.SetPrintableArea(this.PrintableArea);
            ret.PrinterResolution = this.PrinterResolution;
            ret.PaperSource = this.PaperSource;
            ret.Scale = this.Scale;
            ret.CustomScale = this.CustomScale;

            return ret;
        }
    }
}
