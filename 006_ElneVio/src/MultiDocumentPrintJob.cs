/*
 * Drives one native print job that prints several PDF documents in a row onto a printer device
 * context, raising begin, end, per-page and page-settings events along the way. The constructor
 * turns each document into one list entry per copy and normalizes its page list. Print then builds
 * page settings from the first entry, starts the native job, and walks entries and pages through
 * PrintDocument, PrintNextPage and the Move* methods. The position fields are shared state: only
 * MoveToFirstPage, MoveToNextPage, MoveToNextDocument, StartDocument and EndDocument change them,
 * and CreateEventInfo reads them for every event. A failed native call throws unless
 * NativePrinter.chd accepts its error code; an accepted code marks the job cancelled or, at the
 * end, lets it finish.
 */
using ElneVio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Handlers are registered through the Add/Remove method pairs rather than C# events, and each On*
/// method raises one of them with this job as sender.
/// </summary>
internal sealed class MultiDocumentPrintJob
{
	/// <summary>
	/// Each handler field holds a multicast delegate that the Add/Remove methods only ever replace
	/// as a whole, so the raising methods can take a snapshot before invoking it.
	/// </summary>
	private EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> multiDocumentBeginHandler;

	private EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> multiDocumentEndHandler;

	private EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> singleDocumentBeginHandler;

	private EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> singleDocumentEndHandler;

	private EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> printPageHandler;

	private EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> afterPrintPageHandler;

	private EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> pageQuerySettingsHandler;

	/// <summary>
	/// Holds one entry per printed copy. A document with Copies = 3 appears three times as the same
	/// object, so page totals count every copy.
	/// </summary>
	private List<SinglePdfDocumentPrintSettings> documents;

	/// <summary>
	/// Print creates this from the first entry. CreateEventInfo and every method that reaches the
	/// device context dereference it, so none of them may run before Print has set it.
	/// </summary>
	private PageSettingsUtil pageSettings;

	private string printerName;

	/// <summary>
	/// Continuation flag for the print loops. FinishPage refreshes it through MoveToNextPage and
	/// Print through MoveToNextDocument. A native page call that fails with an accepted error code
	/// clears it.
	/// </summary>
	private bool hasPagesToPrint;

	/// <summary>
	/// Set by a cancelling page-settings handler or by an accepted native error. Every print loop
	/// checks it, and EndDocument reports PRINTING_CANCELLED when it is set.
	/// </summary>
	private bool cancelled;

	/// <summary>
	/// Return value of the native start call in StartDocument. On an exception, Print makes its
	/// cleanup call only when this value is positive.
	/// </summary>
	private int jobId;

	private string printDestination;

	/// <summary>
	/// Map from paper source to supported sizes, searched by QueryPageSettings when auto-sizing. It
	/// may be null or empty, in which case the paper source is left as it is.
	/// </summary>
	private Dictionary<PaperSource, List<PaperSize>> availablePaperSources;

	/// <summary>
	/// Passed unchanged to PageRenderer.bbb for each page.
	/// </summary>
	public bool renderAsBitmap;

	/// <summary>
	/// Index into the current entry's izy() page list, not a page number. MoveToNextDocument sets
	/// it to -1 for a moment so that MoveToNextPage can step it to 0.
	/// </summary>
	private int currentPageIndex;

	/// <summary>
	/// Job-wide position of the current page across all entries. MoveToNextPage advances it
	/// together with currentPageIndex, and only StartDocument resets it.
	/// </summary>
	private int totalPageIndex;

	private int currentDocumentIndex;

	/// <summary>
	/// Job-wide page count. FinishPage increments it before the native end-page call, so a page
	/// whose end-page call fails is still counted.
	/// </summary>
	private int printedPageCount;

	/// <summary>
	/// Reported in the end events. Within this class it is only ever overwritten, with
	/// PRINTING_CANCELLED, in EndDocument.
	/// </summary>
	public PdfPrint.Status currentStatus;

	private string jobName;

	/// <summary>
	/// True when expanding by copies left no entries, for example an empty DocumentList or every
	/// Copies value at zero or below. Print then only logs and raises no events.
	/// </summary>
	private bool isEmpty;

