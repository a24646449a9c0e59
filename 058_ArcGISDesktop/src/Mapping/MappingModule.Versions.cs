using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The versions view of a catalog item's workspace.</summary>
  internal sealed partial class MappingModule
  {
    /// <summary>Opens the versions view on the version tree of the item's workspace; null when the item has no data connection.</summary>
    private async Task<Pane> OpenVersionsViewAsync(object sourceItem)
    {
      var dataConnection = await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(ToItemInfoValue(sourceItem));
      if (dataConnection == null)
        return null;
      var pane = FrameworkApplication.Panes.Create(VersionsPaneViewModel.PaneID) as VersionsPaneViewModel;
      if (pane != null)
        await pane.LoadAsync(dataConnection);
      return pane;
    }
  }
}
