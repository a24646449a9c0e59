using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The elements of a container, in drawing order. Elements that are containers themselves (a
  /// group) are searched too where a lookup recurses. A collection that owns its elements
  /// (<c>isOwner</c>) ties the elements inserted into it to its container; a selection does not.
  /// </summary>
  public sealed class ElementCollection : ISuspendableObservableCollection, INotifyCollectionChanged, IDisposable
  {
    private readonly BulkObservableCollection<ArcGIS.Desktop.Mapping.IElement> _elements = new BulkObservableCollection<ArcGIS.Desktop.Mapping.IElement>();
    private readonly bool _isOwner;
    private IElementContainer _container;
    private IReadOnlyList<ArcGIS.Desktop.Mapping.IElement> _flattened;

    public ElementCollection(bool isOwner)
    {
      _isOwner = isOwner;
      _elements.CollectionChanged += OnElementsChanged;
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    public bool IsNotificationSuspended
    {
      get => _elements.IsNotificationSuspended;
      set => _elements.IsNotificationSuspended = value;
    }

    /// <summary>
    /// Fills the collection with the elements that the CIM elements describe, made in the
    /// container by the registered element factory; null elements leave it empty.
    /// </summary>
    public void Populate(CIMElement[] cimElements, IElementContainer container)
    {
      _container = container;
      using (new AutoSuspendNotification(_elements))
      {
        _elements.Clear();
        var factory = ElementFactoryComponent.Current;
        if (cimElements == null || factory == null)
          return;
        foreach (var cimElement in cimElements)
        {
          var element = factory.SyncCreateElement(cimElement, container);
          if (element != null)
            _elements.Add(element);
        }
      }
    }

    public IReadOnlyList<ArcGIS.Desktop.Mapping.IElement> GetElements() => _elements.ToList();

    /// <summary>Every element at any depth, each group before its own elements.</summary>
    public IReadOnlyList<ArcGIS.Desktop.Mapping.IElement> GetFlattenedElements() => _flattened ??= Flatten(_elements).ToList();

    public ArcGIS.Desktop.Mapping.IElement FindElement(string elementName, bool recurse = true)
    {
      var elements = recurse ? GetFlattenedElements() : _elements;
      return elements.FirstOrDefault(element => element.Name == elementName);
    }

    public void RemoveElement(string elementName, bool recurse = true)
    {
      var element = _elements.FirstOrDefault(e => e.Name == elementName);
      if (element != null)
      {
        _elements.Remove(element);
        return;
      }
      if (!recurse)
        return;
      foreach (var group in _elements.OfType<IElementContainer>())
      {
        if (group.FindElement(elementName, true) == null)
          continue;
        group.RemoveElement(elementName, true);
        SetCacheDirty();
        return;
      }
    }

    public void MoveElement(string elementName, int newIndex)
    {
      var element = _elements.FirstOrDefault(e => e.Name == elementName);
      if (element == null)
        return;
      int oldIndex = _elements.IndexOf(element);
      newIndex = Math.Max(0, Math.Min(newIndex, _elements.Count - 1));
      if (oldIndex != newIndex)
        _elements.Move(oldIndex, newIndex);
    }

    /// <summary>Inserts the element at the index; a negative or too large index appends it.</summary>
    public void InsertElement(ArcGIS.Desktop.Mapping.IElement element, int index = -1)
    {
      if (element == null)
        return;
      if (index < 0 || index > _elements.Count)
        _elements.Add(element);
      else
        _elements.Insert(index, element);
      if (_isOwner && _container != null)
        ElementFactoryComponent.Current?.SyncInsertElement(_container, element);
    }

    /// <summary>Inserts the elements, each at its index when indices are given, else after the others.</summary>
    public void InsertElements(ArcGIS.Desktop.Mapping.IElement[] elements, int[] indices = null)
    {
      if (elements == null)
        return;
      for (int i = 0; i < elements.Length; i++)
        InsertElement(elements[i], indices != null && i < indices.Length ? indices[i] : -1);
    }

    public void ClearElements() => _elements.Clear();

    /// <summary>Forgets what the collection worked out from its elements (the flattened list).</summary>
    public void SetCacheDirty() => _flattened = null;

    public void Dispose()
    {
      _elements.CollectionChanged -= OnElementsChanged;
      _elements.Clear();
    }

    private void OnElementsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      SetCacheDirty();
      CollectionChanged?.Invoke(this, e);
    }

    private static IEnumerable<ArcGIS.Desktop.Mapping.IElement> Flatten(IEnumerable<ArcGIS.Desktop.Mapping.IElement> elements)
    {
      foreach (var element in elements)
      {
        yield return element;
        if (element is IElementContainer group)
        {
          foreach (var child in group.GetFlattenedElements())
            yield return child;
        }
      }
    }
  }
}
