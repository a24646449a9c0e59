/*
 * Lists three connection filters numbered from 1, so the default value zero matches no member.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal enum ConnectionFilterType
	{
		anyConnection = 1,
		sameConnection,
		sameConnectionSameVersion
	}
}
