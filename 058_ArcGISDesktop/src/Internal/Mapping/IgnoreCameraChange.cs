using System;
namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The values are bit flags, so Camera | Extent (3) ignores both kinds of change, and None (0)
/// ignores neither.
/// </summary>
[Flags]
public enum IgnoreCameraChange
{
	None = 0,
	Camera = 1 << 0,
	Extent = 1 << 1
}
