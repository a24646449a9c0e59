using System;
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>The editing entry points other parts of the application call.</summary>
  public static class EditingModuleInternal
  {
    /// <summary>
    /// Queues on the operation an edit made by a callback, which returns whether it succeeded and
    /// its message when it did not. The map members (and datastores) are those the edit changes.
    /// </summary>
    public static void AddCallback(EditOperation editOperation, Func<Tuple<bool, string>> callback, IEnumerable<MapMember> mapMembers, IEnumerable<Datastore> datastores = null)
    {
      if (editOperation == null)
        throw new ArgumentNullException(nameof(editOperation));
      editOperation.AddCallback(callback, mapMembers, datastores);
    }
  }
}
