using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The subtypes view of a catalog item's table.</summary>
  internal sealed partial class MappingModule
  {
    /// <summary>Opens the subtypes view on the item's table; null when the item has no data connection.</summary>
    private async Task<Pane> OpenSubtypesViewAsync(object sourceItem)
    {
      ItemInfoValue? itemInfo = sourceItem is ItemInfoValue value ? value
        : sourceItem is Item item ? ItemInfoHelper.GetItemInfoValue(item.Path, item.TypeID) : null;
      var dataConnection = await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(itemInfo);
      if (dataConnection == null)
        return null;
      var pane = FrameworkApplication.Panes.Create(SubtypesPaneViewModel.PaneID) as SubtypesPaneViewModel;
      if (pane != null)
        await pane.LoadAsync(dataConnection);
      return pane;
    }
  }
}
