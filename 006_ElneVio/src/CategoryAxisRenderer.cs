/*
 * Lays out and draws a chart's category axis as a vertical strip. Prepare builds a ChartLayout
 * from the chart's X axis, Measure sizes the strip from its title and labels, and Draw paints
 * labels, tick marks, the axis line and the title. Measure and Draw reach that layout through the
 * parent's Layout, so Prepare must have run first. The scale counts categories, with a major tick
 * per category and a minor tick every half category, and labels sit centered between major ticks.
 */
using PdfEdit.Charting;
using PdfEdit.Drawing;
using System;

internal sealed class CategoryAxisRenderer : ChartRendererBase
{
    internal CategoryAxisRenderer(PageHost host) : base(host)
    {
    }

    /// <summary>
    /// With no X axis, returns a layout whose Axis is null, which Measure then skips.
    /// </summary>
    internal override ComponentBase Prepare()
    {
        var chart = (PdfEdit.Charting.Chart)host.GetTag();

        var cmd = new ChartLayout();
        cmd.Axis = chart.XAxis;

        if (null != cmd.Axis)
        {
            var tag = (ResourceSetBase)host.GetParent();

            // InitScale must run before InitXValues, which uses MaximumScale to number default
            // labels.
            InitScale(cmd);
            InitXValues(cmd);

            InitTickLabels(cmd, tag.GetFont());
            InitTitle(cmd, tag.GetFont());

            InitLineFormat(cmd);

            InitGridlines(cmd);
        }

        return cmd;
    }

    internal override void Measure()
    {
        ChartLayout cmd = ((ResourceSetBase)host.GetParent()).Layout;

        if (null != cmd.Axis)
        {
            AxisTitle title = cmd.Title;
            XSize titleSize = new XSize(0d, 0d);

            // A title without text keeps a zero size.
            if (title != null && title.Caption != null && title.Caption.Length > 0)
            {
                titleSize = host.GetGraphics().MeasureString(title.Caption, title.Font);
            }

            XSize tmpSize;
            XSize labelsSize = new XSize(0d, 0d);
            // Labels are stacked vertically, so their heights add up and the width is the widest:
            // three labels 10 high and 30, 45 and 20 wide give 30 by 45.
            foreach (XSeries series in cmd.XValues)
            {
                foreach (XValue value in series)
                {
                    tmpSize = host.GetGraphics().MeasureString(value.Value, cmd.TickLabelsFont);
                    labelsSize.Height += tmpSize.Height;

                    // Set the maximum width.
                    labelsSize.Width = Math.Max(tmpSize.Width, labelsSize.Width);
                }
            }

            if (title != null)
            {
                title.Size = titleSize;
            }

            cmd.TickLabelsHeight = labelsSize.Height;
            cmd.SetHeight(labelsSize.Height);
            // Width is title width plus widest label plus the major tick length; a 50-wide title
            // with those labels gives 50 + 45 + 4.3 = 99.3.
            cmd.SetWidth((titleSize.Width + labelsSize.Width) + cmd.MajorTickMarkWidth);
        }
    }

