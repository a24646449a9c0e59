using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>The counts of a filtered find paths result as the module reads them.</summary>
  internal struct FilteredFindPathsOutput
  {
    public ulong pathsCountSure;
    public bool pathsCountCanBeFurther;
    public ulong entitiesCountSure;
    public bool entitiesCountCanBeFurther;
    public ulong edgelessEntitiesCountSure;
    public bool edgelessEntitiesCountCanBeFurther;
    public ulong relationshipsCountSure;
    public bool relationshipsCountCanBeFurther;
    public ulong relationshipsGroupsCountSure;
    public bool relationshipsGroupsCountCanBeFurther;
    public ulong relationshipsGroupsUIDsCountSure;
    public bool relationshipsGroupsUIDsCountCanBeFurther;
  }

  /// <summary>
  /// The filtered find paths of a knowledge graph layer's link chart (the engine's search of the
  /// configuration, its paths added to the chart), and the errors, counts and no-path explanation
  /// that the module reads off the found paths.
  /// </summary>
  internal static class FilteredFindPathsQuery
  {
    // The engine's errors and statistics of each search, kept beside the paths it found.
    private static readonly ConditionalWeakTable<ulong[], Tuple<FindPathsErrors, FindPathsStatistics>> Outcomes = new();

    /// <summary>
    /// Searches the paths of the configuration (or takes the precomputed ones) and adds them to the
    /// link chart; a new link chart of the layer's service (styled as the given one) is made when
    /// there is none. The paths come back whether or not the search reported errors.
    /// </summary>
    internal static AllPaths? QueryFilteredFindPaths(this KnowledgeGraphLayer layer, ref LinkChart linkChart, string linkChartMapPathForStyle,
      CIMFilteredFindPathsConfiguration ffpConfig, out string ffpStyle, bool usePrecomputed = false,
      PathsEntitiesAndRelationshipsInternal precomputedEntitiesAndRelationships = default)
    {
      ffpStyle = string.Empty;
      var serviceURI = linkChart?.ServiceURI
        ?? Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(layer?.GetDataConnection() as CIMKnowledgeGraphDataConnection);
      if (string.IsNullOrEmpty(serviceURI))
        throw new Exception("Invalid input");

      var paths = default(AllPaths);
      PathsEntitiesAndRelationshipsInternal entitiesAndRelationships = precomputedEntitiesAndRelationships;
      if (!usePrecomputed)
      {
        KnowledgeGraphModule.KnowledgeLinkChartService.FindAllPathsFiltered(serviceURI, -1, ffpConfig.ToBinary(),
          out FindPathsStatistics statistics, out FindPathsErrors errors, out paths);
        paths.pathsEndIndex ??= [];
        Outcomes.AddOrUpdate(paths.pathsEndIndex, Tuple.Create(errors, statistics));
        if (KnowledgeGraphModule.ConstructErrorMessage(errors) is not null || paths.CountPaths == 0)
          return paths;
        entitiesAndRelationships = paths.ToPathsEntitiesAndRelationships(null);
      }

      linkChart ??= KnowledgeGraphModule.Current.CreateNewLinkChart_Internal_ActualAsync(serviceURI, linkChartMapPathForStyle).GetAwaiter().GetResult().Item1
        ?? throw new Exception("Failed to create Link Chart");
      var linkChartRef = linkChart.ToLinkChartStruct();
      KnowledgeGraphModule.KnowledgeLinkChartService.AddPathsToLinkChart(-1, ref linkChartRef, entitiesAndRelationships, false, out _, out _, out _);
      return paths;
    }

    extension(AllPaths paths)
    {
      /// <summary>The errors the engine reported with these paths (none when it reported none).</summary>
      internal FindPathsErrors errors => paths.Outcome()?.Item1 ?? default;

      /// <summary>Why the search found no path, as the engine's statistics tell.</summary>
      internal FFPNoPathExplanation? noPathExplanation => (FFPNoPathExplanation?)(int?)paths.Outcome()?.Item2.noPathExplanation;

      /// <summary>The counts of the paths in hand (all found, none beyond them).</summary>
      internal FilteredFindPathsOutput output => new FilteredFindPathsOutput
      {
        pathsCountSure = (ulong)(paths.pathsEndIndex?.Length ?? 0),
        entitiesCountSure = (ulong)(paths.entitiesUIDs?.Length ?? 0),
        edgelessEntitiesCountSure = paths.Outcome()?.Item2.countZeroLengthPaths ?? 0,
        relationshipsCountSure = (ulong)(paths.relationshipsFrom?.Length ?? 0),
        relationshipsGroupsCountSure = (ulong)(paths.relationshipsGroupsFrom?.Length ?? 0),
        relationshipsGroupsUIDsCountSure = (ulong)(paths.relationshipsGroupsUIDsBuffer?.Length ?? 0),
      };
    }

    private static Tuple<FindPathsErrors, FindPathsStatistics> Outcome(this AllPaths paths)
      => paths.pathsEndIndex != null && Outcomes.TryGetValue(paths.pathsEndIndex, out var outcome) ? outcome : null;
  }
}
