/*
 * GNSS device kinds and detection states. Unknown and None are the 0 defaults of each.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	public enum GNSSDeviceType
	{
		Unknown,
		Usb,
		BlueTooth
	};

	public enum GNSSStatus
	{
		None,
		Detecting,
		Ready,
		DetectionFailed
	}

}
