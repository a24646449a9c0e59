/*
 * Prepares a confirmation dialog that shows a version about to be restored together with its
 * marked ancestors and children. Initialize gathers those relatives, hides the whole tree under
 * the first root, and then makes only the version and its relatives visible and disabled, with
 * only the version selected. OK and Cancel simply set DialogResult.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning
{
  internal class RestoreVersionHasRelativesDialogViewModel: ViewModelBase
  {
    private VersionViewModel _selectedVersion;
    private bool? dialogResult;

    #region Properties

    public bool? DialogResult
    {
      get { return dialogResult; }
      set { SetProperty(ref dialogResult, value, () => DialogResult); }
    }

    public VersionViewModel SelectedVersion
    {
      get { return _selectedVersion; }
    }

    #endregion // properties

    #region Methods
    /// <summary>
    /// Must run before the dialog is shown, because it replaces Relatives and RootVersions and sets
    /// MessageToUserString.
    /// </summary>
    public void Initialize(VersionViewModel version, IWorkspaceViewModel parentWorkspace)
    {
      Relatives = new ObservableCollection<VersionViewModel>();

      // Ancestors come first, then children. The same collection is also assigned to
      // version.Relatives, so the version and the dialog share one list.
      Relatives.AddRange(version.GetMarkedAncestors());
      Relatives.AddRange(version.GetMarkedChildren());
      version.Relatives = Relatives;
      // When the version has no roots, it serves as its own single root.
      RootVersions = version.RootVersions.Count > 0 ? version.RootVersions : new ObservableCollection<VersionViewModel> {version};
      // Visibility is cleared from the first root only, and is then turned back on for the version
      // and each relative, so the tree shows just those.
      RootVersions.FirstOrDefault()?.ClearVisibilityOfTree();

      version.IsVisibleInTree = true;
      version.IsSelected = true;
      version.IsEnabled = false;
      _selectedVersion = version;

      foreach (var versionInRelatives in Relatives)
      {
        versionInRelatives.IsVisibleInTree = true;
        versionInRelatives.IsSelected = false;
        versionInRelatives.IsEnabled = false;
      }
      MessageToUserString =
        string.Format(DesignViewRes.Warning_VersionToRestoreHasRelatives, version.FullName);
    }

    public string MessageToUserString {get;set;}
    #endregion // methods

    #region Commands
    public void OnOK()
    {
      DialogResult = true;
    }

    public void OnCancel()
    {
      DialogResult = false;
    }
    #endregion //commands

    #region Datastore info methods
    /// <summary>
    /// Empty until Initialize replaces it.
    /// </summary>
    public ObservableCollection<VersionViewModel> Relatives { get; set; } = new ObservableCollection<VersionViewModel>();

    public ObservableCollection<VersionViewModel> RootVersions { get; set; } = new ObservableCollection<VersionViewModel>();

    #endregion //Datastore info methods

  }
}
