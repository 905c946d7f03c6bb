using System;
using System.Collections.ObjectModel;

namespace ElneVio
{
    /// <summary>
    /// Represents a bookmark in PDF document.
    /// </summary>
    public class PdfBookmark
    {
        private IntPtr m_pHandle;        
        private string m_Title;
        private PdfBookmarkCollection m_pChildren;
        private Destination m_Destination;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBookmark"/> class.
        /// </summary>
        public PdfBookmark(PdfDestination destination, PdfAction action)
        {
            SetChildren(new PdfBookmarkCollection());            
            m_Destination = new Destination(destination, action);
        }

        /// <summary>
        /// Gets or sets a pointer to the internal PDF bookmark structure.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return m_pHandle;
            }
            set
            {
                m_pHandle = value;
            }            
        }
        
        /// <summary>
        /// Gets a title of the bookmark.
        /// </summary>
        public string Title
        {
            get
            {
                return m_Title;
            }
        }

        /// <summary>
        /// Sets title for the bookmark.
        /// </summary>
        /// <param name="title">Title</param>
        internal void SetTitle(string title)
        {
            m_Title = title;
        }

        /// <summary>
        /// Gets the collection of the bookmark children.
        /// </summary>
        public PdfBookmarkCollection Children 
        {
            get
            {
                return m_pChildren;
            }
        }

        /// <summary>
        /// Sets the collection of the bookmark children.
        /// </summary>
        private void SetChildren(PdfBookmarkCollection list)
        {
            m_pChildren = list;
        }

        /// <summary>
        /// Returns destination and action of the bookmark.
        /// </summary>
        public Destination Destination
        {
            get
            {
                return m_Destination;
            }
        }

        /// <summary>
        /// Returns title of the bookmark.
        /// </summary>
        public override string ToString()
        {
            return this.Title;
        }
    }

    /// <summary>
    /// Represents a collection of bookmarks in PDF document.
    /// </summary>
    public class PdfBookmarkCollection : Collection<PdfBookmark>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBookmarkCollection"/> class.
        /// </summary>
        public PdfBookmarkCollection()
        { }
    }
}
