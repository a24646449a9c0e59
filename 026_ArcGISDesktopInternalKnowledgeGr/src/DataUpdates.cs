/*
 * Gathers knowledge-graph change notifications keyed by type name: ids grouped into entity,
 * relationship and meta types, the same for long oids, and bare type names for changes whose rows
 * are unknown. Each container's Accumulate folds another instance into itself. It builds set
 * unions in fresh dictionaries or sets and then replaces its properties, so duplicate ids and
 * names collapse. DataUpdateEventArgs carries one batch for a data connection and merges later
 * batches through those Accumulate methods. Its Has* and ContainsType methods query the merged
 * result.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// This class holds typed ids.
  /// </summary>
  internal class ERMTypedIDs
  {
    /// <summary>
    /// Null dictionaries become empty ones, so the three properties are never null after
    /// construction. ReadOnlyDictionary only wraps the passed dictionary, so later changes the
    /// caller makes to it still show through.
    /// </summary>
    internal ERMTypedIDs(Dictionary<string, List<object>> entityTypedIDs,
                         Dictionary<string, List<object>> relationshipTypedIDs,
                         Dictionary<string, List<object>> metaTypedIDs)
    {
      EntityTypedIDs = new System.Collections.ObjectModel.ReadOnlyDictionary<string, List<object>>(entityTypedIDs ?? new Dictionary<string, List<object>>());
      RelationshipTypedIDs = new System.Collections.ObjectModel.ReadOnlyDictionary<string, List<object>>(relationshipTypedIDs ?? new Dictionary<string, List<object>>());
      MetaTypedIDs = new System.Collections.ObjectModel.ReadOnlyDictionary<string, List<object>>(metaTypedIDs ?? new Dictionary<string, List<object>>());
    }
    internal IReadOnlyDictionary<string, List<object>> EntityTypedIDs { get; private set; }
    internal IReadOnlyDictionary<string, List<object>> RelationshipTypedIDs { get; private set; }
    internal IReadOnlyDictionary<string, List<object>> MetaTypedIDs { get; private set; }
    internal void Accumulate(ERMTypedIDs adds)
    {
      // Merges each type's id list into a set under the same key: an existing key takes a union,
      // and a new key gets a set copied from the list. Duplicate ids collapse and list order is
      // not kept.
      void Union(Dictionary<string, HashSet<object>> typedIDDict, IReadOnlyDictionary<string, List<object>> newIDs)
      {
        if (newIDs == null)
        {
          return;
        }
        foreach (var newID in newIDs)
        {
          if (typedIDDict.TryGetValue(newID.Key, out var unionIDs))
          {
            unionIDs.UnionWith(newID.Value);
          }
          else
          {
            typedIDDict.Add(newID.Key, new HashSet<object>(newID.Value));
          }
        }
      }

      // A null argument leaves the current ids untouched.
      if (adds == null)
      {
        return;
      }

      // The current ids go in first and the added ones second, all into new dictionaries. For
      // example, current {"Person":[1,2]} plus adds {"Person":[2,3],"Place":[7]} gives
      // {"Person":{1,2,3},"Place":{7}}.
      var entityTypedIDs = new Dictionary<string, HashSet<object>>();
      var relationshipTypedIDs = new Dictionary<string, HashSet<object>>();
      var metaTypedIDs = new Dictionary<string, HashSet<object>>();
      Union(entityTypedIDs, EntityTypedIDs);
      Union(relationshipTypedIDs, RelationshipTypedIDs);
      Union(metaTypedIDs, MetaTypedIDs);
      Union(entityTypedIDs, adds.EntityTypedIDs);
      Union(relationshipTypedIDs, adds.RelationshipTypedIDs);
      Union(metaTypedIDs, adds.MetaTypedIDs);
      // The sets become new lists, so the order of ids inside a type follows HashSet enumeration
      // rather than the order they arrived in.
      EntityTypedIDs = new System.Collections.ObjectModel.ReadOnlyDictionary<string, List<object>>(entityTypedIDs.ToDictionary(kvp => kvp.Key, kvp => new List<object>(kvp.Value)));
      RelationshipTypedIDs = new System.Collections.ObjectModel.ReadOnlyDictionary<string, List<object>>(relationshipTypedIDs.ToDictionary(kvp => kvp.Key, kvp => new List<object>(kvp.Value)));
      MetaTypedIDs = new System.Collections.ObjectModel.ReadOnlyDictionary<string, List<object>>(metaTypedIDs.ToDictionary(kvp => kvp.Key, kvp => new List<object>(kvp.Value)));
    }

    /// <summary>
    /// A type counts as present if it is a key in any of the three dictionaries, even when its id
    /// list is empty.
    /// </summary>
    internal bool ContainsType(string typeName)
    {
      return EntityTypedIDs.ContainsKey(typeName) ||
             RelationshipTypedIDs.ContainsKey(typeName) ||
             MetaTypedIDs.ContainsKey(typeName);
    }
  }

  /// <summary>
  /// This class holds typed oids.
  /// </summary>
  internal class ERMTypedOIDs
  {
    /// <summary>
    /// Each entry pairs a typeName with an OIDs array, and Accumulate leaves at most one entry per
    /// typeName.
    /// </summary>
    internal IReadOnlyList<TypedOIDs> EntityTypedOIDs { get; private set; }
    internal IReadOnlyList<TypedOIDs> RelationshipTypedOIDs { get; private set; }
    internal IReadOnlyList<TypedOIDs> MetaTypedOIDs { get; private set; }

    /// <summary>
    /// Each dictionary is copied into a list of entries, and a null dictionary gives an empty list.
    /// </summary>
    internal ERMTypedOIDs(Dictionary<string, List<long>> entityTypedOIDs,
                          Dictionary<string, List<long>> relationshipTypedOIDs,
                          Dictionary<string, List<long>> metaTypedOIDs)
    {
      EntityTypedOIDs = Convert(entityTypedOIDs);
      RelationshipTypedOIDs = Convert(relationshipTypedOIDs);
      MetaTypedOIDs = Convert(metaTypedOIDs);
    }
    /// <summary>
    /// These lists are stored as given, including null. Union skips null lists, so Accumulate still
    /// works on such an instance.
    /// </summary>
    internal ERMTypedOIDs(List<TypedOIDs> entityTypedOIDs,
                          List<TypedOIDs> relationshipTypedOIDs,
                          List<TypedOIDs> metaTypedOIDs)
    {
      EntityTypedOIDs = entityTypedOIDs;
      RelationshipTypedOIDs = relationshipTypedOIDs;
      MetaTypedOIDs = metaTypedOIDs;
    }
    /// <summary>
    /// Entries with the same typeName merge, including repeats within a single list. For example,
    /// [{A,[1,2]},{A,[2,5]}] becomes one entry A with oids {1,2,5}.
    /// </summary>
    internal void Accumulate(ERMTypedOIDs adds)
    {
      void Union(Dictionary<string, HashSet<long>> typedOIDDict, IReadOnlyList<TypedOIDs> newOIDs)
      {
        if (newOIDs == null)
        {
          return;
        }
        foreach (var newOID in newOIDs)
        {
          if (typedOIDDict.TryGetValue(newOID.typeName, out var unionOIDs))
          {
            unionOIDs.UnionWith(newOID.OIDs);
          }
          else
          {
            typedOIDDict.Add(newOID.typeName, new HashSet<long>(newOID.OIDs));
          }
        }
      }

      if (adds == null)
      {
        return;
      }

      var entityTypedOIDs = new Dictionary<string, HashSet<long>>();
      var relationshipTypedOIDs = new Dictionary<string, HashSet<long>>();
      var metaTypedOIDs = new Dictionary<string, HashSet<long>>();
      Union(entityTypedOIDs, EntityTypedOIDs);
      Union(relationshipTypedOIDs, RelationshipTypedOIDs);
      Union(metaTypedOIDs, MetaTypedOIDs);
      Union(entityTypedOIDs, adds.EntityTypedOIDs);
      Union(relationshipTypedOIDs, adds.RelationshipTypedOIDs);
      Union(metaTypedOIDs, adds.MetaTypedOIDs);
      EntityTypedOIDs = Convert(entityTypedOIDs);
      RelationshipTypedOIDs = Convert(relationshipTypedOIDs);
      MetaTypedOIDs = Convert(metaTypedOIDs);
    }
    /// <summary>
    /// Being generic over any sequence of long lets both the List&lt;long&gt; constructor input and
    /// the HashSet&lt;long&gt; union results share one conversion. Each value is copied into a new
    /// array.
    /// </summary>
    private List<TypedOIDs> Convert<T>(Dictionary<string, T> dict)
                                          where T : IEnumerable<long>
    {
      var list = new List<TypedOIDs>();
      if (dict != null)
      {
        foreach (var kvp in dict)
        {
          list.Add(new TypedOIDs()
          {
            typeName = kvp.Key,
            OIDs = kvp.Value.ToArray()
          });
        }
      }
      return list;
    }
  }

  /// <summary>
  /// This class holds entity and relationship types.
  /// </summary>
  internal class ERMTypes
  {
    /// <summary>
    /// Null lists become empty ones. Non-null lists are kept by reference, not copied.
    /// </summary>
    internal ERMTypes(IReadOnlyList<string> entityTypes,
                      IReadOnlyList<string> relationshipTypes,
                      IReadOnlyList<string> metaTypes)
    {
      EntityTypes = entityTypes ?? new List<string>();
      RelationshipTypes = relationshipTypes ?? new List<string>();
      MetaTypes = metaTypes ?? new List<string>();
    }
    internal IReadOnlyList<string> EntityTypes { get; private set; }
    internal IReadOnlyList<string> RelationshipTypes { get; private set; }
    internal IReadOnlyList<string> MetaTypes { get; private set; }
    /// <summary>
    /// Each category becomes the set union of current and added names, then an immutable list.
    /// Repeated names collapse, and the result order follows HashSet enumeration. The ?? empty
    /// guards cover lists that could be null.
    /// </summary>
    internal void Accumulate(ERMTypes adds)
    {
      if (adds == null)
      {
        return;
      }
      var empty = new string[0];
      var entities = new HashSet<string>(EntityTypes ?? empty);
      entities.UnionWith(adds.EntityTypes ?? empty);
      var relationships = new HashSet<string>(RelationshipTypes ?? empty);
      relationships.UnionWith(adds.RelationshipTypes ?? empty);
      var meta = new HashSet<string>(MetaTypes ?? empty);
      meta.UnionWith(adds.MetaTypes ?? empty);
      EntityTypes = entities.ToImmutableList();
      RelationshipTypes = relationships.ToImmutableList();
      MetaTypes = meta.ToImmutableList();
    }
    /// <summary>
    /// This is a linear search of each list in turn.
    /// </summary>
    internal bool ContainsType(string typeName)
    {
      return EntityTypes.Contains(typeName) || RelationshipTypes.Contains(typeName) || MetaTypes.Contains(typeName);
    }
  }

  /// <summary>
  /// Data update event arguments for data connections
  /// </summary>
  internal class DataUpdateEventArgs : EventArgs
  {
    /// <summary>
    /// References are stored as given, and any of them may be null.
    /// </summary>
    internal DataUpdateEventArgs(CIMWorkspaceConnection dc,
                                 ERMTypedIDs adds,
                                 ERMTypedIDs updates,
                                 ERMTypedIDs deletes,
                                 ERMTypes unknownChanges,
                                 List<Object> ignoreEventClasses = null)
    {
      DataConnection = dc;
      Adds = adds;
      Updates = updates;
      Deletes = deletes;
      UnknownChanges = unknownChanges;
      IgnoreEventClasses = ignoreEventClasses;
    }

    /// <summary>
    /// Merges a later batch into this one, reusing and changing the objects held from earlier
    /// batches.
    /// </summary>
    internal void Accumulate(CIMWorkspaceConnection dc,
                             ERMTypedIDs adds,
                             ERMTypedIDs updates,
                             ERMTypedIDs deletes,
                             ERMTypes unknownChanges,
                             List<Object> ignoreEventClasses = null)
    {
      // If the connections are missing or belong to different services, the merged change sets
      // would mix sources, so all change data is dropped and only the ignore list is kept. Once
      // DataConnection is null, every later call takes this branch too, so the args stay cleared.
      if (DataConnection == null || dc == null || !Utilities.DataConnectionHelper.IsSameService(DataConnection, dc))
      {
        DataConnection = null;
        Adds = null;
        Updates = null;
        Deletes = null;
        UnknownChanges = null;
        if (IgnoreEventClasses == null)
        {
          IgnoreEventClasses = ignoreEventClasses;
        }
        else if (ignoreEventClasses != null)
        {
          IgnoreEventClasses.AddRange(ignoreEventClasses);
        }
        return;
      }
      // An empty slot adopts the incoming object by reference. After that, Accumulate merges later
      // batches into that same object, which changes the instance the first caller passed.
      if (Adds == null)
      {
        Adds = adds;
      }
      else
      {
        Adds.Accumulate(adds);
      }
      if (Updates == null)
      {
        Updates = updates;
      }
      else
      {
        Updates.Accumulate(updates);
      }
      if (Deletes == null)
      {
        Deletes = deletes;
      }
      else
      {
        Deletes.Accumulate(deletes);
      }
      if (UnknownChanges == null)
      {
        UnknownChanges = unknownChanges;
      }
      else
      {
        UnknownChanges.Accumulate(unknownChanges);
      }
      // The first non-null ignore list is adopted by reference, and later lists are appended to it
      // without removing duplicates.
      if (IgnoreEventClasses == null)
      {
        IgnoreEventClasses = ignoreEventClasses;
      }
      else if (ignoreEventClasses != null)
      {
        IgnoreEventClasses.AddRange(ignoreEventClasses);
      }
    }
    internal CIMWorkspaceConnection DataConnection { get; private set; }

    internal ERMTypedIDs Adds { get; private set; }
    internal ERMTypedIDs Updates { get; private set; }
    internal ERMTypedIDs Deletes { get; private set; }
    internal ERMTypes UnknownChanges { get; private set; }

    /// <summary>
    /// These return true when any of the three dictionaries has at least one type key, even if that
    /// key's id list is empty.
    /// </summary>
    internal bool HasAdds() { return HasItems(Adds); }
    internal bool HasUpdates() { return HasItems(Updates); }
    internal bool HasDeletes() { return HasItems(Deletes); }

    /// <summary>
    /// Only entity and relationship types are checked, so an instance with only meta types reports
    /// no unknown changes. A null UnknownChanges gives false because null == false is false.
    /// </summary>
    internal bool HasUnknownChanges()
    {
      return UnknownChanges?.EntityTypes?.IsEmpty() == false || UnknownChanges?.RelationshipTypes?.IsEmpty() == false;
    }

    private bool HasItems(ERMTypedIDs items)
    {
      return items != null && (HasDict(items.EntityTypedIDs) || HasDict(items.RelationshipTypedIDs) || HasDict(items.MetaTypedIDs));
    }
    /// <summary>
    /// A null dictionary counts as having no items.
    /// </summary>
    private bool HasDict(IReadOnlyDictionary<string, List<object>> idDict) { return idDict != null && !idDict.IsEmpty(); }

    internal List<Object> IgnoreEventClasses { get; private set; }

    /// <summary>
    /// Checks the adds, updates, deletes and unknown-change type names, skipping any that are null.
    /// This includes meta types, which HasUnknownChanges ignores.
    /// </summary>
    internal bool ContainsType(string typeName)
    {
      if ((Adds != null && Adds.ContainsType(typeName)) ||
          (Updates != null && Updates.ContainsType(typeName)) ||
          (Deletes != null && Deletes.ContainsType(typeName)) ||
          (UnknownChanges != null && UnknownChanges.ContainsType(typeName)))
      {
        return true;
      }
      return false;
    }
  }
}
