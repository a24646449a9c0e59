using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer used to store graphics.
  /// </summary>
  /// <remarks>
  /// Graphics within a graphics layer can be added, modified or removed using methods exposed in this class.
  /// Graphics can be selected as well.
  /// </remarks>
  public sealed partial class GraphicsLayer : Layer, IElementContainer, IElementContainerInternal, ISuspendableObservableCollection, IGraphicsLayer
  {
    #region Const
    // This value applies to locator graphics layer when it was added in a map
    // Layer name is dynamically changed with localization.
    internal const string LocatorGraphicsLayerKey = "esriLocatorGraphicsLayer";
    #endregion Const

    #region Collection Implementation

    internal IReadOnlyList<IElement> GetElements()
    {
      return _elementCollection.GetElements();
    }
    IReadOnlyList<IElement> IElementContainer.GetElements() => GetElements();

    internal IReadOnlyList<IElement> GetFlattenedElements()
    {
      return _elementCollection.GetFlattenedElements();
    }
    IReadOnlyList<IElement> IElementContainer.GetFlattenedElements() => GetFlattenedElements();

    internal IElement FindElement(string elementName, bool recurse = true)
    {
      return _elementCollection.FindElement(elementName, recurse);
    }
    IElement IElementContainer.FindElement(string elementName, bool recurse) => FindElement(elementName, recurse);

    internal void RemoveElement(string elementName, bool recurse)
    {
      _elementCollection.RemoveElement(elementName, recurse);
    }
    void IElementContainer.RemoveElement(string elementName, bool recurse) => RemoveElement(elementName, recurse);

    internal void MoveElement(string elementName, int newIndex)
    {
      _elementCollection.MoveElement(elementName, newIndex);
    }
    void IElementContainer.MoveElement(string elementName, int newIndex) => MoveElement(elementName, newIndex);

    internal void InsertElement(IElement element, int index)
    {
      _elementCollection.InsertElement(element, index);
    }
    void IElementContainer.InsertElement(IElement element, int index) => InsertElement(element, index);

    internal void ClearElements()
    {
      _elementCollection.ClearElements();
    }
    void IElementContainer.ClearElements() => ClearElements();

    /// <summary>
    /// With syncViewer the request goes through SelectElementsAsync and the map authoring service.
    /// Otherwise the local selection is replaced directly, and syncTOC is ignored on both paths.
    /// Being async void, exceptions from the awaited path are not returned to the caller.
    /// </summary>
    async void IElementContainer.SelectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC)
    {
      if (syncViewer)
      {
        await SelectElementsAsync(names);
      }
      else
      {
        using (var disposer = new AutoSuspendNotification(_selectedElementCollection))
        {
          // The selection is cleared before the empty check. Passing null or no names therefore
          // leaves nothing selected rather than keeping the old selection.
          _selectedElementCollection.ClearElements();
          // Returning inside the using block still disposes the AutoSuspendNotification.
          if (names == null || !names.Any())
            return;
          foreach (var name in names)
          {
            // A recursive lookup lets elements nested below the top level be selected. Names with
            // no matching element are skipped silently.
            var el = _elementCollection.FindElement(name, true);
            if (el != null)
            {
              // A non-recursive check on the selected collection keeps a name repeated in the
              // input from being inserted twice.
              if (_selectedElementCollection.FindElement(name, false) == null)
                _selectedElementCollection.InsertElement(el, -1);
            }
          }
        }
      }
    }

    /// <inheritdoc cref="IElementContainer.SelectElements(ArcGIS.Core.Geometry.Geometry,ArcGIS.Desktop.Mapping.SelectionCombinationMethod,bool)"/>
    void IElementContainer.SelectElements(Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin)
    {
      MappingModule.ActiveMapView?.SelectElements(geometry, method, isWhollyWithin);
    }

    /// <summary>
    /// Null or empty input is a no-op. Removal is recursive, so nested selected elements are
    /// removed by name too.
    /// </summary>
    void IElementContainer.UnselectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC)
    {
      if (names == null || !names.Any())
        return;

      // for now, we don't sync to the map's view/toc
      using (var disposer = new AutoSuspendNotification(_selectedElementCollection))
      {
        foreach (var name in names)
          _selectedElementCollection.RemoveElement(name, true);
      }
    }

    IReadOnlyList<IElement> IElementContainer.GetSelectedElements()
    {
      return _selectedElementCollection.GetElements();
    }
    #endregion Collection Implementation

    #region IElementContainer Implementation
    ElementCollection IElementContainerInternal.Instance => _elementCollection;
    /// <summary>
    /// Calling this will mark the cache as dirty so that attached elements will be cleared/re-filled
    /// </summary>
    void IElementContainerInternal.SetCacheDirty()
    {
      // Both the contents and the selection are marked dirty, so neither keeps a stale cache of
      // the other's elements.
      _elementCollection.SetCacheDirty();
      _selectedElementCollection.SetCacheDirty();
    }


    IElement IElementContainerInternal.SelectedElement
    {
      get
      {
        // This returns an element only when exactly one is selected. With zero or two selected it
        // returns null.
        if (_selectedElementCollection?.GetElements()?.Count() != 1)
          return null;

        return _selectedElementCollection.GetElements().FirstOrDefault();
      }
    }

    /// <summary>
    /// This yields null if the selected collection or its list is null, and an empty array when
    /// nothing is selected.
    /// </summary>
    string[] IElementContainerInternal.SelectedElementNames => _selectedElementCollection?.GetElements()?.Select(e => e.Name)?.ToArray();

    void IElementContainerInternal.InsertElements(IElement[] elements, int[] indices)
    {
      _elementCollection.InsertElements(elements, indices);
    }

    /// <inheritdoc cref="ArcGIS.Desktop.Internal.Mapping.IElementContainerInternal.URI" />
    string IElementContainerInternal.URI => URI;

    /// <summary>The extent of the layer's graphics, as the engine reports it.</summary>
    WKSEnvelope IElementContainerInternal.Extent
    {
      get
      {
        string xml = MappingModule.Current.MapAuthoringService.QueryLayerExtent(ProjectID, -1, Map?.URI, new[] { URI }, false);
        var envelope = string.IsNullOrEmpty(xml) ? null : EnvelopeBuilder.FromXML(xml);
        if (envelope == null || envelope.IsEmpty)
          return WKSEnvelope.Empty;
        return new WKSEnvelope { XMin = envelope.XMin, YMin = envelope.YMin, XMax = envelope.XMax, YMax = envelope.YMax };
      }
    }

    /// <inheritdoc cref="ArcGIS.Desktop.Internal.Mapping.IElementContainerInternal.UnitID"/>
    int IElementContainerInternal.UnitID => -1;
    #endregion IElementContainer Implementation

    #region IElementContainerInternal implementation

    OperationManager IElementContainerInternal.OperationManager => Map.OperationManager;

    /// <summary>
    /// This is forwarded to the map. Nothing happens if the map does not implement
    /// IElementContainerInternal.
    /// </summary>
    void IElementContainerInternal.SetCallbackElementClipboard(IElementClipboard elementClipboard)
    {
      (Map as IElementContainerInternal)?.SetCallbackElementClipboard(elementClipboard);
    }

    /// <summary>This layer's selection becomes the elements of those names (the other graphics layers keep theirs).</summary>
    void IElementContainerInternal.SelectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC) => SelectElements(names);

    #endregion IElementContainerInternal implementation

    #region ISuspendableObservableCollection

    internal bool IsNotificationSuspended
    {
      // This reports suspended if either collection is suspended. The setter always sets both, so
      // they stay in step when set through here.
      get => (_elementCollection as ISuspendableObservableCollection).IsNotificationSuspended || (_selectedElementCollection as ISuspendableObservableCollection).IsNotificationSuspended;
      set
      {
        (_elementCollection as ISuspendableObservableCollection).IsNotificationSuspended = value;
        (_selectedElementCollection as ISuspendableObservableCollection).IsNotificationSuspended = value;
      }
    }

    bool ISuspendableObservableCollection.IsNotificationSuspended
    {
      get => IsNotificationSuspended;
      set => IsNotificationSuspended = value;
    }

    #endregion ISuspendableObservableCollection

    #region Select Elements Implementation
    /// <summary>
    /// Mark a collection of elements as selected.
    /// </summary>
    /// <param name="elementNames">A collection of names of the elements to be marked as selected.</param>
    /// <remarks>
    /// This method does not unselect any existing selected elements and if the elements being passed include any elements that
    /// are already selected, this method will not re-select those elements as elements cannot be selected multiple times.
    /// </remarks>
    internal void SelectElements(IEnumerable<string> elementNames)
    {
      // This throws unless called on the expected worker thread; SelectElementsAsync queues it
      // there.
      Interop.ThrowOnWrongThread();

      // get the selected elements in all other flattened graphic layers & add to the new list
      var allGlayers = Map.GetLayersAsFlattenedList().Where(l => l is GraphicsLayer && l != this);
      List<string> toSelect = new List<string>();
      foreach (var layer in allGlayers)
        toSelect.AddRange((layer as IElementContainer).GetSelectedElements().Select(e => e.Name));

      if (elementNames != null && elementNames.Any())
        toSelect.AddRange(elementNames.ToArray());

      // Call mapAuthoringService only if connected to a project
      if (Project.Current != null)
        MappingModule.Current.MapAuthoringService.SelectGraphics(Project.Current.GetID(), Map.URI, toSelect.ToArray());
    }

    /// <summary>
    /// Mark a collection of elements as selected.
    /// </summary>
    /// <param name="elementNames">A collection of names of the elements to be marked as selected.</param>
    /// <remarks>
    /// This method does not unselect any existing selected elements and if the elements being passed include any elements that
    /// are already selected, this method will not re-select those elements as elements cannot be selected multiple times.
    /// </remarks>
    internal Task SelectElementsAsync(IEnumerable<string> elementNames)
    {
      // SelectElements has to run on the worker queue, so the call is wrapped in QueuedTask.Run.
      // Exceptions surface through the returned task.
      return QueuedTask.Run(() =>
      {
        SelectElements(elementNames);
      });
    }
    #endregion

    #region SelectionChanged
    /// <summary>
    /// Event raised when selected elements collection is changed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler<NotifyCollectionChangedEventArgs> SelectionChanged;
    #endregion SelectionChanged

    #region Graphic Layer Implementation

    /// <summary>
    /// Both settings stay true until Initialize reads the stored layer properties.
    /// </summary>
    private bool _snappable = true;
    private bool _selectable = true;

    private ElementCollection _elementCollection = new ElementCollection(true);
    private ElementCollection _selectedElementCollection = new ElementCollection(false);

    private GraphicsLayer()
    {
      // The handler is attached before Populate, so any change raised while populating is also
      // forwarded as SelectionChanged.
      _selectedElementCollection.CollectionChanged += OnSelectedCollectionChanged;

      _selectedElementCollection.Populate(null, this);
    }

    /// <summary>
    /// GraphicLayer Finalizer
    /// </summary>
    ~GraphicsLayer()
    {
      // The finalizer detaches the selection handler and disposes both collections.
      Dispose();
    }

    /// <summary>
    /// Clean up any resources held by this instance
    /// </summary>
    private void Dispose()
    {
      _selectedElementCollection.CollectionChanged -= OnSelectedCollectionChanged;

      _elementCollection.Dispose();
      _selectedElementCollection.Dispose();
    }

    private void OnSelectedCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
      SelectionChanged?.Invoke(this, args);
    }

    #region LayerBase overrides

    /// <inheritdoc cref="Layer.Initialize"/>
    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      // Initialization must run on a worker thread.
      Utilities.EnsureWorkerThread();

      var layoutModule = FrameworkApplication.FindModule("esri_layouts");

      base.Initialize(properties, managedProperties, creating, fireAny);

      // Contents and spatial reference load only when the layer is being created and its
      // connection is not broken. A broken layer keeps an empty collection and a null
      // SpatialReference.
      if (creating && _connectionStatus != ConnectionStatus.Broken)
      {
        SpatialReference = managedProperties.ElementStorage.SpatialReference;

        // fill contents
        CIMElement[] cimElements = managedProperties.ElementStorage.Elements;
        _elementCollection.Populate(cimElements, this);
      }

      // The three settings are read on every Initialize, including when not creating, unlike the
      // contents above.
      TrySetProperty(properties, LayerProperty.ReferenceScale, ref _referenceScale, !creating, () => ReferenceScale);
      TrySetProperty(properties, LayerProperty.Snappability, ref _snappable, !creating, () => IsSnappable);
      TrySetProperty(properties, LayerProperty.Selectability, ref _selectable, !creating, () => IsSelectable);
    }

    /// <inheritdoc cref="Layer.CanSetProperty"/>
    protected internal override bool CanSetProperty(LayerProperty prop)
    {
      // These three properties are handled here. Any property added must also be handled in
      // SyncProperty and GetProperty, or it falls through to the base class there.
      switch (prop)
      {
        case LayerProperty.Snappability:
        case LayerProperty.Selectability:
        case LayerProperty.ReferenceScale:
          return true;
      }

      return base.CanSetProperty(prop);
    }

    /// <inheritdoc cref="Layer.SyncProperty"/>
    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      // A null value is ignored, so the stored setting cannot be cleared this way. Without this
      // check, unboxing null below would throw.
      if (value == null)
        return;

      switch (prop)
      {
        case LayerProperty.Snappability:
          // Unboxing needs a boxed bool.
          IsSnappable = (bool)value;
          break;
        case LayerProperty.Selectability:
          IsSelectable = (bool)value;
          break;
        case LayerProperty.ReferenceScale:
          // Unboxing needs a boxed double exactly. A boxed int such as 5000 throws
          // InvalidCastException, while 5000.0 works.
          ReferenceScale = (double)value;
          break;
        default:
          base.SyncProperty(prop, value);
          break;
      }
    }

    /// <inheritdoc cref="Layer.GetProperty"/>
    protected internal override object GetProperty(LayerProperty prop)
    {
      switch (prop)
      {
        case LayerProperty.Snappability:
          return _snappable;
        case LayerProperty.Selectability:
          return _selectable;
        case LayerProperty.ReferenceScale:
          return _referenceScale;
      }

      return base.GetProperty(prop);
    }
    #endregion LayerBase overrides

    #endregion Graphic Layer Implementation

    #region Graphic Layer Properties

    /// <summary>
    /// Gets the spatial reference of layer 
    /// </summary>
    internal SpatialReference SpatialReference { get; private set; }

    #region ReferenceScale

    private double _referenceScale;
    /// <summary>
    /// Returns the reference scale used when the layer was created.
    /// </summary>
    /// <remarks>
    /// Typically, you will not have to access this property as all stroke widths are written in
    /// points unit and its size will scale with map changes.
    /// However, when importing graphics into the graphics layer that are not in points, in cases of
    /// conversion of certain symbols from AGSv3 for instance, the reference scale can be retrieved and the symbol geometry
    /// can be edited to compensate for the scale difference.
    /// </remarks>
    public double ReferenceScale
    {
      get => _referenceScale;
      private set
      {
        // The setter is private and changes only through SyncProperty. SetProperty raises the
        // change notification for ReferenceScale.
        SetProperty(ref _referenceScale, value, () => ReferenceScale);
      }
    }

    #endregion ReferenceScale

    #region Snappable

    /// <summary>
    /// Returns whether the current layer is snappable or not.
    /// </summary>
    public bool IsSnappable
    {
      get => _snappable;
      private set
      {
        // This is changed only through SyncProperty.
        SetProperty(ref _snappable, value, () => IsSnappable);
      }
    }

    #endregion

    #region Selectable

    /// <summary>
    /// Returns whether the current layer is selectable or not.
    /// </summary>
    public bool IsSelectable
    {
      get => _selectable;
      private set
      {
        // This is changed only through SyncProperty.
        SetProperty(ref _selectable, value, () => IsSelectable);
      }
    }

    #endregion

    #endregion Graphic Layer Properties

    #region IGraphicsLayer
    SpatialReference IGraphicsLayer.SpatialReference => SpatialReference;

    /// <inheritdoc cref="ArcGIS.Desktop.Mapping.Layer.LegendStatus"/>
    public override LegendStatus LegendStatus { get; protected set; }
    #endregion
  }
}
