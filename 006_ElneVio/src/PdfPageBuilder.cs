/*
 * Builds a page descriptor by casting dzs to PageData and copying two of its values into a new
 * PageInfo.
 */
using PdfEdit.Pdf;

internal sealed class PdfPageBuilder : PdfDocumentOperation
{
    public PdfPageBuilder(EditContext context, PageData pageData, PdfDocument document) : base(context, pageData, document)
    {           
    }

    internal override OperationResult CreatePageDescriptor()
    {
        // The explicit cast throws InvalidCastException if dzs holds anything other than PageData.
        PageData b = (PageData)dzs;
        PageInfo c = new PageInfo();
        c.ceu(b.eee());
        c.cew(b.eef());
        return c;
    }
}
