/*
 * Carries a source and a target coordinate system to native code, each given as well-known IDs and
 * text for its horizontal and vertical parts. It also passes a transformation name and a spatial
 * filter extent.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Sequential layout fixes the native field order to the declaration order, so reordering fields
/// changes what native code reads.
/// </summary>
[StructLayout(LayoutKind.Sequential), EditorBrowsable(EditorBrowsableState.Never)]
public struct QueryDatumTransformationArgs
{
	public int SourceWkid;

	public int SourceVcsWkid;

	/// <summary>
	/// Each string field is marshaled as a BSTR.
	/// </summary>
	[MarshalAs(UnmanagedType.BStr)]
	public string SourceWkt;

	[MarshalAs(UnmanagedType.BStr)]
	public string SourceVcsWkt;

	public int TargetWkid;

	public int TargetVcsWkid;

	[MarshalAs(UnmanagedType.BStr)]
	public string TargetWkt;

	[MarshalAs(UnmanagedType.BStr)]
	public string TargetVcsWkt;

	[MarshalAs(UnmanagedType.BStr)]
	public string TransformationName;

	[MarshalAs(UnmanagedType.BStr)]
	public string SpatialFilterExtent;
}
