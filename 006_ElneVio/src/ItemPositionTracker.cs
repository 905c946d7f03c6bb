/*
 * Records where one PDF item starts and ends. The constructor keeps the item, then passes
 * OnItemStart to its ict and OnItemEnd to its icv; each handler copies the event's Position into
 * the matching field. Both positions read zero until their handler has run, and a later call
 * overwrites the earlier value.
 */
using System.Security;

internal sealed class ItemPositionTracker
{
    private PdfEdit.Pdf.PdfItem item;
    private int startPosition;
    private int endPosition;

    public ItemPositionTracker(PdfEdit.Pdf.PdfItem item)
    {
        // Stored first because the next two calls reach the item through GetItem.
        this.SetItem(item);
        this.GetItem().ict(new System.EventHandler<PdfEdit.Pdf.PdfItemEventArgs>(this.OnItemStart));
        this.GetItem().icv(new System.EventHandler<PdfEdit.Pdf.PdfItemEventArgs>(this.OnItemEnd));
    }

    public PdfEdit.Pdf.PdfItem GetItem()
    {
        return this.item;
    }

    private void SetItem(PdfEdit.Pdf.PdfItem value)
    {
        this.item = value;
    }

    public int GetStartPosition()
    {
        return this.startPosition;
    }

    private void SetStartPosition(int value)
    {
        this.startPosition = value;
    }

    public int GetEndPosition()
    {
        return this.endPosition;
    }

    private void SetEndPosition(int value)
    {
        this.endPosition = value;
    }

    private void OnItemStart(object sender, PdfEdit.Pdf.PdfItemEventArgs e)
    {
        this.SetStartPosition(e.Position);
    }

    private void OnItemEnd(object sender, PdfEdit.Pdf.PdfItemEventArgs e)
    {
        this.SetEndPosition(e.Position);
    }
}