    internal override void Draw()
    {
        XGraphics theG = host.GetGraphics();

        ChartLayout theCmd = ((ResourceSetBase)host.GetParent()).Layout;

        double maximumScale = theCmd.MaximumScale;
        double majorTick = theCmd.MajorTick;
        double minorTick = theCmd.MinorTick;

        // One band per category: a 300-high strip with 3 categories has yGap 100 and label centers
        // at 50, 150 and 250.
        int labelCount = (int)maximumScale;
        double yGap = theCmd.GetHeight() / labelCount;

        // Draw the tick labels.
        XPoint startPoint = new XPoint(theCmd.GetX() + theCmd.GetWidth() - theCmd.MajorTickMarkWidth, theCmd.GetY() + yGap / 2d);
        string labelValue;

        foreach (XSeries series in theCmd.XValues)
        {
            // Runs from the last value down, so the last category is drawn at the top. Each label
            // is right-aligned against the start of the major tick mark.
            for (int i = labelCount - 1; i >= 0; i--)
            {
                labelValue = i < series.Count ? series[i].Value : string.Empty;
                XSize textSize = theG.MeasureString(labelValue, theCmd.TickLabelsFont);
                theG.DrawString(labelValue, theCmd.TickLabelsFont, theCmd.TickLabelsBrush, startPoint.X - textSize.Width, startPoint.Y + textSize.Height / 2d);

                startPoint.Y += yGap;
            }
        }

        double majorMin = 0d, majorMax = 0d, minorMin = 0d, minorMax = 0d;

        CalculateTickMarkPositions(theCmd, ref majorMin, ref majorMax, ref minorMin, ref minorMax);

        var g = new PageWriter(theG, theCmd.LineFormat);

        XPoint[] P = new XPoint[2];

        // Draw minor tick marks, if required
        if (theCmd.MinorTickMarkType != TickMarkType.None)
        {
            // Counts intervals, and the inclusive loop draws one extra mark so both ends are
            // marked: a scale of 3 with MinorTick 0.5 gives 6 intervals, or 7 marks 50 apart on
            // 300.
            int minorCount = (int)(maximumScale / minorTick);
            double minorGap = theCmd.GetHeight() / minorCount;
            startPoint.Y = theCmd.GetY();

            for (int i = 0; i <= minorCount; i++)
            {
                P[0].X = minorMin;
                P[0].Y = startPoint.Y + minorGap * i;

                P[1].X = minorMax;
                P[1].Y = P[0].Y;

                g.DrawLine(P[0], P[1]);
            }
        }

        // Draw major tick marks, if required
        if (theCmd.MajorTickMarkType != TickMarkType.None)
        {
            // With MajorTick 1, the marks fall on band boundaries between labels: 4 marks 100
            // apart for 3 categories.
            int majorCount = (int)(maximumScale / majorTick);
            double majorGap = theCmd.GetHeight() / majorCount;
            startPoint.Y = theCmd.GetY();

            for (int i = 0; i <= majorCount; i++)
            {
                P[0].X = majorMin;
                P[0].Y = startPoint.Y + majorGap * i;

                P[1].X = majorMax;
                P[1].Y = P[0].Y;

                g.DrawLine(P[0], P[1]);
            }
        }

        // Draw the axis line.
        if (theCmd.LineFormat != null)
        {
            P[0].X = theCmd.GetX() + theCmd.GetWidth();
            P[0].Y = theCmd.GetY();
            P[1].X = theCmd.GetX() + theCmd.GetWidth();
            P[1].Y = theCmd.GetY() + theCmd.GetHeight();
            // Extends the axis line by half its width at each end, so it reaches past the
            // outermost major tick marks.
            if (theCmd.MajorTickMarkType != TickMarkType.None)
            {
                P[0].Y -= theCmd.LineFormat.Width / 2d;
                P[1].Y += theCmd.LineFormat.Width / 2d;
            }
            g.DrawLine(P[0], P[1]);
        }

        // Draw the axis title.
        var title = theCmd.Title;
        if (title != null && title.Caption != null && title.Caption.Length > 0)
        {
            // The title starts at the strip's left edge at mid-height, in a rectangle of its
            // measured width and zero height.
            var legendRect = new XRect(theCmd.GetX(), theCmd.GetY() + theCmd.GetHeight() / 2d, title.Size.Width, 0.0d);
            theG.DrawString(title.Caption, title.Font, title.Brush, legendRect);
        }
    }

    private void InitScale(ChartLayout b)
    {
        // MaximumScale is the largest point count among the series: series of 4 and 6 points give
        // 6.
        SeriesCollection series = ((PdfEdit.Charting.Chart)(object)b.Axis.Parent).SeriesCollection;
        int maxCount = 0;

        foreach (Series item in series)
        {
            maxCount = Math.Max(maxCount, item.Count);
        }

        b.MinimumScale = 0.0d;
        b.MaximumScale = (double)maxCount;
        b.MajorTick = 1.0d;
        b.MinorTick = 0.5d;
        b.MajorTickMarkWidth = 4.3d;
        b.MinorTickMarkWidth = 2.8d;
    }

    private void InitXValues(ChartLayout b)
    {
        // Without X values on the chart, labels "1" to MaximumScale are generated, so 3 categories
        // get "1", "2" and "3".
        b.XValues = ((PdfEdit.Charting.Chart)(object)b.Axis.Parent).XValues;

        if (b.XValues == null)
        {
            b.XValues = new XValues();
            XSeries series = b.XValues.AddXSeries();
            for (double i = b.MinimumScale + 1.0d; i <= b.MaximumScale; i += 1.0d)
            {
                series.Add(i.ToString());
            }
        }
    }

    // Calculates the horizontal start and end of the major and minor tick marks.
    private void CalculateTickMarkPositions(ChartLayout y, ref double x1min, ref double x1max, ref double x2min, ref double x2max)
    {
        // plotRight is the right edge of the layout rectangle. Inside marks extend rightward from
        // it, Outside marks leftward and Cross marks both ways, while None gives zero bounds. With
        // the edge at 100, an Outside major mark spans 95.7 to 100.
        double majorLength = y.MajorTickMarkWidth;
        double minorLength = y.MinorTickMarkWidth;
        double plotRight = y.GetRect().X + y.GetRect().Width;

        switch (y.MajorTickMarkType)
        {
            case TickMarkType.Inside:
                x1min = plotRight;
                x1max = plotRight + majorLength;
                break;

            case TickMarkType.Outside:
                x1min = plotRight - majorLength;
                x1max = plotRight;
                break;

            case TickMarkType.Cross:
                x1min = plotRight - majorLength;
                x1max = plotRight + majorLength;
                break;

            case TickMarkType.None:
                x1min = 0.0d;
                x1max = 0.0d;
                break;
        }
        switch (y.MinorTickMarkType)
        {
            case TickMarkType.Inside:
                x2min = plotRight;
                x2max = plotRight + minorLength;
                break;

            case TickMarkType.Outside:
                x2min = plotRight - minorLength;
                x2max = plotRight;
                break;

            case TickMarkType.Cross:
                x2min = plotRight - minorLength;
                x2max = plotRight + minorLength;
                break;

            case TickMarkType.None:
                x2min = 0.0d;
                x2max = 0.0d;
                break;
        }
    }
}
