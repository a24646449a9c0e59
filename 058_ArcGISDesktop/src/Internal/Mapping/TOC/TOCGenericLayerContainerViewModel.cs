using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// This class provides basic implementation for class handling map members collection and provides methods for updating it
  /// </summary>
  internal class TOCGenericLayerContainerViewModel : TOCItemViewModel
  {
    #region Private members

    private ILayerContainer _layerContainer;

    /// <summary>The container whose layers the node shows.</summary>
    internal ILayerContainer LayerContainer => _layerContainer;
    protected string _name;

    #endregion

    #region Constructor

    /// <summary>
    /// Tree node that mirrors the layers of one layer container and starts expanded.
    /// </summary>
    public TOCGenericLayerContainerViewModel(ILayerContainer layerContainer, string name, TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(control, root, parent, false)
    {
      _layerContainer = layerContainer;

      ((layerContainer as ILayerContainerInternal).InternalLayers as System.Collections.ObjectModel.ObservableCollection<Layer>).CollectionChanged += Layers_CollectionChanged;
      _name = name;
      _isExpanded = true;
      RefreshExpander();
      // Children start empty and are filled only by the collection-change handlers, never by lazy
      // loading.
      _children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();
    }

    public override void Dispose()
    {
      ((_layerContainer as ILayerContainerInternal).InternalLayers as System.Collections.ObjectModel.ObservableCollection<Layer>).CollectionChanged -= Layers_CollectionChanged;
      base.Dispose();
    }

    private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Collection changes can arrive from a background thread, while tree children are bound to
      // the UI, so the update is marshalled to the UI thread.
      Utilities.StartOnUIThread(() =>
      {
        // Filled by the add and remove handlers.
        IList<object> removedChildren = new List<object>();

        switch (e.Action)
        {
          // Executed when new item has been added to the observable collection
          case NotifyCollectionChangedAction.Add:
            MembersChangedHandler.HandleAdd(this, e, ref removedChildren);
            break;

          // Executed when item has been replaced by the new item
          case NotifyCollectionChangedAction.Replace:
            MembersChangedHandler.HandleReplace(this, e);
            break;

          // Executed when any item has been removed from the observable collection
          case NotifyCollectionChangedAction.Remove:
            MembersChangedHandler.HandleRemove(this, e, ref removedChildren);
            break;

          // Executed when any item has been changed its position in the observable collection
          case NotifyCollectionChangedAction.Move:
            MembersChangedHandler.HandleMove(this, e);
            break;

          // Executed when internal collection was cleared
          case NotifyCollectionChangedAction.Reset:
          // Reset and any unknown action fall through to a full rebuild.
          default:
            MembersChangedHandler.HandleReset(this, e);
            break;
        }

        // Runs after every change so that a container going from one layer to two, or back, shows
        // or hides its expander.
        RefreshExpander();
      });
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Only set from inside this class; the setter raises change notification.
    /// </summary>
    public string Name
    {
      get { return _name; }
      private set { this.SetProperty(ref _name, value, () => Name); }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Executed when node expands for the first time. In this method children are created.
    /// </summary>
    protected override Task LoadChildrenAsync()
    {
      // Already complete, because children are kept in sync by Layers_CollectionChanged instead of
      // being loaded on first expand.
      return Task.CompletedTask;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Refreshes expander visibility
    /// </summary>
    private void RefreshExpander()
    {
      // explicitly decide to show or not expander so that the layout doesn't change when the mouse is hovered
      // if the group layer contains more than one layer, show the expander
      ExpanderVisibility = _layerContainer.Layers.Count > 1 ? Visibility.Visible : Visibility.Hidden;
    }

    #endregion
  }
}
