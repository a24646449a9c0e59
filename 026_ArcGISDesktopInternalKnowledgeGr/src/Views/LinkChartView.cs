/*
 * A map view for link charts that owns a visualizer and reports whether the chart's layout is
 * geographic. IsGeographicLayout finds the chart by the view's map URI through the current
 * KnowledgeGraphModule and tests its active layout algorithm.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Knowledge;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Views;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Views
{
	internal class LinkChartView : MapViewInternal, ArcGIS.Desktop.Mapping.IKnowledgeLinkChartView
	{
		public bool IsGeographicLayout
		{
			get
			{
				LinkChart linkChart = KnowledgeGraphModule.Current?.GetLinkChartByMapPath(base.MapURI);
				// The result is false when no module is current or no chart matches the map URI.
				if (linkChart == null)
					return false;
				return KnowledgeGraphModule.GetIsLinkChartGeographicLayout(linkChart.ActiveLayout.Algorithm);
			}
		}

		/// <summary>What shows results in the view's link chart.</summary>
		internal LinkChartVisualizer Visualizer { get; } = new LinkChartVisualizer();

		public LinkChartView(int projectID, Map map, CIMMapView cimMapView, bool isEmbedded = false)
			: base(projectID, map, cimMapView, isEmbedded)
		{
		}
	}
}
