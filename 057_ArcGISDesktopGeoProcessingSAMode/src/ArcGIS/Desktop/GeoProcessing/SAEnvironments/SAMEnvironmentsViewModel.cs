using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing.SAEnvironments
{
  /// <summary>
  /// The suitability environments window: its edits go into the suitability pane's environment values
  /// (SuitabilityPaneEnvironments._env_last) as they are made. Commit keeps them and marks the project changed where
  /// any differs from the values the window opened with; Rollback (on close) puts the opened values back unless the
  /// window was committed.
  /// </summary>
  internal class SAMEnvironmentsViewModel : PropertyChangedBase
  {
    private readonly List<KeyValuePair<string, string>> _opened =
      SuitabilityPaneEnvironments._env_last == null ? null : new List<KeyValuePair<string, string>>(SuitabilityPaneEnvironments._env_last);
    private bool _committed;

    internal void Commit()
    {
      _committed = true;
      var current = SuitabilityPaneEnvironments._env_last;
      if (current != null && (_opened == null || !_opened.SequenceEqual(current)))
        ArcGIS.Desktop.Core.Project.Current?.SetDirty(true);
    }

    internal void Rollback()
    {
      var current = SuitabilityPaneEnvironments._env_last;
      if (_committed || _opened == null || current == null)
        return;
      // The list is changed in place: the application's read-only environments are a view of this same list.
      current.Clear();
      current.AddRange(_opened);
    }
  }
}
