using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Defines the properties of a Datum source object.
	/// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct DatumProperties
	{
		/// <summary>
		/// This datums WKID. if not known this
		/// value contains zero.
		/// </summary>
		public Int32 _wkid;

		/// <summary>
		///	This datum's ellipsoid WKID. If not
		///known this value contains zero.
    /// </summary>
		public Int32 _spheroidWkid;
		/// <summary>
		/// This datum's ellipsoid flattening.		
		/// </summary>
		/// If not known contains 1.0/298.257223563.
		public Double _spheroidFlattening;
		
		/// <summary>
		/// This datum's ellipsoid semimajor axis.		
		/// </summary>
		/// If not known contains 6378137.0
		public Double _spheroidSemiMajorAxis;
		
		/// <summary>
		/// This datum's ellipsoid semi minor axis.		
		/// </summary>
		public Double _spheroidSemiMinorAxis;

		/// <summary>
		/// This datum's name.
		/// </summary>
		public String _name;

		/// <summary>
		/// This datum's ellipsoid name.
		/// </summary>
		public String _spheroidName;
	}
}
