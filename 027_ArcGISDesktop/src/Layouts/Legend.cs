using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Screening to contain static helpers when legend is used on/within the Layout/Formats/etc - i.e. 'external' logic
  /// Legend.cs is used to contain logic relating to the interworkings of the legend element itself
  /// </summary>
  public sealed class Legend : MapSurround
  {
    /// <summary>
    /// Used to determine if a styleItem should be allow to be applied onto the element.
    /// By default, returns true if the styleItem has the same type as the element.
    /// </summary>
    /// <param name="styleItem">The styleItem that the users wants to apply</param>
    /// <returns></returns>
    public override bool CanApplyStyle(StyleItem styleItem) => styleItem?.ItemType == StyleItemType.Legend;

    #region ctor & init

    internal Legend(IElementContainer container, Layout layout)
            : base(container, layout)
    {
      ImagePath = "Legend16";
      ElementType = ServiceContracts.LayoutElementType.Legend;
    }

    internal override void Init(CIMElement cimElement)
    {
      base.Init(cimElement);
      // Items is made an empty array so later code can read Length and iterate without null
      // checks.
      if (CIMLegend != null && CIMLegend.Items == null)
        CIMLegend.Items = new CIMLegendItem[0];
      // The list is computed once here and is not refreshed by AddLayerAsync or
      // RemovePartSelectionAsync.
      this.UnusedLayers = QueryUnusedLayersAsync();
    }

    internal override bool HasFixedFrame
    {
      get
      {
        // A fixed frame applies only when the fitting strategy is AdjustColumns; any other
        // strategy, or a non-legend CIM, reports false.
        var cimLegend = this.CIMElement as CIMLegend;
        if (cimLegend == null)
          return false;
        return cimLegend.FittingStrategy == LegendFittingStrategy.AdjustColumns;
      }
    }
    #endregion

    #region Properties
    internal override string Category { get { return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.CategoryLegends; } }
    internal override bool SupportsExpander { get { return true; } }

    /// <summary>
    /// Convenient access to the CIM definition for this legend
    /// </summary>
    internal CIMLegend CIMLegend { get { return CIMElement as CIMLegend; } }

    /// <summary>
    /// Returns the map this legend is controlling, or null.
    /// </summary>
    internal Map Map => this._host?.FindElement(this.MapFrameName, true) is MapFrame mf ? mf.Map : null;


    /// <summary>
    /// The layers that are map that are not currently visible in this legend, or can't be added (visible in another legend, doesn't support lgenend status on its own, etc)
    /// </summary>
    internal Layer[] UnusedLayers { get; private set; }
    private Layer[] QueryUnusedLayersAsync()
    {
      // Null, not an empty array, means there is no map or no legend definition to check against.
      if (this.Map == null || this.CIMLegend == null)
        return null;

      // Group layers are skipped; only layers that pass CanDropLayer, including the duplicate
      // check, are offered.
      return this.Map.GetLayersAsFlattenedList()
                      ?.Where(l => !(l is GroupLayer) && CanDropLayer(CIMLegend, l))
                      ?.ToArray();
    }
    #endregion

    #region Statics
    internal static CIMLegendItem GetDefaultLegendItem(CIMLegend cimLegend)
    {
      // The CIM definition must only be read on the CIM thread, so this throws or asserts when
      // called elsewhere.
      LayoutUtil.EnsureCIMThread();

      // See if the Legend has default settings
      if (cimLegend?.DefaultLegendItem != null)
        return ArcGIS.Desktop.Internal.Models.Utilities.Util.Clone(cimLegend.DefaultLegendItem);

      // Return a default Legend Item
      return new CIMHorizontalLegendItem();
    }

    internal static string[] GetLayerPaths(CIMLegend cimLegend)
    {
      if (cimLegend == null)
        return null;

      var layers = new List<string>();
      //When the legend is being re-init'd, this can be null
      if (cimLegend.Items != null)
      {
        foreach (var item in cimLegend.Items)
          layers.Add(item.Layer);
      }
      return layers.ToArray();
    }

    /// <summary>
    /// Only a selection of exactly one element that is a legend counts; zero, several, or a
    /// non-legend gives null.
    /// </summary>
    internal static Legend SelectedLegend => ElementUtil.SelectedElements?.Count() == 1
                                             ? ElementUtil.SelectedElements?.FirstOrDefault() as Legend
                                             : null;
    #endregion

    #region Instance

    /// <summary>
    /// Determines if a layer can be added this legend
    /// -If the legend is in a layout we use that from that (which includes checking for tilecache layers)
    /// </summary>
    /// <param name="legend"></param>
    /// <param name="layer"></param>
    /// <param name="checkExisting"></param>
    /// <returns></returns>
    internal static bool CanDropLayer(Legend legend, Layer layer, bool checkExisting = true)
    {
      // The layer is looked up again by URI in this legend's own map, so a layer from another map,
      // or a missing map frame, gives null and the drop is refused.
      layer = legend.MapFrame?.Map?.FindLayer(layer?.URI, true);

      if (layer == null)
        return false;

      return CanDropLayer(legend?.CIMElement as CIMLegend, layer, checkExisting);
    }

    /// <summary>
    /// Determines if a layer can be added to a legend, or being asked to be added back into a legend.
    /// -This can stand on its on for legends not on a layout.
    /// </summary>
    /// <param name="cimLegend"></param>
    /// <param name="layer"></param>
    /// <param name="checkExisting"></param>
    /// <returns></returns>
    internal static bool CanDropLayer(CIMLegend cimLegend, Layer layer, bool checkExisting = true)
    {
      if (cimLegend == null || layer == null)
        return false;
      // Not supported VectorTile 10.3.1



      // Not supported layers
      if (((IInternalLayer)layer)?.LayerType == typeof(CIMVectorTileLayer).Name)

        return false;
      if (layer is AnnotationLayer)
        return false;
      if (layer is AnnotationSubLayer)
        return false;
      if (layer is GraphicsLayer)
        return false;

      // Don't allow layers which can't display a legend on its own (Layers with multiple legend groups are also not allowed)
      if (!(layer is GroupLayer))
      {
        if (layer.LegendStatus == LegendStatus.CannotDisplay)
          return false;

        // A single-group layer with no legend groups would produce an empty entry, so it is
        // refused as well.
        if (layer.LegendStatus == LegendStatus.CanDisplaySingleGroup && layer.LegendGroups?.Any() != true)
          return false;
      }

      // On adds, dont add existing layers
      if (checkExisting && cimLegend != null)
      {
        if (GetLayerPaths(cimLegend).Contains(layer.URI))
          return false;
      }
      return true;
    }


    internal static bool CanDropItem(Legend legend, TOCLegendItemViewModel item)
    {
      if (legend == null || item?.LegendItem == null)
        return false;

      Layer layer = legend.MapFrame?.Map?.FindLayer(item.LegendItem?.Layer, true);

      // If the legend item is also from this legend, we cannot have a name conflict, OR, the same layer twice
      var isSameLegend = legend.Name == item.Legend.Name;

      return CanDropLayer(legend, layer, !isSameLegend);
    }
    #endregion

    #region Commands

    internal async Task AddLayerAsync(Layer layer)
    {
      await QueuedTask.Run(() =>
      {
        if (this.CIMLegend == null)
          return;

        var cimLegend = ArcGIS.Desktop.Internal.Models.Utilities.Util.Clone(this.CIMLegend);

        if (cimLegend.Items == null)
          cimLegend.Items = new CIMLegendItem[] { };

        // The array is sized and filled from this.CIMLegend.Items, not from the clone, so the
        // null-to-empty fallback above does not cover it; Init normally guarantees Items is
        // non-null.
        var origItems = this.CIMLegend.Items;
        var newItems = new CIMLegendItem[origItems.Length + 1];
        Array.Copy(origItems, newItems, origItems.Length);
        // Each added entry starts as a copy of the legend's DefaultLegendItem when one is set, so
        // per-legend defaults carry over; otherwise it is a plain horizontal item.
        newItems[origItems.Length] = GetDefaultLegendItem(this.CIMLegend);
        newItems[origItems.Length].Layer = layer.URI;
        newItems[origItems.Length].Name = layer.Name;
        //setting the new item to visible is a iffy idea since the legend is not showing all the layers as in the map.
        //but we can't change it now so here it is.
        newItems[origItems.Length].IsVisible = true;

        cimLegend.Items = newItems;
        // The legend is expanded so the newly added entry can be seen in the contents pane.
        cimLegend.Expanded = true;

        (this._host as IElementContainerInternal).OperationManager.Do(new UpdateElementsOperation(this._host, new[] { this.Name }, new CIMElement[] { cimLegend }, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationUpdateLegendItems, false, true));

        // The selection step reads this.CIMLegend after Do, so the last item is the new entry only
        // if the operation has already applied the clone by then.
        if (this._host is not Layout layout) return;
        // Select the newly added legend item
        layout.SelectElementPart(this, this.CIMLegend?.Items?.LastOrDefault(), true, true);
      });
    }


    internal async Task RemovePartSelectionAsync()
    {
      if (this._host is not Layout layout || layout.SelectedElementParts?.Any() != true)
        return;

      if (this.CIMElement is not CIMLegend cimLegend || cimLegend.Items?.Any() != true)
        return;

      // Remove the parts, convert to exclusion parts
      var excludedLayers = cimLegend.ExcludedLayers == null ? new List<string>() : new List<string>(cimLegend.ExcludedLayers);
      foreach (var item in cimLegend.Items)
      {
        if (layout.IsElementPartSelected(this, item))
          excludedLayers.Add(item.Layer);
      }
      cimLegend.ExcludedLayers = excludedLayers.ToArray();

      // Remove legends
      var keepItems = new List<CIMLegendItem>();
      foreach (var item in cimLegend.Items)
      {
        if (!layout.IsElementPartSelected(this, item))
          keepItems.Add(item);
      }
      cimLegend.Items = keepItems.ToArray();

      string[] names = [Name];
      var removeOp = new UpdateElementsOperation(this._host, names, [cimLegend], ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationRemoveLegendItems, allowUndo: false, allowRedo: true);
      await (this._host as IElementContainerInternal).OperationManager.DoAsync(removeOp);

      // Re-read after the operation, because the element's CIM may now be a different instance
      // from the local copy edited above.
      cimLegend = this.CIMElement as CIMLegend;

      // Selection notifications stay suspended until the end of the method, so clearing and
      // reselecting is reported as one change.
      using var suspend = new AutoSuspendNotification(layout.SuspendSelection);
      layout.ClearSelection();
      // When entries remain, the last one is selected; when the legend is now empty, the whole
      // element is selected instead.
      if (cimLegend?.Items?.Any() == true)
        layout.SelectElementPart(this, cimLegend.Items.LastOrDefault(), true, true);
      else
        layout.SelectElement(this);
    }

    #endregion

    #region Override elements
    internal override bool CanSaveAsStyle => true;

    protected async override Task<object> GetStyleAsync()
    {
      // clone the legend and set things to null
      var element = await ArcGIS.Desktop.Internal.Models.Utilities.Util.CloneAsync(CIMElement) as CIMLegend;
      // Items are cleared so the saved style keeps only the legend's look and carries no layer
      // entries from this map.
      if (element != null)
        element.Items = null;

      return element;
    }

    protected override StyleItemType GetStyleType()
    {
      return StyleItemType.Legend;
    }
    #endregion
  }
}
