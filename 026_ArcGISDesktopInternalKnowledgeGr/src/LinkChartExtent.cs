/*
 * Holds an axis-aligned box as four doubles and converts it to an Envelope. MkEmpty puts the
 * minimums at double.MaxValue and the maximums at double.MinValue, so IsEmpty stays true until the
 * bounds are widened past each other, and getEnvelope then returns an empty envelope instead of an
 * inverted one.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

[EditorBrowsable(EditorBrowsableState.Never)]
[ComVisible(true)]
public struct LinkChartExtent
{
	public double xMin;

	public double xMax;

	public double yMin;

	public double yMax;

	public static LinkChartExtent MkEmpty()
	{
		LinkChartExtent empty = default(LinkChartExtent);
		empty.xMin = double.MaxValue;
		empty.yMin = double.MaxValue;
		empty.xMax = double.MinValue;
		empty.yMax = double.MinValue;
		return empty;
	}

	/// <summary>
	/// Convert to an Envelope
	/// </summary>
	/// <returns></returns>
	public Envelope getEnvelope()
	{
		if (IsEmpty())
		{
			using EnvelopeBuilder emptyBuilder = new EnvelopeBuilder((SpatialReference)null);
			emptyBuilder.SetEmpty();
			return emptyBuilder.ToGeometry();
		}

		using EnvelopeBuilder builder = new EnvelopeBuilder(xMin, yMin, xMax, yMax, null);
		return builder.ToGeometry();
	}

	public bool IsEmpty()
	{
		// The box is empty when either axis is inverted; a single point, with xMin equal to xMax,
		// still counts as non-empty.
		if (!(xMin > xMax))
		{
			return yMin > yMax;
		}
		return true;
	}
}
