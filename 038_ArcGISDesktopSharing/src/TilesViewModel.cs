/*
 * Row view model for one cache scale level owned by a BuildTilesViewModel, exposing tile counts,
 * progress, storage and estimates to data binding. Raw values are stored as given, while the
 * Display and StorageText getters consult the parent's WebLayerViewModel and report zero whenever
 * KeepExistingMapCache is off. Changing the selection pushes back to the parent: clearing a row
 * drops a true select-all to null, and every change asks the web layer view model to refresh its
 * caching estimates.
 */
using System;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Sharing
{
  internal class TilesViewModel : ViewModelBase
  {
    private BuildTilesViewModel _parent;
    private string _scale;
    private int _percentComplete;
    private int _LODLevel;
    private long _tilesCreated;
    private long _totalTiles;
    private long _estimateTotalTiles;
    private double _storageMB;

    private double _estimatedSize;
    private string _storageText;
    private string _estimateSizeText;
    private string _estimateTilesText;

    private bool _isSelected;
    private bool _isExistingCacheRow; 
    private bool _showLoading;

    public TilesViewModel(BuildTilesViewModel parent, int LODLevel, string scale, long tilesCreated, long totalTiles, long estimatedTotalTiles, int percentComplete, double storageMB, double estimatedStorageMB, bool isExistingCacheRow, bool showLoading)
    {
      _parent = parent;
      _LODLevel = LODLevel;
      _scale = scale;
      _tilesCreated = tilesCreated;
      _totalTiles = totalTiles;

      // Set through the property so TotalTilesDisplay is notified too; the tiles estimate text
      // starts as not-started when the parent has SupportAOI, otherwise it shows the known total.
      EstimatedTotalTiles = estimatedTotalTiles;
      _percentComplete = percentComplete;
      _storageMB = storageMB;
      EstimatedStorageMB = estimatedStorageMB;

      EstimateSizeText = Properties.Resources.NotStarted;
      EstimateTilesText = _parent.SupportAOI ? Properties.Resources.NotStarted : TotalTilesDisplay.ToString();

      _isExistingCacheRow = isExistingCacheRow;
      _showLoading = false;

      // StorageText is fixed here from the constructor's storageMB, and later StorageMB sets do
      // not rebuild it. Zero gives "0" and under 1 gives "<1"; otherwise the value is truncated,
      // not rounded, to two decimals and a trailing ".00" dropped, so 12.349 gives "12.34" and
      // 5.004 gives "5".
      if (_storageMB == 0.0)
      {
        _storageText = "0";
        return;
      }
      if (_storageMB < 1.0)
      {
        _storageText = "<1";
        return;
      }
      _storageText = String.Format("{0:0.00}", (Math.Truncate(_storageMB * 100.0) / 100.0)).ToString();
      if (_storageText.EndsWith(".00"))
        _storageText = _storageText.Substring(0, _storageText.Length - 3);

    }

    public BuildTilesViewModel Parent
    {
      get
      {
        return _parent;
      }
    }

    public bool FailedToRetrieveCachingStatus
    {
      get
      {
        // Only rows for an existing cache reflect the parent's failure flag; other rows always
        // report false.
        return IsExistingCacheRow? _parent.FailedToRetrieveCachingStatus : false;
      }
    }

    public double EstimatedStorageMB { get; set; }

    public long EstimatedTotalTiles
    {
      get
      {
        return _estimateTotalTiles;
      }
      set
      {
        SetProperty(ref _estimateTotalTiles, value, () => EstimatedTotalTiles);
        NotifyPropertyChanged("TotalTilesDisplay");
      }
    }

    public int LODLevel
    {
      get
      {
        return _LODLevel;
      }
      set
      {
        SetProperty(ref _LODLevel, value, () => LODLevel);
      }
    }

    public string Scale
    {
      get
      {
        return _scale;
      }
      set
      {
        SetProperty(ref _scale, value, () => Scale);
      }
    }
    public long TilesCreated
    {
      get
      {
        return _tilesCreated;
      }
      set
      {
        // The change is announced under TilesCreatedDisplay, the bound name, not under
        // TilesCreated; TotalTiles does the same with TotalTilesDisplay.
        SetProperty(ref _tilesCreated, value, () => TilesCreatedDisplay);
      }
    }

    public long TilesCreatedDisplay
    {
      get
      {
        // While the existing cache is not kept this reports 0, but the stored count is left
        // untouched.
        if (!_parent.WebLayerViewModel.KeepExistingMapCache)
          return 0;

        return _tilesCreated;
      }
    }

    public long TotalTiles
    {
      get
      {
        return _totalTiles;
      }
      set
      {
        SetProperty(ref _totalTiles, value, () => TotalTilesDisplay); 
      }
    }

    public long TotalTilesDisplay
    {
      get
      {
        return _totalTiles;
      }
    }

    public int PercentComplete
    {
      get
      {
        return _percentComplete;
      }
      set
      {
        // Announced under PercentCompleteDisplay, which applies the same KeepExistingMapCache
        // gate.
        SetProperty(ref _percentComplete, value, () => PercentCompleteDisplay);
      }
    }

    public int PercentCompleteDisplay
    {
      get
      {
        if (!_parent.WebLayerViewModel.KeepExistingMapCache)
          return 0;

        return _percentComplete;
      }
    }

    public double StorageMB
    {
      get
      {
        return _storageMB;
      }
      set
      {
        SetProperty(ref _storageMB, value, () => StorageMB);
      }
    }

    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        SetProperty(ref _isSelected, value, () => IsSelected);

        // Clearing a row while select-all is true moves it to null rather than false; selecting a
        // row leaves it alone. Both paths then request fresh caching estimates with -1, -1.
        if (!value)
          if (_parent.SelectAllScaleLevels == true)
            _parent.SelectAllScaleLevels = null;

        _parent.WebLayerViewModel.NotifyCachingEstimates(-1, -1);

      }
    }
    /// <summary>
    /// Sets the flag with no change notification, no select-all update and no estimate refresh.
    /// </summary>
    internal void SetIsSelected (bool isSelected) // set internal for re-setting values on entering page
    {
      _isSelected = isSelected;     
    }

    public bool IsExistingCacheRow
    {
      get
      {
        return _isExistingCacheRow;
      }
      set
      {
        SetProperty(ref _isExistingCacheRow, value, () => IsExistingCacheRow);
      }
    }

    public System.Windows.FontWeight ExistingCacheRowFontWeight
    {
      get
      {
        // Worked out on each read; the IsExistingCacheRow setter notifies only that name, so
        // bindings to this and to ExistingCacheRowBinding are not told of a change.
        if (IsExistingCacheRow)
          return FontWeights.Bold;
        return FontWeights.Normal;
      }
    }
    public System.Drawing.Brush ExistingCacheRowBinding
    {
      get
      {
        if (IsExistingCacheRow)
          return System.Drawing.Brushes.Pink;

        return System.Drawing.Brushes.Transparent;
      }
    }

    public bool ShowLoading
    {
      get
      {
        return _showLoading;
      }
      set
      {
        SetProperty(ref _showLoading, value, () => ShowLoading);
      }
    }

    public string StorageText
    {
      get
      {
        if (!_parent.WebLayerViewModel.KeepExistingMapCache)
          return "0";
        return _storageText;
      }
    }

    // for estimates on demand
    public double EstimateSize
    {
      get
      {
        return  _estimatedSize;
      }
      set
      {
        // Estimate values and texts are only stored and notified here; nothing in this class
        // derives the texts from the numbers.
        SetProperty(ref _estimatedSize, value, () => EstimateSize);
      }
    }

    public string EstimateSizeText
    {
      get
      {
        return _estimateSizeText;
      }
      set
      {
        SetProperty(ref _estimateSizeText, value, () => EstimateSizeText);
      }
    }

    public string EstimateTilesText
    {
      get
      {
        return _estimateTilesText;
      }
      set
      {
        SetProperty(ref _estimateTilesText, value, () => EstimateTilesText);
      }
    }


  }
}
