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
	MapFrameReplace
}
