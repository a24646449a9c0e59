/*
 * Kinds of measurement with values fixed from 0 to 4, so they keep their numbers if members are
 * reordered.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MeasureType
{
	Linear = 0,
	Areal = 1,
	Feature = 2,
	Vertical = 3,
	LinearFloating = 4
}
