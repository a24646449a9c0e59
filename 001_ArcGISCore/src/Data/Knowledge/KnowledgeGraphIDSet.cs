using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// Holds object IDs grouped by entity or relationship type name, plus the Uri of the graph they
  /// came from. The Uri is needed again later because conversions and type-name checks reopen the
  /// graph.
  /// </summary>
  public sealed class KnowledgeGraphIDSet : Internal.Data.Knowledge.IKnowledgeGraphIDSetInternal
  {
    private Dictionary<string, HashSet<long>> _oidsByType;
    private Uri _serviceUri;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="serviceUri">This parameter is validated here and passed to a C++ layer.
    /// A KnowledgeGraph object is created using the Uri and used to interface with the service.</param>
    /// <param name="oidsByType">Dictionary of items that must have their objectIDs already validated by 
    /// low level methods.</param>
    internal KnowledgeGraphIDSet(Uri serviceUri, Dictionary<string, HashSet<long>> oidsByType)
    {
      _serviceUri = serviceUri;
      // The dictionary is stored as given, without a copy, so callers must hand over a dictionary
      // they no longer change.
      _oidsByType = oidsByType;
    }

    Uri Internal.Data.Knowledge.IKnowledgeGraphIDSetInternal.GetServiceUri()
    {
      return _serviceUri;
    }

    internal static void ThrowIfNull(KnowledgeGraph knowledgeGraph)
    {
      if (knowledgeGraph == null)
      {
        throw new ArgumentNullException(nameof(knowledgeGraph));
      }
    }

    internal static void ThrowIfNull(Uri knowledgeGraphServiceUri)
    {
      if (knowledgeGraphServiceUri == null)
      {
        throw new ArgumentNullException(nameof(knowledgeGraphServiceUri));
      }
    }

    internal static void ThrowIfNull<ListType>(Dictionary<string, ListType> dict) where ListType : IEnumerable<Int64>
    {
      if (dict == null)
      {
        throw new ArgumentNullException(nameof(dict));
      }
    }

    internal static void ThrowIfNullObj<ListType>(Dictionary<string, ListType> dict) where ListType : IEnumerable<object>
    {
      if (dict == null)
      {
        throw new ArgumentNullException(nameof(dict));
      }
    }

    /// <summary>
    /// Rejects empty type names and negative IDs before anything is stored. Duplicate IDs under one
    /// type collapse into one entry, so a list of 5, 5 and 7 becomes a set of two IDs.
    /// </summary>
    internal static Dictionary<string, HashSet<long>> CreateIDSetInternal<ListType>(Dictionary<string, ListType> dict) where ListType : IEnumerable<Int64>
    {
      if (dict == null)
      {
        throw new ArgumentNullException(nameof(dict));
      }

      foreach ((var key, var oidCollection) in dict)
      {
        if (String.IsNullOrEmpty(key))
        {
          throw new ArgumentException("Named object types cannot be null");
        }

        // Safe() lets a null ID collection pass as if it were empty instead of throwing.
        if (!oidCollection.Safe().All(oid => oid >= 0))
        {
          throw new ArgumentException("Object IDs cannot be negative. Found in: " + key, nameof(dict));
        }
      }

      // Convert all typed values into a HashSet for quick lookups
      return new Dictionary<string, HashSet<long>>(dict.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Safe().ToHashSet()));
    }

    /// <summary>
    /// Create an ID set from a collection of object IDs (used for both Entities and Relationships).
    /// </summary>
    /// <param name="knowledgeGraphPathOrServiceUri">Path/Uri of the KnowledgeGraph database</param>
    /// <param name="dict">A mapping of entity/relationship type name to a collection of IDs. IDs are object IDs</param>
    /// <returns>A KnowledgeGraphIDSet instance</returns>
    public static KnowledgeGraphIDSet FromDictionary(Uri knowledgeGraphPathOrServiceUri, Dictionary<string, List<Int64>> dict)
    {
      ThrowIfNull(knowledgeGraphPathOrServiceUri);
      ThrowIfNull(dict);
      Internal.Interop.ThrowOnWrongThread();

      // The graph opened here is disposed when the method returns. That is safe because the ID set
      // keeps only the Uri, never the graph object.
      using var kg = new KnowledgeGraph(new KnowledgeGraphConnectionProperties(knowledgeGraphPathOrServiceUri));
      return FromDictionary(kg, dict);
    }

    /// <summary>
    /// Create an ID set from a collection of object IDs (used for both Entities and Relationships).
    /// </summary>
    /// <param name="knowledgeGraph">Knowledge graph the object IDs belong to</param>
    /// <param name="dict">A mapping of entity/relationship type name to a collection of IDs. IDs are object IDs</param>
    /// <returns>A KnowledgeGraphIDSet instance</returns>
    public static KnowledgeGraphIDSet FromDictionary(KnowledgeGraph knowledgeGraph, Dictionary<string, List<Int64>> dict)
    {
      ThrowIfNull(knowledgeGraph);
      ThrowIfNull(dict);
      Internal.Interop.ThrowOnWrongThread();

      // If the connector is not a KnowledgeGraphConnectionProperties, the Uri is null. Later UID
      // conversion then returns null, and the type-name methods throw InvalidOperationException.
      return new KnowledgeGraphIDSet(knowledgeGraph.GetConnector() is KnowledgeGraphConnectionProperties properties ? properties.PathOrURL : null,
        CreateIDSetInternal(dict));
    }


    /// <summary>
    /// Create an ID set from a collection of UIDs. This method will convert the UIDs in the 
    /// dictionary values to object IDs before creating a KnowledgeGraphIDSet.
    /// </summary>
    /// <param name="knowledgeGraphPathOrServiceUri">Path/Uri of the KnowledgeGraph database</param>
    /// <param name="dict">UIDs (unique identifiers for rows in the eUIDs table) to convert to object IDs</param>
    /// <returns>A new KnowledgeGraphIDSet instance</returns>
    public static KnowledgeGraphIDSet FromDictionary(Uri knowledgeGraphPathOrServiceUri, Dictionary<string, List<object>> dict)
    {
      ThrowIfNull(knowledgeGraphPathOrServiceUri);
      ThrowIfNullObj(dict);
      Internal.Interop.ThrowOnWrongThread();

      using var kg = new KnowledgeGraph(new KnowledgeGraphConnectionProperties(knowledgeGraphPathOrServiceUri));
      return FromDictionary(kg, dict);
    }

    /// <summary>
    /// Create an ID set from a collection of UIDs (used for both Entities and Relationships).
    /// </summary>
    /// <param name="knowledgeGraph">Knowledge graph that will convert the UIDs to object IDs</param>
    /// <param name="dict">A mapping of entity/relationship type name to a collection of IDs. IDs are UIDs (unique identifiers)</param>
    /// <returns>A KnowledgeGraphIDSet instance</returns>
    public static KnowledgeGraphIDSet FromDictionary(KnowledgeGraph knowledgeGraph, Dictionary<string, List<object>> dict)
    {
      ThrowIfNull(knowledgeGraph);
      ThrowIfNullObj(dict);
      Internal.Interop.ThrowOnWrongThread();

      // UIDs are translated to object IDs by the graph first, then go through the same checks as
      // the object ID overload.
      var translatedObjects = knowledgeGraph.TransformToObjectIDs(dict);
      return FromDictionary(knowledgeGraph, translatedObjects);
    }

    #region Creation Methods

    /// <summary>
    /// Create an ID Set from a Knowledge Graph that contains all the entities that match the 
    /// specified filter.
    /// </summary>
    /// <param name="knowledgeGraphPathOrServiceUri">Path/Uri to the Knowledge Graph database or service</param>
    /// <param name="filterMethod">Filter method to identify the type objects</param>
    /// <returns>A validate instance of a KnowledgeGraphIDSet. Guaranteed not null</returns>
    public static KnowledgeGraphIDSet FromKnowledgeGraph(Uri knowledgeGraphPathOrServiceUri, KnowledgeGraphFilterMethod filterMethod)
    {
      ThrowIfNull(knowledgeGraphPathOrServiceUri);
      Internal.Interop.ThrowOnWrongThread();

      using var knowledgeGraph = new KnowledgeGraph(new KnowledgeGraphConnectionProperties(knowledgeGraphPathOrServiceUri));
      return FromKnowledgeGraph(knowledgeGraph, filterMethod);
    }

    /// <summary>
    /// Create an ID Set from a Knowledge Graph that contains all the entities that match the 
    /// specified filter.
    /// </summary>
    /// <param name="knowledgeGraph">Knowledge Graph database opened and ready to query</param>
    /// <param name="filterMethod">Filter method to identify the type objects</param>
    /// <returns>A validate instance of a KnowledgeGraphIDSet. Guaranteed not null</returns>
    public static KnowledgeGraphIDSet FromKnowledgeGraph(KnowledgeGraph knowledgeGraph, KnowledgeGraphFilterMethod filterMethod)
    {
      ThrowIfNull(knowledgeGraph);
      Internal.Interop.ThrowOnWrongThread();

      // Gets the IDs for the filter and builds the set through FromDictionary, so they pass the
      // same empty-name and negative-ID checks.
      var oidsByType = Internal.Data.Knowledge.KGDataUtilities.GetOidsByTypeForFilter(knowledgeGraph, filterMethod);
      return FromDictionary(knowledgeGraph, oidsByType);
    }

    #endregion

    /// <summary>
    /// Return whether the named type is in the ID set
    /// </summary>
    /// <param name="namedObjectType">An named Entity/Relationship Type</param>
    /// <returns>True if the type is in the ID set</returns>
    public bool Contains(string namedObjectType)
    {
      if (namedObjectType == null)
      {
        throw new ArgumentNullException(nameof(namedObjectType));
      }

      // A null dictionary means the type is not contained, so this returns false instead of
      // throwing.
      if (_oidsByType?.ContainsKey(namedObjectType) ?? false)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns the total number of namedObjectTypes in the ID set.
    /// </summary>
    public int NamedObjectTypeCount
    {
      get
      {
        if (_oidsByType == null)
        {
          return 0;
        }

        // Empty type names are skipped in the count, which keeps it in step with ToOIDDictionary.
        return _oidsByType.Keys.Where(k => !String.IsNullOrEmpty(k)).Count();
      }
    }

    /// <summary>
    /// Return true if there are no object types in the ID sets. This includes both Entities and Relationships
    /// </summary>
    public bool IsEmpty
    {
      get => (NamedObjectTypeCount == 0);
    }

    #region Conversion Functions

    /// <summary>
    /// Return a dictionary of the IDSet items associated with the entity/relationship type name
    /// </summary>
    /// <returns>Dictionary of type name to a collection of Object IDs</returns>
    public Dictionary<string, List<Int64>> ToOIDDictionary()
    {
      if (_oidsByType == null)
      {
        // Returns null rather than an empty dictionary when no dictionary is held. Callers must
        // check for null.
        return null;
      }

      // To remove warnings in Pro .NET, we create a new collection of named types that are not null
      return _oidsByType
              .Where(kvp => !String.IsNullOrEmpty(kvp.Key))
              .ToDictionary(kvp => kvp.Key,
                            kvp => kvp.Value.ToList());
    }

    /// <summary>
    /// Create a dictionary of the KnowledgeGraphIDSet's items
    /// </summary>
    /// <returns>Dictionary of type name to a list of eUIDs (unique ids). Eg: { {"EntityTypeName1", List of UIDs}, {"RelationTypeName2", List of UIDs} }</returns>
    public Dictionary<string, List<object>> ToUIDDictionary()
    {
      // Returns null when there are no IDs, and also when no Uri is known to reopen the graph.
      if (_oidsByType == null)
      {
        return null;
      }

      if (_serviceUri == null)
      {
        return null; // Can't get UIDs if we don't have a KnowledgeGraph db to query
      }

      Internal.Interop.ThrowOnWrongThread();
      var dict = new Dictionary<string, List<object>>();
      // Opens a fresh graph from the stored Uri for every call, so each call makes one round of
      // translation per type.
      using var kg = new KnowledgeGraph(new KnowledgeGraphConnectionProperties(_serviceUri));
      foreach ((var key, var ids) in _oidsByType)
      {
        var rows = kg.TransformToIDs(key, ids);
        dict.Add(key, rows.ToList());
      }
      return dict;
    }

    #endregion

    /// <summary>
    /// Get the list of all named types ID sets that were not found by an instance of a Knowledge Graph
    /// </summary>
    /// <returns>List of named Entity/Relationship type names</returns>
    public List<string> GetInvalidNamedTypes()
    {
      Internal.Interop.ThrowOnWrongThread();

      // These checks need the graph's data model, which can only be reached through the Uri.
      if (_serviceUri == null)
      {
        throw new InvalidOperationException();
      }

      // No enities/relationships in KIDS
      if (_oidsByType == null)
      {
        return new List<string>();
      }

      (List<string> entityNames, List<string> relationshipNames) = GetEntityRelationshipTypeNamesInKnowledgeGraph();
      var validNames = new List<string>();
      validNames.AddRange(entityNames);
      validNames.AddRange(relationshipNames);

      var invalidNames = new List<string>();
      // Each key is checked against a list, so the cost grows with the number of keys times the
      // number of type names.
      foreach (string name in _oidsByType.Keys)
      {
        if (!validNames.Contains(name))
          invalidNames.Add(name);
      }

      return invalidNames;
    }

    // Specific methods for getting entity OR relationship names

    /// <summary>
    /// Get the entity/relationship type names that were found and are valid. If a type name was not found, 
    /// it willnot be part of the return result
    /// </summary>
    /// <returns>List of type names containing only valid entity/relationship types</returns>
    public (IReadOnlyList<string> entityTypeNames, IReadOnlyList<string> relationshipTypeNames) GetEntityRelationshipTypeNames()
    {
      Internal.Interop.ThrowOnWrongThread();

      if (_serviceUri == null)
      {
        throw new InvalidOperationException();
      }

      // No enities/relationships in KIDS
      if (_oidsByType == null)
      {
        return (new List<string>(), new List<string>());
      }

      (List<string> entityNames, List<string> relationshipNames) = GetEntityRelationshipTypeNamesInKnowledgeGraph();
      var validEntityNames = new List<string>();
      var validRelationshipNames = new List<string>();
      foreach (string name in _oidsByType.Keys)
      {
        // A name that is both an entity type and a relationship type is counted only as an entity.
        // A name that is neither is dropped from both lists.
        if (entityNames.Contains(name))
          validEntityNames.Add(name);
        else if (relationshipNames.Contains(name))
          validRelationshipNames.Add(name);
      }
      return (validEntityNames, validRelationshipNames);
    }

    /// <summary>
    /// Return the entity/relationship type names in the Knowledge Graph (not the OIDs).
    /// </summary>
    /// <returns>(List of entity names, List of relationship names) in the Knowledge Graph</returns>
    internal (List<string> entityTypeNames, List<string> relationshipTypeNames) GetEntityRelationshipTypeNamesInKnowledgeGraph()
    {
      Internal.Interop.ThrowOnWrongThread();

      if (_serviceUri == null)
      {
        throw new InvalidOperationException();
      }

      // No enities/relationships in KIDS
      if (_oidsByType == null)
      {
        return (new List<string>(), new List<string>());
      }

      // This loads the whole data model to list every type name in the graph, not only the names
      // held in this set.
      using var knowledgeGraph = new KnowledgeGraph(new KnowledgeGraphConnectionProperties(_serviceUri));

      var dataModel = knowledgeGraph.GetDataModel();
      var entityTypes = dataModel.GetEntityTypes();
      var relationshipTypes = dataModel.GetRelationshipTypes();

      var entityTypeNames = new List<string>();
      var relationshipTypeNames = new List<string>();

      entityTypeNames.AddRange(entityTypes.Keys);
      relationshipTypeNames.AddRange(relationshipTypes.Keys);

      return (entityTypeNames, relationshipTypeNames);
    }
  }
}
