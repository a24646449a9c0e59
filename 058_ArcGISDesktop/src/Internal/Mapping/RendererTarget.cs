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
	PerLayer,
	/// <summary>No target named: the member's fields as it stands (reports, the sharing analyzers' class visibility).</summary>
	Undefined,
	/// <summary>No renderer at all: the member's own fields.</summary>
	None
,
	/// <summary>The layer's own renderer (the legend item gallery's name of Default).</summary>
	Normal = Default,
	/// <summary>The renderer that draws the layer's features in tables and lists (the territory list's name of Default).</summary>
	DisplayTable = Default
	,
	/// <summary>The layer's own (Esri) renderer: the surface symbolizers' name of Default.</summary>
	Esri = Default,
	/// <summary>The map member's own renderer: the surface symbolizers' name of Default.</summary>
	MapMember = Default,
	/// <summary>The surface layer's own renderer: the surface unlisted values page's name of Default.</summary>
	Point = Default
}
