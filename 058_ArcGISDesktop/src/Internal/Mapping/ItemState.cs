namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Open is 0, so a default-initialized value means open items only.
/// </summary>
public enum ItemState
{
	Open = 0,
	OpenOrClosed
}
