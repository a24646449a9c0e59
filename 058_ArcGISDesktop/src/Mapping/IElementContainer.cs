using System.Collections.Generic;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Provides access to the children of a graphic container.</summary>
  /// <remarks>
  ///	<para>
  /// Implemented by containers which can contain graph elements. Allows the user 
  /// to iterate through all the graph elements contained within this container.
  /// </para>
  /// </remarks>
  public interface IElementContainer
  {
	#region Remove/Move/Insert GraphElementses
    /// <summary>
    /// Gets a list of elements in this container.
    /// </summary>
    /// <returns>The elements in the container (possibly an empty list).</returns>
	IReadOnlyList<IElement> GetElements();

    /// <summary>
    /// Gets a list of elements in this container including the element's in groups.
    /// </summary>
    /// <returns>The flattened list of elements in the container (possibly an empty list).</returns>
    IReadOnlyList<IElement> GetFlattenedElements();

	/// <summary>
	/// Gets a graph element by name.
	/// </summary>
	/// <param name="elementName">Name of the element.</param>
	/// <param name="recurse">Whether to recuresively search nested groups.</param>
	/// <returns>The first matching element; null if not found</returns>
    IElement FindElement(string elementName, bool recurse = true);

    /// <summary>
    /// Removes an element from the container by name (and optionally from nested groups).
    /// </summary>
    /// <param name="elementName">Name of the element to remove.</param>
	/// <param name="recurse">Whether to recuresively remove from nested groups.</param>
	void RemoveElement(string elementName, bool recurse = true);

    /// <summary>
    /// Move element(s) in the container to a new location in the z-order based on name.
    /// </summary>
    /// <param name="elementName">Name of the element to move.</param>
    /// <param name="newIndex">The target index in the container's z-order.</param>
	/// <exception cref="System.ArgumentOutOfRangeException">The index is not valid.</exception>
	void MoveElement(string elementName, int newIndex);

	/// <summary>
	/// Inserts a new element into the container in the z-order.
	/// </summary>
	/// <param name="element">The element to insert.</param>
	/// <param name="index">The z-order index.</param>
    void InsertElement(IElement element, int index = -1);

    /// <summary>
    /// Remove all elements from container.
    /// </summary>
    void ClearElements();
	#endregion

	#region Selection
	/// <summary>
	/// Selects the elements matching the specified names.
	/// </summary>
	/// <param name="names"> The set of element names to select.</param>
	/// <param name="syncViewer">True to synchronize the selected elements to the MapView; false otherwise.</param>
	/// <param name="syncTOC">True to synchronize the selected elements to the TOC; false otherwise.</param>
	void SelectElements(IEnumerable<string> names, bool syncViewer = true, bool syncTOC = true);

	/// <summary>
	/// Selects the elements whose anchor point is within the specifed geometry.
	/// </summary>
	/// <param name="geometry">The geometry in which element anchor points must fall.</param>
	/// <param name="method">The selection method for the elements (New or Add).</param>
	/// <param name="isWhollyWithin">Whether the entire element must be within the specified geometry in order to be included in the selection.</param>
    void SelectElements(Geometry geometry,
      SelectionCombinationMethod method, bool isWhollyWithin);

    /// <summary>
    /// Unselects elements in the map. Only selected elements will be deselected by calling this function.
    /// </summary>
    /// <param name="names">The set of element names to unselect.</param>
    /// <param name="syncViewer">True to synchronize the unselected elements to the MapView; false otherwise.</param>
    /// <param name="syncTOC">True to synchronize the unselected elements to the TOC; false otherwise.</param>
    void UnselectElements(IEnumerable<string> names, bool syncViewer = true, bool syncTOC = true);

    /// <summary>
    /// Gets all selected elements in this map.
    /// </summary>
    /// <returns>The selected elements in the container (possibly an empty list).</returns>
    IReadOnlyList<IElement> GetSelectedElements();

    #endregion
  }
}
