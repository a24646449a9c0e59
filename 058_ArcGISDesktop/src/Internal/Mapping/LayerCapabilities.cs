/*
 * Layer capabilities, each member a single bit from 1 to 256, so they combine by bitwise OR with
 * None as zero.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum LayerCapabilities
{
	None = 0,
	Identify = 1 << 0,
	Find = 1 << 1,
	Selection = 1 << 2,
	Attributes = 1 << 3,
	MoveOut = 1 << 4,
	MoveWithin = 1 << 5,
	Remove = 1 << 6,
	Copy = 1 << 7,
	Snapping = 1 << 8
}
