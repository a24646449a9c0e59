namespace ArcGIS.Desktop.Internal.Mapping;

public enum RendererTarget
{
	Default,
	PreviousObservations,
	TrackLines,
	Bins,
	Clusters,
	Simple,
	CIM,
	/// <summary>No one renderer: the settings a symbology page applies to the whole layer (the network dataset layer's options).</summary>
	PerLayer
}
