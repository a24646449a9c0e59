/*
 * Holds one shared string, the ID of the button that applies a link chart layout.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static class LinkChartConstants
	{
		#region Wizard Pane
		internal static string LinkChartLayoutButtonID = "esri_knowledgeGraph_applyLayoutToLinkChart";
		#endregion
	}
}
