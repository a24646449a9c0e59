using ArcGIS.Core.Internal.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The engine's link chart service as the module finds it through the service manager: it keeps
  /// each link chart (handed over as a <see cref="LinkChartRef"/>, filled back where passed by ref),
  /// saves it to the project, changes its content and topology, lays it out, selects in it and runs
  /// its analyses. The engine itself is not part of the program; the members are the ones the part
  /// calls, in the form it calls them.
  /// </summary>
  internal interface IKnowledgeLinkChartService
  {
    void Create(ref LinkChartRef linkChart);

    void Delete(ref LinkChartRef linkChart);

    void Update(ref LinkChartRef linkChart, out bool savedToCim, out bool topologyUpdated);

    void GetLinkChartInfos(ref LinkChartRef linkChart);

    /// <summary>
    /// The callers pass true with an empty record (after an undo, or to write back a chart the
    /// service holds for the map path) and false with the charts they hold.
    /// </summary>
    void SaveLinkChartDataToCIM(int projectID, string mapPath, LinkChartRef linkChart, bool fromService = false);

    void OnLastMapViewClosed(LinkChartRef linkChart, int projectID, string mapPath, out bool noMoreViews);

    void CreateLinkChartMapFromExisting(LinkChartRef template, out string mapURI);

    void AddLinkChartToMap(int projectID, string knowledgeGraphLayerURI, string mapURI, ref string exceptionMessage);

    void UpdateLinkChartLayoutCIM(LinkChartRef linkChart);

    void UpdateShowNonspatialAndCIM(LinkChartRef linkChart);

    void SelectLinkChartData(LinkChartRef linkChart, LinkChartData whichData);

    string QueryLinkChartDataConnection(ref LinkChartRef linkChart);

    void ExtractTypeNameFromLinkChartViewName(string viewName, string mapPath, out string typeName, out LinkChartTableID tableID);

    void GetDisplayNames(ref LinkChartRef linkChart, long[] tableOids, int[] typeIndexes, string[] typeNames, string[] displayPropertyNames, out string[] displayNames);

    void AppendByType(ref LinkChartRef linkChart, string[] typeNames, out LayoutExtents layoutExtents, out bool topologyChanged);

    void AppendFromOIDs(ref LinkChartRef linkChart, string[] typeNames, long[] oids, object[] positionedIDs, double[] positions, NewNodesPositionsChosenByUser positionsChosenByUser, out LayoutExtents layoutExtents, out bool topologyChanged);

    void RemoveByType(ref LinkChartRef linkChart, string[] typeNames, out LayoutExtents layoutExtents, out bool topologyChanged);

    void RemoveOIDs(ref LinkChartRef linkChart, string[] typeNames, long[] oids, object[] positionedIDs, double[] positions, NewNodesPositionsChosenByUser positionsChosenByUser, out LayoutExtents layoutExtents, out bool topologyChanged);

    void ClearLayerIDSets(ref LinkChartRef linkChart, out LayoutExtents layoutExtents, out bool topologyChanged);

    void ApplyLayout(ref LinkChartRef linkChart, long[] selection);

    void ApplyLayout(ref LinkChartRef linkChart, long[] selection, out LayoutExtents layoutExtents);

    void ApplyTopologyOperation(ref LinkChartRef linkChart, LinkChartTopologyOperation operation, long[] inputSelection, string label, string displayNameProperty, out long[] outputSelection, out bool topologyChanged);

    void CollapseAllRelationships(ref LinkChartRef linkChart);

    void UncollapseAllRelationships(ref LinkChartRef linkChart);

    void UpdateChronoLayoutOverlays(ref LinkChartRef linkChart);

    /// <summary>
    /// The chart's types that can supply time events, as parallel arrays: an entity type (or,
    /// where that entry is empty, a relationship type) with its start and end property names.
    /// </summary>
    void GetPotentialEventDefinitions(ref LinkChartRef linkChart, out string[] entityType, out string[] relationshipType, out string[] startProperty, out string[] endProperty);

    void ComputeCommunities(long progressKey, ref LinkChartRef linkChart, CommunityDetectionAlgo algo, CentralityWithDocuments withDocuments,
      out long[] tableOids, out int[] typeIndices, out string[] typeIndexToTypeName, out long[] communities);

    /// <summary>
    /// The centrality scores of the chart's entities, with the options the chart's record carries,
    /// as parallel arrays (table object IDs, type indices, scores).
    /// </summary>
    void ComputeCentrality(long progressKey, ref LinkChartRef linkChart,
      out long[] tableOids, out int[] typeIndices, out string[] typeIndexToTypeName, out float[] centralities);

    void ComputeCommunitiesUsingLabelPropagation(long progressKey, ref LinkChartRef linkChart, int countSolutions, int countMaxIterations, int rngSeed,
      CentralityWithDocuments withDocuments, long[] startOids, long[] startTypes,
      out long[] tableOids, out int[] typeIndices, out string[] typeIndexToTypeName, out long[] communities);

    void Expand(long progressKey, ref LinkChartRef linkChart, long[] inputSelection, string[] displayNames, string[] relationshipTypeNames,
      out long[] linkChartSelection, out LayoutExtents layoutExtents, out bool topologyChanged);

    void Connect(long progressKey, ref LinkChartRef linkChart, long[] inputSelection, string[] displayNames, string[] relationshipTypeNames,
      out long[] linkChartSelection, out LayoutExtents layoutExtents, out bool topologyChanged);

    /// <summary>
    /// With addToLinkChart false the entities between the selected ones are only selected.
    /// </summary>
    void FindBetween(ref LinkChartRef linkChart, long[] inputSelection, string[] relationshipTypeNames, bool addToLinkChart,
      out long[] linkChartSelection, out LayoutExtents layoutExtents, out bool topologyChanged);

    void GetLinkChartIndividualEntitiesSelection(ref LinkChartRef linkChart, out object[] ids, out string[] entityTypes);

    void FindAllShortestPaths(string serviceURI, long progressKey, object[] ids, string[] entityTypes,
      out FindPathsStatistics findPathsStatistics, out bool inputTooBig, out AllPaths paths);

    void FindAllPathsFiltered(string serviceURI, long progressKey, ICIMPayload filteredFindPathsConfiguration,
      out FindPathsStatistics findPathsStatistics, out FindPathsErrors errors, out AllPaths paths);

    void AddPathsToLinkChart(long progressKey, ref LinkChartRef linkChart, PathsEntitiesAndRelationshipsInternal entitiesAndRelationships, bool useOriginsAsTreeRoots,
      out long[] linkChartSelection, out LayoutExtents layoutExtents, out bool topologyChanged);

    void GetLinkChartSelection(ref LinkChartRef linkChart, out long[] tables, out string[] types, out long[] countKgOIDsByType, out long[] kgOIDs);

    void SelectFromOIDs(ref LinkChartRef linkChart, long[] oids);

    /// <summary>
    /// The selection that a collapse or uncollapse answers (TryCollapseNodes and the others give it as
    /// unsigned ids).
    /// </summary>
    void SelectFromOIDs(ref LinkChartRef linkChart, uint[] oids);

    void SelectInLinkChart(ref LinkChartRef linkChart, string[] types, string[] oids, SelectionCombinationMethod method, bool notify);

    void SelectFromLinkChart(ref LinkChartRef linkChart, string mapURI, SelectionCombinationMethod method, bool notify);

    void SelectFromTypesAndKGOIDs(int projectID, string serviceURI, string[] types, long[] oids, string mapURI, SelectionCombinationMethod method, bool notify);

    void SelectFromToLinkChart(ref LinkChartRef fromLinkChart, ref LinkChartRef toLinkChart, bool notify);

    void SelectConnected(ref LinkChartRef linkChart, long[] memberOIDs, int depth);

    void QueryRelationshipCounts(ref LinkChartRef linkChart, long[] selection);

    void RedrawRelationshipsBetweenEntities(ref LinkChartRef linkChart, object entityKGUID1, object entityKGUID2);

    int DrawRootNodes(ref LinkChartRef linkChart, int viewerID, out string overlayText);

    bool ValidateNodesToCollapse(ref LinkChartRef linkChart);

    bool TryCollapseNodes(ref LinkChartRef linkChart, long[] inputSelection, string displayNameProperty, out uint[] outputSelection);

    bool TryCollapseRelationships(ref LinkChartRef linkChart, long[] inputSelection, out uint[] outputSelection);

    bool TryUncollapse(ref LinkChartRef linkChart, long[] inputSelection, out uint[] outputSelection);

    bool TryUncollapseRelationships(ref LinkChartRef linkChart, long[] inputSelection, out uint[] outputSelection);

    bool RemoveFeatures(ref LinkChartRef linkChart, long[] inputSelection);

    bool TrimFeatures(ref LinkChartRef linkChart, long[] inputSelection);

    void TranslateFromLinkChartKGOIDsToMapOIDs(int projectID, string mapURI, string layerURI, string connectionXML, string[] types, string[] ids, out long[] mapOIDs);

    /// <summary>The map selection (per member: its ID, the count, the object IDs) of the chart's members of the given link chart IDs.</summary>
    long[] LinkChartSelectionArrayToMapSelectionArray(ref LinkChartRef linkChart, long[] linkChartIDs);

    void TranslateFromMapOIDsToKGOIDs(int projectID, string mapURI, string layerURI, string connectionXML, string[] types, long[] ids, out string[] linkChartTypes, out long[] linkChartIDs);

    /// <summary>Removes the chart's sub layers that no longer draw anything; says whether its knowledge graph layer and the map's drawing need an update.</summary>
    void TryRemoveObsoleteSublayers(ref LinkChartRef linkChart, out bool updateKnowledgeGraphLayerNeeded, out bool updateMapRenderNeeded);

    /// <summary>Merges the link chart of the map into the chart of the knowledge graph layer; false when they could not be merged.</summary>
    bool MergeLinkCharts(string fromMapURI, string toKnowledgeGraphLayerURI);
  }

  /// <summary>
  /// Whether the caller gives the positions of the nodes it adds or removes; the files name only No.
  /// </summary>
  public enum NewNodesPositionsChosenByUser
  {
    No
  }
}
