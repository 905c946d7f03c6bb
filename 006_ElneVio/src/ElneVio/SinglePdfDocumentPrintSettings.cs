/*
 * Keeps the print options for one PDF document, given as a file path or as bytes plus a password,
 * and opens that document through the parent PdfPrint when it is first requested. Each option has
 * its own value and, for most, an assigned flag. Getters return the own value once it is set,
 * otherwise the parent PdfPrint's value, or a fixed default when no parent is attached.
 * CreatePrintJob merges these choices into a PageSettingsUtil built from this document's printer
 * settings or from those of the parent MultiPdfDocumentPrintSettings. Opening the document and
 * building a job dereference the parents without a null check, so SetPdfPrint and SetMultiSettings
 * must be called first.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace ElneVio
{
	/// <summary>
	/// Contains all specific settings to be used while printing a particular document.
	/// </summary>
	public class SinglePdfDocumentPrintSettings : IDisposable
	{
		#region Variables

		/// <summary>
		/// Receives the status that OpenDocument reports through its ref parameter when the
		/// document is opened.
		/// </summary>
		private PdfPrint.Status mOpenStatus;
		private PdfPrintDocument mPdfDocument;
		private bool mIsDisposed;
		/// <summary>
		/// Page numbers given through SetSelectedPages; both constructors start it as an empty
		/// list.
		/// </summary>
		private List<int> mPagesToPrint;

		private PrinterSettings mPrinterSettings;

		private PageSettingsUtil mPageSettings;

		private PdfPrint mParentPdfPrint;
		private MultiPdfDocumentPrintSettings mParentMultiPrintSettings;

		/// <summary>
		/// Never reassigned in this class, so OpenDocument is always passed true.
		/// </summary>
		private bool mApplyPendingChanges = true;

		private string mPdfFilePath;
		private byte[] mPdfFileBytes;
		private string mPassword;

		private PdfRotation mRotation;

		/// <summary>
		/// Starts as a string looked up from ResourceStrings; the Pages getter compares against the
		/// same lookup to tell whether a caller has set its own pages.
		/// </summary>
		private string mPages = ResourceStrings.Lookup(-1509029728);

		/// <summary>
		/// Each option below pairs a value with an Assigned flag, because a bool, enum or int has
		/// no null to mean "not set"; reference-typed options such as mPaperSize use null for that
		/// instead.
		/// </summary>
		private bool mRangeTypeAssigned;
		private PdfPrint.RangeTypes mRangeType;

		private bool mPrintInColorAssigned;
		private bool mPrintInColor;

		private bool mIsLandscapeAssigned;
		private bool mIsLandscape;

		private bool mIsAutoRotateAssigned;
		private bool mIsAutoRotate;

		private bool mIsContentCenteredAssigned;
		private bool mIsContentCentered;

		private PaperSize mPaperSize;
		private PaperSource mPaperSource;
		private PrinterResolution mPrinterResolution;

		private bool mScaleAssigned;
		private PdfPrint.ScaleTypes mScale;

		private bool mCustomScaleAssigned;
		private int mCustomScale;

		private bool mMarginsAssigned;
		private Margins mMargins;

		private bool mPageAutoSizeAssigned;
		private bool mPageAutoSize;

		private bool mAllowCustomSizeAssigned;
		private bool mAllowCustomSize;

		/// <summary>
		/// Has no default and stays null until it is assigned.
		/// </summary>
		private PdfWatermark mWatermark;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes all required instance variables.
		/// </summary>
		/// <param name="fileName">The file to initialize .pdf document from.</param>
		/// <param name="password">Sets password for the document.</param>
		public SinglePdfDocumentPrintSettings(string fileName, string password = "")
		{
			// Only the path is stored; the bytes stay null and the document is not opened until
			// GetPrintDocument is first called.
			iSetPdfFilePath(fileName);
			Password = password;
			SetSelectedPages(new List<int>());
		}

		/// <summary>
		/// Initializes all required instance variables.
		/// </summary>
		/// <param name="fileContent">The byte array to initialize .pdf document from.</param>
		/// <param name="password">Sets password for the document.</param>
		public SinglePdfDocumentPrintSettings(byte[] fileContent, string password = "")
		{
			// Only the bytes are stored; the path stays null, and both values are later handed to
			// OpenDocument.
			iSetPdfFileBytes(fileContent);
			Password = password;
			SetSelectedPages(new List<int>());
		}

		internal PdfPrintDocument GetPrintDocument()
		{
			// Opens the document at most once: later calls return the cached document until
			// SetPrintDocument replaces it.
			if (mPdfDocument == null)
			{
				// sets pdf document and returns it
				mPdfDocument = GetPdfPrint().OpenDocument(iGetPdfFileBytes(), iGetPdfFilePath(), Password,
				                                          mApplyPendingChanges, ref mOpenStatus);
			}

			return mPdfDocument;
		}

		internal void SetPrintDocument(PdfPrintDocument value)
		{
			mPdfDocument = value;
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~SinglePdfDocumentPrintSettings()
		{
			if (mPdfDocument != null)
			{
				mPdfDocument.Dispose();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Guarded by mIsDisposed, so repeated calls do nothing. With disposing true it releases
		/// the opened document and the native page settings, then replaces the stored bytes with an
		/// empty array so the content is no longer held.
		/// </summary>
		private void iDispose(bool disposing)
		{
			// free any resources here

			if (mIsDisposed)
			{
				return;
			}

			if (disposing)
			{
				if (mPdfDocument != null)
				{
					mPdfDocument.Dispose();
				}

				if (mPageSettings != null)
				{
					mPageSettings.ReleaseNativeResources();
				}

				iSetPdfFileBytes(new byte[0]);
			}

			mIsDisposed = true;
		}

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			iDispose(true);
			// Cleanup has already run, so the finalizer is not needed for this instance.
			GC.SuppressFinalize(this);
		}

		internal List<int> GetSelectedPages()
		{
			return mPagesToPrint;
		}

		internal void SetSelectedPages(List<int> value)
		{
			mPagesToPrint = value;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Specifies printer settings to be used while printing a particular document.
		/// </summary>
		public PrinterSettings PrinterSettings
		{
			get
			{
				// Built lazily only under the old printing system, from the parent's settings with
				// this document's assigned values applied; otherwise it stays null until assigned.
				if (mPrinterSettings == null)
				{
					if (GetPdfPrint().UseOldPrintingSystem)
					{
						mPrinterSettings = iUpdateOldPrinterSettings();
					}
				}

				return mPrinterSettings;
			}
			set
			{
				mPrinterSettings = value;
			}
		}

		internal PageSettingsUtil GetPrintJob()
		{
			return mPageSettings;
		}

		internal void SetPrintJob(PageSettingsUtil value)
		{
			mPageSettings = value;
		}

		internal PageSettingsUtil CreatePrintJob(string fileName)
		{
			PageSettingsUtil pws = null;

			// Case 1: there are no own printer settings, so the job is built from the parent's and
			// this document's assigned options are applied on top. GetPrintDocument supplies the
			// page count, and it opens the document if it is not yet open.
			if (mPrinterSettings == null && GetMultiSettings().PrinterSettings != null)
			{
				pws = PdfPrint.BuildJobSettings(fileName, GetMultiSettings().PrinterSettings);
				iSetPendingChangesToPageSettings(pws);
			}

			// Case 2: own printer settings take priority and replace any job built above; pending
			// changes are not applied in this branch.
			if (mPrinterSettings != null)
			{
				pws = PdfPrint.BuildJobSettings(fileName, mPrinterSettings);
			}

			// Case 3: there are no printer settings anywhere, so a job is created from the file
			// name alone and the pending changes are applied to it.
			if (pws == null)
			{
				pws = new PageSettingsUtil(fileName);
				iSetPendingChangesToPageSettings(pws);
			}

			// Both calls run on every path, after the settings are final.
			pws.SaveDevModeAsDefault();
			pws.ResolveDevModeHandle();
			return pws;
		}

		private void iSetPendingChangesToPageSettings(PageSettingsUtil pageSettings)
		{
			// Records whether any option was copied, so RebuildPageSettings runs only when
			// something changed. Example: with only IsLandscape set to true, only Landscape is
			// written and a single rebuild follows.
			bool changed = false;

			if (mIsLandscapeAssigned)
			{
				pageSettings.GetPageSettings().Landscape = IsLandscape;
				changed = true;
			}

			if (mPaperSize != null)
			{
				pageSettings.GetPageSettings().PaperSize = PaperSize;
				changed = true;
			}

			if (mPaperSource != null)
			{
				pageSettings.GetPageSettings().PaperSource = PaperSource;
				changed = true;
			}

			if (mPrintInColorAssigned)
			{
				pageSettings.GetPageSettings().Color = PrintInColor;
				changed = true;
			}

			if (mPrinterResolution != null)
			{
				pageSettings.GetPageSettings().PrinterResolution = PrinterResolution;
				changed = true;
			}

			if (iScaleAssigned())
			{
				pageSettings.GetPageSettings().Scale = Scale;
				changed = true;
			}

			if (mCustomScaleAssigned)
			{
				pageSettings.GetPageSettings().CustomScale = CustomScale;
				changed = true;
			}

			if (mMarginsAssigned)
			{
				pageSettings.GetPageSettings().Margins = Margins;
				changed = true;
			}

			if (changed)
			{
				pageSettings.RebuildPageSettings();
			}
		}

		/// <summary>
		/// Updates old printer settings object.
		/// </summary>
		private PrinterSettings iUpdateOldPrinterSettings()
		{
			// Writes into the DefaultPageSettings of a copy of the parent's settings;
			// scale, custom scale and margins are not applied on this path.
			// A copy per document, so its orientation, paper and colour stay its own.
			PrinterSettings pss = (PrinterSettings)GetMultiSettings().PrinterSettings.Clone();

			if (mIsLandscapeAssigned)
			{
				pss.DefaultPageSettings.Landscape = IsLandscape;
			}

			if (mPaperSize != null)
			{
				pss.DefaultPageSettings.PaperSize = PaperSize;
			}

			if (mPaperSource != null)
			{
				pss.DefaultPageSettings.PaperSource = PaperSource;
			}

			if (mPrintInColorAssigned)
			{
				pss.DefaultPageSettings.Color = PrintInColor;
			}

			if (mPrinterResolution != null)
			{
				pss.DefaultPageSettings.PrinterResolution = PrinterResolution;
			}

			return pss;
		}

		internal PageRenderer.OrientationMode GetPageOrientation()
		{
			// Without a print job the orientation comes from PrinterSettings; otherwise it comes
			// from the job's loaded page settings. In both cases, IsAutoRotate true returns Auto
			// whatever the landscape flag says.
			if (GetPrintJob() == null)
			{
				if (!IsAutoRotate)
				{
					return PrinterSettings.DefaultPageSettings.Landscape
					           ? PageRenderer.OrientationMode.Landscape
					           : PageRenderer.OrientationMode.Portrait;
				}

				return PageRenderer.OrientationMode.Auto;
			}

			if (!IsAutoRotate)
			{
				return GetPrintJob().GetLoadedPageSettings().Landscape
				           ? PageRenderer.OrientationMode.Landscape
				           : PageRenderer.OrientationMode.Portrait;
			}

			return PageRenderer.OrientationMode.Auto;
		}

		internal PdfPrint GetPdfPrint()
		{
			return mParentPdfPrint;
		}

		internal void SetPdfPrint(PdfPrint value)
		{
			mParentPdfPrint = value;
		}

		internal MultiPdfDocumentPrintSettings GetMultiSettings()
		{
			return mParentMultiPrintSettings;
		}

		internal void SetMultiSettings(MultiPdfDocumentPrintSettings value)
		{
			mParentMultiPrintSettings = value;
		}

		private string iGetPdfFilePath()
		{
			return mPdfFilePath;
		}

		private void iSetPdfFilePath(string value)
		{
			mPdfFilePath = value;
		}

		private byte[] iGetPdfFileBytes()
		{
			return mPdfFileBytes;
		}

		private void iSetPdfFileBytes(byte[] value)
		{
			mPdfFileBytes = value;
		}

		/// <summary>
		/// Sets or gets password required for the document if it is password protected.
		/// </summary>
		public string Password
		{
			get
			{
				return mPassword;
			}
			set
			{
				mPassword = value;
			}
		}

		/// <summary>
		/// Specifies pages to print of the .pdf file.
		/// </summary>
		public string Pages
		{
			get
			{
				// Any value other than the initial lookup string counts as set, including an empty
				// string; otherwise the parent's Pages is used, or an empty string when there is
				// no parent.
				if (!mPages.Equals(ResourceStrings.Lookup(-1509029728)))
				{
					return mPages;
				}

				if (GetPdfPrint() == null)
				{
					return string.Empty;
				}

				return GetPdfPrint().Pages;
			}
			set
			{
				mPages = value;
			}
		}

		/// <summary>
		/// Specifies rotation of the document content.
		/// </summary>
		public PdfRotation Rotation
		{
			get
			{
				return mRotation;
			}
			set
			{
				mRotation = value;
			}
		}

		/// <summary>
		/// Specifies range of pages to print of a pdf document, i.e. even pages, odd pages or both.
		/// </summary>
		public PdfPrint.RangeTypes RangeType
		{
			get
			{
				// Unset with no parent, this yields EvenAndOdd; once set, the own value is kept
				// even if the parent changes.
				if (!mRangeTypeAssigned)
				{
					if (GetPdfPrint() == null)
					{
						return PdfPrint.RangeTypes.EvenAndOdd;
					};

					return GetPdfPrint().RangeType;
				}

				return mRangeType;
			}
			set
			{
				mRangeTypeAssigned = true;
				mRangeType = value;
			}
		}

		private bool iPrintInColor()
		{
			return mPrintInColor;
		}

		private void iPrintInColor(bool value)
		{
			mPrintInColor = value;
		}

		/// <summary>
		/// Specifies whether to print in color or not.
		/// </summary>
		public bool PrintInColor
		{
			get
			{
				// The same order recurs in the getters below: the own assigned value first, then
				// the parent PdfPrint's value, then a fixed default (false here).
				if (!mPrintInColorAssigned)
				{
					if (GetPdfPrint() == null)
					{
						return false;
					}

					return GetPdfPrint().PrintInColor;
				}

				return iPrintInColor();
			}
			set
			{
				iPrintInColor(value);
				mPrintInColorAssigned = true;
			}
		}

		/// <summary>
		/// Specifies whether or not to auto-rotate .pdf file to print in landscape mode.
		/// </summary>
		public bool IsLandscape
		{
			get
			{
				if (!mIsLandscapeAssigned)
				{
					if (GetPdfPrint() == null)
					{
						return false;
					}

					return GetPdfPrint().IsLandscape;
				}

				return mIsLandscape;
			}
			set
			{
				mIsLandscapeAssigned = true;
				mIsLandscape = value;
			}
		}

		/// <summary>
		/// Rotates page to in order to print in a suitable print page layout.
		/// </summary>
		public bool IsAutoRotate
		{
			get
			{
				if (!mIsAutoRotateAssigned)
				{
					if (GetPdfPrint() == null)
					{
						return false;
					}

					return GetPdfPrint().IsAutoRotate;
				}

				return mIsAutoRotate;
			}
			set
			{
				mIsAutoRotateAssigned = true;
				mIsAutoRotate = value;
			}
		}

		/// <summary>
		/// Specifies whether or not to print the content in center of the paper.
		/// </summary>
		public bool IsContentCentered
		{
			get
			{
				if (!mIsContentCenteredAssigned)
				{
					if (GetPdfPrint() == null)
					{
						return false;
					}

					return GetPdfPrint().IsContentCentered;
				}

				return mIsContentCentered;
			}
			set
			{
				mIsContentCentered = value;
				mIsContentCenteredAssigned = true;
			}
		}

		/// <summary>
		/// Paper size to use.
		/// </summary>
		public PaperSize PaperSize
		{
			get
			{
				// Null means unset, so assigning null restores the fallback to the parent's paper
				// size; with no parent the result is null.
				PaperSize ps = mPaperSize;

				if (ps == null)
				{
					if (GetPdfPrint() == null)
					{
						return null;
					}

					ps = GetPdfPrint().PaperSize;
				}

				return ps;
			}
			set
			{
				mPaperSize = value;
			}
		}

		/// <summary>
		/// Paper source i.e. in which paper tray is paper to be put.
		/// </summary>
		public PaperSource PaperSource
		{
			get
			{
				PaperSource ps = mPaperSource;

				if (ps == null)
				{
					if (GetPdfPrint() == null)
					{
						return null;
					}

					ps = GetPdfPrint().PaperSource;
				}

				return ps;
			}
			set
			{
				mPaperSource = value;
			}
		}

		/// <summary>
		/// Printer Output Resolution.
		/// </summary>
		public PrinterResolution PrinterResolution
		{
			get
			{
				PrinterResolution pr = mPrinterResolution;

				if (pr == null)
				{
					if (GetPdfPrint() == null)
					{
						return null;
					}

					pr = GetPdfPrint().PrinterResolution;
				}

				return pr;
			}
			set
			{
				mPrinterResolution = value;
			}
		}

		private PdfPrint.ScaleTypes iScale()
		{
			return mScale;
		}

		private void iScale(PdfPrint.ScaleTypes value)
		{
			mScale = value;
		}

		private bool iScaleAssigned()
		{
			return mScaleAssigned;
		}

		private void iScaleAssigned(bool value)
		{
			mScaleAssigned = value;
		}

		/// <summary>
		/// Type of scaling to use while printing the document.
		/// </summary>
		public PdfPrint.ScaleTypes Scale
		{
			get
			{
				// Unset with no parent, the scale type is Shrink.
				if (!iScaleAssigned())
				{
					if (GetPdfPrint() == null)
					{
						return PdfPrint.ScaleTypes.Shrink;
					}

					return GetPdfPrint().Scale;
				}

				return iScale();
			}
			set
			{
				iScaleAssigned(true);
				iScale(value);
			}
		}

		/// <summary>
		/// Percentage of scale to use in case of custom printing.
		/// </summary>
		public int CustomScale
		{
			get
			{
				// Unset with no parent, this gives 100 percent.
				if (!mCustomScaleAssigned)
				{
					if (GetPdfPrint() == null)
					{
						return 100;
					}

					return GetPdfPrint().CustomScale;
				}

				return mCustomScale;
			}
			set
			{
				mCustomScaleAssigned = true;
				mCustomScale = value;
			}
		}

		/// <summary>
		/// Margins to use while printing the document.
		/// </summary>
		public Margins Margins
		{
			get
			{
				if (!mMarginsAssigned)
				{
					if (GetPdfPrint() == null)
					{
						// A new zero Margins object is returned on each call in this case, so
						// changes made to it are not kept.
						return new Margins(0, 0, 0, 0);
					}

					return GetPdfPrint().Margins;
				}

				return mMargins;
			}
			set
			{
				mMarginsAssigned = true;
				mMargins = value;
			}
		}

		/// <summary>
		/// Specifies whether or not to scale the page as per its size.
		/// </summary>
		public bool PageAutoSize
		{
			get
			{
				if (!mPageAutoSizeAssigned)
				{
					if (GetPdfPrint() == null)
					{
						// Unlike the other getters, this returns the backing field when there is
						// no parent; the field is false here, because only the setter writes it,
						// and the setter also marks it assigned.
						return mPageAutoSize;
					}

					return GetPdfPrint().PageAutoSize;
				}

				return mPageAutoSize;
			}
			set
			{
				mPageAutoSize = value;
				mPageAutoSizeAssigned = true;
			}
		}

		private bool iAllowCustomSize()
		{
			return mAllowCustomSize;
		}

		private void iAllowCustomSize(bool value)
		{
			mAllowCustomSize = value;
		}

		private bool iAllowCustomSizeAssigned()
		{
			return mAllowCustomSizeAssigned;
		}

		private void iAllowCustomSizeAssigned(bool value)
		{
			mAllowCustomSizeAssigned = value;
		}

		/// <summary>
		/// Flags whether or not smallest paper size that contains the page should be used as artefacts outside pdf document
		/// </summary>
		public bool AllowCustomSize
		{
			get
			{
				if (!iAllowCustomSizeAssigned())
				{
					if (GetPdfPrint() == null)
					{
						// As with PageAutoSize, the unassigned field is false here, because only
						// the setter writes it.
						return iAllowCustomSize();
					}

					return GetPdfPrint().AllowCustomSize;
				}

				return iAllowCustomSize();
			}
			set
			{
				iAllowCustomSize(value);
				iAllowCustomSizeAssigned(true);
			}
		}

		/// <summary>
		/// Watermark to draw on document page while printing
		/// </summary>
		public PdfWatermark Watermark
		{
			get
			{
				// Not merged with the parent's settings; null means this document has no watermark
				// of its own.
				return mWatermark;
			}
			set
			{
				mWatermark = value;
			}
		}

		#endregion
	}
}
