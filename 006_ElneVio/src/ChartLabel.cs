/*
 * Holds the data points, text, font, brush, position and type used to draw one chart data label.
 */
using PdfEdit.Charting;
using PdfEdit.Drawing;

sealed class ChartLabel : ComponentBase {
    internal DataPoint[] Points; internal string Text; internal XFont Font;
    internal XBrush Brush; internal DataLabelPosition Position; internal DataLabelType LabelType;
    public ChartLabel() { }
}
