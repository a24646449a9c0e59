/*
 * Flat COM-visible record of one route's measure range, date span, dominance result and section
 * id, laid out for interop marshaling.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.LocationReferencing
{
    [ComVisible(true)]
    public struct ConcurrencyInfoFlat
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string RouteId;

        public double FromMeasure;

      	public double ToMeasure;

      	public double FromDate;

      	public double ToDate;

      	/// <summary>
      	/// I1 marshals the bool as a single byte rather than the default four-byte Win32 BOOL.
      	/// </summary>
      	[MarshalAs(UnmanagedType.I1)]
        public bool IsDominant;

      	public DominanceError DominanceError;

      	[MarshalAs(UnmanagedType.I8)]
        public long SectionId;
    }
}
