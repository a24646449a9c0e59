namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Open is 0, so a default-initialized value means open items only.
/// </summary>
public enum ItemState
{
	/// <summary>Every item, open or not (the knowledge graph module's name for OpenOrClosed).</summary>
	Closed = OpenOrClosed,
	Open = 0,
	OpenOrClosed
}
