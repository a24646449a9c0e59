using ArcGIS.Core.Data;
using GeometryType = ArcGIS.Core.Geometry.GeometryType;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	/// <summary>
	/// This interface is used to log NMEA data to (the first available) shape file, feature class or table at any supported geographic location on the ArcGIS Pro map.
	/// </summary>
	public interface IDeviceLocationLogger
	{
		/// <summary>
		/// Query workspace of current document for existence of a shape file or GDB table or feature class
		/// to which NMEA data will be written.
		/// </summary>
		/// <returns>The first found shape file or geodatabase FeatureClass or Table that can be written to; wrapped in ArcGIS.Core.Data.Table or ArcGIS.Core.Data.FeatureClass</returns>
		FeatureClass QueryLoggingTarget();

		/// <summary>
		/// True while logging to the target is active.
		/// </summary>
		bool IsLogging { get; }
	}
}
