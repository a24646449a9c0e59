/*
 * Abstracts the map queries that the readiness checks rely on. It covers finding layers and tables
 * by name and required fields, and probing symbology, labels and floor awareness. It also covers
 * asking whether layers or tables come from a feature service or are versioned, and what the
 * active portal is. Only LayerHasUniqueSymbology has a body here, built on
 * GetSymbologyFieldsForLayer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    internal interface IMapModel
    {
        bool IsFloorAware();
        /// <summary>
        /// Default method. It returns true only for a FeatureLayer whose symbology fields include
        /// the given field, compared case-insensitively under the current culture. Any other layer
        /// type, such as a FeatureSceneLayer, gives false, and so does a null field array, through
        /// the null-conditional.
        /// </summary>
        public bool LayerHasUniqueSymbology(Layer layer, string field)
        {
            if (layer is FeatureLayer)
            {
                var currentFields = GetSymbologyFieldsForLayer(layer);
                return currentFields?.FirstOrDefault(currentField => currentField.Equals(field, System.StringComparison.CurrentCultureIgnoreCase)) != null;
            }
            return false;
        }
        string GetMapName();
        List<MapContentsSearch.SearchResult<Layer>> FindMapLayers(Dictionary<string, System.Collections.Generic.HashSet<string>> searchCriteria, out bool issueFound);
        List<MapContentsSearch.SearchResult<StandaloneTable>> FindMapTables(Dictionary<string, System.Collections.Generic.HashSet<string>> searchCriteria, out bool issueFound);
        string GetLayerConnectionString(Layer layer);
        string GetTableConnectionString(StandaloneTable table);
        string[] GetSymbologyFieldsForLayer(Layer layer);
        bool LayerHasTransparentPointSymbology(Layer layer);
        bool LayerHasAttributeLabel(Layer layer, string attribute);
        bool LayerHasExpressionLabel(Layer layer, string expression);
        bool LayerHasLabelWhereClause(Layer layer, string whereClause);
        string GetFeatureServiceSpacePlannerReadiness(int layerId);
        bool LayerIsFromFeatureService(Layer layer);
        bool TableIsFromFeatureService(StandaloneTable table);
        bool HasActivePortal();
        Task<bool> IsActivePortalEnterprise();
        bool LayerIsVersioned(Layer layer);
        Task<string> GetPortalOrgName();
        bool LayerIsFloorAware(Layer layer);
    }
}
