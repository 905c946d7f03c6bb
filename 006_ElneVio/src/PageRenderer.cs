/*
 * Places one page of a PdfPrintDocument on a printer or other Graphics surface, then draws an
 * optional watermark and an optional overlay over it. Both PrintPage overloads collect DPI,
 * printable size, hard margins and orientation, either from PrintPageEventArgs or from a
 * PageMetrics. They pass these to DrawPage, which uses ComputeScaledRect to turn the page's 72-DPI
 * size into a device-pixel rectangle and then renders into it. Page settings, margins and bounds
 * are in hundredths of an inch and are converted with ToPixels. The watermark and overlay use an
 * area built by MakeRectangleF and are drawn after the page, so they appear on top.
 */
using System;
using ElneVio;

internal sealed class PageRenderer
{
    public enum OrientationMode
    {
        Auto,
        Portrait,
        Landscape,
    }

    public PageRenderer()
    {
    }

    public static void PrintPage(System.Drawing.Printing.PrintPageEventArgs e, bool drawOverlay, ElneVio.PdfWatermark watermark, ElneVio.PdfPrintDocument document, System.Collections.Generic.List<int> pages, int pageIndex, ElneVio.PdfPrint.ScaleTypes scaleType, float scale, bool center, System.Drawing.Printing.Margins margins, ElneVio.PdfRotation rotation, System.Drawing.Rectangle bounds)
    {
        Logger.Instance().Log(ResourceStrings.Lookup(-1509010406) + center + ResourceStrings.Lookup(-1509009176) + pageIndex + ResourceStrings.Lookup(-1509010392) + scaleType, LogLevel.MEDIUM);
        // Mono gives an empty PrintableArea: the whole (portrait) paper stands in for it.
        System.Drawing.RectangleF printable = e.PageSettings.PrintableArea.IsEmpty ? new System.Drawing.RectangleF(0, 0, e.PageSettings.PaperSize.Width, e.PageSettings.PaperSize.Height) : e.PageSettings.PrintableArea;
        // Draws the page before the watermark and overlay; that order puts them on top of the page
        // content.
        DrawPage(e.Graphics, document, pages, pageIndex, scaleType, scale, center, e.Graphics.DpiX, e.Graphics.DpiY, printable.Width, printable.Height, e.PageSettings.Landscape, rotation, e.PageSettings.HardMarginX, e.PageSettings.HardMarginY, margins, bounds);
        // The watermark and overlay area starts at the hard margins and has the printable size,
        // with both swapped for landscape.
        System.Drawing.RectangleF area = MakeRectangleF(e.PageSettings.HardMarginX, e.PageSettings.HardMarginY, printable.Width, printable.Height, e.PageSettings.Landscape);

        if (watermark != null && watermark.IsSet && watermark.PrintWatermark)
        {
            // The zoom factor is 1 when printing, so watermark images and relative text sizes are
            // used at their set size.
            DrawWatermark(e.Graphics, watermark, 1f, rotation, area);
        }

        if (drawOverlay)
        {
            DrawOverlay(e.Graphics, area);
        }
    }

    /// <summary>
    /// Same sequence as the event overload, with all device figures taken from `metrics` and
    /// orientation passed in.
    /// </summary>
    public static void PrintPage(System.Drawing.Graphics graphics, bool drawOverlay, ElneVio.PdfWatermark watermark, ElneVio.PdfPrintDocument document, System.Collections.Generic.List<int> pages, int pageIndex, ElneVio.PdfPrint.ScaleTypes scaleType, float scale, bool center, PageMetrics metrics, System.Drawing.Printing.Margins margins, bool landscape, ElneVio.PdfRotation rotation, System.Drawing.Rectangle bounds)
    {
        DrawPage(graphics, document, pages, pageIndex, scaleType, scale, center, metrics.GetDpiX(), metrics.GetDpiY(), metrics.GetPrintableWidth(), metrics.GetPrintableHeight(), landscape, rotation, metrics.GetHardMarginX(), metrics.GetHardMarginY(), margins, bounds);
        System.Drawing.RectangleF area = MakeRectangleF(metrics.GetHardMarginX(), metrics.GetHardMarginY(), metrics.GetPrintableWidth(), metrics.GetPrintableHeight(), landscape);

        if (watermark != null && watermark.IsSet && watermark.PrintWatermark)
        {
            DrawWatermark(graphics, watermark, 1f, rotation, area);
        }

        if (drawOverlay)
        {
            DrawOverlay(graphics, area);
        }
    }

