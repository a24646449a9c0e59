using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The named object types of a knowledge graph and, for each, the object IDs a knowledge graph
  /// layer (or link chart) holds.
  /// </summary>
  public sealed class KnowledgeGraphLayerIDSet
  {
    private readonly Dictionary<string, List<long>> _oidsByType;

    private KnowledgeGraphLayerIDSet(Uri knowledgeGraphServiceUri, Dictionary<string, List<long>> oidsByType)
    {
      KnowledgeGraphServiceUri = knowledgeGraphServiceUri;
      _oidsByType = oidsByType;
    }

    /// <summary>
    /// The set of the knowledge graph at the URI holding, for each named object type, the object
    /// IDs listed (copied; a type with a null list holds none).
    /// </summary>
    public static KnowledgeGraphLayerIDSet FromDictionary(Uri knowledgeGraphServiceUri, Dictionary<string, List<long>> oidsByType)
    {
      if (knowledgeGraphServiceUri == null)
        throw new ArgumentNullException(nameof(knowledgeGraphServiceUri));
      var copy = new Dictionary<string, List<long>>(StringComparer.OrdinalIgnoreCase);
      foreach (var entry in oidsByType ?? new Dictionary<string, List<long>>())
        copy[entry.Key] = entry.Value?.ToList() ?? new List<long>();
      return new KnowledgeGraphLayerIDSet(knowledgeGraphServiceUri, copy);
    }

    /// <summary>The knowledge graph the IDs belong to.</summary>
    public Uri KnowledgeGraphServiceUri { get; }

    /// <summary>The number of named object types in the set.</summary>
    public int Count => _oidsByType.Count;

    /// <summary>Whether no named object type holds an ID.</summary>
    public bool IsEmpty => _oidsByType.Values.All(oids => oids.Count == 0);

    /// <summary>Whether the named object type is in the set (case is ignored).</summary>
    public bool Contains(string namedObjectType) => namedObjectType != null && _oidsByType.ContainsKey(namedObjectType);

    /// <summary>A copy of the IDs by named object type.</summary>
    public Dictionary<string, List<long>> ToOIDDictionary() =>
      _oidsByType.ToDictionary(entry => entry.Key, entry => entry.Value.ToList());
  }
}
