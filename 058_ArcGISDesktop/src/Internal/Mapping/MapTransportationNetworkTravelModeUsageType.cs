/*
 * Kind of travel mode usage, with Custom as the zero default ahead of DENDSMode and
 * DENDSInternalDefaults.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MapTransportationNetworkTravelModeUsageType
{
	Custom,
	DENDSMode,
	DENDSInternalDefaults
}
