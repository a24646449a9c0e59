using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The patch a symbol preview is drawn in; handed by reference to the engine's preview calls.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct PatchShapeArgs
{
	public PatchType patchType;
	public int patchWidth;
	public int patchHeight;
}
