namespace ArcGIS.Desktop.Internal.Mapping;

public enum MajorOperationsCode
{
	MapOpen,
	MapClose,
	PageLayoutOpen,
	PageLayoutClose,
	SwitchMapViewModes,
	CaptureView,
	MapFrameOpen,
	MapFrameAdd,
	MapFrameReplace,
	/// <summary>No operation of its own: a view that is made ready by hand (a map frame's view) counts one more operation done.</summary>
	None,
	/// <summary>The view of a layout is created (its page opened).</summary>
	CreatingView = PageLayoutOpen,
	/// <summary>A map frame is inserted in the layout.</summary>
	InsertingMapFrame = MapFrameAdd,
	/// <summary>The map a map frame shows is set (replaced).</summary>
	MapFrameSetView = MapFrameReplace,
	/// <summary>The extent the view shows changed (appended: no native number given).</summary>
	MapExtentChanged = None + 1
}
