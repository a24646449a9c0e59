using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    /// <summary>
    /// Queues the creation of one row in the table, given its values by field name; the token
    /// returned gets the new row's object id and global id once the operation has run.
    /// </summary>
    public RowToken Create(Table table, Dictionary<string, object> attributes)
    {
      if (table == null)
        throw new ArgumentNullException(nameof(table));
      var values = attributes?.ToDictionary(value => value.Key, value => value.Value) ?? new Dictionary<string, object>();
      var token = new RowToken();
      _edits.Add(new QueuedEdit(() =>
      {
        bool hasGlobalID;
        using (var definition = table.GetDefinition())
          hasGlobalID = definition.HasGlobalID();
        using (var buffer = table.CreateRowBuffer())
        {
          foreach (var value in values)
            buffer[value.Key] = value.Value;
          using (var row = table.CreateRow(buffer))
          {
            token.ObjectID = row.GetObjectID();
            if (hasGlobalID)
              token.GlobalID = row.GetGlobalID();
          }
        }
        return Tuple.Create(true, (string)null);
      }, new List<MapMember>(), new List<Tuple<MapMember, long>>(), new List<Dataset> { table }, null));
      return token;
    }

    /// <summary>Queues the deletion of the table's row with the object id.</summary>
    public void Delete(Table table, long oid)
    {
      if (table == null)
        throw new ArgumentNullException(nameof(table));
      _edits.Add(new QueuedEdit(() =>
      {
        using (var cursor = table.Search(new QueryFilter { ObjectIDs = new List<long> { oid } }, false))
          while (cursor.MoveNext())
            using (var row = cursor.Current)
              row.Delete();
        return Tuple.Create(true, (string)null);
      }, new List<MapMember>(), new List<Tuple<MapMember, long>>(), new List<Dataset> { table }, null));
    }
  }
}
