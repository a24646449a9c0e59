/*
 * Names nine gallery kinds numbered 1 to 9, so zero, the default value, matches no member.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal enum GalleryType
	{
		fromNetworkToDiagram = 1,
		fromDiagramToNetwork,
		fromDiagramToDiagram,
		fromNetworkOverwrite,
		fromDiagramOverwrite,
		fromNetworkAppendTo,
		fromDiagramAppendTo,
		copyLayoutFromDiagram,
		fromInitialToNetwork
	}
}
