/*
 * Declares a COM interface that takes Arcade source, an expected return type and parallel arrays
 * of global names, types and values. It reports validity, execution, the result and the error only
 * through out parameters.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
	[Guid("C0A56899-FA1A-4BDB-828B-13967ED22FB9")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal interface IArcadeTestService
	{
		/// <summary>
		/// Without PreserveSig, a failing HRESULT from this call surfaces as a .NET exception
		/// instead of being returned.
		/// </summary>
		void Test(
				string source,
				ArcadeDataType returnType,
				string[] globalNames,
				string[] globalTypes,
				object[] globalValues,
				out bool isValid,
				out bool executes,
				out object result,
				out object error);
	}

    /// <summary>
    /// The members are numbered explicitly from 0 to 18, and returnType crosses COM as that
    /// integer.
    /// </summary>
    internal enum ArcadeDataType
    {
        Float = 0,
        Integer = 1,
        String = 2,
        Boolean = 3,
        Date = 4,
        DateOnly = 5,
        TimeOnly = 6,
        TimestampOffset = 7,
        Vector = 8,
        Dictionary = 9,
        Variant = 10,
        Feature = 11,
        Geometry = 12,
        BigInteger = 13,
        Extent = 14,
        Point = 15,
        Multipoint = 16,
        Polyline = 17,
        Polygon = 18
    }
}
