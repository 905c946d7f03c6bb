/*
 * Wraps one page of a loaded PDF document around native handles that are opened lazily and closed
 * explicitly. Almost every accessor first calls EnsureLoaded, which, under the document's
 * page-load lock, opens the page, its text page and display matrix, runs the form page-open hooks,
 * then asks the document to release its other pages. Images, links, form objects, text objects and
 * characters are each read from native calls on first request and cached in list fields. Dispose
 * closes the native handles in reverse order and drops the caches, so the next accessor call
 * reloads the page from scratch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace ElneVio
{
	/// <summary>
	/// Represents a PDF page.
	/// </summary>
	public class PdfPage : IDisposable
	{
		private object locker = new Object();
		private IntPtr m_pPage = IntPtr.Zero;
		private IntPtr m_pTextPage = IntPtr.Zero;
		private bool m_PageClosed = false;
		private bool m_ImageSelectionDisabled = false;
		private bool m_TextSelectionDisabled = false;

		private PdfPrintDocument m_Document= null;
		private RectangleF m_Rectangle;
		private int m_Page = -1;
        private long m_ImageMemorySize = -1;
		private SizeF m_OriginalSizeFor72Dpi;
		private SizeF m_SizeForCustomDpi;
		private List<ImageAnnotation> m_Images;
		private List<FormField> m_Form;
		private List<Markup> m_Links = null;
		private List<PageCharacter> m_Chars = null;
		private Matrix m_Matrix;

		private List<PageText> m_Texts;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPage"/> class.
		/// </summary>
		public PdfPage(PdfPrintDocument Document, int pageNumber, bool isInViewer, bool imageSelectionDisabled, 
		               bool textSelectionDisabled)
		{
			// Only stores the page number and flags here; no native page is opened until
			// EnsureLoaded runs.
			m_Page = pageNumber;
			this.Document = Document;
			SetInViewer(isInViewer);
			SetImageSelectionDisabled(imageSelectionDisabled);
			SetTextSelectionDisabled(textSelectionDisabled);
		}

		internal IntPtr GetPageHandle()
		{
			return m_pPage;
		}

		internal void SetPageHandle(IntPtr value)
		{
			m_pPage = value;
		}

		private bool m_isInViewer;

		internal bool IsInViewer()
		{
			return m_isInViewer;
		}

		internal void SetInViewer(bool value)
		{
			m_isInViewer = value;
		}

        internal bool IsImageSelectionDisabled()
        {
            return m_ImageSelectionDisabled;
        }

        internal void SetImageSelectionDisabled(bool value)
        {
            m_ImageSelectionDisabled = value;
        }

        internal bool IsTextSelectionDisabled()
        {
            return m_TextSelectionDisabled;
        }

        internal void SetTextSelectionDisabled(bool value)
        {
            m_TextSelectionDisabled = value;
        }
        
        /// <summary>
        /// Transformation matrix of the loaded page.
        /// </summary>
        public Matrix DisplayMatrix
        {
            get { return m_Matrix; }
        }

		internal IntPtr GetTextPageHandle()
		{
			EnsureLoaded();
			return m_pTextPage;
		}

		internal void SetTextPageHandle(IntPtr value)
		{
			m_pTextPage = value;
		}

		/// <summary>
		/// Fixed value used by InitSize to scale the 72 DPI page size into SizeForCustomDPI.
		/// </summary>
		internal static float GetCustomDpi()
		{
			return 146f;
		}

		/// <summary>
		/// Document the pages belongs to.
		/// </summary>
		public PdfPrintDocument Document 
		{
			get { return m_Document; }
			set { m_Document = value; }
		}

		/// <summary>
		/// Page rectangle relative to printing viewport.
		/// </summary>
		public RectangleF Rectangle 
		{
			get { return m_Rectangle; }
			set { m_Rectangle = value; }
		}

		/// <summary>
		/// Page sequence number in a document.
		/// PDF pages are never empty and start with page number = 1.
		/// </summary>
		public int PageNumber
		{
			// Stored 1-based; native calls in this class pass m_Page - 1.
			get { return m_Page;}
			set { m_Page = value;}
		}

		/// <summary>
		/// Page size in pixels at 72 DPI.
		/// </summary>
		public SizeF OriginalSizeFor72DPI
		{
			get 
			{ 
				InitSize();
				return m_OriginalSizeFor72Dpi; 
			}
		}
		
		/// <summary>
		/// Page size in pixels at current DPI.
		/// </summary>
		public SizeF SizeForCustomDPI
		{
			get 
			{
				InitSize();
				return m_SizeForCustomDpi;
			}
		}

        /// <summary>
        /// Gets a string value representing a page size in format like this: 8x8 in.
        /// </summary>
        public string PageSizeStrValue
        {
            get
            {
                // The value itself comes from OriginalSizeFor72DPI; for example, a 612 x 792 page
                // gives 8.5x11 in.
                EnsureLoaded();

                float width = (float)Math.Round(OriginalSizeFor72DPI.Width / 72, 2);
                float height = (float)Math.Round(OriginalSizeFor72DPI.Height / 72, 2);

                return string.Format("{0}x{1} in", width, height);
            }
        }

        private void InitSize()
        { 
            // A zero width and height marks the size as not yet read, so the native size query
            // runs at most once per page unless it returns 0 x 0.
            if (m_OriginalSizeFor72Dpi.Width == 0 && m_OriginalSizeFor72Dpi.Height == 0)
            {
                double w = 0;
                double h = 0;
                NativeMethods.GetPageSize(Document.GetDocumentHandle(), m_Page - 1, out w, out h);
                m_OriginalSizeFor72Dpi = new SizeF((float)w, (float)h);
                // For example, a width of 612 gives 612 * 146 / 96 = 930.75 for the custom size.
                m_SizeForCustomDpi = new SizeF((float)w * GetCustomDpi() / 96.0f,
                    (float)h * GetCustomDpi() / 96.0f);
            }
        }

		internal void EnsureLoaded()
		{
			lock (Document.PageLoadLock)
			{
			// A non-zero handle means the page is already open, so repeated calls from every
			// accessor return here without native work.
			if (GetPageHandle() != IntPtr.Zero)
				return;
			
			// The load steps run in this order because LoadMatrix and LoadTextPage both read the
			// page handle set just before them.
			m_PageClosed = false;
			SetPageHandle(NativeMethods.LoadPage(Document.GetDocumentHandle(), m_Page - 1));

			m_Matrix = LoadMatrix();
			SetTextPageHandle(NativeMethods.LoadTextPage(GetPageHandle()));
			NativeMethods.OnAfterLoadPage(GetPageHandle(), Document.GetFormHandle());
			NativeMethods.DoPageAction(GetPageHandle(), Document.GetFormHandle(), NativeEnums.NativeFlag.PageOpen);
			// Runs last and passes this page's number, so the page that has just been opened is
			// excluded from the release.
			Document.ReleasePagesExcept(m_Page);
			}
		}

		internal void RenderTo(IntPtr formHandle, IntPtr bitmap, 
		                    int left, 
		                    int top,
		                    int renderSizeX, 
		                    int renderSizeY, 
		                    NativeEnums.NativeRenderFlags renderFlags,
		                    int paintingFlags) 
		{
			EnsureLoaded();
            // The page content is drawn first and form fields are drawn over it, only when a form
            // handle is given.
            NativeMethods.RenderPageBitmap(bitmap, GetPageHandle(), left, top, renderSizeX, renderSizeY, paintingFlags, renderFlags);
		    if (formHandle != IntPtr.Zero) { 
				NativeMethods.DrawForms(formHandle, bitmap, GetPageHandle(), left, top, renderSizeX, renderSizeY, paintingFlags, renderFlags);
			}
		}

		internal long GetImageMemorySize() 
		{		
			// -1 marks the size as not computed; any computed result, including 0, is cached and
			// reused.
			if (this.m_ImageMemorySize == -1) {
				this.m_ImageMemorySize = ComputeImageMemorySize();
			}

			return this.m_ImageMemorySize;
		}

		private long ComputeImageMemorySize() 
		{	
			long size = 0;

			// Calling GetImageObjects loads the page and its images if they are not loaded yet.
			foreach (ImageAnnotation image in GetImageObjects())
			{
				try 
				{
					PixelFormat format = image.GetImage().PixelFormat;

					bool is64bppArgb = format == PixelFormat.Format64bppArgb || format == PixelFormat.Format64bppPArgb;
					bool is48bppRgb = format == PixelFormat.Format48bppRgb;
					bool is32bppArgb = format == PixelFormat.Format32bppArgb || format == PixelFormat.Format32bppPArgb || 
						format == PixelFormat.Format32bppRgb || format == PixelFormat.Canonical;
					bool is24bppRgb = format == PixelFormat.Format24bppRgb;
					bool is16bppRgb = (format == PixelFormat.Format16bppArgb1555 || format == PixelFormat.Format16bppGrayScale || 
						format == PixelFormat.Format16bppRgb555 || format == PixelFormat.Format16bppRgb565);
					bool is8bppIndexed = (format == PixelFormat.Format1bppIndexed || format == PixelFormat.Format4bppIndexed || 
						format == PixelFormat.Format8bppIndexed);
					// Start with 1 byte for the indexed formats and 2 otherwise, then override for
					// the wider formats below; for example, a 100 x 50 Format24bppRgb image adds
					// 100 * 50 * 3 = 15000 bytes.
					int bytesPerPixel = is8bppIndexed ? 1 : 2;

					if (is64bppArgb)
						bytesPerPixel = 8;
					if (is48bppRgb)
						bytesPerPixel = 6;
					if (is32bppArgb)
						bytesPerPixel = 4;
					if (is24bppRgb)
						bytesPerPixel = 3;
					if (is16bppRgb)
						bytesPerPixel = 2;

					size += image.GetImage().Width * image.GetImage().Height * bytesPerPixel; 
				}
				catch {}
			}

            // Images loaded only for this measurement are disposed unless the page is shown in a
            // viewer with image selection enabled.
            if (!IsInViewer() || IsImageSelectionDisabled())
            {
                ReleaseImages();
            }

			return size;
		}

		internal List<ImageAnnotation> GetImageObjects() 
		{
			EnsureLoaded();

			if (this.m_Images == null) {
				this.m_Images = this.LoadImages();
			}
		
			return this.m_Images; 
		}

		internal List<Markup> GetLinkObjects() 
		{ 
			EnsureLoaded();

			if (m_Links == null)
				m_Links = this.LoadLinks();

			return m_Links; 
		}
		
		internal List<FormField> GetFormObjects() 
		{ 
			EnsureLoaded();

			// Filled from NativeMethods.GetWebLinks, cached like the other object lists and
			// cleared in Dispose.
			if (m_Form == null)
				m_Form = NativeMethods.GetWebLinks(this);
			
			return m_Form; 
		}
		
		internal List<PageText> GetTextObjects() 
		{ 
			EnsureLoaded();

			if (m_Texts == null)
				m_Texts = this.LoadTexts(); 
			
			return m_Texts; 
		}

		internal List<PageCharacter> GetCharacterObjects() 
		{ 
			EnsureLoaded();

			if (m_Chars == null)
				m_Chars = this.LoadTextChars(); 
			
			return m_Chars; 
		}
		
		private List<Markup> LoadLinks() 
		{	
			List<Markup> result = new List<Markup>();

			// Passed by ref so EnumLinks can advance it as its cursor between calls; the loop ends
			// when EnumLinks returns false.
			int firstPos = 0;
			IntPtr linkPtr;

			while (NativeMethods.EnumLinks(GetPageHandle(), ref firstPos, out linkPtr))
			{
				IntPtr destPtr = NativeMethods.GetLinkDest(Document.GetDocumentHandle(), linkPtr);

				PdfDestination Dest = NativeMethods.GetDestination(Document.GetDocumentHandle(), destPtr);
				IntPtr actionPtr = NativeMethods.GetLinkAction(linkPtr);
				
				PdfAction Action = NativeMethods.GetAction(Document.GetDocumentHandle(), actionPtr);

				NativeMethods.NativeRect rectPx = new NativeMethods.NativeRect();
                
				// A link is kept only when its rectangle can be read and it has an action or a
				// destination.
				if (NativeMethods.GetLinkRect(linkPtr, rectPx))
				{
					if (Action != null || Dest != null)
					{
						Markup link = new Markup(Dest, Action);
						link.SetRectangle(NativeMethods.ConvertToPageRect(this, rectPx.left, rectPx.top, rectPx.right, rectPx.bottom));
						link.SetPageNumber(m_Page);
						link.SetKind(ObjectKind.Link);
						result.Add(link);
					}
				}
			}
	
			return result;
		}
		
		private List<ImageAnnotation> LoadImages() 
		{	
			ImageAnnotation pdfImage;
			List<ImageAnnotation> imageList = new List<ImageAnnotation>();
			// i holds the object count, read once, while j walks every object index on the page.
			for (int i = NativeMethods.GetPageObjectCount(GetPageHandle()), j = 0; j < i; j++)
			{
				IntPtr item = NativeMethods.GetPageObject(GetPageHandle(), j);
				if (item == IntPtr.Zero)
					continue ;

				if (NativeMethods.GetPageObjectType(item) == NativeObjectType.Image)
				{
					pdfImage = GetImage(item);
					// Images whose bitmap is null are left out of the list, so callers see only
					// loaded images.
					if (pdfImage.GetImage() != null)
					{
						imageList.Add(pdfImage);
					}
				}
			}

			return imageList;
		}
		
		private ImageAnnotation GetImage(IntPtr imagePtr) 
		{
			ImageAnnotation result = new ImageAnnotation();
			result.SetHandle(imagePtr);
			result.SetKind(ObjectKind.Image);
			
			float left = 0;
			float top = 0;
			float right = 0;
			float bottom = 0;
			
			// Bounds come back in native page units and are converted to page rectangle
			// coordinates before being stored.
			NativeMethods.GetObjectBounds(imagePtr, this, out left, out top, out right, out bottom);
			result.SetRectangle(NativeMethods.ConvertToPageRect(this, left, top, right, bottom));
			result.SetPageNumber(PageNumber);
			// The return value is discarded here; LoadImages calls GetImage again to drop images
			// that have no bitmap.
			result.GetImage();
			return result;
		}
		
		private PageText GetTextRect(IntPtr textPtr) 
		{
			PageText result = new PageText();
			char[] charCodes;
			float[] charAngles;
			byte[] fontFile;

			// The character codes become the text string; the font file and angle arrays are read
			// but not stored.
			NativeMethods.GetTextObjectChars(textPtr, GetTextPageHandle(), out fontFile, out charCodes, out charAngles);

			result.SetText(new string(charCodes));
			result.SetHandle(textPtr);
			result.SetKind(ObjectKind.Text);
			result.SetFontSize(NativeMethods.GetTextObjectFontSize(textPtr));

			float left = 0;
			float top = 0;
			float right = 0;
			float bottom = 0;
			NativeMethods.GetObjectBounds(textPtr, this, out left, out top, out right, out bottom);
			result.SetRectangle(NativeMethods.ConvertToPageRect(this, left, top, right, bottom));
			result.SetPageNumber(PageNumber);
			
			return result;
		}
		
		private List<PageText> LoadTexts() 
		{
			List<PageText> textList = new List<PageText>();
			
			// Same object walk as LoadImages, keeping only text objects.
			for (int i = NativeMethods.GetPageObjectCount(GetPageHandle()), j = 0; j < i; j++)
			{
				IntPtr item = NativeMethods.GetPageObject(GetPageHandle(), j);
				if (item == IntPtr.Zero)
					continue ;

				if (NativeMethods.GetPageObjectType(item) == NativeObjectType.Text)
				{
					textList.Add(GetTextRect(item));
				}
			}

			return textList;
		}

		private Matrix LoadMatrix() 
		{	
			IntPtr pageHandle = GetPageHandle();
			int pageX = 0;
			int pageY = 0;
			// The matrix is computed for the custom-DPI size truncated to whole pixels, with
			// origin 0,0 and no rotation.
			SizeF currentSize = this.SizeForCustomDPI; 
			int sizeX = (int)currentSize.Width;
			int sizeY = (int)currentSize.Height;
			int rotate = 0;
			double a;
			double b;
			double c;
			double d;
			double e;
			double f;
			
			NativeMethods.GetPageMatrix(pageHandle, pageX, pageY, sizeX, sizeY, rotate, out a, out b, out c, out d, out e, out f);
			return new Matrix((float)a, (float)b, (float)c, (float)d, (float)e, (float)f);
		}	
		
		private List<PageCharacter> LoadTextChars() 
		{
			List<PageCharacter> result = new List<PageCharacter>();
			int charsCount = NativeMethods.CountChars(GetTextPageHandle());
			// Parses the text page over all counted characters before reading them one at a time.
			NativeMethods.ParseTextPage(GetTextPageHandle(), 0, charsCount); 
			PageCharacter item;
			for (int i = 0; i < charsCount; i++)
			{
				// Four bytes hold one UTF-16 character; trailing zero bytes are trimmed after
				// decoding.
				byte[] c = new byte[4];
				NativeMethods.GetText(GetTextPageHandle(), i, 1, c);
				string str = System.Text.Encoding.Unicode.GetString(c).Trim('\0');

				double left;
				double right;
				double top;
				double bottom;
				// The native order is left, right, bottom, top; ConvertToPageRect below takes
				// left, top, right, bottom.
				NativeMethods.GetCharBox(GetTextPageHandle(), i, out left, out right, out bottom, out top);

				item = new PageCharacter(this);
				item.Rectangle = NativeMethods.ConvertToPageRect(this, left, top, right, bottom);
				item.Page = this;
				// A character that decodes to an empty string is stored as a space.
				char ch = string.IsNullOrEmpty(str) ? ' ' : str[0];
				item.Text = ch;
				result.Add(item);
			}
			return result;
		}
		
		private void ReleaseImages()
		{
			if (m_Images != null)
			{
				foreach (ImageAnnotation image in m_Images)
				{
					image.Dispose();
				}
				
				m_Images.Clear();
				m_Images = null;
			}
		}
		
		/// <summary>
		/// Releases all resources used by this <see cref="PdfPage"/> object.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// A page that was never loaded has nothing to close, so it is marked closed and the
			// native calls below are skipped.
			if (GetPageHandle() == IntPtr.Zero) {
				m_PageClosed = true;
			}
			
			if (!m_PageClosed & disposing)
			{
				ReleaseImages();
				// The page-close action and the before-close hook run while the page handle is
				// still valid, before the text page and page are closed.
				NativeMethods.DoPageAction(GetPageHandle(), Document.GetFormHandle(), NativeEnums.NativeFlag.PageClose);
				NativeMethods.OnBeforeClosePage(GetPageHandle(), Document.GetFormHandle());
				// GetTextPageHandle calls EnsureLoaded, which returns early here only because the
				// page handle is still non-zero; zeroing the handle first would reopen the page.
				NativeMethods.CloseTextPage(GetTextPageHandle());
				NativeMethods.ClosePage(GetPageHandle());
				SetPageHandle(IntPtr.Zero);

				// The cached lists are cleared and set to null so their getters reload after the
				// page is opened again.
				if (m_Texts != null)
				{
					m_Texts.Clear();
					m_Texts = null;
				}

				if (m_Links != null)
				{
					m_Links.Clear();
					m_Links = null;
				}

				if (m_Form != null)
				{
					m_Form.Clear();
					m_Form = null;
				}

				m_PageClosed = true;
			}
		}
		
		/// <summary>
		/// Releases all resources used by this <see cref="PdfPage"/> object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

        /// <summary>
        /// Retrieves all images from specific PDF page.
        /// </summary>
        public List<Image> GetAllImagesFromPage()
        {
            List<Image> images = new List<Image>();
            foreach (ImageAnnotation img in GetImageObjects())
            {
                // Images come from GetImageObjects, so the page and its images are loaded first if
                // needed.
                images.Add(img.GetBitmap());
            }
            return images;
        }        
    }
}
