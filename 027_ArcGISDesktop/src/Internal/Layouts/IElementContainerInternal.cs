using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Layouts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// Container of layout elements; names identify elements, and lookups can descend into
  /// sub-groups.
  /// </summary>
  internal interface IElementContainerInternal
  {
    /// <summary>
    /// Gets the sub elements in this group and all sub groups.
    /// </summary>
    BulkObservableCollection<Element> InternalElements { get; }

    /// <summary>
    /// Returns all elements in this container and all sub-containers' elements.
    /// </summary>
    List<Element> GetFlattenedElements();

    /// <summary>
    /// Finds an element using it's name. In groups, finds subelements by their name.
    /// </summary>
    Element FindElement(string elementName, bool recurse = true);
    /// <summary>
    /// Finds an element using it's name. In groups, finds subelements by their name.
    /// </summary>
    Element FindElement(string elementName, ref int indexInContainer, bool recurse = true);
    /// <summary>
    /// Finds an element using it's name and remove it. In groups, removes subelements by their name.
    /// </summary>
    Element RemoveElement(string elementName, bool recurse = true);

    /// <summary>
    /// Moves the element within the collection.
    /// </summary>
    void MoveElement(string elementName, int newIndex);

    /// <summary>
    /// Inserts an element; index -1 implies end of container.
    /// </summary>
    void InsertElement(Element element, int index = -1);

    /// <summary>
    /// Removes all elements.
    /// </summary>
    void ClearElements();
  }
}
