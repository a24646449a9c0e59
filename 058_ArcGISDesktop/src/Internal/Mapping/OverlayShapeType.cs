/*
 * Shapes an overlay can take: ellipse, rectangle or arrow, numbered 0 to 2.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

internal enum OverlayShapeType
{
	Ellipse,
	Rectangle,
	Arrow
}
