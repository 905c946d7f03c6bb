using System;

namespace PdfViewerNet
{
    /// <summary>
    /// Sets the event data of the document loaded event handler .
    /// </summary>
    public class DocumentLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of 'DocumentLoadedEventArgs'.
        /// </summary>
        /// <param name="fileName">Specifies the file name of the document loaded.</param>
        public DocumentLoadedEventArgs(string fileName)
        {
            FileName = fileName;
        }

        private string _FileName;
        /// <summary>
        /// Gets or sets the file name of the document loaded.
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
    }
}
