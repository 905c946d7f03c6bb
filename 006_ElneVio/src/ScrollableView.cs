/*
 * Shows one page of a document at a time (the single-page view): only the current page is laid
 * out, centred, and painted; the hit tests look at that page alone.
 */
using System.Drawing;
using System.Windows.Forms;
using ElneVio;
using PdfViewerNet;

internal sealed class ScrollableView : PageViewer
{
	public ScrollableView(PageViewer source)
	{
		source.CopyStateTo(this);
		SetPageViewType(PageViewType.Single);
		RefreshLayout(false);
	}

	public ScrollableView(string filePath, byte[] data, string password, Control host, ref float zoom, bool thumbnailMode)
	{
		SetPageViewType(PageViewType.Single);
		HostControl = host;
		FilePath = filePath;
		DocumentPassword = password;
		DocumentData = data;
		EnableThumbnailMode(thumbnailMode);
		bool flatten = !ProductInfo.IsRestricted();
		Document = data != null
			? PdfPrintDocument.OpenDocument(data, password, flatten, IsPrintBlocked(), IsCopyBlocked(), false)
			: PdfPrintDocument.OpenDocument(filePath, password, flatten, IsPrintBlocked(), IsCopyBlocked(), false);
		ComputeLayout(zoom == -1f);
		zoom = Zoom;
		CurrentPage = 1;
		ArrangePage();
		SetHistoryIndex(0);
		pageHistory.Add(CurrentPage);
	}

	private void ComputeLayout(bool fitZoom)
	{
		ZoomToFit = CalculateZoomToFit(-1);
		if (fitZoom)
			Zoom = ZoomToFit;
		UpdateMaxZoom();
	}

	/// <summary>
	/// Places the current page and fills the layout size, scroll bar flags and scroll ranges as the
	/// continuous view does.
	/// </summary>
	private void ArrangePage()
	{
		PdfPage page = Document.Pages[GetCurrentPage() - 1];
		SizeF size = page.SizeForCustomDPI;
		float width = size.Width * Zoom;
		float height = size.Height * Zoom;
		if (GetRotation() == 90 || GetRotation() == 270)
		{
			float swap = width;
			width = height;
			height = swap;
		}
		float layoutWidth = width * GetDpiScale();
		float layoutHeight = height * GetDpiScale() + 10f;
		bool horizontal = layoutWidth + (layoutHeight > HostControl.Height ? 17 : 0) > HostControl.Width;
		bool vertical = IsBeyondViewport(layoutHeight, horizontal);
		SetLayoutHeight(layoutHeight);
		SetLayoutWidth(layoutWidth);
		SetHorizontalScroll(horizontal);
		SetVerticalScroll(vertical);

		float top = layoutHeight < HostControl.Height ? (HostControl.Height - layoutHeight) / 2f : 5f;
		if (top < 5f)
			top = 5f;
		float availableWidth = (HostControl.Width > layoutWidth ? HostControl.Width : layoutWidth + 10f) - (vertical ? 17 : 0);
		float left = (availableWidth - layoutWidth) / 2f;
		if (left < 5f)
			left = 5f;
		page.Rectangle = new RectangleF(left, top, width, height);

		SetMaxScrollX(horizontal ? (int)layoutWidth - HostControl.Width + (vertical ? 17 : 0) + 10 : 0);
		SetMaxScrollY(vertical ? (int)layoutHeight - HostControl.Height + (horizontal ? 20 : 0) : 0);
		if (GetScrollY() > GetMaxScrollY())
			SetScrollY(GetMaxScrollY());
		if (GetScrollX() > GetMaxScrollX())
			SetScrollX(GetMaxScrollX());
	}

	public override void RefreshLayout(bool fitZoom)
	{
		ResetRendering();
		isStopped = false;
		ComputeLayout(fitZoom);
		ArrangePage();
		InvalidateView();
	}

	public override void OnPageDisplayed(PdfPage page)
	{
		ArrangePage();
		SetScrollY(0);
		SetScrollX(0);
	}

	public override void ResetView()
	{
	}

	public override bool PaintOverlay(Graphics g)
	{
		return DrawPage(GetCurrentPage(), g);
	}

	private PdfPage CurrentPdfPage
	{
		get { return Document.Pages[GetCurrentPage() - 1]; }
	}

	public override PageCharacter GetCharAtPoint(Point p)
	{
		return FindNearestChar(p, CurrentPdfPage, float.MaxValue);
	}

	public override void PaintCursorOverlay(Graphics g, Point p)
	{
		PaintWordUnderCursor(g, p, CurrentPdfPage);
	}

	public override bool IsOverLinkAt(Point p)
	{
		return !IsCopyBlocked() && IsOverLinkAt(p, CurrentPdfPage);
	}

	public override bool IsOverMarkupAt(Point p)
	{
		return IsOverMarkupAt(p, CurrentPdfPage);
	}

	public override bool IsOverFormFieldAt(Point p)
	{
		return IsOverFormFieldAt(p, CurrentPdfPage);
	}

	public override bool IsOverImageAt(Point p)
	{
		return !IsPrintBlocked() && IsOverImageAt(p, CurrentPdfPage);
	}

	public override bool IsOverShapeAt(Point p)
	{
		return IsOverShapeAt(p, CurrentPdfPage);
	}

	public override Annotation GetMarkupAt(Point p)
	{
		return GetMarkupAt(p, CurrentPdfPage);
	}

	public override Annotation GetFormFieldAt(Point p)
	{
		return GetFormFieldAt(p, CurrentPdfPage);
	}

	public override Annotation GetImageAnnotationAt(Point p)
	{
		return GetImageAnnotationAt(p, CurrentPdfPage);
	}
}
