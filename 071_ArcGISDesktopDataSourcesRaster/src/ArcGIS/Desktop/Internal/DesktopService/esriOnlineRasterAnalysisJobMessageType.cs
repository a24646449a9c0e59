/*
 * Lists the kinds of message a raster analysis job can report, from informative, warning and error
 * to process start, stop and definition.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
	public enum esriOnlineRasterAnalysisJobMessageType
	{
		esriORAJobMessageTypeInformative,
		esriORAJobMessageTypeWarning,
		esriORAJobMessageTypeError,
		esriORAJobMessageTypeEmpty,
		esriORAJobMessageTypeAbort,
		esriORAJobMessageTypeProcessStart,
		esriORAJobMessageTypeProcessStop,
		esriORAJobMessageTypeProcessDefinition
	}
}
