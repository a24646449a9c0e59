using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing.Events;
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

    /// <summary>
    /// Queues the change of the table's row with the object id to the values given by field name.
    /// The table hears of the change first (the row changed event); a subscriber that cancels it
    /// fails the operation.
    /// </summary>
    public void Modify(Table table, long oid, Dictionary<string, object> values)
    {
      if (table == null)
        throw new ArgumentNullException(nameof(table));
      var changes = values?.ToDictionary(value => value.Key, value => value.Value) ?? new Dictionary<string, object>();
      _edits.Add(new QueuedEdit(() =>
      {
        using (var cursor = table.Search(new QueryFilter { ObjectIDs = new List<long> { oid } }, false))
        {
          while (cursor.MoveNext())
          {
            using (var row = cursor.Current)
            {
              SetValues(row, changes);
              var args = new RowChangedEventArgs(row, EditType.Change, Guid);
              ArcGIS.Desktop.Internal.Framework.FrameworkApplication.EventAggregator.GetEvent<RowChangedEvent>().Publish(args);
              if (args.IsCanceled)
              {
                if (args.ShowCancelMessage)
                  ShowModalMessageAfterFailure = true;
                args.CancelCallback?.Invoke();
                return Tuple.Create(false, args.CancelMessage);
              }
              row.Store();
            }
          }
        }
        return Tuple.Create(true, (string)null);
      }, new List<MapMember>(), new List<Tuple<MapMember, long>>(), new List<Dataset> { table }, null));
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
