using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Implemented by add-ins that save and restore view state from a Project file.
  /// </summary>
  public interface IProjectViewProvider
  {
    /// <summary>
    /// Returns view state for saving and restores it on load.
    /// </summary>
    IEnumerable<CIMView> GetViewState();
    void SetViewState(IEnumerable<CIMView> views);
  }
}
