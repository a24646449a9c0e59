using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Core.ServiceContracts
{
	#region Nothing to see here, move along

	/// <summary>
    /// This struct defines the return state of the conversion
    /// </summary>
    /// <remarks>Cannot use enums since these params are used as out-params by the .NET method signatures
    /// Primarily exists as a value type to couple the return state with the destination spatial reference</remarks>
    [ComVisible(true)]
    internal struct ConvertCoordParams
    {
        // input params
        [MarshalAs(UnmanagedType.BStr)]
        public string coordText;
        /// <summary>
        /// bool marshals as one byte to match the native layout.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool commaDecimal; //only valid for non MGRS or non-Geo (decimal format) text
        [MarshalAs(UnmanagedType.I1)]
        public bool preferLonLat; //only valid for MGRS non-Geo (decimal format) text
        [MarshalAs(UnmanagedType.BStr)]
        public string coordSpatRefWkt; // the input spatial reference
    
        // output params
        public double lat;
        /// <summary>
        /// Output fields are filled by the native converter.
        /// </summary>
        public double lon;
        public uint precision; //the resulting precision of the parsed auto-format geographic and UTM coords
    }

	/// <summary>
	/// This struct defines the return state of the conversion
	/// </summary>
	/// <remarks>Primarily exists as a value type to couple the return state with the destination spatial reference</remarks>
	[ComVisible(true)]
	internal struct ConvertCoordParamsEx
	{
		// input params
		[MarshalAs(UnmanagedType.BStr)]
		public string coordText;

		// output params
		public double lat;
		public double lon;
		public uint precision; //the resulting precision of the parsed auto-format geographic and UTM coords
	};

	/// <summary>
	/// List of terms for which existing records will be returned with their values not changed
	/// </summary>
	[ComVisible(true)]
	public struct EraListTerm
	{
		// input params
		[MarshalAs(UnmanagedType.BStr)]
		public string text;		// Non linguistic term
		/// <summary>
		/// Both bools marshal as one byte.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool exactCase;  // Case sensitive? 
        [MarshalAs(UnmanagedType.I1)]
        public bool useEraYear; // Use year range
        /// <summary>
        /// Used only when useEraYear is true.
        /// </summary>
        public ushort eraYear;  // Year to be used
    }

	#endregion
}
