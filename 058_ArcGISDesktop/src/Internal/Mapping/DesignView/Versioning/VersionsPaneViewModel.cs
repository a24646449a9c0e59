using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning
{
  /// <summary>
  /// The versions view of a workspace: its version tree, which the ribbon's version name box filters (a version
  /// shows while its name or a descendant's name holds the filter text).
  /// </summary>
  internal class VersionsPaneViewModel : Pane
  {
    internal const string PaneID = "esri_mapping_versionsPane";

    private string _versionNameFilter = string.Empty;

    /// <summary>The versions at the top of the tree (the default version).</summary>
    public ObservableCollection<VersionViewModel> RootVersions { get; } = new ObservableCollection<VersionViewModel>();

    public string VersionNameFilter
    {
      get { return _versionNameFilter; }
      set
      {
        if (SetProperty(ref _versionNameFilter, value ?? string.Empty, () => VersionNameFilter))
          ApplyFilter();
      }
    }

    /// <summary>Shows the tree of the workspace that the data connection's dataset is in.</summary>
    internal async Task LoadAsync(CIMDataConnection dataConnection)
    {
      var roots = await QueuedTask.Run(() =>
      {
        using (var table = MapMember.OpenDatasetOfDataConnection<ArcGIS.Core.Data.Table>(dataConnection))
        {
          if (!(table?.GetDatastore() is Geodatabase geodatabase) || !geodatabase.IsVersioningSupported())
            return new List<VersionViewModel>();
          var versionManager = geodatabase.GetVersionManager();
          string current = versionManager.GetCurrentVersion()?.GetName();
          return new List<VersionViewModel> { ToViewModel(versionManager.GetDefaultVersion(), null, current, true) };
        }
      });
      RootVersions.Clear();
      foreach (var root in roots)
        RootVersions.Add(root);
      ApplyFilter();
    }

    private static VersionViewModel ToViewModel(ArcGIS.Core.Data.Version version, VersionViewModel parent, string current, bool isDefault)
    {
      string fullName = version.GetName() ?? string.Empty;
      int dot = fullName.LastIndexOf('.');
      var viewModel = new VersionViewModel(dot < 0 ? fullName : fullName.Substring(dot + 1), dot < 0 ? string.Empty : fullName.Substring(0, dot), parent)
      {
        Description = version.GetDescription(),
        Access = (VersionAccessLevel)(int)version.GetAccessType(),
        IsDefault = isDefault,
        IsCurrentVersion = fullName == current,
      };
      foreach (var child in version.GetChildren())
        ToViewModel(child, viewModel, current, false);
      return viewModel;
    }

    /// <summary>Shows the versions whose full name holds the filter (ignoring case) and the versions above them.</summary>
    private void ApplyFilter()
    {
      foreach (var root in RootVersions)
        Show(root);
    }

    private bool Show(VersionViewModel version)
    {
      bool shown = string.IsNullOrEmpty(_versionNameFilter) || version.FullName.IndexOf(_versionNameFilter, StringComparison.OrdinalIgnoreCase) >= 0;
      foreach (var child in version.Children)
        shown |= Show(child);
      version.IsVisibleInTree = shown;
      return shown;
    }
  }
}
