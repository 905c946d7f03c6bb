/*
 * The toolbar's image buttons: a plain button that draws no focus rectangle (the designers set
 * the flat style, colours and images).
 */
using System.Windows.Forms;

namespace PdfViewerControl
{
    internal class FlatButton : Button
    {
        protected override bool ShowFocusCues
        {
            get { return false; }
        }
    }
}