    /// <summary>
    /// For landscape, swaps x with y and width with height, e.g. (25, 30, 800, 1050) becomes (30,
    /// 25, 1050, 800).
    /// </summary>
    public static System.Drawing.RectangleF MakeRectangleF(float x, float y, float width, float height, bool landscape)
    {
        return new System.Drawing.RectangleF(landscape ? y : x, landscape ? x : y, landscape ? height : width, landscape ? width : height);
    }

    /// <summary>
    /// Returns the device-pixel rectangle the page is rendered into. `pageSize` is in points (72
    /// per inch), so dpi/72 maps it to pixels at 100%.
    /// </summary>
    public static System.Drawing.Rectangle ComputeScaledRect(System.Drawing.SizeF pageSize, ElneVio.PdfPrint.ScaleTypes scaleType, float customScale, bool center, bool landscape, float dpiX, float dpiY, float printableWidth, float printableHeight, float hardMarginX, float hardMarginY, System.Drawing.Printing.Margins margins, System.Drawing.Rectangle bounds)
    {
        double left = 0;
        double top = 0;
        double width;
        double height;
        float scaleX = dpiX / 72f;
        float scaleY = dpiY / 72f;
        float pageWidth = pageSize.Width;
        float pageHeight = pageSize.Height;
        // Margins are removed from the printable size first. In landscape the printable height
        // runs along the paper's left-right direction, so it loses Left+Right.
        printableHeight -= landscape ? margins.Left + margins.Right : margins.Top + margins.Bottom;
        printableWidth -= landscape ? margins.Top + margins.Bottom : margins.Left + margins.Right;
        int areaWidth = ToPixels(dpiX, landscape ? printableHeight : printableWidth);
        int areaHeight = ToPixels(dpiY, landscape ? printableWidth : printableHeight);
        int boundsWidth = ToPixels(dpiX, bounds.Width);
        int boundsHeight = ToPixels(dpiY, bounds.Height);
        // These three modes fit the page to the margin area; all other modes print at 100% from
        // the bounds.
        bool fitToArea = scaleType == ElneVio.PdfPrint.ScaleTypes.FitToMargins || scaleType == ElneVio.PdfPrint.ScaleTypes.Shrink || scaleType == ElneVio.PdfPrint.ScaleTypes.CustomScale;

        if (fitToArea)
        {
            float ratioX = areaWidth / pageWidth;
            float ratioY = areaHeight / pageHeight;
            float factorX, factorY;

            // With equal DPI, one factor keeps the page's aspect ratio. Example at 600 DPI: a
            // 612x792 pt page in a 4800x6300 px area gives ratios 7.84 and 7.95, so both axes use
            // 7.84 and the result is 4800x≈6212. With unequal DPI, each axis fills its dimension
            // independently.
            if (dpiX != dpiY)
            {
                factorX = ratioX;
                factorY = ratioY;
            }
            else
            {
                factorX = System.Math.Min(ratioX, ratioY);
                factorY = System.Math.Min(ratioX, ratioY);
            }

            // Shrink caps each factor at 100% (dpi/72), so pages that already fit are not
            // enlarged.
            if (scaleType == ElneVio.PdfPrint.ScaleTypes.Shrink)
            {
                if (factorX > scaleX)
                {
                    factorX = scaleX;
                }

                if (factorY > scaleY)
                {
                    factorY = scaleY;
                }
            }

            width = pageWidth * factorX;
            height = pageHeight * factorY;

            // The custom percentage is applied after the fit, so 50 prints at half the fitted
            // size, not half of 100%.
            if (scaleType == ElneVio.PdfPrint.ScaleTypes.CustomScale)
            {
                width *= customScale / 100f;
                height *= customScale / 100f;
            }
        }
        else
        {
            width = pageWidth * scaleX;
            height = pageHeight * scaleY;
        }

        // Fitted pages are centered in the margin area; unfitted pages are centered in `bounds`.
        if (center)
        {
            if (fitToArea)
            {
                left = (areaWidth - width) / 2;
                top = (areaHeight - height) / 2;
            }
            else
            {
                left = (boundsWidth - width) / 2;
                top = (boundsHeight - height) / 2;
            }
        }

        // Unfitted placement is measured from the paper edge, so the hard margins are taken off.
        if (!fitToArea)
        {
            int hardX = ToPixels(dpiX, hardMarginX);
            int hardY = ToPixels(dpiY, hardMarginY);
            left -= hardX;
            top -= hardY;
        }

        if (fitToArea)
        {
            left += ToPixels(dpiX, margins.Left);
            top += ToPixels(dpiY, margins.Top);
        }
        else
        {
            // Only the difference between opposite margins shifts an unfitted page: Left 100 and
            // Right 50 at 600 DPI move it 300 px right.
            double marginX = ToPixels(dpiX, margins.Left - margins.Right);
            double marginY = ToPixels(dpiY, margins.Top - margins.Bottom);
            left += marginX;
            top += marginY;
        }

        Logger.Instance().Log(string.Format(ResourceStrings.Lookup(-1509010364), new object[] { dpiX, dpiY, left, top, width, height }), LogLevel.MEDIUM);
        // Math.Round uses banker's rounding here, so an exact .5 goes to the even integer.
        return new System.Drawing.Rectangle((int)System.Math.Round(left, 0), (int)System.Math.Round(top, 0), (int)System.Math.Round(width, 0), (int)System.Math.Round(height, 0));
    }

