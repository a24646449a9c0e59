/*
 * Converts values in both directions between the program and the script engine.
 * ConvertProfileVariable wraps geometries, rows, tables and datastores as typed handles, turns
 * key/value sequences into an ordered property set and other sequences into object arrays,
 * converting nested items recursively. ConvertEvaluationResult reverses this: it rebuilds wrappers
 * from handles, dictionaries from property sets and arrays element by element. Values matching no
 * case pass through unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.Arcade
{
  /// <summary>
  /// Turns the values of profile variables into the forms the script engine takes (geometries,
  /// rows, tables and datastores as native handles, dictionaries as property sets, lists as
  /// arrays), and the engine's results back into the program's objects.
  /// </summary>
  internal static class ArcadeConverter
  {
    internal static object ConvertProfileVariable(string name, object value)
    {
      switch (value)
      {
        case null:
        // Strings are matched before the IEnumerable case, since a string is enumerable and would
        // otherwise become an array of chars.
        case string _:
          return value;
        case ArcGIS.Core.Geometry.Geometry geometry:
          return new ArcadeHandle(geometry.ToCoreObjectsBase(), ArcadeHandleType.Geometry);
        case Row row:
          return new ArcadeHandle(row, ArcadeHandleType.Feature);
        case Table table:
          return new ArcadeHandle(table, ArcadeHandleType.Table);
        case Datastore datastore:
          return new ArcadeHandle(datastore, ArcadeHandleType.Database);
        // This case must come before the plain IEnumerable case, or dictionaries would become
        // arrays of key/value pairs. Each value is converted on its own.
        case IEnumerable<KeyValuePair<string, object>> dictionary:
          var propertySet = new ArcadePropertySet();
          foreach (var (key, item) in dictionary)
            propertySet.AddKeyValue(key, ConvertProfileVariable(key, item));
          return propertySet;
        case IEnumerable list:
          // Items are converted recursively, so a list of geometries becomes an array of geometry
          // handles.
          return list.Cast<object>().Select(item => ConvertProfileVariable(name, item)).ToArray();
        default:
          return value;
      }
    }

    internal static object ConvertEvaluationResult(object result)
    {
      switch (result)
      {
        case IArcadeHandle handle:
          switch (handle.GetHandleType())
          {
            case ArcadeHandleType.Geometry:
              return Interop.CreateGeometryWrapperOnHandle(handle.GetHandle(), true);
            case ArcadeHandleType.Feature:
              return Interop.CreateWrapperOnDataHandle<Row>(handle.GetHandle(), true);
            case ArcadeHandleType.Table:
              return Interop.CreateWrapperOnDataHandle<Table>(handle.GetHandle(), true);
            case ArcadeHandleType.Database:
              return Interop.CreateWrapperOnDataHandle<Datastore>(handle.GetHandle(), true);
            default:
              return handle;
          }
        case IArcadePropertySet propertySet:
          // If the property set repeats a key, the indexer lets the later value overwrite the
          // earlier one instead of throwing.
          var dictionary = new Dictionary<string, object>(propertySet.Count());
          for (int i = 0; i < propertySet.Count(); i++)
          {
            propertySet.GetKeyValue(i, out string key, out object value);
            dictionary[key] = ConvertEvaluationResult(value);
          }
          return dictionary;
        case object[] array:
          // Nested arrays and property sets inside the array are converted recursively as well.
          return array.Select(ConvertEvaluationResult).ToArray();
        default:
          return result;
      }
    }

    /// <summary>A program object handed to the engine by its native handle.</summary>
    private sealed class ArcadeHandle : IArcadeHandle
    {
      private readonly CoreObjectsBase _owner;
      private readonly ArcadeHandleType _handleType;

      internal ArcadeHandle(CoreObjectsBase owner, ArcadeHandleType handleType)
      {
        _owner = owner;
        _handleType = handleType;
      }

      /// <summary>
      /// The handle is read from the owner on each call rather than stored.
      /// </summary>
      public IntPtr GetHandle() => _owner.Handle;

      public ArcadeHandleType GetHandleType() => _handleType;
    }

    /// <summary>A dictionary handed to the engine, in the order its keys were added.</summary>
    private sealed class ArcadePropertySet : IArcadePropertySet
    {
      /// <summary>
      /// A list rather than a dictionary keeps the order in which keys were added and allows
      /// AddKeyValue to add a key twice.
      /// </summary>
      private readonly List<KeyValuePair<string, object>> _items = new List<KeyValuePair<string, object>>();

      public int Count() => _items.Count;

      public void GetKeyValue(int p, out string key, out object value)
      {
        key = _items[p].Key;
        value = _items[p].Value;
      }

      /// <summary>
      /// Returns the first match; for a missing key the default pair yields null.
      /// </summary>
      public object GetValue(string key) => _items.FirstOrDefault(item => item.Key == key).Value;

      public bool ContainsKey(string key) => _items.Any(item => item.Key == key);

      public void AddKeyValue(string key, object value) => _items.Add(new KeyValuePair<string, object>(key, value));

      /// <summary>
      /// An existing key is replaced in place at its first position; a new key is appended at the
      /// end.
      /// </summary>
      public void SetValue(string key, object value)
      {
        int index = _items.FindIndex(item => item.Key == key);
        if (index < 0)
          AddKeyValue(key, value);
        else
          _items[index] = new KeyValuePair<string, object>(key, value);
      }

      /// <summary>
      /// Removes every entry with the key, duplicates included.
      /// </summary>
      public void RemoveKey(string key) => _items.RemoveAll(item => item.Key == key);
    }
  }
}
