/// <summary>
/// Wraps dzt in a DocumentResult, hands it to bmi, then returns that same instance.
/// </summary>
internal sealed class PdfDocumentCommand : PdfDocumentOperation {
    public PdfDocumentCommand(EditContext context, ResultSink sink, PdfEdit.Pdf.PdfDocument document) : base(context, sink, document) {}
    internal override OperationResult BuildResult() {
        // Casting via object compiles regardless of dzs's type; a mismatch throws
        // InvalidCastException.
        ResultSink sink = (ResultSink)(object)dzs;
        DocumentResult result = new DocumentResult(dzt);
        sink.bmi(result);
        return result;
    }
}
