/*
 * Prints a queue of PDF documents as a single System.Drawing.Printing job, each with its own
 * printer settings, page selection, scaling, orientation and watermark options. The constructor
 * flattens the input into one list in which each document appears once per requested copy.
 * OnBeginPrint, OnQueryPageSettings and OnPrintPage then walk that list with a document index and
 * a selected-page index, which IncrementPrintIndex advances after every drawn page. Settings flow
 * from RaiseSingleDocumentPrintBegin into defaultPageSettings, are copied into currentPageSettings
 * for each page, and are read when the page is rendered. Subscribers registered through the
 * Add/Remove methods hear when the job, each document and each page start or finish, and they can
 * alter or cancel a page's settings. ValueBinding is a separate holder of a name, a raw pointer
 * and a type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;

using ElneVio;
using static ElneVio.PdfPrint;


/// <summary>
///This printdocument will print the pdf documents specified in all the SinglePdfDocumentPrintSettings objects, using each one of their print parameters.
///</summary>
internal sealed class PdfMultiDocumentPrinter: PrintDocument
{
	/// <summary>
	/// Backing delegates for the seven notifications; they are changed only through the Add/Remove
	/// methods and invoked only through the matching Raise methods.
	/// </summary>
	private EventHandler<MultiDocumentPrintBeginEventArgs> multiDocumentPrintBegin;

	private EventHandler<MultiDocumentPrintEndEventArgs> multiDocumentPrintEnd;

	private EventHandler<SingleDocumentPrintBeginEventArgs> singleDocumentPrintBegin;

	private EventHandler<SingleDocumentPrintEndEventArgs> singleDocumentPrintEnd;

	private EventHandler<MultiDocumentPrintPageEventArgs> multiDocumentPrintPage;

	private EventHandler<MultiDocumentPrintPageEventArgs> multiDocumentPostPrintPage;

	private EventHandler<MultiDocumentPageQuerySettingsEventArgs> multiDocumentQuerySettings;

	/// <summary>
	/// Flattened print queue: the same SinglePdfDocumentPrintSettings object is repeated once per
	/// copy, so positions in this list, not distinct documents, drive every index and total below.
	/// </summary>
	private List<SinglePdfDocumentPrintSettings> documents = new List<SinglePdfDocumentPrintSettings>();

	/// <summary>
	/// Passed straight to PageRenderer.PrintPage with each entry's own Watermark.
	/// </summary>
	public bool UseWatermark;

	/// <summary>
	/// After the last page has been drawn, IncrementPrintIndex leaves this at -1, and OnEndPrint
	/// clamps it back to 0.
	/// </summary>
	private int currentPageIndex; //page index

	private int multiDocumentPageIndex; //sum of all pages printed from the first to the last document

	private int currentDocumentIndex; //document index

	/// <summary>
	/// This class only ever sets it to PRINTING_CANCELLED; otherwise it keeps whatever value it
	/// already held when the end event reports it.
	/// </summary>
	public Status PrintStatus;

	private string jobName = string.Empty;

	/// <summary>
	/// Incremented only at the very end of OnPrintPage, after the post-page event, and compared in
	/// OnEndPrint with the total of selected pages.
	/// </summary>
	private int printedPageCount; //sum of pages successfully printed

	/// <summary>
	/// Reset to 0 each time OnPrintPage detects that the document index moved on.
	/// </summary>
	private int currentDocumentPageCount; //pages of current document

	/// <summary>
	/// Set when a query-settings subscriber cancels; OnPrintPage then ends the job and OnEndPrint
	/// reports PRINTING_CANCELLED.
	/// </summary>
	internal bool cancelledByUser;

	/// <summary>
	/// Selects the list entry whose printer settings are cloned in OnBeginPrint and whose Copies
	/// value is restored in OnEndPrint.
	/// </summary>
	private int copyIndex;

	/// <summary>
	/// Copies value saved by SetPrinterSettings so that ResetPrinterSettings can write it back.
	/// </summary>
	private short originalCopies;

	private bool nothingToPrint; //when true, we won't print any document.

	/// <summary>
	/// Rebuilt from the current entry's printer settings each time a document begins;
	/// OnQueryPageSettings copies it for every page.
	/// </summary>
	private PdfPrintPageSettings defaultPageSettings;

	/// <summary>
	/// Per-page settings built in OnQueryPageSettings and read by OnPrintPage for scale, custom
	/// scale and margins.
	/// </summary>
	private PdfPrintPageSettings currentPageSettings;

	/// <summary>
	/// Lives for the whole job and is passed by reference to PaperSizeResolver, keyed by a page's
	/// size at 72 DPI.
	/// </summary>
	private Dictionary<SizeF, PaperSize> paperSizeCache = new Dictionary<SizeF, PaperSize>();



	/// <param name="multiDocumentPrintSettings">documents to be printed.</param>
	public PdfMultiDocumentPrinter(MultiPdfDocumentPrintSettings multiDocumentPrintSettings)
	{
		// A null argument is rejected before any field is filled in.
		if (multiDocumentPrintSettings == null)
		{
			throw new ArgumentNullException("multiDocumentPrintSettings");
		}

		//copy field value from multiple document print settings.
		this.jobName = multiDocumentPrintSettings.JobName;

		this.PrintController = new StandardPrintController();

		//we'll create a single list with all the documents to print, and process them following this list.
		List<SinglePdfDocumentPrintSettings> printList = new List<SinglePdfDocumentPrintSettings>();

		//loop through each object to calculate the printing range
		foreach (SinglePdfDocumentPrintSettings printDocumentAndPrinterSettings in multiDocumentPrintSettings.DocumentList)
		{
            // The entry's selected page list is handed by reference to
            // PageRangeCalculator.Calculate along with its Pages, RangeType, real page count and
            // printer settings.
            List<int> lstPages = printDocumentAndPrinterSettings.GetSelectedPages();
            PageRangeCalculator.Calculate(ref lstPages, printDocumentAndPrinterSettings.Pages, 
                                                 printDocumentAndPrinterSettings.RangeType, 
                                                 printDocumentAndPrinterSettings.GetPrintDocument().Pages.Count, 
                                                 printDocumentAndPrinterSettings.PrinterSettings);

			// With no printer settings the entry is queued once; with Copies of 3 the same entry
			// is added three times in a row, and with 0 it is not queued at all.
			int copies = printDocumentAndPrinterSettings.PrinterSettings == null ? 1 : printDocumentAndPrinterSettings.PrinterSettings.Copies;
			for (int i = 0; i < copies; i++)
			{
				//fill the list.
				printList.Add(printDocumentAndPrinterSettings);
			}
		}
		// From here on only the flattened list is used, so two copies of one document count as two
		// documents in every event and total.
		this.documents = printList;
		// An empty input list, or one where every Copies value is 0, leaves nothing queued; every
		// print callback then cancels at once.
		this.nothingToPrint = this.documents.Count == 0;
	}

	#region Events.

	public void AddMultiDocumentBeginHandler(EventHandler<MultiDocumentPrintBeginEventArgs> value)
	{
		// Lock-free subscribe: read the delegate, combine the new handler into it, and store the
		// result only if the field still holds the value that was read; if another thread changed
		// it in between, retry with the new value.
		EventHandler<MultiDocumentPrintBeginEventArgs> current = this.multiDocumentPrintBegin;
		EventHandler<MultiDocumentPrintBeginEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPrintBeginEventArgs> updated = (EventHandler<MultiDocumentPrintBeginEventArgs>)Delegate.Combine(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPrintBeginEventArgs>>(ref this.multiDocumentPrintBegin, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void RemoveMultiDocumentBeginHandler(EventHandler<MultiDocumentPrintBeginEventArgs> value)
	{
		// Same compare-and-retry loop as the add methods, but Delegate.Remove drops the handler;
		// removing one that was never added leaves the field as it was.
		EventHandler<MultiDocumentPrintBeginEventArgs> current = this.multiDocumentPrintBegin;
		EventHandler<MultiDocumentPrintBeginEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPrintBeginEventArgs> updated = (EventHandler<MultiDocumentPrintBeginEventArgs>)Delegate.Remove(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPrintBeginEventArgs>>(ref this.multiDocumentPrintBegin, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void AddMultiDocumentEndHandler(EventHandler<MultiDocumentPrintEndEventArgs> value)
	{
		EventHandler<MultiDocumentPrintEndEventArgs> current = this.multiDocumentPrintEnd;
		EventHandler<MultiDocumentPrintEndEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPrintEndEventArgs> updated = (EventHandler<MultiDocumentPrintEndEventArgs>)Delegate.Combine(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPrintEndEventArgs>>(ref this.multiDocumentPrintEnd, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void RemoveMultiDocumentEndHandler(EventHandler<MultiDocumentPrintEndEventArgs> value)
	{
		EventHandler<MultiDocumentPrintEndEventArgs> current = this.multiDocumentPrintEnd;
		EventHandler<MultiDocumentPrintEndEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPrintEndEventArgs> updated = (EventHandler<MultiDocumentPrintEndEventArgs>)Delegate.Remove(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPrintEndEventArgs>>(ref this.multiDocumentPrintEnd, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void AddSingleDocumentBeginHandler(EventHandler<SingleDocumentPrintBeginEventArgs> value)
	{
		EventHandler<SingleDocumentPrintBeginEventArgs> current = this.singleDocumentPrintBegin;
		EventHandler<SingleDocumentPrintBeginEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<SingleDocumentPrintBeginEventArgs> updated = (EventHandler<SingleDocumentPrintBeginEventArgs>)Delegate.Combine(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<SingleDocumentPrintBeginEventArgs>>(ref this.singleDocumentPrintBegin, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void RemoveSingleDocumentBeginHandler(EventHandler<SingleDocumentPrintBeginEventArgs> value)
	{
		EventHandler<SingleDocumentPrintBeginEventArgs> current = this.singleDocumentPrintBegin;
		EventHandler<SingleDocumentPrintBeginEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<SingleDocumentPrintBeginEventArgs> updated = (EventHandler<SingleDocumentPrintBeginEventArgs>)Delegate.Remove(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<SingleDocumentPrintBeginEventArgs>>(ref this.singleDocumentPrintBegin, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void AddSingleDocumentEndHandler(EventHandler<SingleDocumentPrintEndEventArgs> value)
	{
		EventHandler<SingleDocumentPrintEndEventArgs> current = this.singleDocumentPrintEnd;
		EventHandler<SingleDocumentPrintEndEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<SingleDocumentPrintEndEventArgs> updated = (EventHandler<SingleDocumentPrintEndEventArgs>)Delegate.Combine(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<SingleDocumentPrintEndEventArgs>>(ref this.singleDocumentPrintEnd, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void RemoveSingleDocumentEndHandler(EventHandler<SingleDocumentPrintEndEventArgs> value)
	{
		EventHandler<SingleDocumentPrintEndEventArgs> current = this.singleDocumentPrintEnd;
		EventHandler<SingleDocumentPrintEndEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<SingleDocumentPrintEndEventArgs> updated = (EventHandler<SingleDocumentPrintEndEventArgs>)Delegate.Remove(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<SingleDocumentPrintEndEventArgs>>(ref this.singleDocumentPrintEnd, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void AddMultiDocumentPageHandler(EventHandler<MultiDocumentPrintPageEventArgs> value)
	{
		EventHandler<MultiDocumentPrintPageEventArgs> current = this.multiDocumentPrintPage;
		EventHandler<MultiDocumentPrintPageEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPrintPageEventArgs> updated = (EventHandler<MultiDocumentPrintPageEventArgs>)Delegate.Combine(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPrintPageEventArgs>>(ref this.multiDocumentPrintPage, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void RemoveMultiDocumentPageHandler(EventHandler<MultiDocumentPrintPageEventArgs> value)
	{
		EventHandler<MultiDocumentPrintPageEventArgs> current = this.multiDocumentPrintPage;
		EventHandler<MultiDocumentPrintPageEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPrintPageEventArgs> updated = (EventHandler<MultiDocumentPrintPageEventArgs>)Delegate.Remove(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPrintPageEventArgs>>(ref this.multiDocumentPrintPage, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void AddMultiDocumentPostPageHandler(EventHandler<MultiDocumentPrintPageEventArgs> value)
	{
		EventHandler<MultiDocumentPrintPageEventArgs> current = this.multiDocumentPostPrintPage;
		EventHandler<MultiDocumentPrintPageEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPrintPageEventArgs> updated = (EventHandler<MultiDocumentPrintPageEventArgs>)Delegate.Combine(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPrintPageEventArgs>>(ref this.multiDocumentPostPrintPage, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void RemoveMultiDocumentPostPageHandler(EventHandler<MultiDocumentPrintPageEventArgs> value)
	{
		EventHandler<MultiDocumentPrintPageEventArgs> current = this.multiDocumentPostPrintPage;
		EventHandler<MultiDocumentPrintPageEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPrintPageEventArgs> updated = (EventHandler<MultiDocumentPrintPageEventArgs>)Delegate.Remove(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPrintPageEventArgs>>(ref this.multiDocumentPostPrintPage, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void AddMultiDocumentQuerySettingsHandler(EventHandler<MultiDocumentPageQuerySettingsEventArgs> value)
	{
		EventHandler<MultiDocumentPageQuerySettingsEventArgs> current = this.multiDocumentQuerySettings;
		EventHandler<MultiDocumentPageQuerySettingsEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPageQuerySettingsEventArgs> updated = (EventHandler<MultiDocumentPageQuerySettingsEventArgs>)Delegate.Combine(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPageQuerySettingsEventArgs>>(ref this.multiDocumentQuerySettings, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	public void RemoveMultiDocumentQuerySettingsHandler(EventHandler<MultiDocumentPageQuerySettingsEventArgs> value)
	{
		EventHandler<MultiDocumentPageQuerySettingsEventArgs> current = this.multiDocumentQuerySettings;
		EventHandler<MultiDocumentPageQuerySettingsEventArgs> comparand;
		do
		{
			comparand = current;
			EventHandler<MultiDocumentPageQuerySettingsEventArgs> updated = (EventHandler<MultiDocumentPageQuerySettingsEventArgs>)Delegate.Remove(comparand, value);
			current = System.Threading.Interlocked.CompareExchange<EventHandler<MultiDocumentPageQuerySettingsEventArgs>>(ref this.multiDocumentQuerySettings, updated, comparand);
		}
		while ((object)current != (object)comparand);
	}

	protected void RaiseMultiDocumentPrintPage(MultiDocumentPrintPageEventArgs e)
	{
		// The delegate is copied to a local first, so a concurrent unsubscribe cannot make it null
		// between the check and the call; every Raise method follows this pattern.
		EventHandler<MultiDocumentPrintPageEventArgs> handler = this.multiDocumentPrintPage;
		if (handler != null)
		{
			handler(this, e);
		}

	}

	protected void RaiseMultiDocumentPostPrintPage(MultiDocumentPrintPageEventArgs e)
	{
		EventHandler<MultiDocumentPrintPageEventArgs> handler = this.multiDocumentPostPrintPage;
		if (handler != null)
		{
			handler(this, e);
		}
	}

	protected void RaiseMultiDocumentPrintBegin(MultiDocumentPrintBeginEventArgs e)
	{
		EventHandler<MultiDocumentPrintBeginEventArgs> handler = this.multiDocumentPrintBegin;
		if (handler != null)
		{
			handler(this, e);
		}
	}

	protected void RaiseMultiDocumentPrintEnd(MultiDocumentPrintEndEventArgs e)
	{
		EventHandler<MultiDocumentPrintEndEventArgs> handler = this.multiDocumentPrintEnd;
		if (handler != null)
		{
			handler(this, e);
		}
	}

	/// <summary>
	/// Switches the job to the current entry's printer settings and rebuilds defaultPageSettings
	/// before subscribers run, so OnQueryPageSettings for the document's first page already sees
	/// them.
	/// </summary>
	protected void RaiseSingleDocumentPrintBegin(SingleDocumentPrintBeginEventArgs e)
	{
		//Update the PrintSettings before calling delegate.
		this.PrinterSettings = documents[currentDocumentIndex].PrinterSettings;

		//copy the page settings.
		this.defaultPageSettings = PageSettingsUtil.ConvertFromStandardPageSettings(this.PrinterSettings.DefaultPageSettings);

		EventHandler<SingleDocumentPrintBeginEventArgs> handler = this.singleDocumentPrintBegin;
		if (handler != null)
		{
			handler(this, e);
		}


	}

	protected void RaiseSingleDocumentPrintEnd(SingleDocumentPrintEndEventArgs e)
	{
		EventHandler<SingleDocumentPrintEndEventArgs> handler = this.singleDocumentPrintEnd;
		if (handler != null)
		{
			handler(this, e);
		}
	}



	public void RaiseMultiDocumentQuerySettings(MultiDocumentPageQuerySettingsEventArgs e)
	{
		EventHandler<MultiDocumentPageQuerySettingsEventArgs> handler = this.multiDocumentQuerySettings;
		if (handler != null)
		{
			handler(this, e);
		}

	}

	#endregion

	/// <summary>
	/// Get sum of all the pages in all the documents.
	/// </summary>
	private int GetTotalPageCount()
	{
		// Counts every page of every queued entry whether or not it is selected; a 10-page
		// document queued twice adds 20.
		int totalCount = 0;

		foreach (SinglePdfDocumentPrintSettings pdfPrintDocumentAndPrintSettings in this.documents)
		{
			totalCount += pdfPrintDocumentAndPrintSettings.GetPrintDocument().Pages.Count;
		}

		return totalCount;
	}

	/// <summary>
	/// Get sum of all the PrintPage pages of all the pdf documents respectively
	/// </summary>
	/// <returns>a sum of the print pages in PrintPages property of all the PdfPrintDocument object in the MultiPdfDocumentPrintSettings Object</returns>
	private int GetTotalNumberOfPagesForPrint()
	{
		// Counts only selected pages, e.g. pages 2, 5 and 7 of a document queued twice add 6.
		int totalCount = 0;

		foreach (SinglePdfDocumentPrintSettings pdfPrintDocumentAndPrintSettings in this.documents)
		{
            totalCount += pdfPrintDocumentAndPrintSettings.GetSelectedPages().Count;
		}

		return totalCount;
	}

	private MultiDocPrintEventInfo GetMultiDocPrintEventInfo()
	{
		// Builds a fresh snapshot of the current position and totals each time it is called;
		// callers in OnPrintPage rely on it not following later index changes.
		MultiDocPrintEventInfo multiDocPrintEventInfo = new MultiDocPrintEventInfo();
		multiDocPrintEventInfo.CurrentDocumentCurrentPrintPageIndex = this.currentPageIndex;
		multiDocPrintEventInfo.CurrentDocumentIndex = this.currentDocumentIndex;
		multiDocPrintEventInfo.CurrentDocument = this.documents[this.currentDocumentIndex].GetPrintDocument();
		multiDocPrintEventInfo.CurrentDocumentNumberOfPages = this.documents[this.currentDocumentIndex].GetPrintDocument().Pages.Count;
		multiDocPrintEventInfo.CurrentDocumentNumberOfPagesForPrint = this.documents[this.currentDocumentIndex].GetSelectedPages().Count;
		if (multiDocPrintEventInfo.CurrentDocumentNumberOfPagesForPrint > 0)
		{
            // The selected pages hold 1-based page numbers, so with selected pages [2, 5, 7] and
            // currentPageIndex 1 this reports page 5.
            multiDocPrintEventInfo.CurrentDocumentOriginalPageNumber = this.documents[this.currentDocumentIndex].GetSelectedPages()[currentPageIndex];  
		}
		else
		{
			// An entry with no selected pages has no valid position, so 0 is reported.
			multiDocPrintEventInfo.CurrentDocumentOriginalPageNumber = 0;    // this value should be specified to 0 for the event does not contain the correct value 
		}
		multiDocPrintEventInfo.JobName = this.jobName;
		multiDocPrintEventInfo.MultiDocumentCurrentPrintPageIndex = this.multiDocumentPageIndex;
		multiDocPrintEventInfo.MultiDocumentNumberOfPagesForPrint = this.GetTotalNumberOfPagesForPrint();
		multiDocPrintEventInfo.MultiDocumentTotalNumberOfPages = this.GetTotalPageCount();
		multiDocPrintEventInfo.NumberOfDocuments = this.documents.Count;
		multiDocPrintEventInfo.SetPrinterName(this.PrinterSettings.PrinterName);
		// No job id is tracked here, so every snapshot reports 0.
		multiDocPrintEventInfo.JobId = 0;
		return multiDocPrintEventInfo;
	}

	private PrinterSettings SetPrinterSettings(PrinterSettings printerSettings, short copies)
	{
		// Remembers the object's current Copies value and overwrites it; the same object is
		// returned, so callers should pass a clone if the original must stay unchanged.
		this.originalCopies = printerSettings.Copies;
		printerSettings.Copies = copies;
		return printerSettings;
	}

	/// <summary>
	/// Writes the Copies value saved by the last SetPrinterSettings call back into the given
	/// settings.
	/// </summary>
	private void ResetPrinterSettings(PrinterSettings printerSettings)
	{
		//restore initial value.
		printerSettings.Copies = this.originalCopies;
	}


	/// <summary>
	/// Begin print documents
	/// </summary>
	/// <param name="e"></param>
    protected override void OnBeginPrint(PrintEventArgs e)
	{
		// With an empty queue the job is cancelled before any index is touched, and the later
		// callbacks cancel too.
		if (this.nothingToPrint == true)
		{
			Logger.GetLogger().Log(MessageConstId.NOTHING_PRINTED_ID, LogLevel.INFO);
			e.Cancel = true;
			return;
		}

		// Indices restart at zero on every print run, so calling Print again replays the whole
		// queue.
		this.currentPageIndex = 0;
		this.multiDocumentPageIndex = 0;
		this.currentDocumentIndex = 0;

		// Skips leading entries with no selected pages; if none has any, the job is cancelled and
		// no begin event fires.
		bool canBeginPrint = this.ValidatePrintIndex();   
		e.Cancel = !canBeginPrint;
		if (canBeginPrint)
		{
			//update printer settings when begin printing
			// Each document is already repeated once per copy in the list: the job itself prints one
			// copy, on a copy of the settings (Mono hands the job to CUPS after OnEndPrint's reset).
			this.PrinterSettings = SetPrinterSettings((PrinterSettings)this.documents[this.copyIndex].PrinterSettings.Clone(), 1);

			//Create arguments
			MultiDocPrintEventInfo multiDocumentPrintEventInfo = this.GetMultiDocPrintEventInfo();

			//Raise event.		
			this.RaiseMultiDocumentPrintBegin(new MultiDocumentPrintBeginEventArgs(multiDocumentPrintEventInfo));

			//case NumberOfDocuments = 0 is already handled above in "CanPrint". If it's true, nothing has been printed.
			if (!e.Cancel & canBeginPrint)
			{
				//no need to check the arguments, since we checked documents > 0
				PdfPrintDocument doc = this.documents[currentDocumentIndex].GetPrintDocument();
				// Must run before the first OnQueryPageSettings, since it fills
				// defaultPageSettings, which that method copies.
				this.RaiseSingleDocumentPrintBegin(new SingleDocumentPrintBeginEventArgs(doc, doc.FileName, doc.FileContent, multiDocumentPrintEventInfo));
			}

		}
	}

	/// <summary>
	/// This function allows setting different paper size and orientation for each page.
	/// </summary>
	/// <param name="e"></param>
    protected override void OnQueryPageSettings(System.Drawing.Printing.QueryPageSettingsEventArgs e)
	{
		// The same empty-queue guard as OnBeginPrint, logged as an aborted process.
		if (this.nothingToPrint == true)
		{
			Logger.GetLogger().Log(MessageConstId.PROCESS_ABORTED_ID, LogLevel.INFO);
			e.Cancel = true;
			return;
		}

		// Every page starts from a fresh copy of the document defaults, so changes made for the
		// previous page do not carry over.
		this.currentPageSettings = this.defaultPageSettings.Copy();

		e.PageSettings.PaperSource = this.currentPageSettings.PaperSource;
		e.PageSettings.PrinterResolution = this.currentPageSettings.PrinterResolution;
		e.PageSettings.PaperSize = this.currentPageSettings.PaperSize;
		SinglePdfDocumentPrintSettings settings = this.documents[this.currentDocumentIndex];

		// With auto size, the paper is picked from the selected page's own size; subtracting 1
		// turns its 1-based page number into an index into Pages.
		if (settings.PageAutoSize)
		{
			//Get document page size, and update paper size.
			PdfPage pdfPage = this.documents[this.currentDocumentIndex].GetPrintDocument().Pages[this.documents[this.currentDocumentIndex].GetSelectedPages()[this.currentPageIndex] - 1];

			// AllowCustomSize is passed on so that the resolver may return a custom size; results
			// are cached by page size across the whole job.
			PaperSize pageSize = PaperSizeResolver.FindPaperSize(this.PrinterSettings, pdfPage.OriginalSizeFor72DPI, ref paperSizeCache, settings.AllowCustomSize);
		
			// The paper size is only replaced when the resolver's choice differs from the default.
			if (PaperSizeComparer.AreDifferent(pageSize, this.currentPageSettings.PaperSize))
			{
				e.PageSettings.PaperSize = pageSize;
				this.currentPageSettings.PaperSize = pageSize;
			}
		}

		e.PageSettings.Landscape = this.currentPageSettings.Landscape;
      
		// In Auto mode the landscape flag is set when the paper shape and the page shape differ.
		if (settings.GetPageOrientation() == PageRenderer.OrientationMode.Auto)
		{
			PdfPage pdfPage = this.documents[currentDocumentIndex].GetPrintDocument().Pages[this.documents[currentDocumentIndex].GetSelectedPages()[this.currentPageIndex] - 1];
            bool printerIsLandscape = this.currentPageSettings.PaperSize.Width > this.currentPageSettings.PaperSize.Height;
            bool pageIsLandscape = pdfPage.OriginalSizeFor72DPI.Width > pdfPage.OriginalSizeFor72DPI.Height;
            // Example: portrait paper 827 by 1169 with a page 842 by 595 gives false versus true,
            // so landscape is set; if auto size already chose paper 842 wide by 595 high, both are
            // true and no rotation is asked for.
            bool pageLandscape = printerIsLandscape != pageIsLandscape;
            if (this.currentPageSettings.Landscape != pageLandscape)
			{
				e.PageSettings.Landscape = pageLandscape;
				this.currentPageSettings.Landscape = pageLandscape;
			}
		}
		else
		{
			// Outside Auto mode, only the Landscape mode turns landscape on; any other mode prints
			// portrait.
			bool landScape = settings.GetPageOrientation() == PageRenderer.OrientationMode.Landscape;
			if (this.currentPageSettings.Landscape != landScape)
			{
				e.PageSettings.Landscape = landScape;
				this.currentPageSettings.Landscape = landScape;
			}
		}

		// Scale, custom scale and margins are not part of e.PageSettings; they live only in
		// currentPageSettings for OnPrintPage to read.
		this.currentPageSettings.Scale = settings.Scale;
		this.currentPageSettings.CustomScale = settings.CustomScale;
		this.currentPageSettings.Margins = settings.Margins;

		MultiDocPrintEventInfo multiDocPrintEventInfo = this.GetMultiDocPrintEventInfo();
		// The page index and the original 1-based page number are both given, along with the
		// selected page count, printer name and a job id of 0.
		DocumentPageQuerySettingsEventArgs documentPageQuerySettingsEventArgs = new DocumentPageQuerySettingsEventArgs(this.documents[this.currentDocumentIndex].GetPrintDocument(), this.documents[this.currentDocumentIndex].GetPrintDocument().FileName, this.documents[this.currentDocumentIndex].GetPrintDocument().FileContent, this.currentPageIndex, this.documents[this.currentDocumentIndex].GetSelectedPages()[this.currentPageIndex], this.documents[this.currentDocumentIndex].GetSelectedPages().Count, new ElneVio.PdfPrint.QueryPageSettingsEventArgs(this.currentPageSettings, this.documents[this.currentDocumentIndex].GetPrintDocument()), this.PrinterSettings.PrinterName, 0);

		// Snapshot taken before subscribers run, so any change they make can be detected and
		// pushed into e.PageSettings afterwards.
		PdfPrintPageSettings originalSettings = this.currentPageSettings.Copy();
		MultiDocumentPageQuerySettingsEventArgs multiDocumentPageQuerySettingsEventArgs = new MultiDocumentPageQuerySettingsEventArgs(documentPageQuerySettingsEventArgs, multiDocPrintEventInfo);
		this.RaiseMultiDocumentQuerySettings(multiDocumentPageQuerySettingsEventArgs);
		// A cancel from a subscriber both cancels this page query and marks the job cancelled by
		// the user, which OnPrintPage and OnEndPrint act on.
		if (documentPageQuerySettingsEventArgs.QueryPageSettingsEventArgs.Cancel == true)
		{
			this.cancelledByUser = true;
			e.Cancel = true;
			return;
		}

		//if they have been changed, update the the needed print page settings values.
		if (PageSettingsUtil.ArePageSettingsDifferent(originalSettings, this.currentPageSettings))
		{
			// Only the fields that differ from the snapshot are copied back, and only landscape,
			// paper size, paper source and resolution have a place in e.PageSettings.
			if (originalSettings.Landscape != this.currentPageSettings.Landscape)
			{
				e.PageSettings.Landscape = this.currentPageSettings.Landscape;
			}

			// PaperSize, PaperSource and PrinterResolution are classes compared by reference here,
			// so assigning a new object with equal values still counts as a change.
			if (originalSettings.PaperSize != this.currentPageSettings.PaperSize)
			{
				e.PageSettings.PaperSize = this.currentPageSettings.PaperSize;
			}

			if (originalSettings.PaperSource != this.currentPageSettings.PaperSource)
			{
				e.PageSettings.PaperSource = this.currentPageSettings.PaperSource;
			}

			if (originalSettings.PrinterResolution != this.currentPageSettings.PrinterResolution)
			{
				e.PageSettings.PrinterResolution = this.currentPageSettings.PrinterResolution;
			}
		}
	}

	/// <summary>
	/// Finalize print documents
	/// </summary>
	/// <param name="e"></param>
	protected override void OnEndPrint(PrintEventArgs e)
	{
		// With an empty queue there is nothing to report, so the end event is not raised.
		if (this.nothingToPrint == true)
		{
			Logger.GetLogger().Log(MessageConstId.PROCESS_ABORTED_ID, LogLevel.INFO);
			e.Cancel = true;
			return;
		}

		// Once the traversal has finished, the indices are one entry past the end and at page -1;
		// they are pulled back so that the snapshot below reads a real entry.
		if (this.currentDocumentIndex == this.documents.Count)  //avoid exception at the end when the document index is on a non-existing element, and the page index = -1. 
		{
			this.currentDocumentIndex--;
		}

		if (currentPageIndex < 0)
		{
			this.currentPageIndex = 0;
		}

		if (this.currentDocumentIndex < 0)
		{
			this.currentDocumentIndex = 0;
		}

		// The same total as GetTotalNumberOfPagesForPrint: selected pages summed over all queued
		// entries.
		int totalPages = 0;
		foreach (SinglePdfDocumentPrintSettings pdfPrintDocumentAndPrintSettings in this.documents)
		{
			totalPages += pdfPrintDocumentAndPrintSettings.GetSelectedPages().Count;
		}

		// Example: entries with 3 and 4 selected pages need 7; if only 5 were printed, the job is
		// reported as cancelled even without a user cancel.
		if ((this.cancelledByUser) || (this.printedPageCount < totalPages))
		{
			this.PrintStatus = Status.PRINTING_CANCELLED;
		}

		//Create arguments
		MultiDocPrintEventInfo multiDocPrintEventInfo = this.GetMultiDocPrintEventInfo();

		//call user delegate
		this.RaiseMultiDocumentPrintEnd(new MultiDocumentPrintEndEventArgs(multiDocPrintEventInfo, this.printedPageCount, this.PrintStatus));
		// Restores the saved Copies value on the entry selected by copyIndex, after subscribers
		// have seen the end event.
		this.ResetPrinterSettings(this.documents[this.copyIndex].PrinterSettings);
	}


	/// <summary>
	/// Moves to the next selected page, skipping entries with no selected pages, and returns false
	/// once past the last entry. Example: with selected counts [2, 0, 1], page 0 goes to page 1 of
	/// entry 0, then entry 1 is skipped and entry 2 starts at page 0, then the result is false.
	/// </summary>
	private bool IncrementPrintIndex()
	{
		if (currentDocumentIndex >= this.documents.Count)
		{
			return false;
		}

		// multiDocumentPageIndex rises only when a real page is reached, so it counts pages across
		// the whole queue.
		if (currentPageIndex < this.documents[currentDocumentIndex].GetSelectedPages().Count - 1)
		{
			this.currentPageIndex++;
			this.multiDocumentPageIndex++;
			return true;
		}
		else
		{
			// Setting -1 lets the recursive call's check turn it into 0 when the next entry has
			// pages; an entry with 0 selected pages fails that check and is skipped in turn.
			this.currentPageIndex = -1;
			this.currentDocumentIndex++;
			return this.IncrementPrintIndex();
		}
	}

    /// <summary>
    /// Used only when printing begins: it keeps the current position if it names a selected page,
    /// else it moves to page 0 of the next entry, returning false when none is left. Unlike
    /// IncrementPrintIndex, it does not change multiDocumentPageIndex.
    /// </summary>
    private bool ValidatePrintIndex()
    {
		if (this.currentDocumentIndex >= this.documents.Count)   
		{
			return false;
		}

		if (this.documents[this.currentDocumentIndex].GetSelectedPages().Count > this.currentPageIndex)
		{
			return true;
		}

		//reset
        this.currentPageIndex = 0;
		// move to next document
        this.currentDocumentIndex++;

		// recursively judge whether there still exists an available document
        return ValidatePrintIndex();
	}

	#region DocumentPage OnPrint.

	/// <summary>
	/// Draws one selected page per call and uses e.HasMorePages to tell the printing system whether
	/// another OnQueryPageSettings/OnPrintPage round follows.
	/// </summary>
	protected override void OnPrintPage(PrintPageEventArgs e)
	{
		if (nothingToPrint == true)
		{
			Logger.GetLogger().Log(MessageConstId.PROCESS_ABORTED_ID, LogLevel.INFO);
			e.Cancel = true;
			return;
		}

		// After CancelCurrentPrinting, ends the job without drawing (Mono ignores e.Cancel of the page query).
		if (this.cancelledByUser)
		{
			e.HasMorePages = false;
			return;
		}

		//Create arguments
		MultiDocPrintEventInfo multiDocPrintEventInfo = this.GetMultiDocPrintEventInfo();

		//Raise events.
		this.RaiseMultiDocumentPrintPage(new MultiDocumentPrintPageEventArgs(multiDocPrintEventInfo));

		//print it.
        SinglePdfDocumentPrintSettings settings = this.documents[this.currentDocumentIndex];

        // Draws the page at currentPageIndex of the entry's selected pages, using the scale and
        // margins prepared by OnQueryPageSettings and the page bounds from the printing system.
        PageRenderer.PrintPage(e, this.UseWatermark, settings.Watermark, settings.GetPrintDocument(), settings.GetSelectedPages(), this.currentPageIndex, 
                             this.currentPageSettings.Scale, this.currentPageSettings.CustomScale, settings.IsContentCentered, 
                             this.currentPageSettings.Margins, settings.Rotation, e.PageSettings.Bounds);
		// Counts pages of the current entry so that its end event can report them.
		this.currentDocumentPageCount++;

		//Set HasMorePages. The IncrementPrintIndex will move to the next document when we finished printing all the pages of the current one.
		bool incrementPrintIndex = this.IncrementPrintIndex();
		// The job continues only while IncrementPrintIndex found another selected page.
		e.HasMorePages = incrementPrintIndex;
		// Disposing the printer's Graphics kills Mono's CUPS printing (cairo_show_page): Windows only.
		if (e.HasMorePages == false && Environment.OSVersion.Platform != PlatformID.Unix)
		{
			e.Graphics.Dispose();
		}

		// The snapshot was taken before the index moved, so a different index here means the page
		// just drawn was the last one of its entry.
		if (this.currentDocumentIndex != multiDocPrintEventInfo.CurrentDocumentIndex)
		{
			PdfPrintDocument doc = this.documents[multiDocPrintEventInfo.CurrentDocumentIndex].GetPrintDocument();
			this.RaiseSingleDocumentPrintEnd(new SingleDocumentPrintEndEventArgs(doc, doc.FileName, doc.FileContent, multiDocPrintEventInfo, this.currentDocumentPageCount, Status.OK));
			// The end event uses the snapshot, so it names the entry that just finished rather
			// than the next one.
			this.currentDocumentPageCount = 0;

			if (e.HasMorePages == true)
			{
				//Redo the event next time, for the next document.
				PdfPrintDocument nextDoc = this.documents[this.currentDocumentIndex].GetPrintDocument();
				// Raising the begin event here switches PrinterSettings and defaultPageSettings
				// before the next OnQueryPageSettings runs; on the last page it is skipped because
				// no next entry exists.
				this.RaiseSingleDocumentPrintBegin(new SingleDocumentPrintBeginEventArgs(nextDoc, nextDoc.FileName, nextDoc.FileContent, this.GetMultiDocPrintEventInfo()));
			}
		}

		// The post-page event also gets the snapshot, so it describes the page just drawn.
		this.RaiseMultiDocumentPostPrintPage(new MultiDocumentPrintPageEventArgs(multiDocPrintEventInfo));
		// Counted last, so a page whose drawing or event subscribers throw is not counted as
		// printed.
		this.printedPageCount++;
	}

	#endregion
}

/// <summary>
/// Holds a name, a raw pointer to a 64-bit value and a type, each behind a plain getter and setter;
/// building or using it needs an unsafe context.
/// </summary>
internal sealed class ValueBinding
{
	/// <summary>
	/// Starts null; the object only stores the address and never reads or frees what it points to.
	/// </summary>
	private unsafe ulong *pointer;
	private Type boundType;

	private string name;

	/// <summary>
	/// The type passed as delegateType is stored as the bound type, and the pointer starts out
	/// null.
	/// </summary>
	public unsafe ValueBinding(string name, Type delegateType)
	{
		this.SetName(name);
		this.SetPointer(null);
		this.SetBoundType(delegateType);
	}

	public string GetName()
	{
		return this.name;
	}
	
	public void SetName(string value)
	{
		this.name = value;
	}


    public unsafe ulong*  GetPointer()
	{
		return this.pointer;
	}
	
	public unsafe void SetPointer(ulong*  value)
	{
		this.pointer = value;
	}

	public Type GetBoundType()
	{
		return this.boundType;
	}
	
	public void SetBoundType(Type value)
	{
		this.boundType = value;
	}
}
