/*
 * The event arguments PdfPrint's print documents raise (PaperSizeResolver for one document,
 * PdfMultiDocumentPrinter for several), with the constructors as they are called.
 */
using System;

namespace ElneVio
{
    public partial class PdfPrint
    {
        public class DocumentPrintBeginEventArgs : EventArgs
        {
            internal DocumentPrintBeginEventArgs(PdfPrintDocument document, string fileName, byte[] content, int totalPages, int pagesToPrint, string printerName, int jobId)
            {
                Document = document; FileName = fileName; Content = content; TotalNumberOfPages = totalPages; NumberOfPagesToPrint = pagesToPrint; PrinterName = printerName; JobId = jobId;
            }
            public PdfPrintDocument Document { get; }
            public string FileName { get; }
            public byte[] Content { get; }
            public int TotalNumberOfPages { get; }
            public int NumberOfPagesToPrint { get; }
            public string PrinterName { get; }
            public int JobId { get; }
        }

        public class DocumentPrintEndEventArgs : EventArgs
        {
            internal DocumentPrintEndEventArgs(PdfPrintDocument document, string fileName, byte[] content, int totalPages, int printedPages, Status status, string printerName, int jobId)
            {
                Document = document; FileName = fileName; Content = content; TotalNumberOfPages = totalPages; NumberOfPrintedPages = printedPages; Status = status; PrinterName = printerName; JobId = jobId;
            }
            public PdfPrintDocument Document { get; }
            public string FileName { get; }
            public byte[] Content { get; }
            public int TotalNumberOfPages { get; }
            public int NumberOfPrintedPages { get; }
            public Status Status { get; }
            public string PrinterName { get; }
            public int JobId { get; }
        }

        public class DocumentPrintPageEventArgs : EventArgs
        {
            internal DocumentPrintPageEventArgs(PdfPrintDocument document, int currentPageIndex, int pageNumber, int pagesToPrint, string printerName, int jobId)
            {
                Document = document; CurrentPageIndex = currentPageIndex; PageNumber = pageNumber; TotalNumberOfPagesToPrint = pagesToPrint; PrinterName = printerName; JobId = jobId;
            }
            public PdfPrintDocument Document { get; }
            /// <summary>Zero-based position of the page in the pages to print.</summary>
            public int CurrentPageIndex { get; }
            /// <summary>One-based page number in the document.</summary>
            public int PageNumber { get; }
            public int TotalNumberOfPagesToPrint { get; }
            public string PrinterName { get; }
            public int JobId { get; }
        }

        public class QueryPageSettingsEventArgs : EventArgs
        {
            internal QueryPageSettingsEventArgs(PdfPrintPageSettings pageSettings, PdfPrintDocument document)
            {
                PageSettings = pageSettings; Document = document;
            }
            public bool Cancel { get; set; }
            public PdfPrintPageSettings PageSettings { get; }
            public PdfPrintDocument Document { get; }
        }

        public class DocumentPageQuerySettingsEventArgs : EventArgs
        {
            internal DocumentPageQuerySettingsEventArgs(PdfPrintDocument document, string fileName, byte[] content, int currentPageIndex, int pageNumber, int pagesToPrint, QueryPageSettingsEventArgs queryPageSettingsEventArgs, string printerName, int jobId)
            {
                Document = document; FileName = fileName; Content = content; CurrentPageIndex = currentPageIndex; PageNumber = pageNumber; TotalNumberOfPagesToPrint = pagesToPrint; QueryPageSettingsEventArgs = queryPageSettingsEventArgs; PrinterName = printerName; JobId = jobId;
            }
            public PdfPrintDocument Document { get; }
            public string FileName { get; }
            public byte[] Content { get; }
            public int CurrentPageIndex { get; }
            public int PageNumber { get; }
            public int TotalNumberOfPagesToPrint { get; }
            public QueryPageSettingsEventArgs QueryPageSettingsEventArgs { get; }
            public string PrinterName { get; }
            public int JobId { get; }
        }

        /// <summary>Where a job of several documents stands.</summary>
        public class MultiDocPrintEventInfo
        {
            public int CurrentDocumentCurrentPrintPageIndex { get; set; }
            public int CurrentDocumentIndex { get; set; }
            public int CurrentDocumentNumberOfPages { get; set; }
            public int CurrentDocumentNumberOfPagesForPrint { get; set; }
            public int CurrentDocumentOriginalPageNumber { get; set; }
            public int MultiDocumentCurrentPrintPageIndex { get; set; }
            public int MultiDocumentNumberOfPagesForPrint { get; set; }
            public int MultiDocumentTotalNumberOfPages { get; set; }
            public int NumberOfDocuments { get; set; }
            public int JobId { get; set; }
            public string JobName { get; set; }
            public PdfPrintDocument CurrentDocument { get; set; }
            public string PrinterName { get; private set; }
            internal void SetPrinterName(string value) { PrinterName = value; }
        }

        public class MultiDocumentPrintBeginEventArgs : EventArgs
        {
            internal MultiDocumentPrintBeginEventArgs(MultiDocPrintEventInfo info) { Info = info; }
            public MultiDocPrintEventInfo Info { get; }
        }

        public class MultiDocumentPrintPageEventArgs : EventArgs
        {
            internal MultiDocumentPrintPageEventArgs(MultiDocPrintEventInfo info) { Info = info; }
            public MultiDocPrintEventInfo Info { get; }
        }

        public class MultiDocumentPrintEndEventArgs : EventArgs
        {
            internal MultiDocumentPrintEndEventArgs(MultiDocPrintEventInfo info, int printedPages, Status status) { Info = info; NumberOfPrintedPages = printedPages; Status = status; }
            public MultiDocPrintEventInfo Info { get; }
            public int NumberOfPrintedPages { get; }
            public Status Status { get; }
        }

        public class MultiDocumentPageQuerySettingsEventArgs : EventArgs
        {
            internal MultiDocumentPageQuerySettingsEventArgs(DocumentPageQuerySettingsEventArgs documentPageQuerySettingsEventArgs, MultiDocPrintEventInfo info)
            {
                DocumentPageQuerySettingsEventArgs = documentPageQuerySettingsEventArgs; Info = info;
            }
            public DocumentPageQuerySettingsEventArgs DocumentPageQuerySettingsEventArgs { get; }
            public MultiDocPrintEventInfo Info { get; }
        }

        public class SingleDocumentPrintBeginEventArgs : EventArgs
        {
            internal SingleDocumentPrintBeginEventArgs(PdfPrintDocument document, string fileName, byte[] content, MultiDocPrintEventInfo info)
            {
                Document = document; FileName = fileName; Content = content; Info = info;
            }
            public PdfPrintDocument Document { get; }
            public string FileName { get; }
            public byte[] Content { get; }
            public MultiDocPrintEventInfo Info { get; }
        }

        public class SingleDocumentPrintEndEventArgs : EventArgs
        {
            internal SingleDocumentPrintEndEventArgs(PdfPrintDocument document, string fileName, byte[] content, MultiDocPrintEventInfo info, int printedPages, Status status)
            {
                Document = document; FileName = fileName; Content = content; Info = info; NumberOfPrintedPages = printedPages; Status = status;
            }
            public PdfPrintDocument Document { get; }
            public string FileName { get; }
            public byte[] Content { get; }
            public MultiDocPrintEventInfo Info { get; }
            public int NumberOfPrintedPages { get; }
            public Status Status { get; }
        }
    }
}
