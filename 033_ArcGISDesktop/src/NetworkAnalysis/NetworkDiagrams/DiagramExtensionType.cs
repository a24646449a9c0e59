/*
 * Names four diagram extension kinds, with implicit values 0 through 3.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal enum DiagramExtensionType
	{
		ByConnectivity,
		ByTraversability,
		ByAttachment,
		ByContainment,
	}
}
