using System;

namespace PdfViewerNet
{
    /// <summary>
    /// Sets the event data of the document saved event handler.
    /// </summary>
    public class DocumentSavedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of 'DocumentSavedEventArgs'.
        /// </summary>
        /// <param name="fileName">Specifies the name of the document to be saved.</param>
        /// <param name="newFileName">Specifies the file name of the document after save.</param>
        public DocumentSavedEventArgs(string fileName, string newFileName)
        {
            FileName = fileName;
            NewFileName = newFileName;
        }
        private string _FileName;
        /// <summary>
        /// Specifies the name of the document to be saved.
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        private string _NewFileName;
        /// <summary>
        /// Gets the file name of the document after save.
        /// </summary>
        public string NewFileName
        {
            get { return _NewFileName; }
            set { _NewFileName = value; }
        }
    }
}
