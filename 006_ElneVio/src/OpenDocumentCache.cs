/*
 * Caches opened PDF documents by path, compared without regard to case, storing for each the
 * PdfDocument.xg value from iap(). OpenDocument returns the document from an entry's ibc() when
 * that is not null, and otherwise reopens the file with PdfReader in Import mode and stores a new
 * entry. GetOpenDocuments and ForgetDocumentEntry use ibb() to choose which entries to keep.
 */
using PdfEdit.Pdf;
using PdfEdit.Pdf.IO;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class OpenDocumentCache
{
    private readonly Dictionary<string, PdfDocument.xg> documents;

    public OpenDocumentCache()
    {
        this.documents = new Dictionary<string, PdfDocument.xg>((StringComparer.OrdinalIgnoreCase));
    }

    public void AddDocument(string path, PdfDocument document)
    {
        // Dictionary.Add throws if the path, ignoring case, is already cached.
        this.documents.Add(path, document.iap());
    }

    public void RemoveDocument(string path)
    {
        // Removing a path that is not cached does nothing.
        this.documents.Remove(path);
    }

    public PdfDocument OpenDocument(string path)
    {
        // Asserts that the path starts with a resource-string prefix or is rooted.
        Assertions.Assert(path.StartsWith(ResourceStrings.Lookup(-1508978727)) || Path.IsPathRooted(path), ResourceStrings.Lookup(-1509001195));
        PdfDocument pdfDocument = null;
        PdfDocument.xg entry;
        if (this.documents.TryGetValue(path, out entry))
        {
            pdfDocument = entry.ibc();
            if (pdfDocument == null)
            {
                // An entry whose ibc() is null is dropped so the Add below does not hit a
                // duplicate key.
                this.RemoveDocument(path);
            }
        }
        if (pdfDocument == null)
        {
            pdfDocument = PdfReader.Open(path, PdfDocumentOpenMode.Import);
            this.documents.Add(path, pdfDocument.iap());
        }
        return pdfDocument;
    }

    public PdfDocument[] GetOpenDocuments()
    {
        List<PdfDocument> list = new List<PdfDocument>();
        foreach (PdfDocument.xg entry in this.documents.Values)
        {
            // Only entries whose ibb() is true contribute a document.
            if (entry.ibb())
            {
                list.Add(entry.ibc());
            }
        }
        return list.ToArray();
    }

    public void ForgetDocumentEntry(PdfDocument.xg entry)
    {
        if (entry.ibb())
        {
            // Keys are copied to a list so entries can be removed during the loop; only the first
            // key mapped to the entry is removed.
            foreach (string key in new List<string>(this.documents.Keys))
            {
                if (this.documents[key] == entry)
                {
                    this.documents.Remove(key);
                    break;
                }
            }
        }
        bool removed = true;
        // Each pass removes one entry whose ibb() is false and scans again; the loop ends after a
        // pass that removes nothing.
        while (removed)
        {
            removed = false;
            foreach (string key2 in new List<string>(this.documents.Keys))
            {
                if (!this.documents[key2].ibb())
                {
                    this.documents.Remove(key2);
                    removed = true;
                    break;
                }
            }
        }
    }
}
