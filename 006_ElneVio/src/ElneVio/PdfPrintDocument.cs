using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ElneVio
{
	/// <summary>
	/// Print a PDF file
	/// </summary>
	public partial class PdfPrintDocument :IDisposable
	{
		#region ' Private parameters '

		private IntPtr myFormHandle;

		private bool myDisposedFlag;

		private byte[] myFileContent;
		private bool myMultiplyWeightedFlag;
		private bool myLightweightFlag;
		private bool myCompactLoadingFlag;
		private int myFileSize;
		private string myPassword;
		private IntPtr myDocument;
		private PdfBookmarkCollection myBookmarks;
		private DocumentPermissions myDocumentPermissions;
		private FormType myFormType;

		private Dictionary<string, string> myDocumentProperties;
		private List<string> myAttachmentNames;
		private IntPtr myFileContentPointer = IntPtr.Zero;
		private uint myPermissions = uint.MaxValue;
		private List<PdfPage> myPages = new List<PdfPage>();

		private string myFileName = string.Empty;
		private IntPtr formFillInfoPtr = IntPtr.Zero;
		internal readonly object PageLoadLock = new object();

		#endregion

		/// <summary>
		/// Open a document from its content or from a file
		/// </summary>
		/// <param name="content"></param>
		/// <param name="fileName"></param>
		/// <param name="password"></param>
		/// <param name="multiplyWeighted"></param>
		/// <param name="lightweight"></param>
		/// <param name="compactLoading"></param>
		private PdfPrintDocument(byte[] content, string fileName, string password, bool multiplyWeighted, bool lightweight, bool compactLoading)
		{

			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023589), LogLevel.MEDIUM);

			// Validate that the native library is initialized
			NativeInitializer.EnsureInitialized();

			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023577), LogLevel.MEDIUM);

			// Try to open document with byte content or file
			if (content == null && !string.IsNullOrEmpty(fileName))
			{
				// This is the only code path where we know the file name
				myFileContent = File.ReadAllBytes(fileName);
			}
			else
			{
				myFileContent = content;
			}

			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023545), LogLevel.MEDIUM);
			this.FileName = fileName;
			this.Password = password;

			SetMultiplyWeighted(multiplyWeighted);
			SetLightweight(lightweight);
			SetCompactLoading(compactLoading);

			// Open the pdf file
			SetDocumentHandle(NativeMethods.FPDF_LoadMemDocument(myFileContent, myFileContent.Length, password, ref myFileContentPointer));
			this.myFileSize = myFileContent.Length;
			
			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023513), LogLevel.MEDIUM);
			// Find out the form type of the document
			this.myFormType = (FormType)NativeMethods.FPDF_GetFormType(GetDocumentHandle());
			if(this.myFormType != FormType.None)
				Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023481) + this.myFormType, LogLevel.MEDIUM);

			// This document contains a form
			if (this.myFormType != FormType.None)
			{
				NativeMethods.NativeDocumentInfo formfillinfo = new NativeMethods.NativeDocumentInfo();
				this.formFillInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(formfillinfo));
				Marshal.StructureToPtr(formfillinfo, this.formFillInfoPtr, false);

				Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023445), LogLevel.MEDIUM);
				// set the form fill form information
				this.myFormHandle	= NativeMethods.FPDFDOC_InitFormFillEnvironment(GetDocumentHandle(), this.formFillInfoPtr);

				Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023413), LogLevel.MEDIUM);
				// initialize the form document
				NativeMethods.FORM_DoDocumentOpenAction(this.myFormHandle);

				// set the action using JavaScript feature for the form document
				NativeMethods.FORM_DoDocumentJSAction(this.myFormHandle);

				Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023381), LogLevel.MEDIUM);
			}
			
			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023349), LogLevel.MEDIUM);
			int pageCount = NativeMethods.FPDF_GetPageCount(GetDocumentHandle());
			this.myPages = new List<PdfPage>(pageCount);
			
			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023317), LogLevel.MEDIUM);
			for (int i = 0; i < pageCount; i++)
			{
				this.Pages.Add(new PdfPage(this, i + 1, multiplyWeighted, lightweight, compactLoading));
			}

			SetBookmarks(new PdfBookmarkCollection());
			AddBookmarks(Bookmarks, NativeMethods.FPDFBookmark_GetFirstChild(GetDocumentHandle(), IntPtr.Zero));
			
			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023285), LogLevel.MEDIUM);
			SetPermissions();
			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023212), LogLevel.MEDIUM);
		}

		/// <summary>
		/// Encoding to use for converting text to bytes and back
		/// </summary>
		private static readonly Encoding myEncoding = new UnicodeEncoding(false, false, false);

		#region ' Document Members '

		internal IntPtr GetFormHandle()
		{
			return myFormHandle;
		}

		/// <summary>
		/// Get the Pages of the Document
		/// </summary>
		public List<PdfPage> Pages
		{
			get
			{
				return myPages;
			}
		}

		/// <summary>
		/// Get the name of the PDF File.
		/// </summary>
		public string FileName
		{
			get
			{
				return myFileName;
			}
			set
			{
				myFileName = value;
			}
		}

		/// <summary>
		/// Get the file content
		/// </summary>
		public byte[] FileContent
		{
			get
			{
				return myFileContent;
			}
			set
			{
				myFileContent = value;
			}
		}

		internal bool ReadMultiplyWeighted()
		{
			return myMultiplyWeightedFlag;
		}
		internal void SetMultiplyWeighted(bool value)
		{
			myMultiplyWeightedFlag = value;
		}

		internal bool ReadLightweight()
		{
			return myLightweightFlag;
		}
		internal void SetLightweight(bool value)
		{
			myLightweightFlag = value;
		}

		internal bool ReadCompactLoading()
		{
			return myCompactLoadingFlag;
		}
		internal void SetCompactLoading(bool value)
		{
			myCompactLoadingFlag = value;
		}

		/// <summary>
		/// Get the size of the file
		/// </summary>
		public int FileSize
		{
			get
			{
				return myFileSize;
			}
		}

		/// <summary>
		/// Set or Get the password for a password protected PDF file.
		/// </summary>
		public string Password
		{
			get
			{
				return myPassword;
			}
			set
			{
				myPassword = value;
			}
		}

		internal IntPtr GetDocumentHandle()
		{
			return myDocument;
		}

		internal void SetDocumentHandle(IntPtr value)
		{
			myDocument = value;
		}

		internal static PdfPrintDocument OpenDocument(string fileName, string password, bool flatten, bool multiplyWeighted, bool lightweight, bool compactLoading)
		{

			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023178), LogLevel.MEDIUM);

			PdfPrintDocument result = new PdfPrintDocument(null, fileName, password, multiplyWeighted, lightweight, compactLoading);

			if (flatten && result.GetFormHandle() != IntPtr.Zero)
			{
				// reload the flattened document
				byte[] stream = result.FlattenToBytes(string.Empty);
				result.Dispose();
								
				result = new PdfPrintDocument(stream, string.Empty, password, multiplyWeighted, lightweight, compactLoading);
			}

			return result;
		}

		internal static PdfPrintDocument OpenDocument(byte[] content, string password, bool flatten, bool multiplyWeighted, bool lightweight, bool compactLoading)
		{
			Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509023190), LogLevel.INFO);

			PdfPrintDocument result = new PdfPrintDocument(content, string.Empty, password, multiplyWeighted, lightweight, compactLoading);

			if (flatten && result.GetFormHandle() != IntPtr.Zero)
			{
				// reload the flattened document
				byte[] stream = result.FlattenToBytes(string.Empty);
				result.Dispose();
				
				result = new PdfPrintDocument(stream, string.Empty, password, multiplyWeighted, lightweight, compactLoading);

			}

			return result;
		}

		/// <summary>
		/// Get the bookmarks of the PDF file
		/// </summary>
		public PdfBookmarkCollection Bookmarks
		{
			get
			{
				return myBookmarks;
			}
		}

		private void SetBookmarks(PdfBookmarkCollection bookmarks)
		{
			myBookmarks = bookmarks;
		}

		private void AddBookmarks(PdfBookmarkCollection collection, IntPtr bookmark)
		{
			if (bookmark == IntPtr.Zero)
			{
				return;
			}

			collection.Add(CreateBookmark(bookmark));
			
			while ((bookmark = NativeMethods.FPDFBookmark_GetNextSibling(GetDocumentHandle(), bookmark)) != IntPtr.Zero)
			{
				collection.Add(CreateBookmark(bookmark));
			}
		}

		/// <summary>
		/// Create a pdf bookmark object with its children from a native bookmark
		/// </summary>
		/// <param name="bookmark"></param>
		/// <returns></returns>
		private PdfBookmark CreateBookmark(IntPtr bookmark)
		{
			IntPtr dest = NativeMethods.FPDFBookmark_GetDest(GetDocumentHandle(), bookmark);
			PdfDestination destination = NativeMethods.FPDFDest_GetDestInfo(GetDocumentHandle(), dest);
			IntPtr action = NativeMethods.FPDFBookmark_GetAction(bookmark);
			PdfAction pdfAction = NativeMethods.FPDFAction_GetActionInfo(GetDocumentHandle(), action);

			PdfBookmark newBookmark = new PdfBookmark(destination, pdfAction);
			newBookmark.SetTitle(GetTitle(bookmark));

			IntPtr firstChild = NativeMethods.FPDFBookmark_GetFirstChild(GetDocumentHandle(), bookmark);
			
			if (firstChild != IntPtr.Zero)
			{
				AddBookmarks(newBookmark.Children, firstChild);
			}

			return newBookmark;
		}

		/// <summary>
		/// Get or Set the permissions for the document. 
		/// </summary>
		public DocumentPermissions DocumentPermissions
		{
			get
			{
				return myDocumentPermissions;
			}
			set
			{
				myDocumentPermissions = value;
			}
		}

		/// <summary>
		/// Get the title of the bookmark
		/// </summary>
		/// <param name="bookmark"></param>
		/// <returns></returns>
		private string GetTitle(IntPtr bookmark)
		{
			uint length = NativeMethods.FPDFBookmark_GetTitle(bookmark, null, 0);
			byte[] buffer = new byte[length];
			NativeMethods.FPDFBookmark_GetTitle(bookmark, buffer, length);
			string s =  System.Text.Encoding.Unicode.GetString(buffer);
			return s.Substring(0, s.Length - 1);
		}


		/// <summary>
		/// Return the page index of the destination of a bookmark
		/// </summary>
		/// <param name="bookmark"></param>
		/// <returns></returns>
		private uint GetPageIndexFromBookmark(IntPtr bookmark)
		{
			IntPtr dest = NativeMethods.FPDFBookmark_GetDest(GetDocumentHandle(), bookmark);
			if (dest != IntPtr.Zero)
			{
				return NativeMethods.FPDFDest_GetPageIndex(GetDocumentHandle(), dest);
			}

			return 0;
		}

		/// <summary>
		/// Save the native document and collect the written bytes
		/// </summary>
		/// <param name="document"></param>
		/// <param name="options"></param>
		/// <param name="reserved"></param>
		/// <returns></returns>
		internal static byte[] CollectDocumentBytes(IntPtr document, NativeWriteOptions options, int reserved)
		{
			NativeWriter writeObject = new NativeWriter();
			List<byte[]> chunks = new List<byte[]>();

			// Callback method
			writeObject.WriteBlock = new WriteCallback(delegate(NativeWriter writer, byte[] block, int size)
			{
				chunks.Add(block);
				return true;
			});

			try
			{
				NativeMethods.FPDF_SaveAsCopy(document, writeObject, options);
			}
			finally
			{
				GC.KeepAlive(writeObject);
			}

			int totalLength = 0;
			for (int i = 0; i < chunks.Count; i++)
			{
				totalLength += chunks[i].Length;
			}

			byte[] result = new byte[totalLength];
			int offset = 0;
			for (int i = 0; i < chunks.Count; i++)
			{
				Array.Copy(chunks[i], 0, result, offset, chunks[i].Length);
				offset += chunks[i].Length;
				// release the copied block
				chunks[i] = new byte[1];
			}

			return result;
		}

		/// <summary>
		/// Render a PDF page to the DC. Renders page directly to the printer without bitmap generation.
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <param name="graphics"></param>
		/// <param name="dpiX"></param>
		/// <param name="dpiY"></param>
		/// <param name="bounds"></param>
		/// <param name="forPrinting"></param>
		/// <param name="rotation"></param>
		internal void RenderPageToGraphics(int pageNumber, Graphics graphics, float dpiX, float dpiY, Rectangle bounds, bool forPrinting, PdfRotation rotation)
		{
			RenderPageToGraphics(pageNumber, graphics, dpiX, dpiY, bounds, forPrinting ? RenderFlags.RenderAnnotations : 0, rotation);
		}


		/// <summary>
		/// Render a PDF page to the DC. Renders page directly to the printer without bitmap generation.
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <param name="graphics"></param>
		/// <param name="dpiX"></param>
		/// <param name="dpiY"></param>
		/// <param name="bounds"></param>
		/// <param name="flags"></param>
		/// <param name="rotation"></param>
		internal void RenderPageToGraphics(int pageNumber, Graphics graphics, float dpiX, float dpiY, Rectangle bounds, RenderFlags flags, PdfRotation rotation)
		{
			if (graphics == null)
				throw new ArgumentNullException(ResourceStrings.GetString(-1509023158));
			
			if (myDisposedFlag == true)
				throw new ObjectDisposedException(ResourceStrings.GetString(-1509023107));

			// No device contexts under Mono: render through a bitmap and draw it
			if (Environment.OSVersion.Platform == PlatformID.Unix) { DrawPageViaBitmap(pageNumber, graphics, dpiX, dpiY, bounds, flags, rotation); return; }

			// Get the resolution setting of the graphics surface 
			float originalHDpi = graphics.DpiX;
			float originalVDpi = graphics.DpiY;

			IntPtr pdc = graphics.GetHdc();
			try
			{
				// If the requested DPI setting is different than the setting of the graphics object
				// then modify the surface to render at the new resolution
				if ((int)originalHDpi != (int)dpiX || (int)originalVDpi != (int)dpiY)
				{
					NativeMethods.NativeScale mtrx = new NativeMethods.NativeScale();
					mtrx.M11 = originalHDpi / dpiX;
					mtrx.M22 = originalVDpi / dpiY;
					// advanced graphics mode
					NativeMethods.SetGraphicsMode(pdc, 2);
					NativeMethods.ModifyWorldTransform(pdc, ref mtrx, 2u);
				}

				// Cache the previous layout setting and move actual mapping to origin
				NativeMethods.NativeOrigin prevLayout = new NativeMethods.NativeOrigin();
				NativeMethods.GetWindowOrgEx(pdc, out prevLayout);
				NativeMethods.NativeOrigin prevPoint = new NativeMethods.NativeOrigin();
				NativeMethods.SetWindowOrgEx(pdc, bounds.X, bounds.Y, out prevPoint);

				// Render the actual page to the surface
				bool fStatus = RenderPageNative(pageNumber, pdc, (int)dpiX, (int)dpiY, 0, 0, bounds.Width, bounds.Height, RenderFlagsMapper(flags), rotation);

				// restore the window layout
				NativeMethods.SetWindowOrgEx(pdc, prevLayout.x, prevLayout.y, out prevPoint);

				if (!fStatus)
				{
					throw new System.ComponentModel.Win32Exception();
				}
			}
			finally
			{
				graphics.ReleaseHdc(pdc);
			}
		}

		/// <summary>
		/// Render a PDF page into a bitmap of the bounds (device pixels at dpiX/dpiY) and draw it
		/// at the bounds, in inches, on the graphics.
		/// </summary>
		private void DrawPageViaBitmap(int pageNumber, Graphics graphics, float dpiX, float dpiY, Rectangle bounds, RenderFlags flags, PdfRotation rotation)
		{
			using (Bitmap bitmap = new Bitmap(Math.Max(bounds.Width, 1), Math.Max(bounds.Height, 1), PixelFormat.Format32bppArgb))
			{
				bitmap.SetResolution(dpiX, dpiY);
				RenderIntoBitmap(pageNumber, bitmap, flags, (int)rotation);
				System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
				try
				{
					graphics.PageUnit = GraphicsUnit.Inch;
					graphics.DrawImage(bitmap, new RectangleF(bounds.X / dpiX, bounds.Y / dpiY, bounds.Width / dpiX, bounds.Height / dpiY));
				}
				finally
				{
					graphics.Restore(state);
				}
			}
		}

		/// <summary>
		/// Print a PDF page to the DC. Renders page directly to the printer without bitmap generation.
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <param name="graphics"></param>
		/// <param name="dpiX"></param>
		/// <param name="dpiY"></param>
		/// <param name="bounds"></param>
		/// <param name="flags"></param>
		/// <param name="rotation"></param>
		internal void PrintPageToGraphics(int pageNumber, Graphics graphics, float dpiX, float dpiY, Rectangle bounds, RenderFlags flags, PdfRotation rotation)
		{
			if (graphics == null)
				throw new ArgumentNullException(ResourceStrings.GetString(-1509023121));

			if (myDisposedFlag == true)
				throw new ObjectDisposedException(ResourceStrings.GetString(-1509023107));

			// Get the resolution setting of the graphics surface 
			float originalHDpi = graphics.DpiX;
			float originalVDpi = graphics.DpiY;

			IntPtr pdc = graphics.GetHdc();
			try
			{
				// If the requested DPI setting is different than the setting of the graphics object
				// then modify the surface to render at the new resolution
				if ((int)originalHDpi != (int)dpiX || (int)originalVDpi != (int)dpiY)
				{
					NativeMethods.NativeScale mtrx = new NativeMethods.NativeScale();
					mtrx.M11 = originalHDpi / dpiX;
					mtrx.M22 = originalVDpi / dpiY;
					// advanced graphics mode
					NativeMethods.SetGraphicsMode(pdc, 2);
					NativeMethods.ModifyWorldTransform(pdc, ref mtrx, 2u);
				}

				// Move actual mapping to origin
				NativeMethods.NativeOrigin prevPoint = new NativeMethods.NativeOrigin();
				NativeMethods.SetWindowOrgEx(pdc, bounds.X, bounds.Y, out prevPoint);

				// Render the actual page to the surface
				if (!RenderPageNative(pageNumber, pdc, (int)dpiX, (int)dpiY, 0, 0, bounds.Width, bounds.Height, RenderFlagsMapper(flags), rotation))
				{
					throw new System.ComponentModel.Win32Exception();
				}
			}
			finally
			{
				graphics.ReleaseHdc(pdc);
			}
		}

		/// <summary>
		/// Check whether the loaded pages use too much memory
		/// </summary>
		/// <returns></returns>
		private bool NeedPagesClosed()
		{
			long total = 0;
			foreach (PdfPage page in Pages)
			{
				if (page.GetPageHandle() != IntPtr.Zero)
				{
					long pixels = page.GetImageMemorySize();
					if (ReadMultiplyWeighted() && !ReadLightweight())
					{
						total += pixels * 3;
					}
					else
					{
						total += pixels;
					}
				}

				if (total > 600000000L)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Flatten the form of the document and return the resulting file content
		/// </summary>
		/// <param name="pageRange"></param>
		/// <returns></returns>
		internal byte[] FlattenToBytes(string pageRange)
		{
			IntPtr newDocument = NativeMethods.FPDF_CreateNewDocument();
			NativeMethods.FPDF_CopyViewerPreferences(newDocument, GetDocumentHandle());
			NativeMethods.FPDF_ImportPages(newDocument, GetDocumentHandle(), pageRange, 0);

			int pageCount = NativeMethods.FPDF_GetPageCount(newDocument);
			for (int i = 0; i < pageCount; i++)
			{
				IntPtr page = NativeMethods.FPDF_LoadPage(newDocument, i);
				NativeMethods.FORM_OnAfterLoadPage(page, GetFormHandle());
				NativeMethods.FPDFPage_SetOption(page, 1);
				NativeMethods.FPDFPage_Flatten(page, GetFormHandle(), NativeEnums.NativeFlag.Print);
				NativeMethods.FORM_OnBeforeClosePage(page, GetFormHandle());
				NativeMethods.FPDF_ClosePage(page);
			}

			byte[] result = CollectDocumentBytes(newDocument, NativeWriteOptions.NoIncremental, 0);
			NativeMethods.FPDF_CloseDocument(newDocument);
			return result;
		}

		/// <summary>
		/// Render a PDF page to the DC. Renders page directly to printer without bitmap generation.
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <param name="dc"></param>
		/// <param name="dpiX"></param>
		/// <param name="dpiY"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="flags"></param>
		/// <param name="rotation"></param>
		internal bool RenderPageNative(int pageNumber, IntPtr dc, int dpiX, int dpiY, int x, int y, int width, int height, NativeEnums.NativeRenderFlags flags, PdfRotation rotation)
		{

			if (myDisposedFlag == true)
				throw new ObjectDisposedException(ResourceStrings.GetString(-1509023086));

			Pages[pageNumber - 1].EnsureLoaded();

			PdfPage page = Pages[pageNumber - 1];

			int status = 0;
			NativeMethods.FPDF_RenderPageEx(dc, page.GetPageHandle(), x, y, width, height, (int)rotation, flags, ref status);

			// the printer data is ready
			if (status == 8) 
				throw new Exception(ResourceStrings.GetString(-1509023104));

			return true;

		}

		internal void ReleasePagesExcept(int pageNumber)
		{
			// Can I just close the last used page or do I need to close all pages cached?
			if (NeedPagesClosed() == true)
			{
				Pages[pageNumber - 1].GetImageMemorySize();
				foreach (PdfPage page in Pages)
				{
					// Has this page been opened and is it not the page we keep
					if ((page.GetPageHandle() != IntPtr.Zero) && (page.PageNumber != pageNumber))
					{
						page.Dispose();
						// Can we close some more or are we finished yet?
						if (NeedPagesClosed() == false) return;
					}
				}
			}
		}

		/// <summary>
		/// Render a PDF page to a native bitmap
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <param name="bitmap"></param>
		/// <param name="dpiX"></param>
		/// <param name="dpiY"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="flags"></param>
		/// <param name="rotation"></param>
		internal bool RenderPageBitmap(int pageNumber, IntPtr bitmap, int dpiX, int dpiY, int x, int y, int width, int height, NativeEnums.NativeRenderFlags flags, int rotation)
		{

			if (myDisposedFlag == true)
				throw new ObjectDisposedException(ResourceStrings.GetString(-1509023086));

			Pages[pageNumber - 1].RenderTo(myFormHandle, bitmap, x, y, width, height, flags, rotation);

			return true;
		}

		/// <summary>
		/// Render the pdf page into a .Net drawable image
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="dpiX"></param>
		/// <param name="dpiY"></param>
		/// <param name="flags"></param>
		/// <returns></returns>
		internal Image RenderPageAsImage(int pageNumber, int width, int height, float dpiX, float dpiY, RenderFlags flags)
		{
			if (myDisposedFlag == true)
				throw new ObjectDisposedException(ResourceStrings.GetString(-1509023107));

			// Create bitmap
			Bitmap myImage = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			myImage.SetResolution(dpiX, dpiY);

			// Specify area to render 
			BitmapData myBitmapData = myImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, myImage.PixelFormat);
			try
			{
				// Create a wrapper memory surface in BGRA format
				IntPtr mySurface = NativeMethods.FPDFBitmap_CreateEx(width, height, 4, myBitmapData.Scan0, width * 4);
				try
				{
					uint fillColor = (flags & RenderFlags.RenderPDFPageTransparent) == 0 ? 0xFFFFFFFF : 0x00FFFFFF;
					NativeMethods.FPDFBitmap_FillRect(mySurface, 0, 0, width, height, fillColor);

					// Render the page to the surface
					if (!RenderPageBitmap(pageNumber, mySurface, (int)dpiX, (int)dpiY, 0, 0, width, height, RenderFlagsMapper(flags), 0))
					{
						throw new System.ComponentModel.Win32Exception();
					}
				}
				finally
				{
					// release the surface
					NativeMethods.FPDFBitmap_Destroy(mySurface);
				}
			}
			finally
			{
				myImage.UnlockBits(myBitmapData);
			}

			return myImage;
		}


		/// <summary>
		/// Render the pdf page into an existing bitmap
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <param name="bitmap"></param>
		/// <param name="flags"></param>
		/// <param name="rotation"></param>
		internal void RenderIntoBitmap(int pageNumber, Bitmap bitmap, RenderFlags flags, int rotation)
		{
			if (myDisposedFlag == true)
				throw new ObjectDisposedException(ResourceStrings.GetString(-1509023107));

			// Specify area to render 
			BitmapData myBitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);

			if (rotation == 90) rotation = 1;
			if (rotation == 180) rotation = 2;
			if (rotation == 270) rotation = 3;
			if (rotation == 0) rotation = 0;

			try
			{
				// Create a wrapper memory surface in BGRA format
				IntPtr mySurface = NativeMethods.FPDFBitmap_CreateEx(bitmap.Width, bitmap.Height, 4, myBitmapData.Scan0, bitmap.Width * 4);
				try
				{
					uint fillColor = (flags & RenderFlags.RenderPDFPageTransparent) == 0 ? 0xFFFFFFFF : 0x00FFFFFF;
					NativeMethods.FPDFBitmap_FillRect(mySurface, 0, 0, bitmap.Width, bitmap.Height, fillColor);

					// Render the page to the surface
					if (!RenderPageBitmap(pageNumber, mySurface, (int)bitmap.HorizontalResolution, (int)bitmap.VerticalResolution, 0, 0, 
																			bitmap.Width, bitmap.Height, RenderFlagsMapper(flags), rotation))
					{
						throw new System.ComponentModel.Win32Exception();
					}
				}
				finally
				{
					// release the surface
					NativeMethods.FPDFBitmap_Destroy(mySurface);
				}
			}
			finally
			{
				bitmap.UnlockBits(myBitmapData);
			}
		}

		#endregion

		private void SetPermissions()
		{
			myPermissions = NativeMethods.FPDF_GetDocPermissions(GetDocumentHandle());
			this.DocumentPermissions = new DocumentPermissions();
			this.DocumentPermissions.Annotations = (myPermissions & 0x20) == 0x20;
			this.DocumentPermissions.AssembleDocument = (myPermissions & 0x400) == 0x400;
			this.DocumentPermissions.ExtractContent = (myPermissions & 0x10) == 0x10;
			this.DocumentPermissions.ExtractContentAccessibility = (myPermissions & 0x200) == 0x200;
			this.DocumentPermissions.FormFill = (myPermissions & 0x100) == 0x100;
			this.DocumentPermissions.FullQualityPrint = (myPermissions & 0x800) == 0x800;
			this.DocumentPermissions.Modify = (myPermissions & 0x8) == 0x8;
			this.DocumentPermissions.Print = (myPermissions & 0x4) == 0x4;
		}

		private void SetPermissionProperty(Dictionary<string, string> properties, string name,  bool allowed )
		{
			properties.Add(name, allowed == true ? ResourceStrings.GetString(-1509022955) : ResourceStrings.GetString(-1509022981));
		 }

		/// <summary>
		/// Get a collection of permissions properties
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, string> GetPermissionProperties()
		{
			Dictionary<string, string> properties = new Dictionary<string, string>();
			SetPermissionProperty(properties, ResourceStrings.GetString(-1509022949), this.DocumentPermissions.Print);
			SetPermissionProperty(properties, ResourceStrings.GetString(-1509022965), this.DocumentPermissions.Modify);
			SetPermissionProperty(properties, ResourceStrings.GetString(-1509022919), this.DocumentPermissions.Annotations);
			SetPermissionProperty(properties, ResourceStrings.GetString(-1509022883), this.DocumentPermissions.AssembleDocument);
			SetPermissionProperty(properties, ResourceStrings.GetString(-1509022858), this.DocumentPermissions.ExtractContent);
			SetPermissionProperty(properties, ResourceStrings.GetString(-1509022872), this.DocumentPermissions.ExtractContentAccessibility);
			SetPermissionProperty(properties, ResourceStrings.GetString(-1509022788), this.DocumentPermissions.FormFill);
			SetPermissionProperty(properties, ResourceStrings.GetString(-1509022766), this.DocumentPermissions.FullQualityPrint);
			return properties;
		}
		
		/// <summary>
		/// returns the display name of the PDF property
		/// </summary>
		/// <param name="propertyType"></param>
		/// <returns></returns>
		private string GetPropertyName(DocumentPropertyKind propertyType)
		{
			switch (propertyType)
			{
				case DocumentPropertyKind.Title:
					return ResourceStrings.GetString(-1509022732);

				case DocumentPropertyKind.FileName:
					return ResourceStrings.GetString(-1509022727);

				case DocumentPropertyKind.Author:
					return ResourceStrings.GetString(-1509022743);

				case DocumentPropertyKind.Subject:
					return ResourceStrings.GetString(-1509024763);

				case DocumentPropertyKind.PageCount:
					return ResourceStrings.GetString(-1509024757);

				case DocumentPropertyKind.CreationDate:
					return ResourceStrings.GetString(-1509024709);

				case DocumentPropertyKind.Encrypted:
					return ResourceStrings.GetString(-1509024685);

				case DocumentPropertyKind.ModifyDate:
					return ResourceStrings.GetString(-1509024652);

				case DocumentPropertyKind.Version:
					return ResourceStrings.GetString(-1509024665);

				case DocumentPropertyKind.Keywords:
					return ResourceStrings.GetString(-1509024623);

				case DocumentPropertyKind.Creator:
					return ResourceStrings.GetString(-1509024633);

				case DocumentPropertyKind.Trapped:
					return ResourceStrings.GetString(-1509024629);

				case DocumentPropertyKind.Producer:
					return ResourceStrings.GetString(-1509024583);

				case DocumentPropertyKind.FileSize:
					return ResourceStrings.GetString(-1509024600);

				default:
					return string.Empty;

			}
		}

		/// <summary>
		/// Get the key of the pdf property
		/// </summary>
		/// <param name="propertyType"></param>
		/// <returns></returns>
		private string GetResultProperty(DocumentPropertyKind propertyType)
		{
			switch (propertyType)
			{
				case DocumentPropertyKind.Title:
					return ResourceStrings.GetString(-1509022732);

				case DocumentPropertyKind.Author:
					return ResourceStrings.GetString(-1509024573);

				case DocumentPropertyKind.Subject:
					return ResourceStrings.GetString(-1509024763);

				case DocumentPropertyKind.CreationDate:
					return ResourceStrings.GetString(-1509024514);

				case DocumentPropertyKind.ModifyDate:
					return ResourceStrings.GetString(-1509024532);

				case DocumentPropertyKind.Keywords:
					return ResourceStrings.GetString(-1509024623);

				case DocumentPropertyKind.Creator:
					return ResourceStrings.GetString(-1509024633);

				case DocumentPropertyKind.Producer:
					return ResourceStrings.GetString(-1509024583);

				case DocumentPropertyKind.Trapped:
					return ResourceStrings.GetString(-1509024629);

				case DocumentPropertyKind.Version:
					return ResourceStrings.GetString(-1509024665);

				default:
					return string.Empty;

			}
		}

		private void SetDocumentProperty(Dictionary<string, string> properties, DocumentPropertyKind kind)
		{
			string s = GetResultProperty(kind);
			string p = string.Empty;
			
			if (kind == DocumentPropertyKind.Version)
			{
				p = GetFileVersion();
			}
			else
			{
				p = GetPDFProperty(s);
			}

			if (!string.IsNullOrEmpty(p))
			{
				string result = GetPropertyName(kind);
				properties.Add(result, p);
			}
		}

		/// <summary>
		/// Get the file version the document was built.
		/// </summary>
		/// <returns>File Version or string.empty</returns>
		public string GetFileVersion()
		{
			return NativeMethods.GetFileVersionString(GetDocumentHandle());
		}

		/// <summary>
		/// Helper to parse document properties by specific property name
		/// </summary>
		/// <param name="property"></param>
		/// <returns></returns>
		public string GetPDFProperty(string property)
		{
			if (myDisposedFlag == true)
				throw new ObjectDisposedException(ResourceStrings.GetString(-1509023086));

			return NativeMethods.GetPDFProperty(GetDocumentHandle(), property);
		}

		/// <summary>
		/// Get the collection of document properties.
		/// </summary>
		public Dictionary<string, string> DocumentProperties
		{
			get
			{

				if (myDocumentProperties == null)
				{
					myDocumentProperties = new Dictionary<string, string>();
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.Title);
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.Author);
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.Subject);

					if (!string.IsNullOrEmpty(FileName))
					{
						myDocumentProperties.Add(ResourceStrings.GetString(-1509024493), FileName);
					}

					myDocumentProperties.Add(ResourceStrings.GetString(-1509024506), myFileSize.ToString());
					myDocumentProperties.Add(ResourceStrings.GetString(-1509024458), Pages.Count.ToString());
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.CreationDate);
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.ModifyDate);
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.Version);
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.Keywords);
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.Creator);
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.Trapped);
					SetDocumentProperty(myDocumentProperties, DocumentPropertyKind.Producer);
				}

				return myDocumentProperties;
			}
		}

		internal List<string> GetAttachmentNames()
		{
			if (myAttachmentNames == null)
			{
				myAttachmentNames = new List<string>();
			}

			return myAttachmentNames;

		}

		/// <summary>
		/// Maps our rendering flags to the native flags
		/// </summary>
		/// <param name="f"></param>
		/// <returns></returns>
		private NativeEnums.NativeRenderFlags RenderFlagsMapper(RenderFlags f)
		{
			return ((NativeEnums.NativeRenderFlags)((int)f & ~((int)RenderFlags.RenderPDFPageTransparent)));
		}

		#region ' "IDisposable" implementation '

		/// <summary>
		/// Disposes of all allocated, unmanaged resources
		/// </summary>
		public void Dispose()
		{
			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SupressFinalize to
			// take this object off the finalization queue 
			// and prevent finalization code for this object
			// from executing a second time.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose method
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (!myDisposedFlag & disposing)
			{
				if (!myDisposedFlag)
				{

					Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024468), LogLevel.MEDIUM);

					// Free all pages in this document if we haven't done so already
					if (GetDocumentHandle() != IntPtr.Zero)
					{
						Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024443), LogLevel.MEDIUM);

						foreach (PdfPage myPage in Pages)
						{
							myPage.Dispose();
						}

						if (myFormHandle != IntPtr.Zero)
						{
							// notify the form that the document will close and release it
							NativeMethods.FORM_DoDocumentAAction(myFormHandle, NativeEnums.NativeSaveFlags.WillClose);
							NativeMethods.FPDFDOC_ExitFormFillEnvironment(myFormHandle);
							myFormHandle = IntPtr.Zero;
						}

						Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024385), LogLevel.MEDIUM);
						NativeMethods.FPDF_CloseDocument(GetDocumentHandle());
						Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024367), LogLevel.MEDIUM);

						// Avoid reusages of invalid document handle
						SetDocumentHandle(System.IntPtr.Zero);
					}
					Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024373), LogLevel.MEDIUM);
					if (myFileContentPointer != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(myFileContentPointer);
						myFileContentPointer = IntPtr.Zero;
					}
					Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024340), LogLevel.MEDIUM);
					if (formFillInfoPtr != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(formFillInfoPtr);
					}

					Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024315), LogLevel.MEDIUM);
					// Clear the page array
					Pages.Clear();

					Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024258), LogLevel.MEDIUM);
					// Release the document bytes
					if (myFileContent != null && !string.IsNullOrEmpty(this.myFileName))
					{
						myFileContent = new byte[0];
					}

					myDisposedFlag = true;

					Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509024233), LogLevel.MEDIUM);

				}

				myDisposedFlag = true;

			}
		}

		#endregion


		#region ' Text Interface '

		/// <summary>
		/// Get the page text for the specific page number
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <returns></returns>
		public string GetText(int pageNumber)
		{
			Pages[pageNumber - 1].EnsureLoaded();
			int count = NativeMethods.FPDFText_CountChars(Pages[pageNumber - 1].GetTextPageHandle());
			byte[] textChars = new byte[(count + 1) * 2];
			NativeMethods.FPDFText_GetText(Pages[pageNumber - 1].GetTextPageHandle(), 0, count, textChars);
			return myEncoding.GetString(textChars, 0, count * 2);
		}

		/// <summary>
		/// Search text in the pdf file and return a collection of search results.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="matchCase">match case flag</param>
		/// <param name="wholeWord">whole word flag</param>
		/// <returns>return the collection of PdfMatches</returns>
		public PdfMatches Search(string text, bool matchCase, bool wholeWord)
		{
			return Search(text, matchCase, wholeWord, 1, Pages.Count);
		}

		/// <summary>
		/// Search text in the pdf file and return a collection of search results.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="matchCase">match case flag</param>
		/// <param name="wholeWord">whole word flag</param>
		/// <param name="page">page number</param>
		/// <returns>return the collection of PdfMatches</returns>
		public PdfMatches Search(string text, bool matchCase, bool wholeWord, int page)
		{
			return Search(text, matchCase, wholeWord, page, page);
		}

		/// <summary>
		/// Search text in the pdf file and return a collection of search results.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="matchCase">match case flag</param>
		/// <param name="wholeWord">whole word flag</param>
		/// <param name="startPage">start page number</param>
		/// <param name="endPage">end page number</param>
		/// <returns>return the collection of PdfMatches</returns>
		public PdfMatches Search(string text, bool matchCase, bool wholeWord, int startPage, int endPage)
		{
			List<PdfMatch> psSearchResults = new List<PdfMatch>();

			for (int idx = startPage; idx <= endPage; idx++)
			{
				Pages[idx - 1].EnsureLoaded();
				NativeEnums.NativeSearchFlags flags = 0;
				if (matchCase)
					flags |= NativeEnums.NativeSearchFlags.MatchCase;

				if (wholeWord)
					flags |= NativeEnums.NativeSearchFlags.MatchWholeWord;

				IntPtr searchHandle = NativeMethods.FPDFText_FindStart(Pages[idx - 1].GetTextPageHandle(), myEncoding.GetBytes(text), flags, 0);
				try
				{
					// iterate through all the matches on the page
					while (NativeMethods.FPDFText_FindNext(searchHandle))
					{
						// Where on the page does the search string start
						int iIndex = NativeMethods.FPDFText_GetSchResultIndex(searchHandle);

						// How long is the result
						int iSize = NativeMethods.FPDFText_GetSchCount(searchHandle);

						// Allocate a buffer
						byte[] chars = new byte[(iSize + 1) * 2];

						// Get the actual text
						NativeMethods.FPDFText_GetText(Pages[idx - 1].GetTextPageHandle(), iIndex, iSize, chars);

						string sResult = myEncoding.GetString(chars, 0, iSize * 2);

						// calculate bound of the search string and construct the search object
						double left, right, bottom, top;
						NativeMethods.FPDFText_GetCharBox(Pages[idx - 1].GetTextPageHandle(), iIndex, out left, out right, out bottom, out top);

						psSearchResults.Add(
								new PdfMatch(
										new PointF((float)left, (float)top), 
												sResult, 
												idx
										)
								);

					}
				}
				finally
				{
					// Release handle
					NativeMethods.FPDFText_FindClose(searchHandle);
				}
			}

			return new PdfMatches(startPage, endPage, psSearchResults);

		}

		#endregion

		#region ' Image Interface '


		/// <summary>
		/// Get all images from the page
		/// </summary>
		/// <param name="pageNumber"></param>
		/// <returns></returns>
		public List<System.Drawing.Image> GetAllImagesFromPage(int pageNumber)
		{
			if (!ProductInfo.IsPageNumberInRange(pageNumber, Pages.Count))
			{
				throw new Exception(string.Format(ResourceStrings.GetString(-1509017825), FileName, pageNumber));
			}

			return Pages[pageNumber - 1].GetAllImagesFromPage();
		}

		#endregion

		private enum FormType : int
		{
			None = 0,
			AcroForm = 1,
			XFAFull = 2,
			XFAForeground = 3,
		}

	}
}
