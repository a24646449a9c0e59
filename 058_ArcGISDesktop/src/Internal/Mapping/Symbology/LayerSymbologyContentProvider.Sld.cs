/*
 * Every symbol level drawing callback ends in one refresh of the open page; the layer, names,
 * indexes, refresh ID and redo flag it receives go unused, so doing, undoing and redoing refresh
 * alike.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class LayerSymbologyContentProvider
  {
    // The symbol level drawing operations' callbacks: the layer's symbol level drawing page, when open,
    // shows the view the operation was made in (Auto keeps the page's own) and takes the groups anew.

    internal Task OnLayerUseSLDUpdate(Layer layer, bool useSymbolLevelDrawing, string viewModelRefreshID, bool redo, SldViewType sldViewType) =>
      RegenerateSldGroupsAsync(sldViewType);

    internal Task OnLayerSldGroupNameUpdated(Layer layer, string oldGroupName, string newGroupName, string viewModelRefreshID, bool redo,
      SldViewType sldViewType) =>
      RegenerateSldGroupsAsync(sldViewType);

    /// <summary>
    /// A moved group always brings the page to the advanced view, even when it showed the basic
    /// one.
    /// </summary>
    internal Task OnLayerSldGroupMoved_Advanced(Layer layer, string groupName, int position, string viewModelRefreshID, bool redo) =>
      RegenerateSldGroupsAsync(SldViewType.Advanced);

    /// <summary>
    /// A moved group always brings the page to the basic view.
    /// </summary>
    internal Task OnLayerSldGroupMoved_Basic(Layer layer, ISLDGroupInfoInterop[] groupInterops, string viewModelRefreshID, bool redo) =>
      RegenerateSldGroupsAsync(SldViewType.Basic);

    internal Task OnLayerSldRowMoved(Layer layer, string fromGroupName, int fromRowIndex, int rowCount, string toGroupName, int toGroupIndex,
      int insertIndex, string viewModelRefreshID, bool redo, SldViewType sldViewType) =>
      RegenerateSldGroupsAsync(sldViewType);

    private Task RegenerateSldGroupsAsync(SldViewType sldViewType)
    {
      // The page is looked up by the pane's selected target and layer, not the callback's layer;
      // with none open, nothing happens.
      if (!(GetSymbolLevelDrawingPageViewModel() is SymbolLevelDrawingViewModel page))
        return Task.CompletedTask;
      if (sldViewType != SldViewType.Auto)
        page.SelectedSldViewType = sldViewType;
      // Called every time, even with Auto, so the groups are taken anew.
      return page.SwitchSldViewTypeAsync();
    }
  }
}
