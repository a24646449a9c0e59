namespace ArcGIS.Desktop.Internal.Mapping;

public enum RendererTarget
{
	Default,
	PreviousObservations,
	TrackLines,
	Bins,
	Clusters,
	Simple,
	CIM
}
