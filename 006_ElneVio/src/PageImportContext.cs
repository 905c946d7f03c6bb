/*
 * Holds the state for importing pages from one source PDF document into a target document. The
 * target is kept directly, but the source is reached only through the handle returned by
 * sourceDocument.iap(), which may later report it as unavailable. There is one form XObject slot
 * per source page, plus a map from source object IDs to PdfReference values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PdfEdit.Drawing;
using PdfEdit.Pdf;
using PdfEdit.Pdf.Advanced;

internal sealed class PageImportContext
{
    private readonly PdfFormXObject[] formXObjects;
    private readonly PdfDocument targetDocument;
    private readonly PdfDocument.xg sourceDocumentHandle;
    /// <summary>
    /// Keys are the ID's ToString() text, so two IDs that format to the same text share one entry.
    /// </summary>
    private readonly Dictionary<string, PdfReference> references = new Dictionary<string, PdfReference>();

    public PageImportContext(PdfDocument targetDocument, PdfDocument sourceDocument)
    {
        if (targetDocument == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1508990780));
        }

        if (sourceDocument == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1508990769));
        }

        this.targetDocument = targetDocument;
        this.sourceDocumentHandle = sourceDocument.iap();
        // One slot per source page, each null until SetFormXObject fills it.
        this.formXObjects = new PdfFormXObject[sourceDocument.PageCount];
    }

    public PdfDocument GetTargetDocument()
    {
        return this.targetDocument;
    }

    public PdfDocument GetSourceDocument()
    {
        var alive = this.sourceDocumentHandle.ibb();
        PdfDocument result;
        // When the handle's ibb() check fails, null is returned instead of the document, so
        // callers must handle null.
        if (!alive)
        {
            result = null;
        }
        else
        {
            result = this.sourceDocumentHandle.ibc();
        }

        return result;
    }

    public PdfFormXObject GetFormXObject(int pageNumber)
    {
        // Page numbers are 1-based, so page 1 uses slot 0. Page 0 or a number above the source
        // page count throws IndexOutOfRangeException.
        return this.formXObjects[pageNumber - 1];
    }

    public void SetFormXObject(int pageNumber, PdfFormXObject formXObject)
    {
        this.formXObjects[pageNumber - 1] = formXObject;
    }

    public bool ContainsReference(PdfObjectID objectId)
    {
        return this.references.ContainsKey(objectId.ToString());
    }

    public void AddReference(PdfObjectID objectId, PdfReference reference)
    {
        // Indexer assignment replaces an existing entry for the same ID instead of throwing.
        this.references[objectId.ToString()] = reference;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown ID, so check ContainsReference first.
    /// </summary>
    [IndexerName("Reference")]
    public PdfReference this[PdfObjectID objectId] => this.references[objectId.ToString()];
}
