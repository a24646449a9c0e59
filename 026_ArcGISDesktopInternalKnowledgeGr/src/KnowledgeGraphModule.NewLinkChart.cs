using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Views;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule
    {
        /// <summary>
        /// Makes a new link chart of the service (a copy of the link chart at linkChartMapPathForStyle where one is
        /// given) and, before it is saved to its map, hands it to afterCreate with its structure, its knowledge graph
        /// layer and its map.
        /// </summary>
        internal async Task<LinkChart> CreateNewLinkChartAfterAsync(Progressor progressor, string serviceURI, string linkChartMapPathForStyle,
            Func<LinkChart, LinkChartRef, KnowledgeGraphLayer, Map, Task<int>> afterCreate)
        {
            (LinkChart linkChart, Map _) = await CreateNewLinkChart_Internal_ActualAsync(serviceURI, linkChartMapPathForStyle,
                (chart, map) => afterCreate(chart, chart.ToLinkChartStruct(), MappingInternal.GetLayer(chart.URI) as KnowledgeGraphLayer, map));
            return linkChart;
        }

        /// <summary>
        /// The link chart view of the map: the one open, else one made for the map (the map's pane opens once the
        /// chart is made); its visualizer reports through the progressor.
        /// </summary>
        private void SwitchViewToLinkcChart(Map map, KnowledgeGraphLayer kgLayer, Progressor progressor, out LinkChartView lkView)
        {
            lkView = MappingInternal.GetMapViews(map)?.OfType<LinkChartView>().FirstOrDefault()
                     ?? new LinkChartView(Project.Current.GetID(), map, new CIMMapView { ViewableObjectPath = map.URI }, true);
            lkView.Visualizer.Progressor = progressor as CancelableProgressor;
        }

        /// <summary>
        /// Appends objects to the layer's link chart: by type, or by the OIDs indexed by the type names.
        /// </summary>
        internal void ShowResultInLinkChart(KnowledgeGraphLayer kgLayer, bool byType, string[] typeNames, long[] oids, CancelableProgressor progressor)
        {
            AppendToLinkChartImpl(kgLayer, GetLinkChart(kgLayer), byType, typeNames.ToList(), oids.ToList(), progressor);
        }
    }
}
