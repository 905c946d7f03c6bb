/*
 * Lays out every page of an opened document in one vertical column and answers painting and
 * pointer queries against that layout. Initialize, or the copying constructor, supplies the
 * document. ComputeLayout settles the zoom, and ArrangePages gives each page its Rectangle and
 * sets the scroll ranges. The hit-test and paint methods only look at pages whose Rectangle meets
 * the viewport, so ArrangePages must run again after any zoom or layout change, which
 * RefreshLayout does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElneVio;

/// <summary>
/// Shows all pages of a document one below another.
/// </summary>
internal sealed class PdfContinuousView : PageViewer
{
	#region construct and destroy

	public PdfContinuousView(string filePath, byte[] data, string password, Control host, ref float zoom, bool thumbnailMode, bool printBlocked, bool copyBlocked)
	{
		// The block flags are set before Initialize because OpenDocument reads IsPrintBlocked and
		// IsCopyBlocked when it opens the document.
		SetPrintBlocked(printBlocked);
		SetCopyBlocked(copyBlocked);
		Initialize(filePath, data, password, host, ref zoom, thumbnailMode);
		// OnPageDisplayed is empty in this class, so this call does nothing here.
		OnPageDisplayed(null);
	}

	public PdfContinuousView(string filePath, byte[] data, string password, Control host, ref float zoom, bool thumbnailMode)
		: this(filePath, data, password, host, ref zoom, thumbnailMode, false, false)
	{
	}

	public PdfContinuousView(PageViewer source)
	{
		// The copied state already holds the document, zoom and current page, so the layout is
		// rebuilt with fitZoom false to keep that zoom. Scrolling to the page top minus 5 keeps
		// the gap above the page in view.
		source.CopyStateTo(this);
		RefreshLayout(false);
		SetScrollY((int)Document.Pages[CurrentPage - 1].Rectangle.Y - 5);
	}

	#endregion construct and destroy

	#region layout

	public void Initialize(string filePath, byte[] data, string password, Control host, ref float zoom, bool thumbnailMode)
	{
		HostControl = host;
		FilePath = filePath;
		DocumentPassword = password;
		DocumentData = data;
		EnableThumbnailMode(thumbnailMode);
		bool existsAdobe = !ProductInfo.IsRestricted();
		// In-memory data takes precedence; the file path is used only when data is null.
		Document = data != null
			? PdfPrintDocument.OpenDocument(data, password, existsAdobe, IsPrintBlocked(), IsCopyBlocked(), false)
			: PdfPrintDocument.OpenDocument(filePath, password, existsAdobe, IsPrintBlocked(), IsCopyBlocked(), false);
		// A zoom of -1 asks for fit-to-view. The chosen zoom is written back through ref so the
		// caller learns it.
		ComputeLayout(zoom == -1f);
		zoom = Zoom;
		ArrangePages();
		CurrentPage = 1;
		// The navigation history starts at index 0 holding page 1.
		SetHistoryIndex(0);
		pageHistory.Add(CurrentPage);
	}

	protected void ComputeLayout(bool fitZoom)
	{
		float width = 0f;
		float height = 0f;
		MeasureNaturalSize(ref width, ref height);
		// ZoomToFit is recomputed from the natural height on every call, even when fitZoom is
		// false and the current zoom is kept.
		ZoomToFit = CalculateZoomToFit(height);
		if (fitZoom)
			Zoom = ZoomToFit;
		UpdateMaxZoom();
	}

	public override void RefreshLayout(bool fitZoom)
	{
		ResetRendering();
		isStopped = false;
		ComputeLayout(fitZoom);
		ArrangePages();
		OnPageDisplayed(null);
		// GetCurrentPage is 1-based, hence the minus one when indexing Pages.
		PdfPage page = Document.Pages[GetCurrentPage() - 1];
		SetScrollY((int)page.Rectangle.Y - 5);
		InvalidateView();
	}

	private void ArrangePages()
	{
		float top = 0f;
		int count = Document.Pages.Count;
		float minHeight = float.MaxValue;
		// The first pass sizes each rectangle by Zoom and swaps width and height for 90 or 270
		// rotation. The top value here is provisional, because the second pass replaces the
		// position.
		for (int index = 0; index < count; index++)
		{
			SizeF size = Document.Pages[index].SizeForCustomDPI;
			float height = size.Height * Zoom;
			float width = size.Width * Zoom;
			if (GetRotation() == 90 || GetRotation() == 270)
			{
				float swap = width;
				width = height;
				height = swap;
			}
			if (height < minHeight)
				minHeight = height;
			float left = (HostControl.Width - width) / 2f;
			top += 5f;
			Document.Pages[index].Rectangle = new RectangleF(left, top, width, height);
			top += (int)height;
		}

		RectangleF viewport = GetViewportBounds();
		// The smallest page height sets how many pages may be cached. For example, a viewport 800
		// high with a 300-high smallest page gives 800/300 = 2, plus 5, for 7 pages.
		maxCachedPages = (int)(viewport.Height / minHeight) + 5;

		float layoutWidth = 0f;
		float layoutHeight = 0f;
		MeasureLayoutSize(ref layoutWidth, ref layoutHeight);
		SetLayoutHeight(layoutHeight);
		SetLayoutWidth(layoutWidth);
		SetHorizontalScroll(NeedsHorizontalScroll(layoutWidth, layoutHeight));
		SetVerticalScroll(IsBeyondViewport(layoutHeight, HasHorizontalScroll()));

		top = 0f;
		// The second pass keeps each width and height and only sets position. Each page's top is
		// the running total of scaled heights plus 5-unit gaps.
		for (int index = 0; index < count; index++)
		{
			PdfPage page = Document.Pages[index];
			if (index == 0)
			{
				// A column shorter than the host is centred vertically, but never starts above 5.
				// For example, host 1000 and layout 600 give a first top of 200.
				if (layoutHeight < HostControl.Height)
					top = (HostControl.Height - layoutHeight) / 2f;
				if (top < 5f)
					top = 5f;
			}
			else
				top += 5f;

			int scrollBarWidth = HasVerticalScroll() ? 17 : 0;
			// When the host is wider than the layout, pages are centred in the host width minus 17
			// if a vertical scroll bar is shown. Otherwise they are centred in the layout width
			// plus 10. The left edge is clamped to at least 5.
			float availableWidth = (HostControl.Width > layoutWidth ? HostControl.Width : layoutWidth + 10f) - scrollBarWidth;
			float left = (availableWidth - page.Rectangle.Width * GetDpiScale()) / 2f;
			if (left < 5f)
				left = 5f;
			page.Rectangle = new RectangleF(left, top, page.Rectangle.Width, page.Rectangle.Height);
			top += page.Rectangle.Height * GetDpiScale();
		}

		SetMaxScrollX(GetHorizontalScrollRange(GetLayoutWidth(), HasVerticalScroll(), HasHorizontalScroll()));
		SetMaxScrollY(GetVerticalScrollRange(GetLayoutHeight(), HasVerticalScroll(), HasHorizontalScroll()));
		// Scroll positions are clamped because the new ranges may be smaller than the old offsets.
		if (GetScrollY() > GetMaxScrollY())
			SetScrollY(GetMaxScrollY());
		if (GetScrollX() > GetMaxScrollX())
			SetScrollX(GetMaxScrollX());
	}

	private int GetMostVisiblePage()
	{
		RectangleF viewport = GetViewportBounds();
		List<PdfPage> visiblePages = new List<PdfPage>();
		List<float> visibleShares = new List<float>();
		int result = 0;

		foreach (PdfPage page in Document.Pages)
		{
			RectangleF pageRect = new RectangleF(page.Rectangle.X, page.Rectangle.Y, page.Rectangle.Width * GetDpiScale(), page.Rectangle.Height * GetDpiScale());
			if (pageRect.IntersectsWith(viewport))
				visiblePages.Add(page);
		}

		if (visiblePages.Count == 0)
			return GetCurrentPage();
		// If the first intersecting page lies wholly inside the viewport, it wins without
		// measuring shares.
		if (viewport.Contains(visiblePages[0].Rectangle))
			return visiblePages[0].PageNumber;

		// Each share is the visible height over viewport height. With viewport Y 1000 and height
		// 800, a page from 700 to 1300 gets 300/800 = 0.375. A page from 1305 to 1905 gets
		// 495/800, about 0.62, so the second page wins.
		for (int index = 0; index < visiblePages.Count; index++)
		{
			RectangleF rect = visiblePages[index].Rectangle;
			RectangleF pageRect = new RectangleF(rect.X, rect.Y, rect.Width * GetDpiScale(), rect.Height * GetDpiScale());
			float visibleHeight;
			if (viewport.Contains(pageRect))
				visibleHeight = pageRect.Height;
			else if (pageRect.Top < viewport.Y && pageRect.Bottom > viewport.Y)
				visibleHeight = pageRect.Bottom - viewport.Y;
			else
				visibleHeight = viewport.Bottom - pageRect.Top;
			visibleShares.Add(visibleHeight / viewport.Height);
		}

		float maxShare = float.MinValue;
		for (int index = 0; index < visiblePages.Count; index++)
		{
			// A strict comparison means that on equal shares the earlier page is kept.
			if (visibleShares[index] > maxShare)
			{
				maxShare = visibleShares[index];
				result = visiblePages[index].PageNumber;
			}
		}
		return result;
	}

	public override void ResetView()
	{
		int page = GetMostVisiblePage();
		SetCurrentPage(page);
	}

	#endregion layout

	#region painting and hit testing

	public override bool PaintOverlay(Graphics g)
	{
		bool allDrawn = true;
		foreach (PdfPage page in Document.Pages)
		{
			RectangleF pageRect = new RectangleF(page.Rectangle.X, page.Rectangle.Y, page.Rectangle.Width * GetDpiScale(), page.Rectangle.Height * GetDpiScale());
			// Drawing continues for the remaining visible pages when one fails, and the method
			// returns false if any draw failed.
			if (pageRect.IntersectsWith(GetViewportBounds()) && !DrawPage(page.PageNumber, g))
				allDrawn = false;
		}
		return allDrawn;
	}

	public override PageCharacter GetCharAtPoint(Point p)
	{
		PageCharacter empty = new PageCharacter(null);
		foreach (PdfPage page in Document.Pages)
		{
			// Pages are tried in document order, and the first page that yields a character with a
			// non-empty rectangle returns it.
			if (page.Rectangle.IntersectsWith(GetViewportBounds()) && p.Y < page.Rectangle.Bottom - GetScrollY())
			{
				PageCharacter found = FindNearestChar(p, page, float.MaxValue);
				if (!found.Rectangle.IsEmpty)
					return found;
			}
		}
		return empty;
	}

	public override void PaintCursorOverlay(Graphics g, Point p)
	{
		foreach (PdfPage page in Document.Pages)
		{
			if (page.Rectangle.IntersectsWith(GetViewportBounds()))
				PaintWordUnderCursor(g, p, page);
		}
	}

	public override bool IsOverLinkAt(Point p)
	{
		// When copying is blocked, links are never reported, whatever lies under the point.
		if (IsCopyBlocked())
			return false;
		foreach (PdfPage page in Document.Pages)
		{
			if (page.Rectangle.IntersectsWith(GetViewportBounds()) && IsOverLinkAt(p, page))
				return true;
		}
		return false;
	}

	public override bool IsOverMarkupAt(Point p)
	{
		foreach (PdfPage page in Document.Pages)
		{
			if (page.Rectangle.IntersectsWith(GetViewportBounds()) && IsOverMarkupAt(p, page))
				return true;
		}
		return false;
	}

	public override bool IsOverFormFieldAt(Point p)
	{
		foreach (PdfPage page in Document.Pages)
		{
			if (page.Rectangle.IntersectsWith(GetViewportBounds()) && IsOverFormFieldAt(p, page))
				return true;
		}
		return false;
	}

	public override bool IsOverImageAt(Point p)
	{
		// When printing is blocked, images are never reported, whatever lies under the point.
		if (IsPrintBlocked())
			return false;
		foreach (PdfPage page in Document.Pages)
		{
			if (page.Rectangle.IntersectsWith(GetViewportBounds()) && IsOverImageAt(p, page))
				return true;
		}
		return false;
	}

	public override bool IsOverShapeAt(Point p)
	{
		foreach (PdfPage page in Document.Pages)
		{
			if (page.Rectangle.IntersectsWith(GetViewportBounds()) && IsOverShapeAt(p, page))
				return true;
		}
		return false;
	}

	public override Annotation GetMarkupAt(Point p)
	{
		foreach (PdfPage page in Document.Pages)
		{
			// Returns the first match in document order among pages meeting the viewport.
			if (page.Rectangle.IntersectsWith(GetViewportBounds()))
			{
				Annotation found = GetMarkupAt(p, page);
				if (found != null)
					return found;
			}
		}
		return null;
	}

	public override Annotation GetFormFieldAt(Point p)
	{
		foreach (PdfPage page in Document.Pages)
		{
			if (page.Rectangle.IntersectsWith(GetViewportBounds()))
			{
				Annotation found = GetFormFieldAt(p, page);
				if (found != null)
					return found;
			}
		}
		return null;
	}

	public override Annotation GetImageAnnotationAt(Point p)
	{
		foreach (PdfPage page in Document.Pages)
		{
			if (page.Rectangle.IntersectsWith(GetViewportBounds()))
			{
				Annotation found = GetImageAnnotationAt(p, page);
				if (found != null)
					return found;
			}
		}
		return null;
	}

	public override void OnPageDisplayed(PdfPage oldPage = null)
	{
	}

	#endregion painting and hit testing

	#region helpers

	private bool NeedsHorizontalScroll(float width, float height)
	{
		if (width > HostControl.Width)
			return true;
		// A vertical bar is expected when height exceeds the host. For example, width 990 with
		// host width 1000 and a taller layout gives 990+17 = 1007, which needs a horizontal bar.
		int scrollBarWidth = height > HostControl.Height ? 17 : 0;
		return width + scrollBarWidth > HostControl.Width;
	}

	private int GetVerticalScrollRange(float height, bool vertical, bool horizontal)
	{
		if (!vertical)
			return 0;
		int scrollBarHeight = horizontal ? 20 : 0;
		// For example, height 3000, host 800 and a horizontal bar give 3000-800+20 = 2220, plus
		// 10% (222), for 2442.
		int range = (int)height - HostControl.Height + scrollBarHeight;
		int extra = (int)(range * 0.1f);
		return range + extra;
	}

	private int GetHorizontalScrollRange(float width, bool vertical, bool horizontal)
	{
		if (!horizontal)
			return 0;
		int scrollBarWidth = vertical ? 17 : 0;
		// The horizontal range adds a 10-unit margin and then 10% of the range on top.
		int range = (int)width - HostControl.Width + scrollBarWidth + 10;
		int extra = (int)(range * 0.1f);
		return range + extra;
	}

	/// <summary>
	/// Uses page sizes before zoom, scaled only by DPI, with a 5-unit gap before each page and one
	/// after the last.
	/// </summary>
	private void MeasureNaturalSize(ref float width, ref float height)
	{
		width = 0f;
		height = 0f;
		int count = Document.Pages.Count;
		for (int index = 0; index < count; index++)
		{
			SizeF size = Document.Pages[index].SizeForCustomDPI;
			height += 5f;
			height += size.Height * GetDpiScale();
			if (size.Width > width)
				width = size.Width * GetDpiScale();
		}
		height += 5f;
	}

	/// <summary>
	/// Measures from the Rectangle values set by ArrangePages, so it must run after the first pass.
	/// </summary>
	private void MeasureLayoutSize(ref float width, ref float height)
	{
		width = 0f;
		height = 0f;
		foreach (PdfPage page in Document.Pages)
		{
			height += 5f;
			height += page.Rectangle.Height * GetDpiScale();
			if (page.Rectangle.Width * GetDpiScale() > width)
				width = page.Rectangle.Width * GetDpiScale();
		}
		height += 5f;
	}

	#endregion helpers
}
