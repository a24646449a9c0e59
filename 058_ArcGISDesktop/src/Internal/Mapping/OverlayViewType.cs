/*
 * Kinds of overlay view, with Overview as the zero default.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum OverlayViewType
{
	Overview,
	CursorMagnifier,
	ViewMagnifier,
	BackgroundView
}
