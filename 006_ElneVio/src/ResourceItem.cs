/*
 * Holds one chart series with its points and drawing resources, and totals the absolute values of
 * those points, skipping NaN values. points must be assigned before summing, because foreach over
 * a null array throws.
 */
using PdfEdit.Charting;
using PdfEdit.Drawing;
using System;
using System.Windows.Forms;

internal sealed class ResourceItem : ComponentBase
{
    internal Series series;
    internal ChartLabel axis;
    internal SeriesPoint[] points;
    internal XPen pen;
    internal XBrush brush;
    internal SeriesMarkerFormat marker;

    public ResourceItem()
    {
    }

    internal double SumAbsoluteValues()
    {
        double num = 0.0;
        foreach (SeriesPoint point in this.points)
        {
            if (!double.IsNaN(point.Data.Value))
            {
                num += Math.Abs(point.Data.Value);
            }
        }
        return num;
    }
}
