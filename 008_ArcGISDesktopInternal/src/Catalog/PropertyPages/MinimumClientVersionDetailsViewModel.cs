using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
  /// <summary>
  /// Holds the per-feature version table for the minimum client version dialog. Rows are filled
  /// asynchronously after construction, so views must react to DataLoaded or the Reasons change
  /// notification.
  /// </summary>
  internal class MinimumClientVersionDetailsViewModel : ViewModelBase
  {
    #region Private Fields
    private bool? _dialogResult;
    private System.Data.DataTable _reasons;
    /// <summary>
    /// Table of information displayed to the user.  Generally a two column table of Operation and Reason, though the format can vary as needed
    /// </summary>
    public System.Data.DataTable Reasons
    {
      get { return _reasons; }
      set
      {
        _reasons = value;
        NotifyPropertyChanged(() => Reasons);
      }
    }
    #endregion
    
    // So that we can inform the controls when to update
    public event System.EventHandler DataLoaded;  

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }
   
    #region Commands
    private RelayCommand _onCancelCmd = null;    
    public System.Windows.Input.ICommand OnCancelCmd
    {
      get
      {
        return _onCancelCmd ?? (_onCancelCmd = new RelayCommand(() => OnCancel(), true));
      }
    }
    #endregion
    
    #region Constructors
    public MinimumClientVersionDetailsViewModel()
    {
      // Runs as fire-and-forget from the constructor, so the table is still null when the
      // constructor returns.
      FetchReasons(PropertyPageModule.CachedItemInfo);      
    }
    #endregion
    #region Methods

    internal void OnCancel()
    {
      this.DialogResult = false;
    }

    /// <summary>
    /// Builds three columns whose names must match the XAML bindings Functionality, ProVersion and
    /// EnterpriseVersion. Reasons drives the row count; a shorter version list yields blank cells
    /// rather than an exception, e.g. 3 reasons with 2 Pro versions leaves the third Pro cell
    /// empty.
    /// </summary>
    internal async void FetchReasons(ESRI.ArcGIS.ItemIndex.ItemInfoValue projectItemInfo)
    {    
      var versionReasons = await ItemInfoHelper.GetVersionReasonsFromItemInfoAsync(projectItemInfo);
      // The table is written to the field, bypassing the setter, so subscribers get exactly one
      // notification once the rows are in.
      _reasons = new System.Data.DataTable();
      _reasons.Columns.Add("Functionality");
      _reasons.Columns.Add("ProVersion");
      _reasons.Columns.Add("EnterpriseVersion");
      if (versionReasons != null)
      {
        for(int i = 0; i < versionReasons.Reasons.Count; i++)
        {
          var functionality = versionReasons.Reasons[i];
          var proVersion = versionReasons.ProVersions.ElementAtOrDefault(i) ?? "";
          var notProVersion = versionReasons.EnterpriseVersions.ElementAtOrDefault(i) ?? "";
          _reasons.Rows.Add(new object[] { functionality, proVersion, notProVersion });
        }      
      }
      // Raised even when no reasons came back, so the view shows an empty table with headers
      // instead of waiting.
      NotifyPropertyChanged(() => Reasons);
      DataLoaded?.Invoke(this, System.EventArgs.Empty);
    }
    #endregion
    
  }
}
