using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
	/// <summary>
	/// Interface defining an Elevation Source
	/// Created for the sole purpose of retrieving either a Raster or Surface CIMElevationSource,
	/// and storing its created CIM URI string.
	/// </summary>
	internal interface IAviationElevationSource
	{
		ElevationSourceType Type { get; set; } // Type of the source (Raster or Surface)
		string Name { get; set; } // The raw name of the source
		string URI { get; set; } // The CIMElevationSource raw URI string
		/// <summary>
		/// The layer is held together with the type, name and URI so the source can be rebuilt.
		/// </summary>
		ElevationSurfaceLayer ElevationLayer { get; set; }
	}
}
