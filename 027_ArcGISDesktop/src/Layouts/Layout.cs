using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// A page layout of the project: its page, map series, color settings and elements. The engine
  /// holds the layout; this object mirrors it. It is made from the layout's CIM definition and kept
  /// in step by the engine's callbacks (elements inserted, removed, updated, selected), and it hands
  /// every change on to the engine's layout and element services.
  /// </summary>
  public partial class Layout : PropertyChangedBase, IElementContainer, IElementContainerInternal, ArcGIS.Desktop.Internal.Layouts.ILayout, ILayout, ISuspendableObservableCollection
  {
    private readonly BulkObservableCollection<Element> _elements = new BulkObservableCollection<Element>();
    private readonly ReadOnlyObservableCollection<Element> _readOnlyElements;
    private readonly BulkObservableCollection<Element> _selectedElements = new BulkObservableCollection<Element>();
    private readonly List<(Element Element, CIMObject Part)> _selectedParts = new List<(Element, CIMObject)>();
    private OperationManager _operationManager;
    private CIMLayout _definition;
    private MapSeries _mapSeries;
    private string _name;

    internal Layout(string uri, int projectID)
    {
      URI = uri;
      ProjectID = projectID;
      _readOnlyElements = new ReadOnlyObservableCollection<Element>(_elements);
    }

    #region Identity

    /// <summary>The layout's path in its project.</summary>
    public string URI { get; }

    internal int ProjectID { get; }

    /// <summary>The name of the layout.</summary>
    public string Name
    {
      get => _name;
      internal set => SetProperty(ref _name, value, nameof(Name));
    }

    /// <summary>Renames the layout.</summary>
    public void SetName(string name)
    {
      LayoutUtil.EnsureCIMThread();
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof(name));
      LayoutsModule.LayoutService.SetName(ProjectID, URI, name);
    }

    internal Task SetNameAsync(string name) => QueuedTask.Run(() => SetName(name));

    public override string ToString() => Name;

    #endregion

    #region Definition

    /// <summary>
    /// Takes the layout's CIM definition: its name, page, map series and color settings, and its
    /// elements made anew.
    /// </summary>
    internal void Init(CIMLayout cimLayout)
    {
      if (cimLayout == null)
        return;
      _definition = cimLayout;
      Name = cimLayout.Name;
      _mapSeries = MapSeries.Create(this, cimLayout.MapSeries) ?? _mapSeries;
      using (new AutoSuspendNotification(_elements))
      {
        foreach (var element in _elements)
          element.Dispose();
        _elements.Clear();
        foreach (var cimElement in cimLayout.Elements ?? new CIMElement[0])
        {
          var element = ElementFactoryInternal.Create(cimElement, this, this);
          if (element != null)
            _elements.Add(element);
        }
      }
      _selectedElements.Clear();
      _selectedParts.Clear();
      NotifyPropertyChanged(nameof(Page));
      NotifyPropertyChanged(nameof(MapSeries));
    }

    /// <summary>The layout's CIM definition as the engine holds it now.</summary>
    public CIMLayout GetDefinition()
    {
      LayoutUtil.EnsureCIMThread();
      var payload = LayoutsModule.LayoutService.GetLayout(ProjectID, URI);
      return payload == null ? null : LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMLayout>(payload);
    }

    /// <summary>Hands a new CIM definition of the layout to the engine.</summary>
    public void SetDefinition(CIMLayout cimLayout)
    {
      LayoutUtil.EnsureCIMThread();
      if (cimLayout == null)
        throw new ArgumentNullException(nameof(cimLayout));
      LayoutsModule.LayoutService.SetLayout(ProjectID, URI, LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimLayout, CIMPayloadFormat.XML));
    }

    #endregion

    #region Page

    /// <summary>The layout's page as last read from its definition; a scratch layout (the grid panels') is given its page here.</summary>
    internal CIMPage Page
    {
      get => _definition?.Page;
      set => (_definition ??= new CIMLayout()).Page = value;
    }

    /// <summary>Whether the align commands align the selected elements to the page's margins (the ribbon's align to page choice).</summary>
    internal bool AlignToMargins { get; set; }

    CIMPage ILayout.Page => Page;

    CIMPage ArcGIS.Desktop.Internal.Layouts.ILayout.Page => Page;

    /// <summary>The unit of the page.</summary>
    internal DisplayUnit DisplayUnit
    {
      get
      {
        var units = Page?.Units;
        return units == null ? null : DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(units.FactoryCode, DisplayUnitType.Page);
      }
    }

    DisplayUnit ILayout.DisplayUnit => DisplayUnit;

    DisplayUnit ArcGIS.Desktop.Internal.Layouts.ILayout.DisplayUnit => DisplayUnit;

    /// <summary>The page of the layout as the engine holds it now.</summary>
    public CIMPage GetPage()
    {
      LayoutUtil.EnsureCIMThread();
      var payload = LayoutsModule.LayoutService.GetPage(ProjectID, URI);
      return payload == null ? null : LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMPage>(payload);
    }

    /// <summary>Gives the layout a new page; its elements are scaled to it when asked.</summary>
    public void SetPage(CIMPage page, bool applyPageSizeToElements = false)
    {
      LayoutUtil.EnsureCIMThread();
      if (page == null)
        throw new ArgumentNullException(nameof(page));
      LayoutsModule.LayoutService.SetPage(ProjectID, URI, LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(page, CIMPayloadFormat.XML),
        PageUpdateHint.Other, applyPageSizeToElements);
    }

    internal Task SetPageAsync(CIMPage page, PageUpdateHint hint, bool resizeElements = false, Progressor progressor = null) =>
      LayoutUtil.MakeBasicServiceCall(() => LayoutsModule.LayoutService.SetPage(ProjectID, URI,
        LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(page, CIMPayloadFormat.XML), hint, resizeElements), progressor ?? Progressor.None);

    Task ILayout.SetPageAsync(CIMPage page, PageUpdateHint hint, bool resizeElements, Progressor progressor) =>
      SetPageAsync(page, hint, resizeElements, progressor);

    Task ArcGIS.Desktop.Internal.Layouts.ILayout.SetPageAsync(CIMPage page, PageUpdateHint hint, bool resizeElements, Progressor progressor) =>
      SetPageAsync(page, hint, resizeElements, progressor);

    /// <summary>The engine changed the page: the definition takes it.</summary>
    internal void OnPageChanged(CIMPage page)
    {
      if (_definition == null)
        _definition = new CIMLayout { Name = Name };
      _definition.Page = page;
      NotifyPropertyChanged(nameof(Page));
    }

    #endregion

    #region Color management

    public ColorModel ColorModel => _definition?.ColorModel ?? default;

    public string RGBColorProfile => _definition?.RGBColorProfile;

    public string CMYKColorProfile => _definition?.CMYKColorProfile;

    internal ColorVisionDeficiencyType DefaultColorVisionDeficiencyMode => _definition?.DefaultColorVisionDeficiencyMode ?? default;

    #endregion

    #region Map series

    /// <summary>The layout's map series, or null when it has none.</summary>
    public MapSeries MapSeries => _mapSeries;

    /// <summary>The kind of the layout's map series; the series gallery sets the kind picked, which stands until the series changes.</summary>
    internal MapSeriesType MapSeriesType
    {
      get => _pickedMapSeriesType ?? MapSeries.QueryType(_mapSeries);
      set => _pickedMapSeriesType = value;
    }

    private MapSeriesType? _pickedMapSeriesType;

    /// <summary>Gives the layout the map series (null removes it).</summary>
    public void SetMapSeries(MapSeries mapSeries)
    {
      LayoutUtil.EnsureCIMThread();
      SetMapSeriesInternal(mapSeries?.GetDefinition(), false);
    }

    internal void SetMapSeriesInternal(CIMMapSeries cimMapSeries, bool refresh)
    {
      var payload = cimMapSeries == null ? null : LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimMapSeries, CIMPayloadFormat.XML);
      LayoutsModule.LayoutService.SetMapSeries(ProjectID, URI, payload);
      if (refresh)
        LayoutsModule.LayoutService.RefreshMapSeries(ProjectID, URI, false);
    }

    internal void ShowMapSeriesPage(long pageID)
    {
      LayoutsModule.LayoutService.ShowMapSeriesPage(ProjectID, URI, pageID);
    }

    /// <summary>The engine changed the map series: the layout makes it anew from its definition.</summary>
    internal void OnMapSeriesChanged(CIMMapSeries cimMapSeries)
    {
      if (_definition != null)
        _definition.MapSeries = cimMapSeries;
      var pageIDs = _mapSeries?.PageIDs;
      var pageNames = _mapSeries?.PageNames;
      var pageNumbers = _mapSeries?.PageNumbers;
      var pageGroups = _mapSeries?.PageGroups;
      _mapSeries = MapSeries.Create(this, cimMapSeries);
      _pickedMapSeriesType = null;
      if (_mapSeries != null)
      {
        _mapSeries.PageIDs = pageIDs;
        _mapSeries.PageNames = pageNames;
        _mapSeries.PageNumbers = pageNumbers;
        _mapSeries.PageGroups = pageGroups;
      }
      NotifyPropertyChanged(nameof(MapSeries));
    }

    /// <summary>The engine listed the pages of the map series anew.</summary>
    internal void OnMapSeriesRefreshed(long currentPageID, long[] pageIDs, string[] pageNames, string[] pageNumbers, string[] pageGroups)
    {
      if (_mapSeries == null)
        return;
      _mapSeries.PageIDs = pageIDs;
      _mapSeries.PageNames = pageNames;
      _mapSeries.PageNumbers = pageNumbers;
      _mapSeries.PageGroups = pageGroups;
      _mapSeries.UniquePageGroups = null;
      _mapSeries.CurrentPageID = currentPageID;
      NotifyPropertyChanged(nameof(MapSeries));
    }

    internal long[] MapSeriesPageIDs => _mapSeries?.PageIDs;

    internal string[] MapSeriesPageNames => _mapSeries?.PageNames;

    internal string[] MapSeriesPageNumbers => _mapSeries?.PageNumbers;

    #endregion

    #region Elements

    /// <summary>The layout's top-level elements, in drawing order.</summary>
    public ReadOnlyObservableCollection<Element> Elements => _readOnlyElements;

    public IReadOnlyList<IElement> GetElements() => _elements.ToList();

    public IReadOnlyList<IElement> GetFlattenedElements()
    {
      var flattened = new List<Element>();
      ElementUtil.Flatten(_elements.ToList(), flattened);
      return flattened;
    }

    /// <summary>The elements of the layout and of its groups, each group before its elements.</summary>
    public IReadOnlyList<Element> GetElementsAsFlattenedList() => GetFlattenedElements().OfType<Element>().ToList();

    /// <summary>The elements of kind T of the layout and of its groups.</summary>
    internal IEnumerable<T> GetFlattenedElements<T>() where T : Element => GetFlattenedElements().OfType<T>();

    /// <summary>The element of that name (searched in the groups too when recurse is true), or null.</summary>
    public Element FindElement(string elementName, bool recurse = true)
    {
      if (string.IsNullOrEmpty(elementName))
        return null;
      var elements = recurse ? GetFlattenedElements() : GetElements();
      return elements.FirstOrDefault(e => e?.Name == elementName) as Element;
    }

    IElement IElementContainer.FindElement(string elementName, bool recurse) => FindElement(elementName, recurse);

    /// <summary>The elements of those names that the layout holds.</summary>
    public IReadOnlyList<Element> FindElements(IEnumerable<string> elementNames) =>
      elementNames?.Select(name => FindElement(name) as Element).Where(e => e != null).ToList() ?? new List<Element>();

    /// <summary>Takes the element out of the layout's elements (or of its group's).</summary>
    public void RemoveElement(string elementName, bool recurse = true)
    {
      var element = _elements.FirstOrDefault(e => e.Name == elementName);
      if (element != null)
      {
        _elements.Remove(element);
        _selectedElements.Remove(element);
        return;
      }
      if (recurse)
      {
        foreach (var container in _elements.OfType<IElementContainer>().ToList())
          container.RemoveElement(elementName, true);
      }
    }

    public void MoveElement(string elementName, int newIndex)
    {
      var element = _elements.FirstOrDefault(e => e.Name == elementName);
      if (element != null)
        _elements.Move(_elements.IndexOf(element), newIndex);
    }

    /// <summary>Puts the element at the index of the layout's elements (-1 or past the end: last).</summary>
    public void InsertElement(IElement element, int index = -1)
    {
      if (element is not Element child)
        return;
      child.SetParent(this);
      if (index < 0 || index >= _elements.Count)
        _elements.Add(child);
      else
        _elements.Insert(index, child);
    }

    public void ClearElements()
    {
      _elements.Clear();
      _selectedElements.Clear();
    }

    /// <summary>Deletes the elements from the layout (an undoable operation).</summary>
    public void DeleteElements(IEnumerable<Element> elements)
    {
      LayoutUtil.EnsureCIMThread();
      var toDelete = elements?.Where(e => e != null).ToArray();
      if (toDelete == null || toDelete.Length == 0)
        return;
      OperationManager.Do(new DeleteElementsOperation(toDelete));
    }

    /// <summary>Deletes the elements that the predicate picks.</summary>
    public void DeleteElements(Func<Element, bool> predicate) =>
      DeleteElements(GetElementsAsFlattenedList().Where(predicate).ToList());

    internal void DeleteElement(Element element) => DeleteElements(new[] { element });

    internal Task DeleteElementsAsync(string[] elementNames, Progressor progressor) =>
      LayoutUtil.MakeBasicServiceCall(() => LayoutsModule.ElementService.DeleteElements(ProjectID, URI, elementNames), progressor ?? Progressor.None);

    /// <summary>
    /// Turns spell checking of the layout's text elements on or off as the application's setting
    /// says (runs on the worker thread, as the layout view calls it).
    /// </summary>
    internal void UpdateSpellCheckEnabled() =>
      LayoutsModule.ElementService?.EnableSpellChecking(ProjectID, URI, FrameworkApplication.ApplicationProperties.IsSpellCheckingEnabled);

    /// <summary>Groups the elements into a new group element.</summary>
    public GroupElement GroupElements(IEnumerable<Element> elements, string groupName = "") =>
      ElementFactory.Instance.CreateGroupElement(this, elements, groupName);

    /// <summary>Moves the elements of the groups out of them and deletes the groups.</summary>
    public void UnGroupElements(IEnumerable<GroupElement> groups)
    {
      LayoutUtil.EnsureCIMThread();
      var names = groups?.Where(g => g != null).Select(g => g.Name).ToArray();
      if (names == null || names.Length == 0)
        return;
      LayoutsModule.ElementService.UngroupElements(ProjectID, URI, names, null);
    }

    public void BringToFront(IEnumerable<Element> elements) => Reorder(elements, (index, count) => -1);

    public void SendToBack(IEnumerable<Element> elements) => Reorder(elements, (index, count) => 0);

    public void BringForward(IEnumerable<Element> elements) => Reorder(elements, (index, count) => Math.Min(index + 1, count - 1));

    public void SendBackward(IEnumerable<Element> elements) => Reorder(elements, (index, count) => Math.Max(index - 1, 0));

    /// <summary>
    /// Moves each element within its own container to the index that the rule gives for its index
    /// and the container's count (the drawing order runs from the back, index 0, to the front).
    /// </summary>
    private void Reorder(IEnumerable<Element> elements, Func<int, int, int> newIndex)
    {
      LayoutUtil.EnsureCIMThread();
      foreach (var element in elements?.Where(e => e != null) ?? Enumerable.Empty<Element>())
      {
        var siblings = element.Parent?.GetElements();
        if (siblings == null)
          continue;
        int index = siblings.ToList().FindIndex(e => e.Name == element.Name);
        if (index < 0)
          continue;
        var op = new SetElementZOrderOperation(this, new[] { element.Name }, (element.Parent as GroupElement)?.Name, newIndex(index, siblings.Count));
        OperationManager.Do(op);
      }
    }

    /// <summary>
    /// Changes the CIM definitions of the elements of those names with the action (given each
    /// definition and its index) and hands them to the engine as one undoable update.
    /// </summary>
    internal Task DoBulkUpdateAsync(string[] elementNames, bool showProgress, string operationName, Action<CIMElement, int> update) =>
      DoBulkUpdateAsync(this, elementNames, showProgress, operationName, update);

    internal static Task DoBulkUpdateAsync(ArcGIS.Desktop.Mapping.IElementContainer container, string[] elementNames, bool showProgress, string operationName, Action<CIMElement, int> update)
    {
      if (container == null || elementNames == null || elementNames.Length == 0)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        var cimElements = Element.GetDefinitions(container, elementNames);
        if (cimElements == null)
          return;
        for (int i = 0; i < cimElements.Length; i++)
        {
          if (cimElements[i] != null)
            update?.Invoke(cimElements[i], i);
        }
        (container as IElementContainerInternal)?.OperationManager.Do(new UpdateElementsOperation(container, elementNames, cimElements, operationName, showProgress));
      });
    }

    #endregion

    #region Selection

    /// <summary>The selected elements of the layout.</summary>
    public IReadOnlyList<IElement> GetSelectedElements() => _selectedElements.ToList();

    internal Element[] SelectedElements => _selectedElements.ToArray();

    internal string[] GetSelectedElementNames() => _selectedElements.Select(e => e.Name).ToArray();

    /// <summary>Notifications of the selection held back (while a selection is changed in steps).</summary>
    internal ISuspendableObservableCollection SuspendSelection => _selectedElements;

    public bool IsSelected(Element element) => element != null && _selectedElements.Any(e => e.Name == element.Name);

    public void SelectElement(Element element)
    {
      if (element != null)
        SelectElements(new[] { element.Name }, true, true);
    }

    public void SelectElements(IEnumerable<Element> elements) =>
      SelectElements(elements?.Where(e => e != null).Select(e => e.Name) ?? Enumerable.Empty<string>(), true, true);

    /// <summary>Makes those elements the selection: the engine selects them and tells the change back.</summary>
    public void SelectElements(IEnumerable<string> names, bool syncViewer = true, bool syncTOC = true)
    {
      var selection = names?.Where(n => !string.IsNullOrEmpty(n)).Distinct().ToArray() ?? new string[0];
      if (syncViewer)
        LayoutsModule.ElementService.SetSelection(ProjectID, URI, selection);
      else
        OnSelectionChanged(selection);
    }

    public void SelectElements(Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin)
    {
      if (geometry == null)
        return;
      var extent = geometry.Extent;
      var hits = GetElements().OfType<Element>().Where(e =>
      {
        var bounds = e.GetBounds();
        return isWhollyWithin ? GeometryEngine.Instance.Contains(extent, bounds) : GeometryEngine.Instance.Intersects(extent, bounds);
      }).Select(e => e.Name);
      if (method == SelectionCombinationMethod.Add)
        hits = GetSelectedElementNames().Concat(hits);
      SelectElements(hits, true, true);
    }

    public void UnselectElements(IEnumerable<string> names, bool syncViewer = true, bool syncTOC = true)
    {
      var removed = new HashSet<string>(names ?? Enumerable.Empty<string>());
      SelectElements(GetSelectedElementNames().Where(n => !removed.Contains(n)), syncViewer, syncTOC);
    }

    public void UnSelectElements(IEnumerable<Element> elements) =>
      UnselectElements(elements?.Where(e => e != null).Select(e => e.Name), true, true);

    public void ClearSelection() => SelectElements(new string[0], true, true);

    /// <summary>Selects, in the contents of each open view of the layout, the items of its selected elements.</summary>
    internal void SetTOCSelection()
    {
      foreach (var pane in LayoutsModule.GetLayoutPanes(URI))
        pane.LayoutViewInternal?.ContentsVM?.SyncSelection();
    }

    /// <summary>The engine's selection changed: the layout's selected elements follow it, and the change is told.</summary>
    internal void OnSelectionChanged(string[] elementNames)
    {
      var selected = (elementNames ?? new string[0]).Select(name => FindElement(name) as Element).Where(e => e != null).ToList();
      using (new AutoSuspendNotification(_selectedElements))
      {
        _selectedElements.Clear();
        foreach (var element in selected)
          _selectedElements.Add(element);
      }
      // Parts of elements that are no longer selected leave the part selection.
      _selectedParts.RemoveAll(p => !selected.Contains(p.Element));
      NotifyPropertyChanged(nameof(SelectedElements));
      // The views that show the layout publish the change as theirs; without one it is published here.
      var selectionChanged = SelectionChanged;
      if (selectionChanged != null)
      {
        selectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        return;
      }
      var layoutView = LayoutsModule.ActiveLayoutView;
      ElementSelectionChangedEvent.Publish(new ElementSelectionChangedEventArgs(layoutView?.Layout == this ? layoutView : null, this));
    }

    /// <summary>Raised when the selected elements change; the layout views connect to it (as to a graphics layer's).</summary>
    internal event EventHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs> SelectionChanged;

    /// <summary>The selected parts of elements (map grids, extent indicators, legend items, fields...).</summary>
    internal CIMObject[] SelectedElementParts => _selectedParts.Select(p => p.Part).ToArray();

    internal bool IsElementPartSelected(Element element, CIMObject part) =>
      _selectedParts.Any(p => p.Element == element && ReferenceEquals(p.Part, part));

    /// <summary>
    /// Selects a part of an element, adding it to the part selection (the contents pane's way) or
    /// making it the whole part selection; the element becomes the selection when asked.
    /// </summary>
    internal void SelectElementPart(Element element, object elementPart, bool clearOthers = false, bool selectElement = false)
    {
      var part = elementPart as CIMObject;
      if (element == null || part == null)
        return;
      if (clearOthers)
        _selectedParts.Clear();
      if (!IsElementPartSelected(element, part))
        _selectedParts.Add((element, part));
      if (selectElement && !IsSelected(element))
        SelectElements(new[] { element.Name }, true, true);
      NotifyPropertyChanged(nameof(SelectedElementParts));
    }

    internal void SelectElementParts(Element element, IEnumerable<object> parts, bool clearOthers, bool selectElement = false)
    {
      if (clearOthers)
        _selectedParts.Clear();
      foreach (var part in (parts ?? Enumerable.Empty<object>()).OfType<CIMObject>())
      {
        if (!IsElementPartSelected(element, part))
          _selectedParts.Add((element, part));
      }
      if (selectElement && element != null && !IsSelected(element))
        SelectElements(new[] { element.Name }, true, true);
      NotifyPropertyChanged(nameof(SelectedElementParts));
    }

    internal void UnselectElementPart(Element element, object part)
    {
      _selectedParts.RemoveAll(p => p.Element == element && ReferenceEquals(p.Part, part));
      NotifyPropertyChanged(nameof(SelectedElementParts));
    }

    internal void ClearElementPartSelection()
    {
      if (_selectedParts.Count == 0)
        return;
      _selectedParts.Clear();
      NotifyPropertyChanged(nameof(SelectedElementParts));
    }

    internal void SetElementPartFlag(string[] elementNames, string[] partIDs, ElementFlagTypes flagType, bool[] flags, Progressor progressor) =>
      LayoutsModule.LayoutService.SetElementPartFlag(ProjectID, URI, elementNames, partIDs, flagType, flags);

    internal Task SetElementPartFlagAsync(string[] elementNames, string[] partIDs, ElementFlagTypes flagType, bool[] flags, Progressor progressor = null) =>
      LayoutUtil.MakeBasicServiceCall(() => SetElementPartFlag(elementNames, partIDs, flagType, flags, progressor), progressor ?? Progressor.None);

    #endregion

    #region IElementContainerInternal

    internal OperationManager OperationManager => _operationManager ??= new OperationManager();

    ElementCollection IElementContainerInternal.Instance => null;

    void IElementContainerInternal.SetCacheDirty() => _elements.ForceNotification();

    IElement IElementContainerInternal.SelectedElement => _selectedElements.Count == 1 ? _selectedElements[0] : null;

    string[] IElementContainerInternal.SelectedElementNames => GetSelectedElementNames();

    void IElementContainerInternal.InsertElements(IElement[] elements, int[] indices)
    {
      for (int i = 0; i < (elements?.Length ?? 0); i++)
        InsertElement(elements[i], indices != null && i < indices.Length ? indices[i] : -1);
    }

    string IElementContainerInternal.URI => URI;

    /// <summary>The page's unit, by its factory code.</summary>
    int IElementContainerInternal.UnitID => Page?.Units?.FactoryCode ?? -1;

    /// <summary>The page, from its lower left corner at the origin.</summary>
    WKSEnvelope IElementContainerInternal.Extent =>
      new WKSEnvelope { XMin = 0, YMin = 0, XMax = Page?.Width ?? 0, YMax = Page?.Height ?? 0 };

    OperationManager IElementContainerInternal.OperationManager => OperationManager;

    void IElementContainerInternal.SetCallbackElementClipboard(IElementClipboard elementClipboard)
    {
    }

    #endregion

    bool ISuspendableObservableCollection.IsNotificationSuspended
    {
      get => _elements.IsNotificationSuspended;
      set => _elements.IsNotificationSuspended = value;
    }
  }
}
