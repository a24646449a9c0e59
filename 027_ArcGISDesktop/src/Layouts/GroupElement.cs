using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// An element that holds other elements. Its children are made from the CIM group element's
  /// elements; they have the group as their parent and the group's host (the layout or graphics
  /// layer) as their host, so selection is asked of the host.
  /// </summary>
  public class GroupElement : Element, IElementContainer, IElementContainerInternal, ISuspendableObservableCollection
  {
    private readonly BulkObservableCollection<Element> _elements = new BulkObservableCollection<Element>();
    private readonly ReadOnlyObservableCollection<Element> _readOnlyElements;

    internal GroupElement(IElementContainer parent, IElementContainer host) : base(parent, host)
    {
      _readOnlyElements = new ReadOnlyObservableCollection<Element>(_elements);
      ElementType = ServiceContracts.LayoutElementType.GroupElement;
    }

    /// <summary>
    /// The group's elements, in drawing order.
    /// </summary>
    public ReadOnlyObservableCollection<Element> Elements => _readOnlyElements;

    internal CIMGroupElement CIMGroupElement => CIMElement as CIMGroupElement;

    internal override bool SupportsExpander => true;

    internal override string Category => ArcGIS.Desktop.Internal.Layouts.Properties.Resources.CategoryGroups;

    /// <summary>
    /// Makes the children anew from the group's CIM elements.
    /// </summary>
    internal override void Init(CIMElement cimElement)
    {
      base.Init(cimElement);
      using (new AutoSuspendNotification(_elements))
      {
        foreach (var child in _elements)
          child.Dispose();
        _elements.Clear();
        foreach (var childCIM in (cimElement as CIMGroupElement)?.Elements ?? new CIMElement[0])
        {
          var child = ElementFactoryInternal.Create(childCIM, this, _host);
          if (child != null)
            _elements.Add(child);
        }
      }
    }

    internal override void Dispose()
    {
      foreach (var child in _elements)
        child.Dispose();
      base.Dispose();
    }

    /// <summary>
    /// Moves the elements of the container into this group at the index (-1 is the top).
    /// </summary>
    internal void AddElement(IElementContainer container, Element[] elements, int index)
    {
      LayoutUtil.EnsureCIMThread();
      if (container == null || elements == null || elements.Length == 0)
        return;
      var op = new SetElementZOrderOperation(container, elements.Select(e => e.Name).ToArray(), Name, index);
      (container as IElementContainerInternal)?.OperationManager.Do(op);
    }

    /// <summary>
    /// The first element of that name in the CIM group or its nested groups.
    /// </summary>
    internal static CIMElement FindCIMInstances(CIMGroupElement group, string name)
    {
      foreach (var element in group?.Elements ?? new CIMElement[0])
      {
        if (element?.Name == name)
          return element;
        var nested = FindCIMInstances(element as CIMGroupElement, name);
        if (nested != null)
          return nested;
      }
      return null;
    }

    /// <summary>
    /// Puts the element in the place of each element of that name in the CIM group and its nested
    /// groups.
    /// </summary>
    internal static void ReplaceCIMInstances(CIMGroupElement group, string name, CIMElement element)
    {
      var elements = group?.Elements;
      if (elements == null)
        return;
      for (int i = 0; i < elements.Length; i++)
      {
        if (elements[i]?.Name == name)
          elements[i] = element;
        else
          ReplaceCIMInstances(elements[i] as CIMGroupElement, name, element);
      }
    }

    #region IElementContainer

    public IReadOnlyList<IElement> GetElements() => _elements.ToList();

    public IReadOnlyList<IElement> GetFlattenedElements()
    {
      var flattened = new List<Element>();
      ElementUtil.Flatten(_elements.ToList(), flattened);
      return flattened;
    }

    public IElement FindElement(string elementName, bool recurse = true)
    {
      if (string.IsNullOrEmpty(elementName))
        return null;
      var elements = recurse ? GetFlattenedElements() : GetElements();
      return elements.FirstOrDefault(e => e?.Name == elementName);
    }

    public void RemoveElement(string elementName, bool recurse = true)
    {
      var element = _elements.FirstOrDefault(e => e.Name == elementName);
      if (element != null)
      {
        _elements.Remove(element);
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

    public void ClearElements() => _elements.Clear();

    public void SelectElements(IEnumerable<string> names, bool syncViewer = true, bool syncTOC = true) =>
      _host?.SelectElements(names, syncViewer, syncTOC);

    public void SelectElements(Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin) =>
      _host?.SelectElements(geometry, method, isWhollyWithin);

    public void UnselectElements(IEnumerable<string> names, bool syncViewer = true, bool syncTOC = true) =>
      _host?.UnselectElements(names, syncViewer, syncTOC);

    /// <summary>
    /// The host's selected elements that stand in this group.
    /// </summary>
    IReadOnlyList<IElement> IElementContainer.GetSelectedElements() =>
      _host?.GetSelectedElements()?.Where(e => FindElement(e.Name, true) != null).ToList() ?? new List<IElement>();

    #endregion

    #region IElementContainerInternal

    // A group is in its host's place for the engine: its elements are the host's, so the host's
    // path, units, extent, selection and operations stand for the group's.

    private IElementContainerInternal HostInternal => _host as IElementContainerInternal;

    ElementCollection IElementContainerInternal.Instance => null;

    void IElementContainerInternal.SetCacheDirty() => _elements.ForceNotification();

    IElement IElementContainerInternal.SelectedElement => HostInternal?.SelectedElement;

    string[] IElementContainerInternal.SelectedElementNames => HostInternal?.SelectedElementNames;

    void IElementContainerInternal.SelectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC) => HostInternal?.SelectElements(names, syncViewer, syncTOC);

    void IElementContainerInternal.InsertElements(IElement[] elements, int[] indices)
    {
      for (int i = 0; i < (elements?.Length ?? 0); i++)
        InsertElement(elements[i], indices != null && i < indices.Length ? indices[i] : -1);
    }

    string IElementContainerInternal.URI => HostInternal?.URI;

    int IElementContainerInternal.UnitID => HostInternal?.UnitID ?? -1;

    WKSEnvelope IElementContainerInternal.Extent => HostInternal?.Extent ?? default;

    OperationManager IElementContainerInternal.OperationManager => HostInternal?.OperationManager;

    void IElementContainerInternal.SetCallbackElementClipboard(IElementClipboard elementClipboard) => HostInternal?.SetCallbackElementClipboard(elementClipboard);

    #endregion

    bool ISuspendableObservableCollection.IsNotificationSuspended
    {
      get => _elements.IsNotificationSuspended;
      set => _elements.IsNotificationSuspended = value;
    }
  }
}
