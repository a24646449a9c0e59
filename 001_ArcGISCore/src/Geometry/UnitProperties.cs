using System;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Defines the properties of a Unit source object.
	/// </summary>
	[GISStruct]
	internal struct UnitProperties
	{
		/// <summary>
		/// This unit's WKID. If not known this
		/// value contains zero.
		/// </summary>
		public Int32 _wkid;

		/// <summary>
		/// This unit's conversion factor. This
		/// will contain 1.0 if not known.
		/// </summary>
		public Double _conversionFactor;

		/// <summary>
		/// This unit's type indicator.
		/// </summary>
		public UnitType _unitType;

		/// <summary>
		/// This unit's name.
		/// </summary>
		public String _name;

		/// <summary>
		/// This unit's wkt string.		
		/// </summary>
		public String _wkt;
	}
}
