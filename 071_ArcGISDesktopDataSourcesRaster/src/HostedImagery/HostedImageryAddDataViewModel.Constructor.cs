/*
 * Builds the wizard page's view model: the constructor resets the page's Applies and IsValid flags
 * and fills a dynamic Settings object with the starting value of every setting it sets. The fields
 * hold two observable collections, for files and for datasets, each with its own lock object and
 * binding helper, plus a map keyed by string and a case-insensitive set of file names.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Windows;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// View model for the HostedImageryAddData page
  /// </summary>
  internal partial class HostedImageryAddDataViewModel :
    HostedImageryProviderBase, _IRasterDatasetInfoCallback
  {
    private readonly ObservableCollection<object> _fileCollection = new ObservableCollection<object>();
    private readonly ObservableCollection<object> _datasetCollection = new ObservableCollection<object>();
    private object _fileCollSyncLock = new object();
    private object _datasetCollSyncLock = new object();
    private CollectionBindingHelper _fileCollBindingHelper = new CollectionBindingHelper();
    private CollectionBindingHelper _datasetCollBindingHelper = new CollectionBindingHelper();
    private Dictionary<string, object> _rasterTypePropsMap = new Dictionary<string, object>();
    /// <summary>
    /// OrdinalIgnoreCase makes names that differ only in letter case count as one entry, so
    /// "C:\A.tif" and "c:\a.TIF" are treated as duplicates.
    /// </summary>
    private HashSet<string> _uniqueFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public HostedImageryAddDataViewModel(IWizard host)
        : base(host, nameof(HostedImageryAddDataViewModel), HostedImageryResources.AddDataPageTitle)
    {
      // make sure boolean props such as ViewModel.Applies are reset on a transition to this page
      Applies = false;
      IsValid = false;

      // Settings is dynamic, so each assignment below creates the member under that name; strings
      // start empty, flags false and commands null.
      Settings = new ObservableDynamicObject();
      Settings.SourceDataFilesToUpload = string.Empty;
      Settings.SelectedRasterType = string.Empty;
      // Only the raster type list gets real content here; the selected type stays empty and
      // CanSelectRasterType stays false.
      Settings.RasterTypes = HostedImageryUtils.GetSupportedRasterTypes();
      Settings.RasterTypePropsCmd = null;
      Settings.CanSelectRasterType = false;
      Settings.SelectedDataset = string.Empty;
      Settings.PreparedDynamicImageCollection = string.Empty;
      Settings.IsBusy = false;
      Settings.IsCollectionOfImages = false;
      Settings.IsPreparedDynamicImageCollection = false;
      Settings.IsCreatingFromExistingTILs = false;
      // Both the size and count columns start visible.
      Settings.ShowFileSizeColumn = true;
      Settings.ShowFileCountColumn = true;
      Settings.CollectionViewPrimaryColumnName = string.Empty;
      Settings.SelectedItemsInCollection = null;
      Settings.BrowseDatasetCmd = null;
      Settings.AddImagesCmd = null;
      Settings.RemoveSelectedImagesCmd = null;
      Settings.RemoveAllImagesCmd = null;
      Settings.TotalFilesAndSize = string.Empty;
      Settings.SingleSourceInputCaption = HostedImageryResources.SourceData;

      Settings.ShowPanelHeaders = false;
      Settings.SelectedPanelIndex = 0;
      // Header order fixes the index meaning: 0 is Datasets and 1 is Files, so SelectedPanelIndex
      // = 0 starts on the Datasets header.
      Settings.PanelHeaders = new List<PanelHeader>()
      {
        new PanelHeader() { Text = HostedImageryResources.Datasets },
        new PanelHeader() { Text = HostedImageryResources.Files },
      };

      Settings.IsInFilesViewMode = false;
    }
  }
}