    public static System.Drawing.Rectangle DrawPage(System.Drawing.Graphics graphics, ElneVio.PdfPrintDocument document, System.Collections.Generic.List<int> pages, int pageIndex, ElneVio.PdfPrint.ScaleTypes scaleType, float scale, bool center, float dpiX, float dpiY, float printableWidth, float printableHeight, bool landscape, ElneVio.PdfRotation rotation, float hardMarginX, float hardMarginY, System.Drawing.Printing.Margins margins, System.Drawing.Rectangle bounds)
    {
        // `pages` holds 1-based page numbers: the -1 converts for the Pages collection, while
        // RenderPageToGraphics gets the number unchanged.
        ElneVio.PdfPage page = document.Pages[pages[pageIndex] - 1];
        System.Drawing.Rectangle rect = ComputeScaledRect(page.OriginalSizeFor72DPI, scaleType, scale, center, landscape, dpiX, dpiY, printableWidth, printableHeight, hardMarginX, hardMarginY, margins, bounds);
        document.RenderPageToGraphics(pages[pageIndex], graphics, dpiX, dpiY, rect, RenderFlags.Annotations | RenderFlags.ForPrinting, rotation);
        // The page object is needed only for its size and is disposed after rendering.
        page.Dispose();
        Logger.Instance().Log(ResourceStrings.Lookup(-1509010257), LogLevel.MEDIUM);
        return rect;
    }

