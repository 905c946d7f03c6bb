/*
 * Lays out chart bars. For each series, every point that has a value gets a bar in data
 * coordinates. The bar's two corners are mapped through the parent resource set's transform, and
 * the resulting rectangle is stored on the point. Bars from different series sit side by side
 * within each category slot.
 */
using PdfEdit.Drawing;

internal sealed class BarChartRenderer : ChartRenderer
{
	internal BarChartRenderer(PageHost host) : base(host)
	{
	}

	protected override void ApplyBarLayout()
	{
		ResourceSetBase resourceSet = (ResourceSetBase)DocumentContext.GetParent();
		XPoint[] corners = new XPoint[2];
		// With no series there is nothing to lay out. Returning early also avoids dividing by a
		// zero series count when computing the bar width.
		if (resourceSet.cfd.Length == 0)
		{
			return;
		}
		double xMinimum = resourceSet.cez.aiz;
		double yMinimum = resourceSet.cfa.aiz;
		double yMaximum = resourceSet.cfa.aja;
		int pointCount = 0;
		foreach (ResourceItem item in resourceSet.cfd)
		{
			pointCount += item.series.gvf.Count;
		}
		double xStep = resourceSet.cez.ajb;
		// All series together fill three quarters of one x step. For example, a step of 1.0 with 3
		// series gives each bar a width of 0.25.
		double barWidth = xStep * 3.0 / 4.0 / (double)resourceSet.cfd.Length;
		int seriesIndex = 0;
		foreach (ResourceItem seriesItem in resourceSet.cfd)
		{
			double position = xMinimum + xStep / 2.0;
			// Centers the group of bars on the slot. With 3 series of width 0.25 the offsets are
			// -0.375, -0.125 and 0.125, so the group spans -0.375 to 0.375.
			double offset = barWidth * (double)seriesIndex - barWidth / 2.0 * (double)resourceSet.cfd.Length;
			foreach (SeriesPoint seriesPoint in seriesItem.points)
			{
				ChartDataPoint dataPoint = (ChartDataPoint)seriesPoint;
				if (dataPoint.aqn != null)
				{
					double left = position + offset;
					double right = position + offset + barWidth;
					double bottom = yMinimum;
					double top = dataPoint.aqn.Value;
					// When the axis range includes zero, bars grow from zero rather than from the
					// axis minimum.
					if (bottom < 0.0 && yMaximum >= 0.0)
					{
						bottom = 0.0;
					}
					// A negative value below the base is swapped with the base, so the rectangle
					// runs from the value up to the base.
					if (top < 0.0 && top < bottom)
					{
						double swap = bottom;
						bottom = top;
						top = swap;
					}
					corners[0].X = left;
					corners[0].Y = top;
					corners[1].X = right;
					corners[1].Y = bottom;
					resourceSet.cfb.dsf.TransformPoints(corners);
					dataPoint.flz = new XRect(corners[0].X, corners[0].Y, corners[1].X - corners[0].X, corners[1].Y - corners[0].Y);
				}
				// The next point of this series sits one x unit further along, whether or not this
				// point had a value.
				position += 1.0;
			}
			seriesIndex++;
		}
	}

	protected override bool IsInRange(double minimum, double maximum, double value)
	{
		return value <= maximum && value >= minimum;
	}
}
