using System;

namespace PdfViewerNet
{
    /// <summary>
    /// Sets the event data of the document closed event handler.
    /// </summary>
    public class DocumentClosedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of 'DocumentClosedEventArgs'.
        /// </summary>
        /// <param name="closedFileName">Specifies the file name of the closed document.</param>
        public DocumentClosedEventArgs(string closedFileName)
        {
            ClosedFileName = closedFileName;
        }
        private string _closedFileName;
        /// <summary>
        /// Gets the file name of the closed document.
        /// </summary>
        public string ClosedFileName
        {
            get { return _closedFileName; }
            set { _closedFileName = value; }
        }
    }
}
