using System;

namespace PdfViewerNet
{
    /// <summary>
    /// Sets the event data of the found text event handler.
    /// </summary>
    public class FoundTextEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of 'FoundTextEventArgs'.
        /// </summary>
        /// <param name="text">Text to search.</param>
        /// <param name="isCaseSensitive">true for search the 'text' using a case sensitive pattern or false to search tohe 'text' using insensitive pattern.</param>
        /// <param name="wholeWord">True for search the 'text' pattern inside a whole word.</param>
        /// <param name="isNextDirection">Direction of searched result to search behind or ahead.</param>
        /// <param name="page">The result of this search.</param>
        /// <param name="avoidHighlight">True to skip highlighting the search results.</param>
        public FoundTextEventArgs(string text, bool isCaseSensitive, bool wholeWord, bool isNextDirection, int page, bool avoidHighlight)
        {
            _text = text;
            _isNextDirection = isNextDirection;
            _page = page;
            _avoidHighlight = avoidHighlight;
            _isCaseSensitive = isCaseSensitive;
            _isNextDirection = isNextDirection;
            _wholeWord = wholeWord;
        }
        private string _text;
        /// <summary>
        /// The text to search.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }
        private bool _isNextDirection;
        /// <summary>
        /// True for find next (or complete) search result.
        /// </summary>
        public bool IsNextDirection
        {
            get { return _isNextDirection; }
        }
        private int _page;
        /// <summary>
        /// Gets the resulting search page.
        /// </summary>
        public int Page
        {
            get { return _page; }
        }
        private bool _avoidHighlight;
        /// <summary>
        /// Gets or sets a value indicating whether selected text in document should be highlighted.
        /// </summary>
        public bool AvoidHighlight
        {
            get { return _avoidHighlight; }
            set { _avoidHighlight = value; }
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
        /// Gets a value indicating whether search should be only full word
        /// </summary>
        public bool WholeWord
        {
            get { return _wholeWord; }
        }
    }
}
