/*
 * Capability flags of an ND layer, one bit each from 1 to 128, so all eight set give 255 and None
 * is zero.
 */
using System;
namespace ArcGIS.Desktop.Internal.Mapping;

[Flags]
public enum NDLayerCapabilityFlag
{
	None = 0,
	Edges = 1 << 0,
	UserJunctions = 1 << 1,
	SystemJunctions = 1 << 2,
	Turns = 1 << 3,
	DirtyArea = 1 << 4,
	BasicTraffic = 1 << 5,
	LiveTraffic = 1 << 6,
	OptimizedTraffic = 1 << 7
}
