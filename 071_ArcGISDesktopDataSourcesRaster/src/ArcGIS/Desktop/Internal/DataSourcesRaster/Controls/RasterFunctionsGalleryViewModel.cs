using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.DataSourcesRaster;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
  /// <summary>
  /// The raster functions gallery's model: the system functions grouped by their categories, the
  /// selected function and the display mode; its entries read from it what the active portal lets
  /// the user share.
  /// </summary>
  public class RasterFunctionsGalleryViewModel : PropertyChangedBase, IRasterFunctionUIContentsProvider
  {
    private readonly esriRasterFunctionGalleryViewMode _initialViewMode;
    private esriRasterFunctionGalleryViewMode _viewMode;
    private bool _isGalleryView = true;
    private RasterFunctionItemViewModel _selectedItem;

    /// <summary>The gallery as shown in <paramref name="viewMode"/> (the pane, the function editor, ...).</summary>
    public RasterFunctionsGalleryViewModel(esriRasterFunctionGalleryViewMode viewMode)
    {
      _initialViewMode = _viewMode = viewMode;
    }

    /// <summary>The active portal's sharing privileges (the module's GetPortalSharingPrivileges).</summary>
    internal INativePropertySet PortalSharingPrivileges { get; set; }

    /// <summary>Where the gallery is shown; Ctrl held in the pane turns it to FunctionEditor.</summary>
    public esriRasterFunctionGalleryViewMode ViewMode
    {
      get => _viewMode;
      private set => SetProperty(ref _viewMode, value);
    }

    /// <summary>The functions are shown as tiles (true) or as an outline list (false).</summary>
    public bool IsGalleryView
    {
      get => _isGalleryView;
      set => SetProperty(ref _isGalleryView, value);
    }

    public RasterFunctionItemViewModel SelectedItem
    {
      get => _selectedItem;
      set => SetProperty(ref _selectedItem, value);
    }

    /// <summary>The categories with their functions, in the registry's order.</summary>
    internal ObservableCollection<RasterFunctionCategoryViewModel> Categories { get; } = new ObservableCollection<RasterFunctionCategoryViewModel>();

    /// <summary>While on, a chosen function goes to the function editor; off returns to the mode the gallery was made in.</summary>
    public void ToggleFxEditorMode(bool on)
    {
      ViewMode = on ? esriRasterFunctionGalleryViewMode.FunctionEditor : _initialViewMode;
    }

    /// <summary>Reads the system functions and the active portal's sharing privileges.</summary>
    public async Task InitializeAsync()
    {
      var registry = await Task.Run(() => RasterFunctionsManager.GetRasterFunctionsRegistry());
      if (registry != null)
        Fill(registry.GetAllCategories(), registry.Definitions ?? new RFxDefinition[0]);
      try
      {
        PortalSharingPrivileges = await ArcGIS.Desktop.DataSourcesRaster.DataSourcesRasterModule.GetPortalSharingPrivilegesAsync(
          ArcGIS.Desktop.DataSourcesRaster.DataSourcesRasterModule.ActivePortal?.PortalURL);
      }
      catch (System.Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(RasterFunctionsGalleryViewModel), nameof(InitializeAsync), ex);
      }
    }

    /// <summary>One category model a category holding functions, each function under the category its definition names.</summary>
    internal void Fill(IEnumerable<ItemCategory> categories, IEnumerable<RFxDefinition> definitions)
    {
      Categories.Clear();
      var byCategory = definitions.GroupBy(d => d.RFxCategoryRefID ?? string.Empty).ToDictionary(g => g.Key, g => g.ToList());
      foreach (var category in categories)
      {
        if (!byCategory.TryGetValue(category.ID ?? string.Empty, out var members))
          continue;
        var categoryVM = new RasterFunctionCategoryViewModel
        {
          Category = new RasterFunctionCategory(category),
          IsSystemCategory = true,
        };
        foreach (var definition in members)
          categoryVM.FunctionItems.Add(new RasterFunctionItemViewModel { RasterFunction = new RasterFunctionItem(definition), MainGalleryVM = this });
        Categories.Add(categoryVM);
      }
    }

    #region IRasterFunctionUIContentsProvider

    public string HelpContextID => SelectedItem?.RasterFunction?.HelpContextID;

    public IRasterFunctionUIContentsProviderHost ContentsProviderParent { get; set; }

    public void Close()
    {
      SelectedItem = null;
      Categories.Clear();
    }

    public Task<object> GetUIContentsAsync() => Task.FromResult<object>(this);

    #endregion
  }
}
