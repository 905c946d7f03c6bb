/*
 * Holds the size, style, fill color and border color of a series' markers.
 */
using PdfEdit.Charting;
using PdfEdit.Drawing;

internal sealed class SeriesMarkerFormat : ComponentBase
{
    internal XUnit MarkerSize;

    internal MarkerStyle Marker;

    internal XColor FillColor;

    internal XColor BorderColor;
}
