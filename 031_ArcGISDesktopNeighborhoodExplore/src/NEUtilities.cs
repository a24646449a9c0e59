using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    /// <summary>
    /// Helpers the tools, commands and view models of the explorer share: the dock pane, its message banner,
    /// the explorer's group layer with its auxiliary and spider layers, picks on the map and shown values.
    /// Written from the calls in this part.
    /// </summary>
    internal static class NEUtilities
    {
        private const string _dockPaneID = "esri_neighborhood_configuration";

        /// <summary>Results of finished runs by layer URI, kept when the explorer runs under tests.</summary>
        internal static readonly Dictionary<string, int> ExecutionStatus = new Dictionary<string, int>();

        public static NeighborhoodDockPaneViewModel GetMainDockPanel() =>
            FrameworkApplication.DockPaneManager.Find(_dockPaneID) as NeighborhoodDockPaneViewModel;

        public static bool InTestEnvironment() => System.Windows.Application.Current == null;

        public static void Status(string layerURI, int executed)
        {
            lock (ExecutionStatus) ExecutionStatus[layerURI ?? string.Empty] = executed;
        }

        public static void SetMessageBanner(ILayerWithNeighborhoodInfo layer, MessageType messageType, string message, bool show)
        {
            if (layer is ParametersViewModel pvm)
            {
                pvm.MessageType = messageType;
                pvm.MessageText = message;
                pvm.ShowMessage = show;
            }
        }

        public static void HideMessageBanner(ILayerWithNeighborhoodInfo layer)
        {
            if (layer is ParametersViewModel pvm) pvm.ShowMessage = false;
        }

        /// <summary>The explorer's group layer holding the layer's auxiliary and spider layers, if any.</summary>
        public static GroupLayer GetGroupLayer(ILayerWithNeighborhoodInfo layer, Map map)
        {
            if (layer?.Layer == null || map == null) return null;
            string name = layer.Layer.Name + "_NE";
            return map.GetLayersAsFlattenedList().OfType<GroupLayer>().FirstOrDefault(gl => gl.Name == name);
        }

        public static FeatureLayer GetAuxiliarLayerInNEGroupLayer(ILayerWithNeighborhoodInfo layer) =>
            GetGroupLayer(layer, layer?.Layer?.Map)?.Layers.OfType<FeatureLayer>().FirstOrDefault(l => l.ShapeType != mitaDorType.mitaDorPolyline);

        public static FeatureLayer GetSpiderLayer(ILayerWithNeighborhoodInfo layer) =>
            GetGroupLayer(layer, layer?.Layer?.Map)?.Layers.OfType<FeatureLayer>().FirstOrDefault(l => l.ShapeType == mitaDorType.mitaDorPolyline);

        /// <summary>The object id of the first feature of the layer in the selection, or -1.</summary>
        public static long GetOID(SelectionSet selectionSet, ILayerWithNeighborhoodInfo layer)
        {
            if (selectionSet == null || layer?.Layer == null) return -1;
            var dictionary = selectionSet.ToDictionary();
            foreach (var pair in dictionary)
            {
                if (pair.Key is FeatureLayer fl && fl.URI == layer.Layer.URI && pair.Value.Count > 0)
                    return pair.Value[0];
            }
            return -1;
        }

        /// <summary>The listed neighbor of the current layer under the sketched geometry, or null.</summary>
        public static async Task<Neighbor> GetNeighborFromGeometry(Geometry geometry)
        {
            var panel = GetMainDockPanel();
            var current = panel?.CurrentLayerWithNeighborhoodInfo;
            if (current == null || MapView.Active == null) return null;
            var selectionSet = await QueuedTask.Run(() => MapView.Active.GetFeatures(geometry, true, false));
            long oid = GetOID(selectionSet, current);
            if (oid == -1) return null;
            return panel.Parameters?.SelectionData?.FirstOrDefault(n => n.OID == oid);
        }

        public static async Task<List<string>> GetFields(ILayerWithNeighborhoodInfo layer)
        {
            if (layer?.Layer == null) return new List<string>();
            return await QueuedTask.Run(() => layer.Layer.GetFieldDescriptions().Select(f => f.Name).ToList());
        }

        /// <summary>Empties the spider layer of the current layer in the memory workspace.</summary>
        public static Task CleanSpiderLayer(NeighborhoodDockPaneViewModel panel, MemoryConnectionProperties connection)
        {
            var spider = GetSpiderLayer(panel?.CurrentLayerWithNeighborhoodInfo);
            if (spider == null || connection == null) return Task.CompletedTask;
            return QueuedTask.Run(() =>
            {
                using (var geodatabase = new Geodatabase(connection))
                using (var table = spider.GetTable())
                    table.DeleteRows(new QueryFilter());
            });
        }

        /// <summary>Shows the auxiliary layer filtered to the selected neighbor and the listed neighbors.</summary>
        public static async Task<bool> DrawNeighborsToNeighborhoodLayer(ILayerWithNeighborhoodInfo layer)
        {
            var panel = GetMainDockPanel();
            var auxiliar = GetAuxiliarLayerInNEGroupLayer(layer);
            if (auxiliar == null || layer?.SelectedNeighbor == null) return false;
            var ids = new List<long> { layer.SelectedNeighbor.OID };
            var data = panel?.Parameters?.SelectionData;
            if (data != null) ids.AddRange(data.Select(n => n.OID));
            string where = $"{layer.OIDFieldName} IN ({string.Join(",", ids.Distinct())})";
            await QueuedTask.Run(() =>
            {
                auxiliar.SetDefinitionQuery(where);
                auxiliar.SetVisibility(true);
            });
            return true;
        }

        public static string GetResourcePath(string name) =>
            $"pack://application:,,,/ArcGIS.Desktop.NeighborhoodExplorer;component/Images/{name}.png";

        public static string GetGPIconPath(string name) =>
            $"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/{name}.png";

        public static string GetDoublePresentationValue(double value, CultureInfo culture) =>
            value.ToString("0.######", culture ?? CultureInfo.CurrentCulture);

        public static string GetDoubleStatisticsPresentationValue(double value, CultureInfo culture) =>
            value.ToString("0.####", culture ?? CultureInfo.CurrentCulture);

        /// <summary>Zooms the active view to the selected neighbor and its listed neighbors.</summary>
        public static void ZoomTo() => QueuedTask.Run(() =>
        {
            var parameters = GetMainDockPanel()?.Parameters;
            var points = new List<Coordinate2D>();
            if (parameters?.SelectedNeighbor != null) points.Add(parameters.SelectedNeighbor.Coordinate2D);
            if (parameters?.SelectionData != null) points.AddRange(parameters.SelectionData.Select(n => n.Coordinate2D));
            if (points.Count == 0 || MapView.Active == null) return;
            var multipoint = MultipointBuilderEx.CreateMultipoint(points, parameters.Layer.GetSpatialReference());
            MapView.Active.ZoomTo(multipoint.Extent.Expand(1.2, 1.2, true));
        });

        /// <summary>Zooms the active view to the features selected in its map, a layer at a time.</summary>
        public static void ZoomToSelected() => QueuedTask.Run(() =>
        {
            var view = MapView.Active;
            if (view?.Map == null) return;
            foreach (var pair in view.Map.GetSelection().ToDictionary<BasicFeatureLayer>()) view.ZoomTo(pair.Key, pair.Value);
        });

        /// <summary>Pans the active view to the features selected in its map, a layer at a time.</summary>
        public static void PanToSelected() => QueuedTask.Run(() =>
        {
            var view = MapView.Active;
            if (view?.Map == null) return;
            foreach (var pair in view.Map.GetSelection().ToDictionary<BasicFeatureLayer>()) view.PanToAsync(pair.Key, pair.Value);
        });

        /// <summary>A browse environment over the given filters.</summary>
        public static BrowseEnvironment createBrowserDialog(List<BrowseProjectFilter> filters, bool isMultipleSelect)
        {
            var filter = new BrowseProjectFilter();
            foreach (var f in filters) filter.AddFilter(f);
            return new BrowseEnvironment(filter) { IsMultipleSelect = isMultipleSelect };
        }
    }
}
