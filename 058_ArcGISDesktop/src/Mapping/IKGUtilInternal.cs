using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using static ArcGIS.Core.Internal.CIM.Fields;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
namespace ArcGIS.Desktop.Mapping
{ /// <summary>
  /// Internal interface for working with Knowledge Graph data.
  /// </summary>
  public interface IKGUtilInternal
  {
    /// <summary>
    ///  Retrieves the data connection from the a knowledge graph item.
    /// </summary>
    /// <param name="item">A project item that is a knowledge graph.</param>
    /// <returns>The data connection that matches the data source for the link chart map' layer.</returns>
    CIMDataConnection GetDataConnection(Item item);

    /// <summary>
    /// Converts an ODC file to a Knowledge graph data connection which contains the service URI.
    /// </summary>
    /// <param name="dataConnection">A Knowledge graph data connection. Will be null if the Knowledge Graph cannot be opened.</param>
    /// <returns>A string representing the service URI.</returns>
    string GetServiceUriFromDC(CIMDataConnection dataConnection);

    /// <summary>
    /// The path of a local knowledge graph or the URL of its service, as the knowledge graph's connection names it.
    /// </summary>
    /// <param name="kgPathOrServiceUri">The path or service URI of the connection.</param>
    string GetPathOrServiceUrl(Uri kgPathOrServiceUri);

    /// <summary>
    /// Translates OIDs from the map space to the knowledge graph space using the predefined connection types from the KnowledgeGraphLayer instance
    /// </summary>
    /// <param name="kgLayer"></param>
    /// <param name="oidsBySubLayerUri"></param>
    /// <returns></returns>
    Dictionary<string, List<long>> TranslateFromMapOIDsToKGOIDs(KnowledgeGraphLayer kgLayer, Dictionary<string, List<long>> oidsBySubLayerUri);

    /// <summary>
    /// Validates that the set to be added to the link chart actually has a dataset in the KG being used by the link chart. 
    /// </summary>
    /// <param name="idSet">List of named object types that need validation.</param>
    /// <param name="dc">The Knowledge Graph dataset being used by the link chart.</param>
    void ValidateNamedObjectTypes(KnowledgeGraphLayerIDSet idSet, KnowledgeGraph dc);

    /// <summary>
    ///  Gets the document content type with a switch statement on file path extension.
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <returns>File content type.</returns>
    string GetDocumentContentType(string path);

    /// <summary>
    /// Validates whether the input string is a valid URL or not
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <returns>if the path points to a valid URL. Returns true if it is a valid URL, false otherwise.</returns>
    bool ValidateURL(string path);

    /// <summary>
    /// Gets the file name, file, path and url from a document string path.
    /// </summary>
    /// <param name="path">The document string path.</param>
    /// <returns>Generic object: fileName, file, filePath, url.</returns>
    Task<Tuple<object, object, object, object>> GetFileNameFilePathTextAsync(String path);

    /// <summary>
    /// Computes the centrality of a subgraph of the service URL.
    /// </summary>
    /// <param name="serviceUrl">The service url for the graph.</param>
    /// <param name="configuration">The ParallelEc algorithm configuration to use for the centrality computation.</param>
    /// <param name="subGraph">The subgraph to compute the centrality. If null, centrality is computed for the whole graph.</param>
    /// <param name="centralityMeasures">Array of Centrality measures to compute</param>
    /// <returns>Set of elements and centrality results</returns>
    (GraphElementsWithExternalIndex elements, double[] results) ComputeCentrality(string serviceUrl, CIMKnowledgeGraphCentralityConfiguration configuration, CIMKnowledgeGraphSubGraph subGraph, CentralityMeasure[] centralityMeasures);

    /// <summary>
    /// Runs Filtered-FindPaths on the service URL.
    /// </summary>
    /// <param name="serviceUrl">The service url for the graph.</param>
    /// <param name="ffpConfig">The FFP configuration to use for the analysis.</param>
    /// <returns>Results based on the coutput measure.</returns>
    KnowledgeGraphFilteredFindPathsResults RunFilteredFindPaths(string serviceUrl, CIMFilteredFindPathsConfiguration ffpConfig);

  }
}
