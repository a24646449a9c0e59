using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  // The sharing pane's pages that no other file holds, with only what the pane and the sharing helpers use of them:
  // each starts from a cleared page of its own kind (named after the data it shares where it is given one).

  internal abstract class SharingPanePage : PackageViewModelBase
  {
    protected SharingPanePage(esriPackageType packageType) => SetPackageType(packageType);

    protected Task<bool> Start(esriPackageType packageType, string dataPath = null)
    {
      Reset();
      SetPackageType(packageType);
      if (!string.IsNullOrEmpty(dataPath))
      {
        DisplayName = Path.GetFileNameWithoutExtension(dataPath);
        IsModified = false;
      }
      return Task.FromResult(true);
    }
  }

  internal class MapPackageViewModel : SharingPanePage
  {
    public MapPackageViewModel() : base(esriPackageType.esriPackageType_MapPackage) { }
    public Task<bool> InitAsync(bool basemap = false) =>
      Start(basemap ? esriPackageType.esriPackageType_BasemapPackage : esriPackageType.esriPackageType_MapPackage);
  }

  internal class LayerPackageViewModel : SharingPanePage
  {
    public LayerPackageViewModel() : base(esriPackageType.esriPackageType_LayerPackage) { }
    // The layers selected in the contents when the page was opened.
    public List<LayerItem> LayerItems { get; } = new List<LayerItem>();
    public Task<bool> InitAsync()
    {
      LayerItems.Clear();
      LayerItems.AddRange(SharingModule.MappingInternal.ActiveTOC?.SelectedLayers.Select(l => new LayerItem(l)) ?? Enumerable.Empty<LayerItem>());
      return Start(esriPackageType.esriPackageType_LayerPackage);
    }
  }

  internal class ProjectPackageViewModel : SharingPanePage
  {
    public ProjectPackageViewModel() : base(esriPackageType.esriPackageType_ProjectPackage) { }
    public Task<bool> InitAsync(bool template = false) =>
      Start(template ? esriPackageType.esriPackageType_ProjectTemplate : esriPackageType.esriPackageType_ProjectPackage);
  }

  internal class GPPackageViewModel : SharingPanePage
  {
    public GPPackageViewModel() : base(esriPackageType.esriPackageType_GPPackage) { }
    // The history entry (geoprocessing result) that is packaged.
    public Item HistoryItem { get; set; }
    public Task<bool> InitAsync() => Start(esriPackageType.esriPackageType_GPPackage);
  }

  internal class TaskItemPackageViewModel : SharingPanePage
  {
    public TaskItemPackageViewModel() : base(esriPackageType.esriPackageType_TaskItem) { }
    public Task<bool> InitAsync() => Start(esriPackageType.esriPackageType_TaskItem);
  }

  internal class WebStyleViewModel : SharingPanePage
  {
    public WebStyleViewModel() : base(esriPackageType.esriPackageType_WebStyle) { }
    public string StylePath { get; private set; }
    public Task<bool> InitAsync(string dataPath)
    {
      StylePath = dataPath;
      return Start(esriPackageType.esriPackageType_WebStyle, dataPath);
    }
  }

  internal class SDCXViewModel : SharingPanePage
  {
    public SDCXViewModel() : base(esriPackageType.esriPackageType_Unknown) { }
    public string SDCXPath { get; private set; }
    public Task<bool> InitAsync(string dataPath)
    {
      SDCXPath = dataPath;
      return Start(esriPackageType.esriPackageType_Unknown, dataPath);
    }
  }

  internal class SaveWebMapViewModel : SharingPanePage
  {
    public SaveWebMapViewModel() : base(esriPackageType.esriPackageType_WebMap) { }
    public Task<bool> InitAsync() => Start(esriPackageType.esriPackageType_WebMap);
  }

  internal class SaveWebLayerViewModel : SharingPanePage
  {
    public SaveWebLayerViewModel() : base(esriPackageType.esriPackageType_WebLayer) { }
    public Task<bool> InitAsync() => Start(esriPackageType.esriPackageType_WebLayer);
  }

  internal class TableServiceViewModel : SharingPanePage
  {
    public TableServiceViewModel() : base(esriPackageType.esriPackageType_WebLayer) { }
    public bool OverwriteService { get; private set; }
    // The standalone tables selected in the contents when the page was opened.
    public List<TableItem> TableItems { get; } = new List<TableItem>();
    public async Task<bool> InitAsync(bool overwriteService = false)
    {
      TableItems.Clear();
      TableItems.AddRange(SharingModule.MappingInternal.ActiveTOC?.SelectedStandaloneTables.Select(t => new TableItem(t)) ?? Enumerable.Empty<TableItem>());
      await Start(esriPackageType.esriPackageType_WebLayer);
      OverwriteService = overwriteService;
      return true;
    }
  }

  // A mobile map package with the locators that go with it: the rows of the locator list keep one empty row at the
  // end to add the next one.
  internal class MobileMapPackageViewModel : SharingPanePage
  {
    public MobileMapPackageViewModel() : base(esriPackageType.esriPackageType_MobileMapPackage) { }

    public ObservableCollection<LocatorViewModel> InputLocatorsList { get; } = new ObservableCollection<LocatorViewModel>();
    // The project's locators to choose from: name and path.
    public List<SelectionItemViewMode> ProjectLocatorsList { get; } = new List<SelectionItemViewMode>();

    public async Task<bool> InitAsync()
    {
      await Start(esriPackageType.esriPackageType_MobileMapPackage);
      ProjectLocatorsList.Clear();
      ProjectLocatorsList.AddRange(Project.Current?.GetItems<LocatorsConnectionProjectItem>().Select(l => new SelectionItemViewMode(l.Name, l.Path)) ?? Enumerable.Empty<SelectionItemViewMode>());
      InputLocatorsList.Clear();
      AddLocatorRow();
      return true;
    }

    public void AddLocatorRow()
    {
      if (!InputLocatorsList.Any(l => l.IsLocatorEmpty))
        InputLocatorsList.Add(new LocatorViewModel(this));
    }

    public void UpdateLocatorsList()
    {
      IsModified = true;
      NotifyPropertyChanged(nameof(InputLocatorsList));
      UpdateShareStatus();
    }
  }
}
