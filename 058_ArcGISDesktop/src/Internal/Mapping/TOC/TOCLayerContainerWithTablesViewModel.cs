/*
 * Presents a composite layer that holds both sublayers and standalone tables as one
 * table-of-contents tree node. Its children list layers first and then tables, so the table part
 * of the child list starts at the layer count, and the drop checks and index adjustment below rely
 * on that split. The Layer setter moves a collection-changed subscription onto the new layer's
 * table collection. Each table change refreshes the expander and is then handed, on the UI thread,
 * to the shared members-changed handler.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  public class TOCLayerContainerWithTablesViewModel : TOCLayerContainerViewModel
  {
    public TOCLayerContainerWithTablesViewModel(CompositeLayerWithTables compositeLayerWithTables, TOCControlViewModel control,
ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
      : base(compositeLayerWithTables, control, root, parent)
    {
    }

    public override Layer Layer
    {
      get
      {
        // Yields null when the stored layer is not a composite layer with tables.
        return _layer as CompositeLayerWithTables;
      }
      protected set
      {
        // The old table collection is unhooked before the base setter replaces _layer, and the new
        // one is hooked afterwards, so only the current layer's tables raise
        // Tables_CollectionChanged here.
        if (_layer != value)
        {
          if (null != _layer)
            ((_layer as CompositeLayerWithTables).InternalStandaloneTables as System.Collections.ObjectModel.ObservableCollection<StandaloneTable>).CollectionChanged -= this.Tables_CollectionChanged;
          base.Layer = value;
          if (null != _layer)
            ((_layer as CompositeLayerWithTables).InternalStandaloneTables as System.Collections.ObjectModel.ObservableCollection<StandaloneTable>).CollectionChanged += this.Tables_CollectionChanged;
        }
      }
    }

    protected virtual void Tables_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Runs before the early return, so even an unloaded, collapsed node shows an expander that
      // matches whether it has content.
      RefreshExpander();

      // If this node is not visible and never has been, don't bother handling the collection change
      if (!IsLoaded && !IsExpanded)
        return;

      // All collection change events should execute on the main thread
      Utilities.StartOnUIThread(() => {
        switch (e.Action)
        {
          case NotifyCollectionChangedAction.Add:
            MembersChangedHandler.HandleAdd(this, e, ref MovedViewModels);
            break;
          case NotifyCollectionChangedAction.Replace:
            MembersChangedHandler.HandleReplace(this, e);
            break;
          case NotifyCollectionChangedAction.Remove:
            MembersChangedHandler.HandleRemove(this, e, ref MovedViewModels);
            break;
          case NotifyCollectionChangedAction.Move:
            MembersChangedHandler.HandleMove(this, e);
            break;
          //A collection reset event -- reset everything.
          case NotifyCollectionChangedAction.Reset:
          // Reset and any unrecognised action both fall back to a full rebuild of the children.
          default:
            MembersChangedHandler.HandleReset(this, e);
            break;
        }
      }, DispatcherPriority.Normal, true);
    }

    protected override void MapMember_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      base.MapMember_PropertyChanged(sender, e);

      // The match ignores case. Only layer children re-evaluate their radio-button style, because
      // OfType skips table view models.
      if (string.Compare(e.PropertyName, "SublayerVisibilityMode", true) == 0)
      {
        foreach (TOCLayerViewModel child in this.Children.OfType<TOCLayerViewModel>())
          child.NotifyRadioButtonStyleChanged();
      }
    }

    internal override void LoadChildren()
    {
      IsLoading = true;
      var container = _layer as ILayerContainer;
      var standaloneContainer = _layer as IStandaloneTableContainer;

      // Loading stops without setting IsLoaded when either container interface or the children
      // collection is missing.
      if (container == null || standaloneContainer == null || Children == null)
      {
        IsLoading = false;
        return;
      }

      foreach (var l in container.GetSnapshot())
      {
        Children.Add(TOCUtils.CreateViewModel(l, this.TOCControlViewModel, Root, this));
      }

      IsLoaded = true;

      // Tables are appended after every layer, which keeps the layers-then-tables order the drop
      // logic depends on.
      foreach (var t in standaloneContainer.GetSnapshot())
      {
        var viewModel = TOCUtils.CreateViewModel(t, this.TOCControlViewModel, Root, this);
        //only tables that are themselves containers get an expander.
        viewModel.ExpanderVisibility = (t is IStandaloneTableContainer) ? Visibility.Visible : Visibility.Collapsed;
        Children.Add(viewModel);
      }

      // Without a map view, the children are left as created and no visibility update runs.
      var mapView = TOCControlViewModel?.TOCMapViewModel?.MapView;
      
      if (mapView == null)
      {
        IsLoading = false;
        return;
      }
      
      // A 2D view updates nodes from scale visibility, while other views mark nodes from the
      // indices of layers the view reports as visible.
      if (mapView.Is2D)
      {
        UpdateScaleVisibility();
      }
      else
      {
        int[] visibleLayersIndicies = mapView.QueryVisibleLayers();
        TOCMapViewModel.UpdateLayerNodeVisibility(this, visibleLayersIndicies);
      }

      IsLoading = false;
    }

    internal override void RefreshExpander()
    {
      var compositeLayerWithTables = Model as CompositeLayerWithTables;
      if (compositeLayerWithTables == null)
        return;

      // The expander hides only when both the layer list and the table list are empty.
      bool hideExpander = compositeLayerWithTables.Layers.Count == 0
        && compositeLayerWithTables.StandaloneTables.Count == 0;
      ExpanderVisibility = (hideExpander) ? Visibility.Collapsed : Visibility.Visible;
    }

    protected override bool CanDropAtIndexInternal(DropPayload payload, int index)
    {
      // File-system drops skip the layer/table region checks.
      if (payload is FileSystemDropPayload)
        return base.CanDropAtIndexInternal(payload, index);

      var model = Model as CompositeLayerWithTables;
      if (model != null)
      {
        // Don't allow drop of a layer at an index greater than the layers list (into the table list)
        if (payload.ContainsOnlyLayers && index > model.Layers.Count)
          return false;

        // Don't allow drop of a table at an index less than the layer list (into the layer list)
        if (payload.ContainsOnlyStandaloneTables && index < model.Layers.Count)
          return false;
      }

      return base.CanDropAtIndexInternal(payload, index);
    }

    protected override bool CanDropOnInternal(DropPayload payload)
    {
      // A discipline layer decides for itself whether it accepts the drop
      var disciplineLayer = Layer as BuildingDisciplineLayer;
      if (disciplineLayer != null)
        return disciplineLayer.CanAcceptDrop(payload);

      // Layers other than discipline layers must support container editing to accept a drop.
      if (!(Layer is ILayerContainerEdit))
        return false;

      // Either have all layers or standalone tables
      return payload.ContainsOnlyLayers || payload.ContainsOnlyStandaloneTables;
    }

    protected override bool ShouldAccountForParentCategoryDuringDrop(DropPayload payload)
    {
      // Drops including standalone tables should not take into account parent category
      return !payload.ContainsOnlyStandaloneTables;
    }

    protected override int GetAdjustedIndexFromContent(DropPayload payload, int index)
    {
      // Turns a child-list index into a position in the table list. With 3 layers, index 5 becomes
      // 2 and index 1 clamps to 0. Other payloads keep their index unchanged.
      int adjustedIndex = index;
      var model = Model as CompositeLayerWithTables;

      if (model != null && payload.ContainsOnlyStandaloneTables)
      {
        adjustedIndex = index - model.Layers.Count;
        if (adjustedIndex < 0)
          adjustedIndex = 0;
      }

      return adjustedIndex;
    }
  }
}
