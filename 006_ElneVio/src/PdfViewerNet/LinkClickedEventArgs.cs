using System;
using ElneVio;

namespace PdfViewerNet
{
    /// <summary>
    /// Sets the event data of the link clicked event handler (when a "V" mouse is found while moving inside)
    /// </summary>
    public class LinkClickedEventArgs : EventArgs
    {

        /// <summary>
        /// Creates a new instance of 'LinkClickedEventArgs'.
        /// </summary>
        /// <param name="linkType">The type of link clicked.</param>
        /// <param name="linkValue">The value of the link clicked on the moves above.</param>
        /// <param name="cancel">Value to cancel (save CPU).</param>
        public LinkClickedEventArgs(DestinationType linkType, object linkValue, bool cancel)
        {
            this.LinkType = linkType;
            this.LinkValue = linkValue;
            this.Cancel = cancel;
        }
        private DestinationType _linkType;
        /// <summary>
        /// Specifies the type of link found into the document on the bookmarks or content (not comments or forms).
        /// </summary>
        public DestinationType LinkType
        {
            get { return _linkType; }
            set { _linkType = value; }
        }
        private object _linkValue;
        /// <summary>
        /// Gets or sets a value which is the destination of the link (just for LinkType 'Uri' or 'Locarfile' are useful).
        /// </summary>
        public object LinkValue
        {
            get { return _linkValue; }
            set { _linkValue = value; }
        }
        private bool _cancel;
        /// <summary>
        /// Gets or sets value to cancel (save CPU).
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
