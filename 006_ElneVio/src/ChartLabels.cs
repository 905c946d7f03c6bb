/*
 * Builds chart label text from resource strings: a chart type name inserted into a template, or
 * the default title.
 */
using PdfEdit.Charting;

internal sealed class ChartLabels
{
    internal static string FormatChartTypeLabel(ChartType chartType)
    {
        return string.Format(ResourceStrings.Lookup(-1508966870), chartType.ToString());
    }

    internal static string GetDefaultChartTitle()
    {
        return ResourceStrings.Lookup(-1508966803);
    }
}
