/*
 * The viewer's page view types and the data of its selection, zoom and mouse-move events
 * (raised by TWPDFViewer, passed on by PdfViewer).
 */
using System;
using System.Drawing;

namespace PdfViewerNet
{
    /// <summary>
    /// How the viewer shows the document: all pages one below the other, or one page at a time.
    /// </summary>
    public enum PageViewType
    {
        Continuous = 0,
        Single,
    }

    /// <summary>
    /// What a selection holds.
    /// </summary>
    public enum SelectionType
    {
        Text,
        Image,
    }

    /// <summary>
    /// Sets the event data of the selection changed event: number of selected characters and kind.
    /// </summary>
    public class SelectionEventArgs : EventArgs
    {
        public SelectionEventArgs(int count, SelectionType type)
        {
            Count = count;
            Type = type;
        }

        public int Count { get; }

        public SelectionType Type { get; }
    }

    /// <summary>
    /// Sets the event data of the zoom changed event: the new zoom in percent.
    /// </summary>
    public class ZoomEventArgs : EventArgs
    {
        public ZoomEventArgs(float zoom)
        {
            Zoom = zoom;
        }

        public float Zoom { get; }
    }

    /// <summary>
    /// Sets the event data of the page mouse move event: the mouse position on the display area.
    /// </summary>
    public class PageMouseMoveEventArgs : EventArgs
    {
        public PageMouseMoveEventArgs(Point location)
        {
            Location = location;
        }

        public Point Location { get; }
    }
}
