using System;

namespace PdfViewerNet
{
    /// <summary>
    /// Sets the event data of the not found text event handler.
    /// </summary>
    public class NotFoundTextEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of 'NotFoundTextEventArgs'.
        /// </summary>
        /// <param name="text">Text to search.</param>
        /// <param name="isCaseSensitive">true for search the 'text' using a case sensitive pattern or false to search tohe 'text' using insensitive pattern.</param>
        /// <param name="wholeWord">True for search the 'text' pattern inside a whole word.</param>
        /// <param name="isNextDirection">Direction of searched result to search behind or ahead.</param>
        /// <param name="avoidDisplayingDialog">True to display a message dialog.</param>
        public NotFoundTextEventArgs(string text, bool isCaseSensitive, bool wholeWord, bool isNextDirection, bool avoidDisplayingDialog)
        {
            _text = text;
            _isNextDirection = isNextDirection;
            _avoidDisplayingDialog = avoidDisplayingDialog;
            _isCaseSensitive = isCaseSensitive;
            _isNextDirection = isNextDirection;
            _wholeWord = wholeWord;
        }
        private string _text;
        /// <summary>
        /// The text not found in the document when trying to search.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }
        private bool _isNextDirection;
        /// <summary>
        /// True for find next (or complete) search.
        /// </summary>
        public bool IsNextDirection
        {
            get { return _isNextDirection; }
        }
        private bool _avoidDisplayingDialog;
        /// <summary>
        /// Get or set a value indicating whether show dialog will be avoided.
        /// </summary>
        public bool AvoidDisplayingDialog
        {
            get { return _avoidDisplayingDialog; }
            set { _avoidDisplayingDialog = value; }
        }
        private bool _isCaseSensitive;
        /// <summary>
        /// Gets a value indicating whether search should be case sensitive.
        /// </summary>
        public bool IsCaseSensitive
        {
            get { return _isCaseSensitive; }
        }
        private bool _wholeWord;
        /// <summary>
        /// Gets a value indicating whether search should be only full word.
        /// </summary>
        public bool WholeWord
        {
            get { return _wholeWord; }
        }
    }
}
