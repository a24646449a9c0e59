/*
 * Four relative directions numbered 0 to 3, with Forward as the default.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum RelativeDirection
{
	Forward,
	Backward,
	Left,
	Right
}
