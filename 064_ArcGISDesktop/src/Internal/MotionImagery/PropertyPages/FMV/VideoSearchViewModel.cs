/*
 * View model for the video search property page, backed by the FMV workspace and holding the
 * custom search geodatabase path. Edits made through the setter or the browse command are recorded
 * in _modified and validated in the background. Committing writes the recorded values to
 * FMVWorkspace.Default, and initialization loads the path only when the workspace is available.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.MotionImagery.Controls.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV
{
  internal class VideoSearchViewModel : PropertyPageBase
  {

    #region Fields

    /// <summary>
    /// Protected so that the options subclass can rerun this validator when its toggle changes.
    /// </summary>
    protected readonly Validator _vSearchGeodatabase;

    protected string _searchGeodatabase = string.Empty;

    #endregion

    #region Constructors

    public VideoSearchViewModel() : base()
    {
      // Passes the virtual method as a method group, so a subclass override becomes the validator
      // that runs.
      _vSearchGeodatabase = new Validator(ValidateSearchGeodatabaseAsync);
      BrowseSearchGeodatabaseCmd = new RelayCommand(BrowseSearchGeodatabase, true);
    }

    #endregion

    #region DataBindings

    public string SearchGeodatabase
    {
      get => _searchGeodatabase;
      set
      {
        if (SetProperty(ref _searchGeodatabase, value, () => SearchGeodatabase))
        {
          _modified[Constants.Key_CustomVideoSearchGeodatabase] = _searchGeodatabase;
          this.ValidateAsync(_vSearchGeodatabase);
        }
      }
    }


    #endregion

    #region Overrides

    internal override void CommitInternal()
    {
      if (_modified.Count == 0)
        return;

      foreach (var pair in _modified)
        FMVWorkspace.Default[pair.Key] = pair.Value;
    }

    internal override void UninitializeInternal()
    {
      base.UninitializeInternal();

      BrowseSearchGeodatabaseCmd?.Disconnect();
    }

    internal override async Task InitializeAsyncInternal()
    {
      if (!await VerifyFMVWorkspaceAvailabilityAsync())
        return;

      // Assigns the field directly, so loading is neither recorded as a change nor validated;
      // change notification is raised afterwards for the bindings.
      _searchGeodatabase = FMVWorkspace.CustomVideoSearchGeodatabase;

      this.NotifyPropertyChanged("");
    }

    #endregion

    #region Validation

    protected virtual Task<List<string>> ValidateSearchGeodatabaseAsync(CancellationToken token)
      => ValidatePathAsync(
        token,
        SearchGeodatabase,
        LocalResources.CommonOptions.Message_Error_DefaultGeodatabase,
        Utilities.ValidateGeodatabase,
        true);

    #endregion

    #region SearchGeodatabaseCommand

    public RelayCommand BrowseSearchGeodatabaseCmd { get; init; }

    /// <summary>
    /// Assigns through the setter, so a browsed path is recorded and validated like a typed one.
    /// </summary>
    private void BrowseSearchGeodatabase()
        => SearchGeodatabase = Utilities.Browse(
          LocalResources.CommonOptions.BrowseDialog_Title_Geodatabase,
          SearchGeodatabase,
          Utilities.FilterGeodatabase,
          "");

    #endregion
  }
}
