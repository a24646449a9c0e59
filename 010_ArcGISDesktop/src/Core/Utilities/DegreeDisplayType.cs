using System;

namespace ArcGIS.Desktop.Core.Utilities
{
	/// <summary>
	/// Degree Display Type
	/// </summary>
	public enum DegreeDisplayType
	{
		/// <summary>
		/// DMS Represents the traditional format in which degrees, minutes, and seconds (DMS) are listed.
		/// </summary>
		DMS,


		/// <summary>
		/// Decimal Represents the decimal format in which coordinates are specified in decimal degrees (+ for North and East, - for South and West).
		/// </summary>
		DD,


		/// <summary>
		/// DDM - Represents the format in which coordinates are specified in degrees and decimal minutes.
		/// </summary>
		DDM
	}
}
