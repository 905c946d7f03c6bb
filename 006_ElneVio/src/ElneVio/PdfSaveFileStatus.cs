namespace ElneVio
{
    /// <summary>
    /// Collection of results for converting functions (toTIFF and extractImages).
    /// </summary>
    public class PdfSaveFileStatus
    {
        #region PdfSaveFileResult

        /// <summary>
        /// Results for the conversion to TIFF and extraction of images (Jpeg, png and bmp).
        /// </summary>
        public enum PdfSaveFileResult
        {
            /// <summary>
            /// Conversion or extraction result ok.
            /// </summary>
            OK = 1,
            /// <summary>
            /// The PDF file has no text to convert or the PDF file has no images to extract.
            /// </summary>
            Cancelled = 2,
            /// <summary>
            /// Shows and error (look at the 'status' description).
            /// </summary>
            Error = 3
        }

        #endregion

        /// <summary>
        /// Creates a new 'PdfSaveFileStatus'.
        /// </summary>
        /// <param name="result">Value of type 'PdfSaveFileResult'.</param>
        /// <param name="status">Error message.</param>
        public PdfSaveFileStatus(PdfSaveFileResult result, string status)
        {
            Status = status;
            Result = result;
        }
        private string _Status;
        /// <summary>
        /// Specifies a text error message for the 'PdfSaveFileStatus.Result'.
        /// </summary>
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        private PdfSaveFileResult _Result;
        /// <summary>
        /// Specifies the status for the conversion to TIFF or extraction of images.
        /// </summary>
        public PdfSaveFileResult Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
    }
}
