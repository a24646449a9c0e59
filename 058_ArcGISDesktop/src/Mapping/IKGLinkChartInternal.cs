using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for creating and manipulating link charts.
  /// </summary>
  public interface IKGLinkChartInternal
  {

    /// <summary>
    /// Gets all link charts from a knowledge graph.
    /// </summary>
    /// <param name="serviceUri"></param>
    /// <param name="itemState"></param>
    /// <remarks>
    /// In our catalog knowledge graph item ,it only add linkcharts with the ItemState.READY.
    /// The ItemState.NOT_INITIALIZED is unnecessary and somehow to be waste of time. 
    /// </remarks>
    /// <returns>List of link chart maps</returns>
    List<Map> GetLinkChartMaps(string serviceUri, ItemState itemState);

    /// <summary>
    /// Default background. Used with AfterCreateLinkChartFromTemplate. 
    /// </summary>
    CIMRGBColor DefaultBackground { get; }

    /// <summary>
    /// change the background of the link chart
    /// </summary>
    /// <param name="linkChart"></param>
    /// <param name="background"></param>
    void ChangeLinkChartMapBackground(Map linkChart, CIMRGBColor background);

    /// <summary>
    /// Check to make sure we can add a knowledge graph layer
    /// </summary>
    /// <param name="linkChart">The target link chart map.</param>
    /// <param name="serviceUri">The service URI of the knowledge graph layer.</param>
    /// <returns>A boolean value indicating whether the add is allowed.</returns>
    bool BeforeAddKGlayerToLinkChart(Map linkChart, string serviceUri);

    /// <summary>
    /// Add a knowledge graph layer to a link chart
    /// </summary>
    /// <param name="linkChart">The target link chart map.</param>
    /// <param name="serviceUri">The service URI of the knowledge graph layer.</param>
    /// <returns>the new graph layer. If not added return null</returns>
    KnowledgeGraphLayer AddKGLayerToLinkChart(Map linkChart, string serviceUri);

    /// <summary>
    /// Set IDs for knowledge graph layer
    /// </summary>
    /// <param name="linkChart">The new knowledge graph map.</param>
    /// <param name="kgLayer">the knowledgegraph layer to set it for</param>
    /// <param name="idSet">The IDs for the layer.</param>
    /// <returns></returns>
    bool AfterAddKGLayerToLinkChart(Map linkChart, KnowledgeGraphLayer kgLayer, KnowledgeGraphLayerIDSet idSet);

    /// <summary>
    /// Create a new link chart from a file.
    /// </summary>
    /// <param name="name">Name of the link chart.</param>
    /// <param name="linkChartMapPathForStyle">The file path to the template.</param>
    /// <returns>the new link chart. If not created return null</returns>
    Map CreateLinkChartFromTemplate(string name, string linkChartMapPathForStyle);

    /// <summary>
    /// Set the IDs for a new link chart
    /// </summary>
    /// <param name="linkChart">The new link chart.</param>
    /// <param name="idSet">The IDs for the layer.</param>
    /// <returns></returns>
    bool AfterCreateLinkChartFromTemplate(Map linkChart, KnowledgeGraphLayerIDSet idSet);

    /// <summary>
    /// Used to determine if the layout is geographic or not.
    /// </summary>
    /// <param name="map"></param>
    /// <returns></returns>
    bool IsLinkChartLayoutGeographic(Map map);

    /// <summary>
    /// Used to get the link chart layout type
    /// </summary>
    /// <param name="map"></param>
    /// <returns></returns>
    KnowledgeLinkChartLayoutAlgorithm GetLinkChartLayoutInternal(Map map);

    /// <summary>
    /// Use to set the layout of the map
    /// </summary>
    /// <param name="map"></param>
    /// <param name="algorithm"></param>
    Task SetLinkChartLayoutInternalAsync(Map map, KnowledgeLinkChartLayoutAlgorithm algorithm, bool forceLayoutUpdate = false);

    /// <summary>
    /// Gets a KnowledgeGraphLayerIDSet from the layer CIM. Used for selection.
    /// </summary>
    /// <param name="layer">Layer name.</param>
    /// <returns>KnowledgeGraphLayerIDSet containing the current selection.</returns>
    KnowledgeGraphLayerIDSet GetIDSetFromCIM(KnowledgeGraphLayer layer);

    /// <summary>
    /// Gets a KnowledgeGraphLayerIDSet from the layer filter. Used for selection and filtering.
    /// </summary>
    /// <param name="layer">Layer name.</param>
    /// <returns>KnowledgeGraphLayerIDSet containing the current selection.</returns>
    KnowledgeGraphLayerIDSet GetIDSetFromQuery(KnowledgeGraphLayer layer);

  }
}
