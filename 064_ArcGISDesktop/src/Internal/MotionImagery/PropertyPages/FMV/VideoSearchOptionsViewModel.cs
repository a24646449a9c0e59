/*
 * Options-page variant of the video search view model that keeps its values in application
 * settings. A toggle controls whether the custom search geodatabase is used, and the path check
 * receives that toggle. Loading reads the stored values straight into fields, and committing
 * copies the recorded changes to settings and clears them.
 */
using ArcGIS.Desktop.Internal.MotionImagery.Properties;
using System.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV
{
  internal class VideoSearchOptionsViewModel : VideoSearchViewModel
  {

    #region Constructors

    public VideoSearchOptionsViewModel() : base() { }

    #endregion

    #region DataBindings

    private bool _useSearchGeodatabase;

    public bool UseSearchGeodatabase
    {
      get => _useSearchGeodatabase;
      set
      {
        if (SetProperty(ref _useSearchGeodatabase, value, () => UseSearchGeodatabase))
        {
          _modified[Constants.Key_UseCustomVideoSearchGeodatabase] = _useSearchGeodatabase;
          // Revalidates the search geodatabase path, because its check takes this toggle as input.
          this.ValidateAsync(_vSearchGeodatabase, nameof(SearchGeodatabase));
        }
      }
    }

    #endregion

    #region Validation

    /// <summary>
    /// Passes UseSearchGeodatabase where the base class passes true.
    /// </summary>
    protected override Task<List<string>> ValidateSearchGeodatabaseAsync(CancellationToken token)
      => ValidatePathAsync(
        token,
        SearchGeodatabase,
        LocalResources.CommonOptions.Message_Error_DefaultGeodatabase,
        Utilities.ValidateGeodatabase,
        UseSearchGeodatabase);

    #endregion

    #region Overrides

    internal override void CommitInternal()
    {
      if (_modified.Count == 0)
        return;

      foreach (var pair in _modified)
        Settings.Default[pair.Key] = pair.Value;

      _modified.Clear();
    }

    internal override Task InitializeAsyncInternal()
    {
      var defaults = Settings.Default;
      if (defaults != null)
      {
        // Assigns the fields directly, so loading neither records a change nor starts validation.
        _searchGeodatabase = defaults.CustomVideoSearchGeodatabase;
        _useSearchGeodatabase = defaults.UseCustomVideoSearchGeodatabase;
      }

      return System.Threading.Tasks.Task.CompletedTask;
    }

    #endregion
  }
}
