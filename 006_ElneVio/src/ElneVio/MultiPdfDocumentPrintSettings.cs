/*
 * Holds the documents, job name and printer settings for a single print job made of several PDF
 * documents, and owns the disposal of those documents. The PrinterSettings getter creates its
 * settings lazily through the PdfPrint object passed in with SetPdfPrint, so that object must be
 * set before the first read while no settings have been assigned. Dispose, or else the finalizer,
 * disposes every non-null document in the list and then empties the list.
 */
using System;
using System.Collections.Generic;

namespace ElneVio
{
    /// <summary>This Class represents a List of PDF- Documents wich can be
    /// merged on a single printable page or on separate pages in a
    /// selectable order.
    /// The merging can help to save paper! 
    /// </summary>
    public class MultiPdfDocumentPrintSettings : IDisposable
    {
        #region Private Member
        /// <summary>The Name of the printing task.</summary>
        private string jobName;

        /// <summary>The list of merged PDFs, which will be printed on a single
        /// printable page.</summary>
        private List<SinglePdfDocumentPrintSettings> documentList;

        /// <summary>The PdfPrint object for native printing.</summary>
        private PdfPrint printer;

        /// <summary>The native PrinterSettings object.</summary>
        private System.Drawing.Printing.PrinterSettings printerSettings;
        #endregion

        #region Public Member / Properties
        /// <summary>Gets or sets the job name.</summary>
        /// <value>The job name.</value>
        public string JobName
        {
            get { return this.jobName; }
            set { this.jobName = value; }
        }
        /// <summary>Gets all single PDFs to print it together on a printable page.</summary>
        public List<SinglePdfDocumentPrintSettings> DocumentList
        {
            get { return this.documentList; }
            set { this.documentList = value; }
        }
        /// <summary>Gets the PdfPrint object.</summary>
        internal PdfPrint GetPdfPrint()
        {
            return this.printer;
        }
        /// <summary>Sets the PdfPrint object.</summary>
        internal void SetPdfPrint(PdfPrint value)
        {
            this.printer = value;
        }
        /// <summary>Gets ot sets the printer settings for old printing system.</summary>
        public System.Drawing.Printing.PrinterSettings PrinterSettings
        {
            get
            {
                if (this.printerSettings == null)
                {
                    // Settings are created only when the old printing system is in use; otherwise
                    // the getter returns null until a value is assigned, and once settings exist
                    // the same instance is returned on every later read.
                    if (this.GetPdfPrint().UseOldPrintingSystem)
                    {
                        this.printerSettings = GetPdfPrint().CreatePrinterSettings();
                    }
                }
                return this.printerSettings;
            }
            set
            {
                this.printerSettings = value;
            }
        }
        #endregion

        #region Constructor/Destructor
        /// <summary>Creates a new MultiPdfDocumentPrintSettings object to print multiple PDFs on a single printable page.</summary>
        /// <param name="jobName">The name of the printing task.</param>
        public MultiPdfDocumentPrintSettings(string jobName)
        {
            // The list starts empty and non-null, but the setter can still replace it with null,
            // and the cleanup allows for that.
            this.DocumentList = new List<SinglePdfDocumentPrintSettings>();
            this.JobName = jobName;
        }

        /// <summary>Cleans up the internal data.</summary>
        ~MultiPdfDocumentPrintSettings()
        {
            // The finalizer calls the cleanup directly, so the documents are disposed even when
            // Dispose was never called.
            this.cleanUpUnmanagedResources();
        }
        #endregion

        #region Methods

        /// <summary>Cleans up the unmanaged resources.</summary>
        private void cleanUpUnmanagedResources()
        {
            // Null entries are skipped, and once the documents are disposed the list is cleared so
            // the job no longer refers to them.
            if (this.DocumentList != null)
            {
                foreach (SinglePdfDocumentPrintSettings objSinglePdf in DocumentList)
                {
                    if (objSinglePdf != null)
                    {
                        objSinglePdf.Dispose();
                    }
                }
                this.DocumentList.Clear();
            }
        }

        private bool disposed = false;

        /// <param name="disposing">Set to true to also cleanup other references.</param>
        private void Dispose(bool disposing)
        {
            // The flag makes any second Dispose call do nothing, so documents are not disposed
            // twice through this path.
            if (this.disposed)
            {
                return; // already cleaned up
            }
            if (disposing)
            {
                this.cleanUpUnmanagedResources();
            }

            this.disposed = true;
        }
        /// <summary>Cleans up the data in use and unmanaged resources.</summary>
        public void Dispose()
        {
            // The cleanup runs first, and then finalization is suppressed so the finalizer does
            // not repeat it.
            this.Dispose(true);
            // Finalization Canceled
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
