using System;
using System.Windows.Forms;

namespace ElneVio.PdfViewerNet
{
    /// <summary>
    /// Provides mouse event data on the PDFViewer's display panel.
    /// </summary>
    public class DisplayAreaMouseEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Instantiates a new instance of DisplayAreaMouseEventArgs with a specified initial &lt;see cref="System.Windows.Forms.MouseEventArgs"/&gt; instance.
        /// </summary>
        /// <param name="eventArgs">&lt;see cref="System.Windows.Forms.MouseEventArgs"/&gt; instance that provides initial mouse event data.</param>
        public DisplayAreaMouseEventArgs(MouseEventArgs eventArgs)
        {
            EventArgs = eventArgs;
        }

        #endregion

        #region Public Properties

        private bool cancel;
        /// <summary>
        /// Cancels the posterior operation on the panel (event handler).
        /// </summary>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
        private MouseEventArgs mouseEventArgs;
        /// <summary>
        /// Mouse event data on the panel.
        /// </summary>
        public MouseEventArgs EventArgs
        {
            get { return mouseEventArgs; }
            set { mouseEventArgs = value; }
        }

        #endregion
    }
}
