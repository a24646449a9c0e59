/*
 * Holds a rectangle's minimum and maximum X and Y as four doubles, kept in declared order when
 * marshalled.
 */
using System.Runtime.InteropServices;
namespace ArcGIS.Desktop.Internal.Mapping
{
	[StructLayout(LayoutKind.Sequential)]
	public struct WKSEnvelope
	{
		public double XMin;
		public double YMin;
		public double XMax;
		public double YMax;
		/// <summary>
		/// Empty has every coordinate zero, the same as a default instance.
		/// </summary>
		public static readonly WKSEnvelope Empty = new WKSEnvelope { XMin = 0, YMin = 0, XMax = 0, YMax = 0 };
	}
}
