namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The values are implicit and follow declaration order, so append new actions rather than
/// inserting them.
/// </summary>
public enum InputMouseAction
{
	DoNothing,
	Pan,
	SuperPan,
	ZoomOut,
	ZoomInRectangle,
	ZoomContinuous,
	Rotate,
	Look,
	FirstPerson,
	ZoomOutRectangle,
	ZoomAboutCenterPoint,
	/// <summary>No action: the same as DoNothing.</summary>
	None = DoNothing
	// The timeline views' names: a rectangle zoom in, the map's zoom by the wheel.
	, ZoomRectangle = ZoomInRectangle, MapZoom = 602
}
