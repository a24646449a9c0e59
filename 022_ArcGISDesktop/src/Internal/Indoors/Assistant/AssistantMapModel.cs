using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    /// <summary>
    /// The readiness checks' view of the active map and portal. Reads layer definitions, so it
    /// runs on the MCT, where the assistant extension creates it.
    /// </summary>
    internal class AssistantMapModel : IMapModel
    {
        private static Map Map => MapView.Active.Map;

        public bool IsFloorAware() => IndoorsAssistantExtension.IsMapFloorAware(Map).IsFloorAware;

        public string GetMapName() => Map.Name;

        public List<MapContentsSearch.SearchResult<Layer>> FindMapLayers(Dictionary<string, HashSet<string>> searchCriteria, out bool issueFound)
        {
            return MapContentsSearch.FindLayers(out issueFound, Map, searchCriteria);
        }

        public List<MapContentsSearch.SearchResult<StandaloneTable>> FindMapTables(Dictionary<string, HashSet<string>> searchCriteria, out bool issueFound)
        {
            return MapContentsSearch.FindTables(out issueFound, Map, searchCriteria);
        }

        public string GetLayerConnectionString(Layer layer) => ServiceUrl(layer.GetDataConnection()) ?? string.Empty;

        public string GetTableConnectionString(StandaloneTable table) => ServiceUrl(table.GetDataConnection()) ?? string.Empty;

        public string[] GetSymbologyFieldsForLayer(Layer layer)
        {
            return ((layer as FeatureLayer)?.GetRenderer() as CIMUniqueValueRenderer)?.Fields ?? [];
        }

        /// <summary>A single-symbol point layer whose symbol layers are all fully transparent.</summary>
        public bool LayerHasTransparentPointSymbology(Layer layer)
        {
            if ((layer as FeatureLayer)?.GetRenderer() is not CIMSimpleRenderer renderer || renderer.Symbol?.Symbol is not CIMPointSymbol symbol)
                return false;
            return symbol.SymbolLayers?.All(symbolLayer => symbolLayer is not CIMSolidFill fill || fill.Color == null || fill.Color.Alpha == 0) ?? true;
        }

        public bool LayerHasAttributeLabel(Layer layer, string attribute)
        {
            return LabelClasses(layer).Any(label => string.Equals(label.Expression, $"[{attribute}]", StringComparison.OrdinalIgnoreCase)
                || string.Equals(label.Expression, $"$feature.{attribute}", StringComparison.OrdinalIgnoreCase));
        }

        public bool LayerHasExpressionLabel(Layer layer, string expression)
        {
            return LabelClasses(layer).Any(label => label.Expression == expression);
        }

        public bool LayerHasLabelWhereClause(Layer layer, string whereClause)
        {
            return LabelClasses(layer).Any(label => label.WhereClause == whereClause);
        }

        /// <summary>
        /// The JSON definition of the feature service that holds the map's layer with this
        /// service layer id; empty when no such layer or no answer.
        /// </summary>
        public string GetFeatureServiceSpacePlannerReadiness(int layerId)
        {
            var url = Map.GetLayersAsFlattenedList()
                .Select(layer => layer.GetDataConnection() as CIMStandardDataConnection)
                .Where(connection => connection?.WorkspaceFactory == WorkspaceFactory.FeatureService && connection.Dataset == layerId.ToString())
                .Select(ServiceUrl).FirstOrDefault(serviceUrl => !string.IsNullOrEmpty(serviceUrl));
            if (url == null)
                return string.Empty;
            var response = new EsriHttpClient().Get(url + "?f=json");
            return response?.Content?.ReadAsStringAsync().Result ?? string.Empty;
        }

        public bool LayerIsFromFeatureService(Layer layer) => IsFeatureService(layer.GetDataConnection());

        public bool TableIsFromFeatureService(StandaloneTable table) => IsFeatureService(table.GetDataConnection());

        public bool HasActivePortal() => ArcGISPortalManager.Current.GetActivePortal() != null;

        /// <summary>Any active portal not hosted on arcgis.com is an Enterprise portal.</summary>
        public Task<bool> IsActivePortalEnterprise()
        {
            var host = ArcGISPortalManager.Current.GetActivePortal()?.PortalUri?.Host ?? string.Empty;
            return Task.FromResult(host.Length > 0 && !host.EndsWith("arcgis.com", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A branch-versioned service layer carries its version in the connection string.</summary>
        public bool LayerIsVersioned(Layer layer)
        {
            return (layer.GetDataConnection() as CIMStandardDataConnection)?.WorkspaceConnectionString?.IndexOf("VERSION=", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>The organization signed in to on the active portal, as the sign-on service names it.</summary>
        public Task<string> GetPortalOrgName()
        {
            return ((IInternalCoreModule)FrameworkApplication.FindModule("esri_core_module")).GetSignOn().GetSignedOnOrganizationNameAsync(ArcGISPortalManager.Current.GetActivePortal()?.PortalUri?.ToString());
        }

        /// <summary>A layer in a subtype group is judged by the group's feature table.</summary>
        public bool LayerIsFloorAware(Layer layer)
        {
            var definition = (layer.Parent as SubtypeGroupLayer)?.GetDefinition() ?? layer.GetDefinition();
            return definition switch
            {
                CIMSubtypeGroupLayer subtypeGroupLayer => subtypeGroupLayer.FeatureTable?.FloorAwareTableProperties != null,
                ICIMBasicFeatureLayer featureLayer => featureLayer.FeatureTable?.FloorAwareTableProperties != null,
                CIMIndexedSceneLayer sceneLayer => sceneLayer.FloorAwareTableProperties != null,
                _ => false,
            };
        }

        private static IEnumerable<CIMLabelClass> LabelClasses(Layer layer)
        {
            return ((layer as FeatureLayer)?.GetDefinition() as CIMFeatureLayer)?.LabelClasses ?? [];
        }

        private static bool IsFeatureService(CIMDataConnection? connection)
        {
            return (connection as CIMStandardDataConnection)?.WorkspaceFactory == WorkspaceFactory.FeatureService;
        }

        /// <summary>The URL part of a service connection string ("URL=...;..."), else the whole string.</summary>
        private static string? ServiceUrl(CIMDataConnection? connection)
        {
            var connectionString = (connection as CIMStandardDataConnection)?.WorkspaceConnectionString;
            if (connectionString == null)
                return null;
            var url = connectionString.Split(';').FirstOrDefault(part => part.StartsWith("URL=", StringComparison.OrdinalIgnoreCase));
            return url != null ? url.Substring(4) : connectionString;
        }
    }
}