	public MultiDocumentPrintJob(MultiPdfDocumentPrintSettings multiPdfDocumentPrintSettings, string printerName)
	{
		this.documents = new List<SinglePdfDocumentPrintSettings>();
		this.jobName = string.Empty;
		// A null settings object throws before the printer name or job name is stored.
		if (multiPdfDocumentPrintSettings == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1509024248));
		}
		this.SetPrinterName(printerName);
		this.jobName = multiPdfDocumentPrintSettings.JobName;
		IEnumerator enumerator = multiPdfDocumentPrintSettings.DocumentList.GetEnumerator();
		List<SinglePdfDocumentPrintSettings> list = new List<SinglePdfDocumentPrintSettings>();
		// Arithmetic in the checked blocks of this class throws OverflowException instead of
		// wrapping.
		checked
		{
			while (enumerator.MoveNext())
			{
				SinglePdfDocumentPrintSettings current = (SinglePdfDocumentPrintSettings)enumerator.Current;
				// The page list is normalized in place through ref by PageRangeCalculator.cmh,
				// using the range type and the document's page count, and stored back with izz.
				// Later code reads the normalized list again through izy().
				List<int> pageList = current.izy();
				current.jab(current.jac(this.GetPrinterName()));
				PageRangeCalculator.cmh(ref pageList, current.jaa().bsj(), current.RangeType, current.izv().Pages.Count, null);
				current.izz(pageList);
				// Copies defaults to 1 when the document carries no PrinterSettings. A value of 0
				// or less adds no entry for that document.
				int num2;
				if (current.PrinterSettings == null)
				{
					num2 = 1;
				}
				else
				{
					num2 = current.PrinterSettings.Copies;
				}
				int num3 = num2;
				int i = 0;
				while (i < num3)
				{
					// The same reference is added once per copy. For example, Copies = 2 on a
					// 5-page selection gives two entries and 10 pages for print.
					list.Add(current);
					i++;
				}
			}
			this.documents = list;
		}
		this.isEmpty = (this.documents.Count == 0);
	}

	/// <summary>
	/// Lock-free add: combines the handler onto a snapshot and publishes the result with
	/// Interlocked.CompareExchange. It retries when another thread replaced the field in between,
	/// so no concurrent registration is lost. The other Add/Remove pairs follow the same pattern on
	/// their own fields.
	/// </summary>
	public void AddMultiDocumentBeginHandler(EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> eventHandler = this.multiDocumentBeginHandler;
		EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs>>(ref this.multiDocumentBeginHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	/// <summary>
	/// Same compare-and-swap retry as the Add methods, but with Delegate.Remove. Removing a handler
	/// that is not registered leaves the list unchanged.
	/// </summary>
	public void RemoveMultiDocumentBeginHandler(EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> eventHandler = this.multiDocumentBeginHandler;
		EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs>>(ref this.multiDocumentBeginHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void AddMultiDocumentEndHandler(EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> eventHandler = this.multiDocumentEndHandler;
		EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs>>(ref this.multiDocumentEndHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void RemoveMultiDocumentEndHandler(EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> eventHandler = this.multiDocumentEndHandler;
		EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs>>(ref this.multiDocumentEndHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void AddSingleDocumentBeginHandler(EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> handler)
	{
		EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> eventHandler = this.singleDocumentBeginHandler;
		EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> value = (EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs>>(ref this.singleDocumentBeginHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void RemoveSingleDocumentBeginHandler(EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> handler)
	{
		EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> eventHandler = this.singleDocumentBeginHandler;
		EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> value = (EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs>>(ref this.singleDocumentBeginHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void AddSingleDocumentEndHandler(EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> handler)
	{
		EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> eventHandler = this.singleDocumentEndHandler;
		EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> value = (EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs>>(ref this.singleDocumentEndHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void RemoveSingleDocumentEndHandler(EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> handler)
	{
		EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> eventHandler = this.singleDocumentEndHandler;
		EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> value = (EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs>>(ref this.singleDocumentEndHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void AddPrintPageHandler(EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler = this.printPageHandler;
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs>>(ref this.printPageHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void RemovePrintPageHandler(EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler = this.printPageHandler;
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs>>(ref this.printPageHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void AddAfterPrintPageHandler(EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler = this.afterPrintPageHandler;
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs>>(ref this.afterPrintPageHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void RemoveAfterPrintPageHandler(EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler = this.afterPrintPageHandler;
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs>>(ref this.afterPrintPageHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void AddPageQuerySettingsHandler(EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> eventHandler = this.pageQuerySettingsHandler;
		EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs>>(ref this.pageQuerySettingsHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	public void RemovePageQuerySettingsHandler(EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> handler)
	{
		EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> eventHandler = this.pageQuerySettingsHandler;
		EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> value = (EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs>>(ref this.pageQuerySettingsHandler, value, eventHandler2);
		}
		while (!ReferenceEquals(eventHandler, eventHandler2));
	}

	private PageSettingsUtil GetPageSettings()
	{
		return this.pageSettings;
	}

	private void SetPageSettings(PageSettingsUtil value)
	{
		this.pageSettings = value;
	}

	public string GetPrinterName()
	{
		return this.printerName;
	}

	public void SetPrinterName(string value)
	{
		this.printerName = value;
	}

	public bool GetHasPagesToPrint()
	{
		return this.hasPagesToPrint;
	}

	public void SetHasPagesToPrint(bool value)
	{
		this.hasPagesToPrint = value;
	}

	public bool IsCancelled()
	{
		return this.cancelled;
	}

	public void SetCancelled(bool value)
	{
		this.cancelled = value;
	}

	public int GetJobId()
	{
		return this.jobId;
	}

	public void SetJobId(int value)
	{
		this.jobId = value;
	}

	public string GetPrintDestination()
	{
		return this.printDestination;
	}

	public void SetPrintDestination(string value)
	{
		this.printDestination = value;
	}

	public Dictionary<PaperSource, List<PaperSize>> GetAvailablePaperSources()
	{
		return this.availablePaperSources;
	}

	public void SetAvailablePaperSources(Dictionary<PaperSource, List<PaperSize>> value)
	{
		this.availablePaperSources = value;
	}

	private SinglePdfDocumentPrintSettings GetCurrentDocument()
	{
		return this.documents[this.currentDocumentIndex];
	}

	protected void OnPrintPage(PdfPrint.MultiDocumentPrintPageEventArgs e)
	{
		// The field is copied to a local first, so a concurrent Remove that empties it between the
		// null check and the call cannot cause a null invocation. The other On* methods use the
		// same snapshot.
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler = this.printPageHandler;
		if (eventHandler != null)
		{
			eventHandler(this, e);
		}
	}

	protected void OnAfterPrintPage(PdfPrint.MultiDocumentPrintPageEventArgs e)
	{
		EventHandler<PdfPrint.MultiDocumentPrintPageEventArgs> eventHandler = this.afterPrintPageHandler;
		if (eventHandler != null)
		{
			eventHandler(this, e);
		}
	}

	protected void OnMultiDocumentBegin(PdfPrint.MultiDocumentPrintBeginEventArgs e)
	{
		EventHandler<PdfPrint.MultiDocumentPrintBeginEventArgs> eventHandler = this.multiDocumentBeginHandler;
		if (eventHandler != null)
		{
			eventHandler(this, e);
		}
	}

	protected void OnMultiDocumentEnd(PdfPrint.MultiDocumentPrintEndEventArgs e)
	{
		EventHandler<PdfPrint.MultiDocumentPrintEndEventArgs> eventHandler = this.multiDocumentEndHandler;
		if (eventHandler != null)
		{
			eventHandler(this, e);
		}
	}

	protected void OnSingleDocumentBegin(PdfPrint.SingleDocumentPrintBeginEventArgs e)
	{
		EventHandler<PdfPrint.SingleDocumentPrintBeginEventArgs> eventHandler = this.singleDocumentBeginHandler;
		if (eventHandler != null)
		{
			eventHandler(this, e);
		}
	}

	protected void OnSingleDocumentEnd(PdfPrint.SingleDocumentPrintEndEventArgs e)
	{
		EventHandler<PdfPrint.SingleDocumentPrintEndEventArgs> eventHandler = this.singleDocumentEndHandler;
		if (eventHandler != null)
		{
			eventHandler(this, e);
		}
	}

	public void OnPageQuerySettings(PdfPrint.MultiDocumentPageQuerySettingsEventArgs e)
	{
		EventHandler<PdfPrint.MultiDocumentPageQuerySettingsEventArgs> eventHandler = this.pageQuerySettingsHandler;
		if (eventHandler != null)
		{
			eventHandler(this, e);
		}
	}

	/// <summary>
	/// Sums the full page counts of every entry, so a document printed twice is counted twice. For
	/// example, entries of 10 and 4 pages with the first one duplicated give 24.
	/// </summary>
	private int GetTotalNumberOfPages()
	{
		int num = 0;
		IEnumerator enumerator = this.documents.GetEnumerator();
		checked
		{
			while (enumerator.MoveNext())
			{
				SinglePdfDocumentPrintSettings singlePdfDocumentPrintSettings = (SinglePdfDocumentPrintSettings)enumerator.Current;
				num += singlePdfDocumentPrintSettings.izv().Pages.Count;
			}
			return num;
		}
	}

	/// <summary>
	/// Sums the sizes of the selected page lists, which is the number of pages the job means to
	/// print. EndDocument compares printedPageCount against this same sum.
	/// </summary>
	private int GetNumberOfPagesForPrint()
	{
		int num = 0;
		IEnumerator enumerator = this.documents.GetEnumerator();
		checked
		{
			while (enumerator.MoveNext())
			{
				SinglePdfDocumentPrintSettings singlePdfDocumentPrintSettings = (SinglePdfDocumentPrintSettings)enumerator.Current;
				num += singlePdfDocumentPrintSettings.izy().Count;
			}
			return num;
		}
	}

	/// <summary>
	/// Builds a fresh snapshot of the current position for event handlers. It needs pageSettings to
	/// be set and currentDocumentIndex to lie within the list, which is why EndDocument clamps the
	/// indices before calling it.
	/// </summary>
	private PdfPrint.MultiDocPrintEventInfo CreateEventInfo()
	{
		PdfPrint.MultiDocPrintEventInfo multiDocPrintEventInfo = new PdfPrint.MultiDocPrintEventInfo();
		multiDocPrintEventInfo.CurrentDocumentCurrentPrintPageIndex = this.currentPageIndex;
		multiDocPrintEventInfo.CurrentDocumentIndex = this.currentDocumentIndex;
		multiDocPrintEventInfo.CurrentDocument = this.documents[this.currentDocumentIndex].izv();
		multiDocPrintEventInfo.CurrentDocumentNumberOfPages = this.documents[this.currentDocumentIndex].izv().Pages.Count;
		checked
		{
			multiDocPrintEventInfo.CurrentDocumentNumberOfPagesForPrint = this.documents[this.currentDocumentIndex].izy().Count;
			if (multiDocPrintEventInfo.CurrentDocumentNumberOfPagesForPrint > 0)
			{
				// izy() holds 1-based page numbers, hence the -1. For example, a list [3,7] with
				// currentPageIndex 1 reads Pages[6] and reports that page's PageNumber. An empty
				// selection reports 0 instead of indexing.
				multiDocPrintEventInfo.CurrentDocumentOriginalPageNumber = this.documents[this.currentDocumentIndex].izv().Pages[this.documents[this.currentDocumentIndex].izy()[this.currentPageIndex] - 1].PageNumber;
			}
			else
			{
				multiDocPrintEventInfo.CurrentDocumentOriginalPageNumber = 0;
			}
			multiDocPrintEventInfo.JobName = this.jobName;
			multiDocPrintEventInfo.MultiDocumentCurrentPrintPageIndex = this.totalPageIndex;
			// The job-wide totals are recomputed by walking every entry each time an event is
			// built.
			multiDocPrintEventInfo.MultiDocumentNumberOfPagesForPrint = this.GetNumberOfPagesForPrint();
			multiDocPrintEventInfo.MultiDocumentTotalNumberOfPages = this.GetTotalNumberOfPages();
			multiDocPrintEventInfo.NumberOfDocuments = this.documents.Count;
			multiDocPrintEventInfo.itg(this.GetPageSettings().bsb());
			// During StartDocument this still reads the previous job id, because Print stores the
			// new one only after StartDocument returns; StartDocument overwrites it on the event
			// info.
			multiDocPrintEventInfo.JobId = this.GetJobId();
			return multiDocPrintEventInfo;
		}
	}

	/// <summary>
	/// Print passes the first entry's jag().Copies here as the short value written into dki on
	/// brq() and brs(), so the first entry decides the job's starting settings.
	/// </summary>
	private PageSettingsUtil CreatePageSettings(PageSettingsUtil printerSettings, short pageSource)
	{
		PageSettingsUtil settings = printerSettings.btn();
		settings.brq().dki = pageSource;
		settings.brs().dki = pageSource;
		settings.bsx();
		return settings;
	}

	public void Print()
	{
		// An empty job logs and returns before any native call or event.
		if (this.isEmpty)
		{
			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024205), LogLevel.INFO);
			return;
		}
		try
		{
			// Order matters. Page settings must exist before StartDocument, which builds event
			// info from them. StartDocument resets the indices to 0, and only then can
			// MoveToFirstPage skip entries with empty page lists.
			this.SetPageSettings(this.CreatePageSettings(this.documents[0].jaa(), this.documents[0].jag().Copies));
			this.SetJobId(this.StartDocument(this.jobName, this.GetPageSettings().bsh()));
			this.SetHasPagesToPrint(this.MoveToFirstPage());
			checked
			{
				// Each pass prints every page of one entry. PrintDocument returns when
				// MoveToNextPage reports the entry's last page, and MoveToNextDocument then steps
				// to the next entry that has pages.
				while (this.GetHasPagesToPrint() && !this.IsCancelled())
				{
					this.PrintDocument();
					this.SetHasPagesToPrint(!this.IsCancelled() && this.MoveToNextDocument());
				}
				// EndDocument runs after a cancel as well, so the end event is still raised.
				this.EndDocument();
			}
		}
		catch (Exception ex)
		{
			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024150) + ex.Message, LogLevel.INFO);
			// On any exception, the native call that EndDocument starts with is made only if a
			// positive job id was obtained. The exception is then rethrown unchanged.
			if (this.GetJobId() > 0)
			{
				NativePrinter.chc(this.GetPageSettings().bsh());
			}
			throw;
		}
	}

	private void EndDocument()
	{
		int num = NativePrinter.chc(this.GetPageSettings().bsh());
		checked
		{
			// A failure throws with the error code and the NativePrinter.che text unless chd
			// accepts the code, in which case the end event is still raised.
			if (num <= 0)
			{
				int num2 = Marshal.GetLastWin32Error();
				if (!NativePrinter.chd(num2))
				{
					throw new Exception(string.Concat(new object[]
					{
						ResourceStrings.GetString(-1509009035),
						num2,
						ResourceStrings.GetString(-1509009118),
						NativePrinter.che(num2)
					}));
				}
			}
			// MoveToFirstPage leaves currentDocumentIndex equal to the entry count when no entry
			// had pages. MoveToNextDocument can leave currentPageIndex at -1 after skipping a
			// trailing empty entry. Both are pulled back into range here.
			if (this.currentDocumentIndex == this.documents.Count)
			{
				this.currentDocumentIndex--;
			}
			if (this.currentPageIndex < 0)
			{
				this.currentPageIndex = 0;
			}
			if (this.currentDocumentIndex < 0)
			{
				this.currentDocumentIndex = 0;
			}
			int num3 = 0;
			IEnumerator enumerator = this.documents.GetEnumerator();
			while (enumerator.MoveNext())
			{
				SinglePdfDocumentPrintSettings singlePdfDocumentPrintSettings = (SinglePdfDocumentPrintSettings)enumerator.Current;
				num3 += singlePdfDocumentPrintSettings.izy().Count;
			}
			// The status becomes PRINTING_CANCELLED on an explicit cancel or on a short count. For
			// example, entries selecting 3 and 2 pages total 5, so a job that printed 4 is
			// reported cancelled even with no cancel flag set.
			if (this.IsCancelled() || this.printedPageCount < num3)
			{
				this.currentStatus = PdfPrint.Status.PRINTING_CANCELLED;
			}
			PdfPrint.MultiDocPrintEventInfo eventInfo = this.CreateEventInfo();
			this.OnMultiDocumentEnd(new PdfPrint.MultiDocumentPrintEndEventArgs(eventInfo, this.printedPageCount, this.currentStatus));
		}
	}

	private int StartDocument(string printJobName, IntPtr printerHdc)
	{
		NativePrinter.NativeDocumentInfo documentInfo = default(NativePrinter.NativeDocumentInfo);
		// The native document info carries its own marshalled struct size and the job name. It is
		// then passed to the native start call on the printer device context.
		documentInfo.cho = Marshal.SizeOf(documentInfo);
		documentInfo.chp = printJobName;
		int num = NativePrinter.cgz(printerHdc, ref documentInfo);
		checked
		{
			// A failure whose error code chd accepts marks the job cancelled instead of throwing.
			// The begin event is still raised, and the non-positive result is returned as the job
			// id.
			if (num <= 0)
			{
				int num2 = Marshal.GetLastWin32Error();
				if (!NativePrinter.chd(num2))
				{
					throw new Exception(string.Concat(new object[]
					{
						ResourceStrings.GetString(-1509008846),
						num2,
						ResourceStrings.GetString(-1509009118),
						NativePrinter.che(num2)
					}));
				}
				this.SetCancelled(true);
			}
			PdfPrint.MultiDocPrintEventInfo multiDocPrintEventInfo = this.CreateEventInfo();
			multiDocPrintEventInfo.JobId = num;
			this.OnMultiDocumentBegin(new PdfPrint.MultiDocumentPrintBeginEventArgs(multiDocPrintEventInfo));
			// The position is reset after the begin event, so the event info it carries shows
			// whatever the indices held before.
			this.currentPageIndex = 0;
			this.totalPageIndex = 0;
			this.currentDocumentIndex = 0;
			return num;
		}
	}

	private void PrintDocument()
	{
		// Reapplies the current entry's settings to the shared page settings before its first
		// page, so each entry starts from its own settings rather than the previous entry's.
		this.GetPageSettings().bsm(this.GetCurrentDocument().jaa().btj());
		this.GetPageSettings().bso(this.GetPageSettings().bsl().Copy());
		this.GetPageSettings().bth();
		this.GetPageSettings().bsx();
		PdfPrint.MultiDocPrintEventInfo eventInfo = this.CreateEventInfo();
		this.OnSingleDocumentBegin(new PdfPrint.SingleDocumentPrintBeginEventArgs(this.GetCurrentDocument().izv(), this.GetCurrentDocument().izv().FileName, this.GetCurrentDocument().izv().FileContent, eventInfo));
		// Prints until the entry runs out of pages or the job is cancelled.
		while (this.GetHasPagesToPrint() && !this.IsCancelled())
		{
			this.PrintNextPage();
		}
		// The end event reuses the info captured at begin, and printedPageCount is the job-wide
		// count, not this entry's alone.
		this.OnSingleDocumentEnd(new PdfPrint.SingleDocumentPrintEndEventArgs(this.GetCurrentDocument().izv(), this.GetCurrentDocument().izv().FileName, this.GetCurrentDocument().izv().FileContent, eventInfo, this.printedPageCount, this.currentStatus));
	}

	public void QueryPageSettings()
	{
		PdfPrint.MultiDocPrintEventInfo multiDocPrintEventInfo = this.CreateEventInfo();
		// The reset with bth() and bsx() happens only after an entry's first page, and only when
		// the instance bsu() returns true. Page 0 already got the same steps in PrintDocument.
		bool flag = this.currentPageIndex > 0 && this.GetPageSettings().bsu();
		this.GetPageSettings().bso(this.GetPageSettings().bsl().Copy());
		if (flag)
		{
			this.GetPageSettings().bth();
			this.GetPageSettings().bsx();
		}
		bool flag2 = false;
		if (this.GetCurrentDocument().PageAutoSize)
		{
			// izy() values are 1-based page numbers, so the -1 selects the matching Pages element.
			PdfPage pdfPage = this.GetCurrentDocument().izv().Pages[this.GetCurrentDocument().izy()[this.currentPageIndex] - 1];
			PaperSize paperSize = this.GetPageSettings().bsz(pdfPage.OriginalSizeFor72DPI, this.GetCurrentDocument().AllowCustomSize);
			// The paper is replaced only when PaperSizeComparer.ewb returns true for the computed
			// size and the current one. Only then is a matching paper source looked for and flag2
			// set.
			if (PaperSizeComparer.ewb(paperSize, this.GetPageSettings().bsn().PaperSize))
			{
				this.GetPageSettings().bsn().PaperSize = paperSize;
				if (this.GetAvailablePaperSources() != null && this.GetAvailablePaperSources().Count > 0)
				{
					Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509009383) + this.GetAvailablePaperSources().Count, LogLevel.INFO);
					PaperSource paperSource = null;
					// Searches the sources in dictionary order and stops at the first one whose
					// size list holds a size with the same RawKind; later matches are ignored.
					IEnumerator enumerator = this.GetAvailablePaperSources().Keys.GetEnumerator();
					checked
					{
						while (enumerator.MoveNext())
						{
							PaperSource paperSource2 = (PaperSource)enumerator.Current;
							IEnumerator enumerator2 = this.GetAvailablePaperSources()[paperSource2].GetEnumerator();
							while (enumerator2.MoveNext())
							{
								if (((PaperSize)enumerator2.Current).RawKind == paperSize.RawKind)
								{
									paperSource = paperSource2;
									break;
								}
							}
							if (paperSource != null)
							{
								break;
							}
						}
						if (paperSource != null)
						{
							// The source is applied only when bsa finds it by name on the page
							// settings. Otherwise a log line records the miss and the source stays
							// as it was.
							if (this.GetPageSettings().bsa(paperSource.SourceName) != null)
							{
								Logger.GetLogger().WriteDebugLog(string.Format(ResourceStrings.GetString(-1509009372), paperSource.SourceName, paperSize.PaperName), LogLevel.INFO);
								this.GetPageSettings().bsn().PaperSource = paperSource;
							}
							else
							{
								Logger.GetLogger().WriteDebugLog(string.Format(ResourceStrings.GetString(-1509009342), paperSource.SourceName), LogLevel.INFO);
							}
						}
					}
				}
				flag2 = true;
			}
		}
		// Scale, custom scale and margins are copied from the document on every page, overwriting
		// anything a handler set for the previous page.
		this.GetPageSettings().bsn().Scale = this.GetCurrentDocument().Scale;
		this.GetPageSettings().bsn().CustomScale = this.GetCurrentDocument().CustomScale;
		this.GetPageSettings().bsn().Margins = this.GetCurrentDocument().Margins;
		bool flag3 = this.GetPageSettings().bsn().Landscape;
		// In Auto mode, landscape is chosen when paper and page differ in shape. For example,
		// paper 850 by 1100 with a 792 by 612 page gives false != true, so landscape is true; a
		// 612 by 792 page gives false and stays portrait.
		if (this.GetCurrentDocument().jaf() == PageRenderer.OrientationMode.Auto)
		{
			PdfPage pdfPage = this.GetCurrentDocument().izv().Pages[this.GetCurrentDocument().izy()[this.currentPageIndex] - 1];
			flag3 = ((this.GetPageSettings().bsn().PaperSize.Width > this.GetPageSettings().bsn().PaperSize.Height) != (pdfPage.OriginalSizeFor72DPI.Width > pdfPage.OriginalSizeFor72DPI.Height));
		}
		// Only an actual change of orientation marks the settings for bsy().
		if (flag3 != this.GetPageSettings().bsn().Landscape)
		{
			this.GetPageSettings().bsn().Landscape = flag3;
			flag2 = true;
		}
		if (flag2)
		{
			this.GetPageSettings().bsy();
		}
		// Handlers receive the live bsn() object, so their edits apply directly. The copy taken
		// just after holds the state from before the event.
		PdfPrint.QueryPageSettingsEventArgs queryPageSettingsEventArgs = new PdfPrint.QueryPageSettingsEventArgs(this.GetPageSettings().bsn(), this.GetCurrentDocument().izv());
		PdfPrint.DocumentPageQuerySettingsEventArgs documentPageQuerySettingsEventArgs = new PdfPrint.DocumentPageQuerySettingsEventArgs(this.GetCurrentDocument().izv(), this.GetCurrentDocument().izv().FileName, this.GetCurrentDocument().izv().FileContent, this.currentPageIndex, this.GetCurrentDocument().izy()[this.currentPageIndex], this.GetCurrentDocument().izy().Count, queryPageSettingsEventArgs, this.GetPageSettings().bsb(), this.GetJobId());
		PdfPrintPageSettings previousSettings = this.GetPageSettings().bsn().Copy();
		PdfPrint.MultiDocumentPageQuerySettingsEventArgs e = new PdfPrint.MultiDocumentPageQuerySettingsEventArgs(documentPageQuerySettingsEventArgs, multiDocPrintEventInfo);
		this.OnPageQuerySettings(e);
		// A handler's Cancel stops the job: the native page is not started, and the print loops
		// see the cancelled flag.
		if (e.DocumentPageQuerySettingsEventArgs.QueryPageSettingsEventArgs.Cancel)
		{
			this.SetCancelled(true);
			return;
		}
		// bsy() runs again when the static bsu returns true for the pre-event copy and the
		// settings the handler worked on.
		if (PageSettingsUtil.bsu(previousSettings, e.DocumentPageQuerySettingsEventArgs.QueryPageSettingsEventArgs.PageSettings))
		{
			this.GetPageSettings().bsy();
		}
	}

	/// <summary>
	/// One page cycle: settings query and native page start, drawing, then page end and advance. A
	/// cancel in the first step skips drawing and FinishPage, so printedPageCount and the position
	/// stay unchanged.
	/// </summary>
	public void PrintNextPage()
	{
		this.PrintCurrentPage();
		if (this.IsCancelled())
		{
			return;
		}
		this.RenderCurrentPage();
		this.FinishPage();
	}

	public void PrintCurrentPage()
	{
		// Settings are queried before the native page start, and a cancel from that query returns
		// before the page is started.
		this.QueryPageSettings();
		if (this.IsCancelled())
		{
			return;
		}
		checked
		{
			if (NativePrinter.cha(this.GetPageSettings().bsh()) <= 0)
			{
				int num = Marshal.GetLastWin32Error();
				// An accepted error code ends the job as cancelled. Any other code throws with the
				// code and the NativePrinter.che text.
				if (NativePrinter.chd(num))
				{
					this.SetHasPagesToPrint(false);
					this.SetCancelled(true);
					return;
				}
				throw new Exception(string.Concat(new object[]
				{
					ResourceStrings.GetString(-1509009146),
					num,
					ResourceStrings.GetString(-1509009118),
					NativePrinter.che(num)
				}));
			}
			else
			{
				PdfPrint.MultiDocPrintEventInfo eventInfo = this.CreateEventInfo();
				// The print-page event fires only after the native page start succeeded.
				this.OnPrintPage(new PdfPrint.MultiDocumentPrintPageEventArgs(eventInfo));
			}
		}
	}

	public void RenderCurrentPage()
	{
		// Draws the page at currentPageIndex onto the device context held by the page settings.
		this.RenderToDeviceContext(this.GetPageSettings().bsh(), this.currentPageIndex);
	}

	protected void RenderToDeviceContext(IntPtr hdc, int pageIndex)
	{
		// Graphics.FromHdc wraps the printer context, and the using block disposes the Graphics
		// object once drawing ends.
		using (Graphics graphics = Graphics.FromHdc(hdc))
		{
			this.DrawPage(graphics, this.GetPageSettings().bsn(), pageIndex);
		}
	}

	private void DrawPage(Graphics g, PdfPrintPageSettings printerPageSettings, int index)
	{
		// An index past the entry's page list draws nothing.
		if (index < this.GetCurrentDocument().izy().Count)
		{
			PageMetrics metrics = new PageMetrics();
			// Device DPI comes from the Graphics object, while hard margins and printable area
			// come from the page settings.
			metrics.SetDpiX(g.DpiX);
			metrics.SetDpiY(g.DpiY);
			metrics.SetHardMarginX(printerPageSettings.HardMarginX);
			metrics.SetHardMarginY(printerPageSettings.HardMarginY);
			metrics.SetPrintableHeight(printerPageSettings.PrintableArea.Height);
			metrics.SetPrintableWidth(printerPageSettings.PrintableArea.Width);
			// The document supplies watermark, centering and rotation. The page settings supply
			// scale, margins, landscape and bounds.
			PageRenderer.bbb(g, this.renderAsBitmap, this.GetCurrentDocument().Watermark, this.GetCurrentDocument().izv(), this.GetCurrentDocument().izy(), index, printerPageSettings.Scale, (float)printerPageSettings.CustomScale, this.GetCurrentDocument().IsContentCentered, metrics, printerPageSettings.Margins, printerPageSettings.Landscape, this.GetCurrentDocument().Rotation, printerPageSettings.Bounds);
		}
	}

	private bool MoveToFirstPage()
	{
		// Recursively skips entries with empty page lists, starting from the current position. For
		// example, lists sized 0, 0, 3 end at entry 2 page 0 and return true. All-empty lists
		// return false with currentDocumentIndex equal to the count.
		bool result = this.currentDocumentIndex < this.documents.Count;
		checked
		{
			if (!result)
			{
				return result;
			}
			if (this.currentPageIndex >= this.documents[this.currentDocumentIndex].izy().Count)
			{
				this.currentPageIndex = 0;
				this.currentDocumentIndex++;
				result = this.MoveToFirstPage();
			}
			else
			{
				result = true;
			}
			return result;
		}
	}

	private bool MoveToNextPage()
	{
		// Advances only within the current entry. At the last index (Count - 1) it returns false
		// and changes nothing. From -1 it steps to 0 when the list is non-empty, which
		// MoveToNextDocument relies on, and totalPageIndex rises with it.
		bool result = this.currentPageIndex < this.documents[this.currentDocumentIndex].izy().Count - 1;
		checked
		{
			if (result)
			{
				this.currentPageIndex++;
				this.totalPageIndex++;
			}
			return result;
		}
	}

	private bool MoveToNextDocument()
	{
		// Moves to the next entry's first page, recursing past entries with empty page lists, and
		// returns false at the last entry. For example, from entry 0 with lists sized 2, 0, 1 it
		// skips entry 1 and lands on entry 2 page 0, with totalPageIndex rising by one.
		bool result = this.currentDocumentIndex < this.documents.Count - 1;
		if (!result)
		{
			return result;
		}
		checked
		{
			this.currentPageIndex = -1;
			this.currentDocumentIndex++;
			result = (this.MoveToNextPage() || this.MoveToNextDocument());
			return result;
		}
	}

	public void FinishPage()
	{
		// The after-print-page event fires while the position still points at the page just drawn.
		// The page is then counted, ended natively and the position advanced.
		PdfPrint.MultiDocPrintEventInfo multiDocPrintEventInfo = this.CreateEventInfo();
		this.OnAfterPrintPage(new PdfPrint.MultiDocumentPrintPageEventArgs(multiDocPrintEventInfo));
		checked
		{
			this.printedPageCount++;
			if (NativePrinter.chb(this.GetPageSettings().bsh()) <= 0)
			{
				int num = Marshal.GetLastWin32Error();
				// Accepted error codes cancel the job and others throw, as in PrintCurrentPage.
				if (NativePrinter.chd(num))
				{
					this.SetHasPagesToPrint(false);
					this.SetCancelled(true);
					return;
				}
				throw new Exception(string.Concat(new object[]
				{
					ResourceStrings.GetString(-1509009109),
					num,
					ResourceStrings.GetString(-1509009118),
					NativePrinter.che(num)
				}));
			}
			else
			{
				// A false result ends the current entry's loop in PrintDocument and leaves the
				// move to the next entry to Print.
				this.SetHasPagesToPrint(this.MoveToNextPage());
			}
		}
	}
}
