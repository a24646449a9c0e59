using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// The Properties command of a locator file's context menu in the catalog: reads the locator's definition
  /// and opens the locator properties sheet on it, whose pages write their changes back to the locator.
  /// </summary>
  internal class LocatorFileLocatorPropertiesButton : Button
  {
    internal const string SheetID = "esri_mapping_locatorPropertySheet";

    protected override async void OnClick()
    {
      var item = FrameworkApplication.ContextMenuDataContext as Item ?? (FrameworkApplication.ActiveWindow as ArcGIS.Desktop.Core.IProjectWindow)?.SelectedItems?.FirstOrDefault();
      if (item == null)
        return;
      var provider = new FindProvider { Name = item.Name, Path = item.Path, ProviderType = MapFindProviderType.LocalLocator };
      var manager = new LocatorPropertyManager(new[] { provider });
      var mapView = MappingModule.ActiveMapViewInternal;
      await manager.LoadAsync(Project.Current.GetID(), mapView?.ViewerID ?? -1, mapView?.Map?.URI);
      PropertySheet.ShowDialog(SheetID, string.Empty, manager);
    }
  }
}
