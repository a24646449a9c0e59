/*
 * Records a change to a point cloud layer's renderer as an undoable operation, holding the
 * renderer state from before and after the change. Do and redo apply the new item's symbolizer
 * XML, and undo applies the old item's XML. All three pass through UpdateDockPane, which writes
 * the XML to the layer on the map and, on redo and undo, brings the layer's symbology pane back in
 * line with the applied state. CanRedo gates do and redo; CanUndo gates undo.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  internal class PointCloudLayerSymbolizerUpdateOperation : Operation
  {
    private Desktop.Mapping.PointCloudLayer _layer = null;
    /// <summary>
    /// May be null. CanUndo then returns false, and do and redo treat the change as a renderer type
    /// change.
    /// </summary>
    private PointCloudLayerSymbolizerUpdateItem _oldItem = null;
    private PointCloudLayerSymbolizerUpdateItem _newItem = null;

    public PointCloudLayerSymbolizerUpdateOperation(Desktop.Mapping.PointCloudLayer layer, 
      PointCloudLayerSymbolizerUpdateItem oldItem, PointCloudLayerSymbolizerUpdateItem newItem)
    {
      _layer = layer;
      _oldItem = oldItem;
      _newItem = newItem;
    }

    ~PointCloudLayerSymbolizerUpdateOperation()
    {
    }

    #region Override from Operation
    /// <summary>
    /// Gets the category name of the operation.
    /// </summary>
    public override string Category
    {
      get { return ArcGIS.Desktop.Internal.Analyst3D.LocalResources.OperationsRes.CategoryAnalyst3D; }
    }
    /// <summary>
    /// Gets the name of the operation.
    /// </summary>
    public override string Name
    {
      get
      {
        if (_layer != null)
          return string.Format(ArcGIS.Desktop.Internal.Analyst3D.LocalResources.OperationsRes.UndoRedoUpdatePointCloudLayerRenderer, _layer.Name);
        return string.Empty;
      }
    }

    protected override async Task DoAsync()
    {
      // Do shares CanRedo's guard, so an operation without a layer or new item does nothing.
      if (!CanRedo)
        return;

      //Deserialize the new XML
      CIMPointCloudRenderer newPointCloudRenderer = null;
      CIMPointCloudRenderer oldPointCloudRenderer = null;
      await QueuedTask.Run(() =>
      {
        newPointCloudRenderer = XmlUtil.DeserializeXMLEx<CIMPointCloudRenderer>(_newItem.SymbolizerXML);
        oldPointCloudRenderer = _oldItem == null ? null : XmlUtil.DeserializeXMLEx<CIMPointCloudRenderer>(_oldItem.SymbolizerXML);
      });

      // A null old item makes the null-conditional comparison true, so it counts as a type change.
      // The advanced view is chosen when the view model type equals "Advanced", ignoring case.
      // doOperation true stops UpdateDockPane right after the layer is updated, so the first do
      // leaves the pane as it is.
      await UpdateDockPane(_newItem, _oldItem?.RendererType != _newItem.RendererType,
        string.Compare(_newItem.SymbologyDockPaneViewModelType, "Advanced", true) == 0, doOperation: true);
      
    }
    protected override async Task RedoAsync()
    {
      if (!CanRedo)
        return;

      //Deserialize the new XML
      CIMPointCloudRenderer newPointCloudRenderer = null;
      CIMPointCloudRenderer oldPointCloudRenderer = null;
      await QueuedTask.Run(() =>
      {
        newPointCloudRenderer = XmlUtil.DeserializeXMLEx<CIMPointCloudRenderer>(_newItem.SymbolizerXML);
        oldPointCloudRenderer = _oldItem == null ? null : XmlUtil.DeserializeXMLEx<CIMPointCloudRenderer>(_oldItem.SymbolizerXML);
      });

      // Differs from DoAsync only in passing doOperation false, so the symbology pane is also
      // resynced.
      await UpdateDockPane(_newItem, _oldItem?.RendererType != _newItem.RendererType,
        string.Compare(_newItem.SymbologyDockPaneViewModelType, "Advanced", true) == 0, doOperation: false);
    }
    public override bool CanRedo
    {
      get
      {
        if (_layer == null || _newItem == null)
          return false;

        return true;
      }
    }

    protected override async Task UndoAsync()
    {
      if (!CanUndo)
        return;

      //Deserialize the new XML
      CIMPointCloudRenderer newPointCloudRenderer = null;
      CIMPointCloudRenderer oldPointCloudRenderer = null;
      await QueuedTask.Run(() =>
      {
        newPointCloudRenderer = XmlUtil.DeserializeXMLEx<CIMPointCloudRenderer>(_newItem.SymbolizerXML);
        oldPointCloudRenderer = XmlUtil.DeserializeXMLEx<CIMPointCloudRenderer>(_oldItem.SymbolizerXML);
      });

      // CanUndo guarantees _oldItem is non-null here. The view choice and the stored symbols come
      // from the old item.
      await UpdateDockPane(_oldItem, _oldItem.RendererType != _newItem.RendererType,
        string.Compare(_oldItem.SymbologyDockPaneViewModelType, "Advanced", true) == 0, doOperation: false);

    }
    public override bool CanUndo
    {
      get
      {
        if (_layer == null || _oldItem == null)
          return false;

        return true;
      }
    }
    #endregion Override from Operation

    /// <summary>
    /// Writes the item's XML to the layer through the module, using the project ID and the map and
    /// layer URIs. Unless doOperation is set, it then steers the layer's symbology content provider
    /// to the matching page.
    /// </summary>
    private async Task UpdateDockPane(PointCloudLayerSymbolizerUpdateItem item, bool symbolizerTypeChanged, bool showAdvancedView, bool doOperation)
    {
      // With no item, returns a completed task and leaves the layer unchanged.
      if (item == null)
      {
        await Task.FromResult(0);
        return;
      }

      //Update the original layer definition with the updated one
      await Desktop.Analyst3D.Analyst3DModule.UpdatePointCloudRendererAsync(Project.Current.GetID(), 
        _layer.Map.URI, _layer.URI, item.SymbolizerXML, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);

      //Undo/Redo
      if (doOperation)
        return;

      //Refresh the ContentProvider with the new symbology
      var contentProvider = PointCloudLayerRendererUtils.GetLayerSymbologyContentProvider(_layer);
      // With no content provider, only the layer is updated.
      if (contentProvider == null)
        return;

      // A renderer type change rebuilds the renderer page. The view switching and refreshes below
      // are skipped.
      if (symbolizerTypeChanged)
      {
        await contentProvider.ShowPointCloudRenderer(_layer);
        return;
      }

      // Switches pages only when the current page doesn't already match the requested view.
      // Advanced opens the advanced properties, and non-advanced goes back one page.
      if (showAdvancedView)
      {
        if (!(contentProvider.SymbolizerBase is ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerAdvancedViewModel))
          await contentProvider.ShowSymbologyAdvancedProperties();
      }
      else
      {
        if (contentProvider.SymbolizerBase is ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerAdvancedViewModel)
          await contentProvider.ShowPreviousPage();
      }

      await contentProvider.SymbolizerBase.Refresh();
      // A symbol picker is reinitialized against the previous page with the item's stored symbols,
      // and only when that page exists and the list is non-empty. The previous page is then
      // refreshed. Any other view is refreshed a second time.
      if (contentProvider.SymbolizerBase is ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolPickerViewModel)
      {
        var previousPane = contentProvider.GetPreviousPageViewModel();
        var symbolPickerVM = contentProvider.SymbolizerBase as ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolPickerViewModel;
        if (previousPane != null && item.SymbolsXML != null && item.SymbolsXML.Count > 0)
          await symbolPickerVM.InitAsync((ArcGIS.Desktop.Internal.Mapping.Symbology.ISymbolApply)previousPane, previousPane.SymbolViewingMode, item.SymbolsXML);

        if (previousPane != null)
          previousPane.Refresh();
      }
      else
        contentProvider.SymbolizerBase.Refresh();
    }
  }
}
