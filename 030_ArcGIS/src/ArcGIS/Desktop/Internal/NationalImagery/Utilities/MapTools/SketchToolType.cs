/*
 * Sketch tool kinds. None is -9 rather than 0, so default(SketchToolType) is Point, not None.
 */
namespace ArcGIS.Desktop.Internal.NationalImagery.Utilities.MapTools
{
	public enum SketchToolType
	{
		None = -9,

		Point = 0,

		Rectangle = 1,

		Circle = 2,

		Line = 3,

		Polygon = 4,

		Lasso = 5,

		FeatureSelector = 101,

		SegmentSelector = 102
	}
}
