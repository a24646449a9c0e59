/*
 * Patch shapes numbered by position, from ePoint at 0 to eDefault at 27. The point and line shapes
 * come before the area and solid shapes, so inserting one renumbers every shape after it.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum PatchType
{
	ePoint,
	eHorizontalLine,
	eZigzagLine,
	eAnglesLine,
	eArcLine,
	eCurveLine,
	eTrailLine,
	eHydroLine,
	eVerticalLine3D,
	eZigzagLine3D,
	eCorkscrewLine3D,
	eRectangle,
	eRoundedRectangle,
	ePolygon,
	eCircle,
	eEllipse,
	eFootprint,
	eBoundary,
	eHydroPoly,
	eNaturalPoly,
	eSquare,
	eHexagonFlat,
	eHexagonPointy,
	eTrapezium,
	eCube,
	eSphere,
	eCustom,
	eDefault,
	/// <summary>The circle patch under its short name.</summary>
	Circle = eCircle
}
