/*
 * Exposes a project history host: whether it is active, its current control ID, its active history
 * control, and its selected history items.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core.History;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectHistoryHost
  {
    bool IsActive { get; }
    string CurrentControlID { get; }
    IProjectHistoryControl ActiveHistoryControl { get; }

    IEnumerable<IHistoryItem> GetSelectedItems();
  }
}
