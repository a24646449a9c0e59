/*
 * Names three diagram events, with implicit values 0 through 2.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal enum DiagramEvent
	{
		UpdateConsistency,
		ConsistencyWasUpdated,
		LayoutCompleted
	}
}
