using System;

namespace PdfViewerNet
{
    /// <summary>
    /// Sets the event data of the current page event handler.
    /// </summary>
    public class CurrentPageEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of 'CurrentPageEventArgs'.
        /// </summary>
        /// <param name="currentPage">The current page number.</param>
        public CurrentPageEventArgs(int currentPage)
        {
            CurrentPage = currentPage;
        }
        private int _CurrentPage;
        /// <summary>
        /// Gets or sets a current page number.
        /// </summary>
        public int CurrentPage
        {
            get { return _CurrentPage; }
            set { _CurrentPage = value; }
        }
    }
}
