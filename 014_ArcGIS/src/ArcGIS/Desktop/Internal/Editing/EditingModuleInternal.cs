using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>The editing entry points other parts of the application call.</summary>
  public static partial class EditingModuleInternal
  {
    private static readonly ActivationExtensions _activationExtensions = new ActivationExtensions();

    /// <summary>The interactive operation each edit operation is marked with.</summary>
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<EditOperation, object> _uiOperations = new System.Runtime.CompilerServices.ConditionalWeakTable<EditOperation, object>();

    /// <summary>Marks the edit operation as started by the interactive operation (creating, pasting, duplicating features).</summary>
    public static void WriteUIOperation(EditOperation operation, UIOperation uiOperation) => _uiOperations.AddOrUpdate(operation, uiOperation);

    /// <summary>The interactive operation that started the edit operation; Default when none is marked.</summary>
    public static UIOperation ReadUIOperation(EditOperation operation) =>
      operation != null && _uiOperations.TryGetValue(operation, out object value) ? (UIOperation)value : UIOperation.Default;

    /// <summary>Whether the license allows editing parcel fabrics (Standard or above, as the parcel commands ask).</summary>
    internal static bool HasParcelsLicense() => EditUtil.HasStandardLicense();

    /// <summary>The editing templates and the current template.</summary>
    public static TemplateManager TemplateManager { get; } = new TemplateManager();

    /// <summary>
    /// Queues on the operation an edit made by a callback, which returns whether it succeeded and
    /// its message when it did not. The map members are those the edit changes; the features (map
    /// member and object id) are those to redraw once it has run.
    /// </summary>
    public static void AddCallback(EditOperation editOperation, Func<Tuple<bool, string>> callback, IEnumerable<MapMember> mapMembers, IEnumerable<Tuple<MapMember, long>> invalidateFeatures = null)
    {
      if (editOperation == null)
        throw new ArgumentNullException(nameof(editOperation));
      editOperation.AddCallback(callback, mapMembers, invalidateFeatures);
    }

    /// <summary>Adds an activation extension id to the table; an id the table already has is refused.</summary>
    public static void AddActivationExtension(Table table, Guid extensionId) => _activationExtensions.Add(TableKey(table), extensionId);

    /// <summary>Removes an activation extension id from the table; an id the table does not have is refused.</summary>
    public static void RemoveActivationExtension(Table table, Guid extensionId) => _activationExtensions.Remove(TableKey(table), extensionId);

    /// <summary>Whether the table has the activation extension id.</summary>
    public static bool GetHasActivationExtension(Table table, Guid extensionId) => _activationExtensions.Has(TableKey(table), extensionId);

    /// <summary>The activation extension ids of the table, in the order they were added.</summary>
    public static IEnumerable<Guid> GetActivationExtensions(Table table) => _activationExtensions.Get(TableKey(table));

    // A table is the same table whichever wrapper opened it: its datastore and its name tell it.
    private static string TableKey(Table table)
    {
      if (table == null)
        throw new ArgumentNullException(nameof(table));
      using (var datastore = table.GetDatastore())
        return datastore.GetConnectionString() + "|" + table.GetName();
    }

    /// <summary>The activation extension ids of the tables, by table.</summary>
    internal sealed class ActivationExtensions
    {
      private readonly Dictionary<string, List<Guid>> _ids = new Dictionary<string, List<Guid>>(StringComparer.OrdinalIgnoreCase);

      internal void Add(string table, Guid extensionId)
      {
        lock (_ids)
        {
          if (!_ids.TryGetValue(table, out var ids))
            _ids[table] = ids = new List<Guid>();
          if (ids.Contains(extensionId))
            throw new ArgumentException($"The extension id {extensionId} was not added: the table has it already.", nameof(extensionId));
          ids.Add(extensionId);
        }
      }

      internal void Remove(string table, Guid extensionId)
      {
        lock (_ids)
        {
          if (!_ids.TryGetValue(table, out var ids) || !ids.Remove(extensionId))
            throw new ArgumentException($"The extension id {extensionId} cannot be removed: the table does not have it.", nameof(extensionId));
          if (ids.Count == 0)
            _ids.Remove(table);
        }
      }

      internal bool Has(string table, Guid extensionId)
      {
        lock (_ids)
          return _ids.TryGetValue(table, out var ids) && ids.Contains(extensionId);
      }

      internal IEnumerable<Guid> Get(string table)
      {
        lock (_ids)
          return _ids.TryGetValue(table, out var ids) ? ids.ToList() : new List<Guid>();
      }
    }
  }
}
