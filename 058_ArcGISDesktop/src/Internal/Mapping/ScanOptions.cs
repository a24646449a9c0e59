/*
 * Options passed to IViewerService.RescanGraphicsDevices: getDevIDOnly is 0 and reconnect is 1.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum ScanOptions
{
	getDevIDOnly,
	reconnect
}
