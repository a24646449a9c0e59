/*
 * Shows whether a LAS dataset has a pyramid and lets the user rebuild or delete it.
 * LoadPyramidProperties reads the pyramid info on the queued task and copies it into three private
 * properties. Their setters raise change notices for the display strings PyramidStatus,
 * HasPyramidValue and PointSelectionValue. Both commands ask for confirmation, call the dataset
 * service on the queued task, then reload the info so the strings and the delete command reflect
 * the new state.
 */
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  internal class PyramidViewModel : LasDatasetItemPropertyPage
  {
    #region Fields
    private bool _hasPyramid;
    private bool? _isCurrent;
    private LasPointSelection _pointSelection = LasPointSelection.None;

    private readonly RelayCommand _updatePyramidCmd;
    private readonly RelayCommand _deletePyramidCmd;
    
    #endregion Fields

    #region Constructors
    public PyramidViewModel()
    {
      _updatePyramidCmd = new RelayCommand(OnUpdatePyramid, () => true);
      // Delete can run only while a pyramid exists. The HasPyramid setter raises
      // CanExecuteChanged, so the button follows each reload.
      _deletePyramidCmd = new RelayCommand(OnDeletePyramid, () => HasPyramid);
    }
    #endregion Constructors

    internal async Task LoadPyramidProperties()
    {
      // The dataset is opened and read on the queued task and disposed when the lambda returns, so
      // only the pyramid info is passed back.
      LasPyramidInfo pyramidInfo = await QueuedTask.Run(() =>
      {
        using LasDataset lasDataset = ItemFactory.Instance.GetDataset(ProjectItem) as LasDataset;
        return lasDataset?.GetPyramidInfo();
      });
      // When the item does not open as a LasDataset, the earlier values are kept. On first load
      // these are the defaults: no pyramid, status "not built" and selection None.
      if (pyramidInfo is null)
        return;

      HasPyramid = pyramidInfo.HasPyramid;
      IsCurrent = pyramidInfo.IsPyramidUpToDate;
      PointSelection = pyramidInfo.PyramidType;
    }

    #region Overrides
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      try
      {
        await LoadPyramidProperties();
        IsModified = false; // make sure the property page is not dirty because we set the pyramid property
        ShowView = true;
      }
      catch (Exception ex)
      {
        ShowView = false;
        PushErrorMessage(Analyst3DRes.Exception_RetrievingProperties);
        Trace.WriteLine("--------> PyramidViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n");
        Trace.WriteLine("--- PyramidViewModel : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- PyramidViewModel : end ---");
      }
      // The page is enabled even when loading failed, although the view is then hidden.
      IsEnabled = true;
    }

    protected override void Uninitialize()
    {
      _updatePyramidCmd.Disconnect();
      _deletePyramidCmd.Disconnect();

      base.Uninitialize();
    }
    #endregion Overrides

    #region Properties

    private bool HasPyramid
    {
      get => _hasPyramid;
      set
      {
        // SetProperty returns true only on a real change, so the dependent notifications and the
        // command refresh are skipped when a reload gives the same value.
        if (SetProperty(ref _hasPyramid, value))
        {
          NotifyPropertyChanged(() => PyramidStatus);
          NotifyPropertyChanged(() => HasPyramidValue);
          _deletePyramidCmd.RaiseCanExecuteChanged();
        }
      }
    }

    public string HasPyramidValue
    {
      get => _hasPyramid ? LASPropertyPagesRes.Yes : LASPropertyPagesRes.No;
    }

    private bool? IsCurrent
    {
      get => _isCurrent;
      set
      {
        if (SetProperty(ref _isCurrent, value, () => IsCurrent))
          NotifyPropertyChanged(() => PyramidStatus);
      }
    }

    public string PyramidStatus
    {
      get
      {
        // With no pyramid, the page shows "not built" whatever IsCurrent holds. With a pyramid,
        // true shows built and false shows outdated. A null IsCurrent also falls through to "not
        // built".
        if (!_hasPyramid)
          return LASPropertyPagesRes.PyramidStatusNotBuilt;

        if (_isCurrent.HasValue)
        {
          return _isCurrent.Value ? LASPropertyPagesRes.PyramidStatusBuilt : LASPropertyPagesRes.PyramidStatusOutdated;
        }
        return LASPropertyPagesRes.PyramidStatusNotBuilt;
      }
    }

    private LasPointSelection PointSelection
    {
      get => _pointSelection;
      set
      {
        if (SetProperty(ref _pointSelection, value, () => PointSelection))
          NotifyPropertyChanged(() => PointSelectionValue);
      }
    }

    public string PointSelectionValue
    {
      get
      {
        switch (_pointSelection)
        {
          case LasPointSelection.Center: return LASPropertyPagesRes.PointSelection_Center;
          case LasPointSelection.Minimum: return LASPropertyPagesRes.PointSelection_ZMin;
          case LasPointSelection.Maximum: return LASPropertyPagesRes.PointSelection_ZMax;
          case LasPointSelection.ClassCode: return LASPropertyPagesRes.PointSelection_ClassCode;
          case LasPointSelection.MostFrequentClassCode: return LASPropertyPagesRes.PointSelection_MostFrequentClassCode;
          // None and any other value not listed show the None text.
          default: return LASPropertyPagesRes.None;
        }
      }
    }

    public RelayCommand DeletePyramidCmd => _deletePyramidCmd;

    public RelayCommand UpdatePyramidCmd => _updatePyramidCmd;

    #endregion Properties

    private async Task OnUpdatePyramid()
    {
      // Any answer other than Yes cancels before the dataset is touched.
      if (DialogManager.ShowMessageBox(LASPropertyPagesRes.UpdatePyramidWarningMessage, LASPropertyPagesRes.UpdatePyramidWarningTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) !=
            MessageBoxResult.Yes)
        return;

      await QueuedTask.Run(() => { Analyst3DModule.Analyst3DDatasetService.UpdateLasPyramid(DatasetInterop); });
      // Reloading after the service call makes the status, the point selection and the delete
      // command's enabled state match the rebuilt pyramid.
      await LoadPyramidProperties();
    }

    private async Task OnDeletePyramid()
    {
      if (DialogManager.ShowMessageBox(LASPropertyPagesRes.DeletePyramidWarningMessage, LASPropertyPagesRes.DeletePyramidWarningTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) !=
            MessageBoxResult.Yes)
        return;

      await QueuedTask.Run(() => { Analyst3DModule.Analyst3DDatasetService.DeleteLasPyramid(DatasetInterop); });
      await LoadPyramidProperties();

      // After the delete, a cache item at the dataset path plus ".slas" is looked up and reported
      // as deleted if found. This step is skipped when the item or its path is null or empty.
      if (!string.IsNullOrEmpty(this.ProjectItem?.Path))
      {
        var pathToStatistics = this.ProjectItem.Path + ".slas";
        var statisticsItem = ItemCacheFactory.Current.GetItem(pathToStatistics);
        if (statisticsItem != null)
          ItemCacheFactory.Current.ItemDeleted(statisticsItem);
      }
    }
  }
}
