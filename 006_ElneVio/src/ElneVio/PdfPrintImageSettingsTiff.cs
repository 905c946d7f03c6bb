namespace ElneVio
{
    /// <summary>
    /// Collection of settings for converting a PDF file to image may be TIFF only.
    /// </summary>
    public class PdfPrintImageSettingsTiff
    {
        /// <summary>
        /// Create a new 'PdfPrintImageSettingsTiff'.
        /// </summary>
        public PdfPrintImageSettingsTiff()
        {
            FromPage = 1;
            ToPage = 1;
            ZoomFactor = 5;
            ResolutionX = 96;
            ResolutionY = 96;
            ColorType = PdfPrint.ColorType.Original;
            TiffCompression = PdfPrint.TiffCompression.CompressionLZW;
            ColorBits = PdfPrint.ColorBitsType.Bit32;
        }
        private int _FromPage;
        /// <summary>
        /// Specifies the first page to be converted to TIFF(s).
        /// </summary>
        public int FromPage
        {
            get { return _FromPage; }
            set { _FromPage = value; }
        }
        private int _ToPage;
        /// <summary>
        /// Specifies the last page to be converted to TIFF(s).
        /// </summary>
        public int ToPage
        {
            get { return _ToPage; }
            set { _ToPage = value; }
        }
        private int _ZoomFactor;
        /// <summary>
        /// Specifies the factor zoom over the images (after converted).
        /// </summary>
        public int ZoomFactor
        {
            get { return _ZoomFactor; }
            set { _ZoomFactor = value; }
        }
        private float _ResolutionX;
        /// <summary>
        /// Specifies the horizontal resolution for the output file may be from 72 to 300 DPI.
        /// </summary>
        public float ResolutionX
        {
            get { return _ResolutionX; }
            set { _ResolutionX = value; }
        }
        private float _ResolutionY;
        /// <summary>
        /// Specifies the vertical resolution for the output file may be from 72 to 300 DPI.
        /// </summary>
        public float ResolutionY
        {
            get { return _ResolutionY; }
            set { _ResolutionY = value; }
        }
        private PdfPrint.ColorType _ColorType;
        /// <summary>
        /// Specifies the color of the TIFFs images to be created.
        /// </summary>
        public PdfPrint.ColorType ColorType
        {
            get { return _ColorType; }
            set { _ColorType = value; }
        }
        private PdfPrint.TiffCompression _TiffCompression;
        /// <summary>
        /// Specifies the comprssion for the TIFF may be PDF Document, NONE or LZW.
        /// </summary>
        public PdfPrint.TiffCompression TiffCompression
        {
            get { return _TiffCompression; }
            set { _TiffCompression = value; }
        }
        private PdfPrint.ColorBitsType _ColorBits;
        /// <summary>
        /// Specifies the colors bits for the TIFF(s) may be 8, 16, 24 or 32 bits.
        /// </summary>
        public PdfPrint.ColorBitsType ColorBits
        {
            get { return _ColorBits; }
            set { _ColorBits = value; }
        }
    }
}