    public static void DrawWatermark(System.Drawing.Graphics graphics, ElneVio.PdfWatermark watermark, float zoom, ElneVio.PdfRotation rotation, System.Drawing.RectangleF area)
    {
        float x = watermark.X;
        float y = watermark.Y;

        // Relative coordinates are percentages of the area, e.g. X = 50 on an area 800 wide gives
        // 400.
        if (watermark.UseRelativeCoordinates)
        {
            x = area.Width * (watermark.X / 100f);
            y = area.Height * (watermark.Y / 100f);
        }

        float angle = watermark.RotationAngle;

        // The print rotation is added to the watermark's own angle; other rotation values add
        // nothing.
        if (rotation == ElneVio.PdfRotation.Rotate270)
        {
            angle += 270f;
        }

        if (rotation == ElneVio.PdfRotation.Rotate90)
        {
            angle += 90f;
        }

        if (rotation == ElneVio.PdfRotation.Rotate180)
        {
            angle += 180f;
        }

        // When rotated, drawing happens at (0,0) after translating to (x,y), so the rotation
        // pivots on the watermark's position; with no angle there is no transform and it draws at
        // (x,y) directly.
        System.Drawing.Point origin = (angle != 0) ? new System.Drawing.Point(0, 0) : new System.Drawing.Point((int)x, (int)y);

        if (angle != 0)
        {
            graphics.TranslateTransform(x, y);
            graphics.RotateTransform(angle);
        }

        if (watermark.Image != null)
        {
            System.Drawing.Image scaled = ImageHelper.Resize((System.Drawing.Bitmap)watermark.Image, (int)(watermark.Image.Width * zoom), (int)(watermark.Image.Height * zoom));

            // Opacity is a percentage; below 100 a transparent copy is drawn and then released.
            if (watermark.Opacity < 100)
            {
                System.Drawing.Image transparent = ImageHelper.WithOpacity(scaled, watermark.Opacity);
                graphics.DrawImageUnscaled(transparent, origin);
                transparent.Dispose();
            }
            else
            {
                graphics.DrawImageUnscaled(scaled, origin);
            }
            scaled.Dispose();
        }

        if (!string.IsNullOrEmpty(watermark.Text))
        {
            System.Drawing.Brush brush;

            if (watermark.Opacity != 100f)
            {
                // Opacity maps to alpha: 50 gives (int)(0.5*255) = 127.
                brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb((int)((watermark.Opacity / 100f) * 255), watermark.TextColor));
            }
            else
            {
                brush = new System.Drawing.SolidBrush(watermark.TextColor);
            }

            // Only a zoom-scaled font is created here, so only that one is disposed; the
            // watermark's own font is left alone.
            System.Drawing.Font font = (watermark.UseRelativeTextSize) ? new System.Drawing.Font(watermark.TextFont.FontFamily, watermark.TextFont.Size * zoom, watermark.TextFont.Style) : watermark.TextFont;
            graphics.DrawString(watermark.Text, font, brush, origin);
            brush.Dispose();
            if (watermark.UseRelativeTextSize)
            {
                font.Dispose();
            }
        }

        // ResetTransform clears the whole Graphics transform, including any transform set before
        // this call.
        if (angle != 0)
        {
            Logger.Instance().Log(ResourceStrings.Lookup(-1509010214), LogLevel.MEDIUM);
            graphics.ResetTransform();
        }
    }

    /// <summary>
    /// Writes a fixed string in semi-transparent red (alpha 80 of 255), starting at 45% of the
    /// area's width and height.
    /// </summary>
    public static void DrawOverlay(System.Drawing.Graphics graphics, System.Drawing.RectangleF area)
    {
        System.Drawing.Font font = new System.Drawing.Font(ResourceStrings.Lookup(-1508966728), 16f);

        float x = area.Width * 0.45f;
        float y = area.Height * 0.45f;

        System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(80, 255, 0, 0));
        graphics.DrawString(ResourceStrings.Lookup(-1509010204), font, brush, x, y);
        font.Dispose();
        brush.Dispose();
    }

    /// <summary>
    /// Converts hundredths of an inch to device pixels, e.g. 600 DPI and 850 give 5100.
    /// </summary>
    private static int ToPixels(double dpi, double hundredthsOfInch)
    {
        return (int)System.Math.Round(dpi * hundredthsOfInch / 100, 0);
    }
}
