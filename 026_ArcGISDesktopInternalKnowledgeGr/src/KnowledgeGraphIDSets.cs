using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Builds a knowledge graph layer ID set from the named object types and encoded IDs the engine
  /// hands back (directly or as its ID set).
  /// </summary>
  internal class KnowledgeGraphLayerIDSetBuilder
  {
    private readonly Dictionary<string, HashSet<long>> _ids;

    public KnowledgeGraphLayerIDSetBuilder(List<string> namedObjectTypes, List<long> encodedIDs)
      => _ids = KnowledgeGraphIDSettUtils.BuildDictionary(namedObjectTypes, encodedIDs);

    public KnowledgeGraphLayerIDSetBuilder(IKnowledgeGraphIdSetInterop idSet)
      => _ids = KnowledgeGraphIDSettUtils.BuildDictionary(idSet);

    /// <summary>The knowledge graph the IDs belong to.</summary>
    public Uri KnowledgeGraphServiceUri { get; set; }

    /// <summary>The set; null when the engine gave none. Throws InvalidOperationException without a knowledge graph.</summary>
    public KnowledgeGraphLayerIDSet ToPublicKGIDSet()
    {
      if (_ids == null)
        return null;
      if (KnowledgeGraphServiceUri == null)
        throw new InvalidOperationException("The knowledge graph of the ID set is not known.");
      return KnowledgeGraphLayerIDSet.FromDictionary(KnowledgeGraphServiceUri, _ids.ToDictionary(e => e.Key, e => e.Value.ToList()));
    }
  }
}

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The translations between a knowledge graph layer's IDs (by named object type) and its map's
  /// member IDs that the link chart operations call on the mapping classes; each goes through the
  /// engine's translation of the layer's link chart (KGUtilsInternal).
  /// </summary>
  internal static class KnowledgeGraphIDSetTranslations
  {
    /// <summary>The layer's IDs as its CIM records them.</summary>
    internal static KnowledgeGraphLayerIDSet GetIDSet(this KnowledgeGraphLayer layer) => KGLinkChartInternal.Instance.GetIDSetFromCIM(layer);

    extension(KnowledgeGraphLayerIDSet idSet)
    {
      /// <summary>The IDs by named object type.</summary>
      internal Dictionary<string, List<long>> IDSet => idSet.ToOIDDictionary();

      /// <summary>The knowledge graph IDs of the selection on the map's (first) knowledge graph layer; null without one.</summary>
      internal static KnowledgeGraphLayerIDSet FromSelectionSet(SelectionSet selection)
      {
        var kgLayer = KnowledgeGraphLayerOf(selection?.InternalIDSet.Map);
        if (kgLayer == null)
          return null;
        var bySubLayerUri = selection.ToDictionary().ToDictionary(e => e.Key.URI, e => e.Value.ToList());
        var oidsByType = KGUtilsInternal.Instance.TranslateFromMapOIDsToKGOIDs(kgLayer, bySubLayerUri) ?? new Dictionary<string, List<long>>();
        return KnowledgeGraphLayerIDSet.FromDictionary(new Uri(kgLayer.GetPathOrServiceUri()), oidsByType);
      }
    }

    extension(MapMemberIDSet)
    {
      /// <summary>The map's member IDs of the knowledge graph IDs (by named object type) on its link chart.</summary>
      internal static MapMemberIDSet FromKnowledgeGraphIDSet(Map map, Dictionary<string, List<long>> oidsByType)
        => MapIDsOf(map, oidsByType).ToPublicMapMemberIDSet();
    }

    /// <summary>The selection as the mapping part's own set of the same map.</summary>
    internal static SelectionSetInternal ToSelectionSetInternal(this SelectionSet selection)
      => SelectionSetInternal.FromMapMemberIDSetInternal(selection?.InternalIDSet);

    extension(SelectionSet)
    {
      /// <summary>The map selection of the knowledge graph layer's IDs on the map's link chart.</summary>
      internal static SelectionSet FromKnowledgeGraphLayerIDSet(Map map, KnowledgeGraphLayerIDSet idSet)
        => SelectionSet.FromMapMemberIDSet(MapIDsOf(map, idSet?.ToOIDDictionary()).ToPublicMapMemberIDSet());
    }

    private static MapMemberIDSetInternal MapIDsOf(Map map, Dictionary<string, List<long>> oidsByType)
    {
      var kgLayer = KnowledgeGraphLayerOf(map);
      var rows = kgLayer == null ? null : ((KGUtilsInternal)KGUtilsInternal.Instance).TranslateFromLinkChartKGOIDsToMapOIDs(kgLayer, oidsByType);
      return rows == null ? new MapMemberIDSetInternal(map) : MapMemberIDSetInternal.FromDictionary(rows);
    }

    private static KnowledgeGraphLayer KnowledgeGraphLayerOf(Map map)
      => map?.GetLayersAsFlattenedList().OfType<KnowledgeGraphLayer>().FirstOrDefault();
  }

  /// <summary>A new knowledge graph layer of the knowledge graph at the URI, made on a link chart map.</summary>
  internal class KnowledgeGraphLayerCreationParams : LayerCreationParams, IKGLayerParamCreateInternal
  {
    public KnowledgeGraphLayerCreationParams(Uri uri) : base(uri) { }

    KnowledgeGraphLayer IKGLayerParamCreateInternal.CreateOnLinkChart(Map linkChart)
      => LayerFactory.Instance.CreateLayer<KnowledgeGraphLayer>(this, linkChart);
  }
}
