using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// Holds the top-level elements of a container; nested groups are reached through
  /// IElementContainerInternal.
  /// </summary>
  public class ElementContainer : PropertyChangedBase, IElementContainerInternal
  {
    protected BulkObservableCollection<Element> _elements = new BulkObservableCollection<Element>();

    internal bool IsNotificationSuspended
    {
      get { return _elements.IsNotificationSuspended; }
      set { _elements.IsNotificationSuspended = value; }
    }

    internal void ForceNotification()
    {
      _elements.ForceNotification();
    }

    internal IEnumerable<T> GetFlattenedElements<T>()
    {
      // Works on a copy of the collection so changes made during enumeration do not break the
      // walk.
      return GetFlattenedElements<T>(new List<Element>(_elements));
    }

    internal static IEnumerable<T> GetFlattenedElements<T>(IList elements)
    {
      var flattenedList = new List<Element>();
      Flatten(elements, flattenedList);
      return flattenedList.OfType<T>();
    }

    /// <summary>
    /// Depth-first pre-order: each element is added before its children, so a group precedes its
    /// members.
    /// </summary>
    internal static void Flatten(IList elements, IList flattenedElements)
    {
      foreach (var element in elements)
      {
        if (element is Element)
          flattenedElements.Add(element);

        var container = element as IElementContainerInternal;
        if (container != null)
          Flatten((container as IElementContainerInternal).InternalElements.ToList(), flattenedElements);
      }        
    }

    internal void Populate(CIMElement[] elements, IElementContainerInternal container, Layout layout)
    {
      foreach (var cimElement in elements)
      {
        // Elements the factory cannot create are skipped, so the collection can hold fewer items
        // than the CIM array.
        var element = ElementFactory.Create(cimElement, container, layout);
        if (element != null)
          _elements.Add(element);
      }
    }

    #region private IElementContainerInternal explicit implementation

    BulkObservableCollection<Element> IElementContainerInternal.InternalElements
    {
      get
      {
        return _elements;
      }
    }

    /// <summary>
    /// Get all Elements in the full hierarchy, This include elements within a group and nested groups 
    /// </summary>
    /// <returns></returns>
    List<Element> IElementContainerInternal.GetFlattenedElements()
    {
      var flattenedList = new List<Element>();
      Flatten(new List<Element>(_elements), flattenedList);
      return flattenedList;
    }

    /// <summary>
    /// Search the Floorplan element collection for the element with the specified name
    /// </summary>
    /// <param name="elementName"></param>
    /// <returns></returns>
    Element IElementContainerInternal.FindElement(string elementName, bool recurse)
    {
      if (String.IsNullOrEmpty(elementName))
        return null;

      var elementList = new List<Element>(_elements);
      if (recurse)
        elementList = ((IElementContainerInternal)this).GetFlattenedElements();

      for (int i = 0; i < elementList.Count; i++ )
      {
        var element = elementList[i];
        if (element == null)
          continue;

        // Name comparison is case-sensitive; with duplicate names the first in flattened order
        // wins.
        if (element.Name.Equals(elementName))
          return element;
      }

      return null;
    }

    /// <summary>
    /// Search the Floorplan element collection for the element with the specified name
    /// </summary>
    /// <param name="elementName"></param>
    /// <returns></returns>
    Element IElementContainerInternal.FindElement(string elementName, ref int indexInContainer, bool recurse)
    {
      if (string.IsNullOrEmpty(elementName))
        return null;

      // Unlike the other overload this does not skip null entries, so a null element here throws.
      var elements = new List<Element>(_elements);
      for (int i = 0; i < elements.Count; i++)
      {
        var element = elements[i];
        if (element.Name == elementName)
        {
          // The index is relative to whichever container held the match, not to this one, when the
          // match is nested.
          indexInContainer = i;
          return element;
        }

        var container = element as IElementContainerInternal;
        if (container != null && recurse)
        {
          //Search for elements in container
          var insideElement = container.FindElement(elementName, ref indexInContainer, recurse);
          if (insideElement != null)
            return insideElement;
        }
      }

      return null;
    }

    /// <summary>
    /// Search the Floorplan element collection for the element and remove it
    /// </summary>
    /// <param name="elementName"></param>
    /// <returns></returns>
    Element IElementContainerInternal.RemoveElement(string elementName, bool recurse)
    {
      return RemoveElement(elementName, recurse);
    }

    /// <summary>
    /// Remove the element from the ObservableCollection
    /// Virtual method to allow GroupElement to remove its own element
    /// </summary>
    /// <param name="elementName"></param>
    /// 
    /// <returns></returns>
    protected virtual Element RemoveElement(string elementName, bool recurse)
    {
      int indexInContainer = -1;
      var element = ((IElementContainerInternal)this).FindElement(elementName, ref indexInContainer, recurse);
      if (element == null)
        return null;

      // A nested match's index refers to its own container, so the group that holds it removes it.
      if (indexInContainer < 0 || _elements.Count() <= indexInContainer || !ReferenceEquals(_elements[indexInContainer], element))
      {
        foreach (var container in new List<Element>(_elements).OfType<IElementContainerInternal>())
        {
          var removed = container.RemoveElement(elementName, recurse);
          if (removed != null)
            return removed;
        }
        return null;
      }

      _elements.RemoveAt(indexInContainer); //now we can just remove however deeply the element is placed
      return element;
    }

    /// <summary>
    /// Move the element to the new index
    /// </summary>
    /// <param name="elementName"></param>
    /// <param name="newIndex"></param>
    void IElementContainerInternal.MoveElement(string elementName, int newIndex)
    {
      var index = -1;
      var element = (this as IElementContainerInternal).FindElement(elementName, ref index, false);
      if (element == null)
        return;
      // A newIndex outside the collection makes Move throw; only the top level is searched.
      _elements.Move(index, newIndex);
    }

    /// <summary>
    /// Inserts the Element through the virtual InsertElement
    /// </summary>
    void IElementContainerInternal.InsertElement(Element element, int index)
    {
      InsertElement(element, index);
    }

    /// <summary>
    /// Inserts the Element into this container
    /// Set index to -1 to just add at the end of the collection
    /// </summary>
    protected virtual void InsertElement(Element element, int index = -1)
    {
      // Negative or past-the-end indexes append, so -1 and Count both add at the end.
      if (index < 0 || index >= _elements.Count)
        _elements.Add(element);
      else
        _elements.Insert(index, element);
    }

    /// <summary>
    /// Clear the Element list
    /// </summary>
    void IElementContainerInternal.ClearElements()
    {
      _elements.Clear();
    }

    #endregion private IElementContainerInternal explicit implementation
  }
}
