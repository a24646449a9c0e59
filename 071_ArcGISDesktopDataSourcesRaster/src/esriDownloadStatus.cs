/*
 * Download states numbered 0 to 4; a zero-initialized value reads as esriDownloadNotStarted.
 */
namespace ArcGIS.Desktop.DataSourcesRaster
{
	enum esriDownloadStatus
	{
		esriDownloadNotStarted = 0,
		esriDownloadWaiting = 1,
		esriDownloadProgressing = 2,
		esriDownloadFaulted = 3,
		esriDownloadSuccessful = 4

	}
}
