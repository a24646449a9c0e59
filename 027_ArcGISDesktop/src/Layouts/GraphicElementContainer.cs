using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using MD = ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts
{
	/// <summary>
	/// Provides access to the Element Graphics on the active layout and allows modifications.
	/// </summary>
	public sealed class GraphicElementContainer
	{
		/// <summary>
		/// Internal so add-ins get the container from the framework and cannot create one directly.
		/// </summary>
		internal GraphicElementContainer() { }

		#region Internal Implementation
		internal IElementContainerInternal GetContainer()
		{
			// Reads the active view's own container. This is used for selection and can be null
			// when no element view is active.
			return LayoutsModule.ActiveElementView?.ElementContainerInternal;
		}

		internal IElementContainerInternal GetContainerForAddingGraphics()
		{
			// Resolves a container that can take new graphics. The CanCreateGraphicElement comment
			// says a Map view may be turned into a Layout view here.
			return ElementUtil.GetElementContainer(LayoutsModule.ActiveElementView) as IElementContainerInternal;
		}
		#endregion

		#region ILayoutElementContainerEdit Members
		/// <summary>
		///  Indicates whether a layout graphic element can be created.
		/// </summary>
		/// <returns>True if the Layout View is active or if one can be made active.</returns>
		public bool CanCreateGraphicElement()
		{
			// Might be either a Layout or Map view that can be made into a Layout view
			return GetContainerForAddingGraphics() != null;
		}

		/// <summary>
		/// Get the  top-level graphic elements in the active layout view in z order.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <returns>An empty array if there are no graphics or no active view. The top element is found at index zero in the returned array.</returns>
		public IReadOnlyList<Element> GetElements()
		{
			// No container (no active view) gives an empty list. OfType drops anything that is not an
			// Element.
			return (GetContainerForAddingGraphics() as IElementCollectionInternal)?.Elements.OfType<Element>().ToList() ?? new List<Element>();
		}

		/// <summary>
		/// Get all the top-level and group graphic elements in the active layout view as a flattened list in z order.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <returns>An empty array if there are no graphics or no active view. The top element is found at index zero in the returned array.</returns>
		public IReadOnlyList<Element> GetElementsAsFlattenedList()
		{
			return (GetContainerForAddingGraphics() as IElementCollectionInternal)?.FlattenedElements.OfType<Element>().ToList() ?? new List<Element>();
		}

		/// <summary>
		/// Gets all of the selected graphic elements in the active layout view.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		public IReadOnlyList<Element> GetSelectedElements()
		{
			// A null selection collection gives an empty list rather than null.
			return (GetContainer()?.SelectedElementCollection?.Cast<Element>()?.ToList()) ?? new List<Element>();
		}

		/// <summary>
		/// Clears all selected graphic elements in the active layout view.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <remarks>This method calls <see cref="ArcGIS.Desktop.Internal.Mapping.View.ClearElementSelection()"/> which requires the <see cref="ArcGIS.Desktop.Internal.Mapping.View.CanClearElementSelection"/> property to
		/// return true.</remarks>
		public void ClearElementSelection()
		{
			var view = LayoutsModule.ActiveElementView;
			// Clearing depends on the view reporting that it can be cleared. Otherwise nothing
			// happens.
			if (view?.CanClearElementSelection == true)
			{
				view?.ClearElementSelection();
			}
		}

		/// <summary>
		/// Select all elements in the active layout view.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <remarks>This method calls <see cref="ArcGIS.Desktop.Internal.Mapping.View.SelectAllElements()"/> which requires the
		/// <see cref="ArcGIS.Desktop.Internal.Mapping.View.ExecuteElementSelectionGeometry(int,string, bool,bool,bool, MD.SelectionCombinationMethod)"/> method
		/// to raise the <see cref="ArcGIS.Desktop.Mapping.Events.LayoutElementSelectionChangedEvent"/> event.</remarks>
		public void SelectAllElements()
		{
			LayoutsModule.ActiveElementView?.SelectAllElements();
		}

		/// <summary>
		/// Select a graphic element in the active layout view.
		/// </summary>
		/// <param name="element">The graphic element to select.</param>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <remarks>The <see cref="ArcGIS.Desktop.Layouts.ElementsSelectedEventArgs"/> event will fire after the
		/// selection has been made.</remarks>
		public void SelectElement(Element element)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			SelectElements(new List<Element> { element });
		}

		/// <summary>
		/// Select one or more graphic elements in the active layout view.
		/// </summary>
		/// <param name="elements">The graphic elements to select.</param>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <remarks>The <see cref="ArcGIS.Desktop.Layouts.ElementsSelectedEventArgs"/> event will fire after the
		/// selection has been made.</remarks>
		public void SelectElements(IReadOnlyList<Element> elements)
		{
			var view = GetContainer();
			// Elements are filtered before being selected by name, so selection goes by element
			// name and not by reference.
			var filtered_elements = ElementUtil.FilterMultilevel(elements);
			// The selection is replaced by the names passed in here.
			view?.SelectElements(filtered_elements.Select(e => e.Name).ToArray(), true, true);
		}

		/// <summary>
		/// Selects layout elements by map geometry.
		/// </summary>
		/// <param name="geometry">The map geometry.</param>
		/// <param name="method">How should this selection set be combined with the existing selection set.</param>
		/// <param name="isWhollyWithin">Use whole symbol?</param>
		/// <exception cref="ArgumentException">Geometry cannot be null or empty.</exception>
		public void SelectElements(Geometry geometry, MD.SelectionCombinationMethod method, bool isWhollyWithin)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			if (geometry == null || geometry.IsEmpty)
				throw new ArgumentException("Geometry cannot be null or empty.");

			// The geometry always counts as screen-based. Only the spatial reference check changes
			// for map views.
			bool is_screen = true;
			bool is_srScreen = true;
			var view = LayoutsModule.ActiveElementView;
			if (view is MapViewInternal map_view)
			{
				// For map views, whether the spatial reference is the screen coordinate system is
				// worked out from the geometry. Other views keep true.
				is_srScreen = map_view.IsScreenCoordinateSystem(geometry.SpatialReference);
			}
			// The -1 is passed as is. A null active view makes this call do nothing.
			view?.ExecuteElementSelectionGeometry(-1, geometry.ToXml(), isWhollyWithin, is_srScreen, is_screen, method);
		}

		/// <summary>
		/// Unselect a graphic element in the active layout view.
		/// </summary>
		/// <param name="element">The graphic element to unselect.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="element"/> is null.</exception>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <remarks>To begin building a new graphic element selection, call <see cref="ClearElementSelection"/> and then
		/// call <see cref="SelectElement(Element)"/>.</remarks>
		public void UnSelectElement(Element element)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			UnSelectElements(new List<Element> { element });
		}

		/// <summary>
		/// Unselect one or more graphic elements in the active layout view.
		/// </summary>
		/// <param name="elements">The graphic elements to unselect.</param>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <remarks>To begin building a new graphic element selection, call <see cref="ClearElementSelection"/> and then
		/// call <see cref="M:SelectElements(IReadOnlyList{Element})"/>.</remarks>
		public void UnSelectElements(IEnumerable<Element> elements = null)
		{
			// With nothing selected, there is nothing to unselect, even when a list is passed.
			IReadOnlyList<Element> selected = GetSelectedElements();
			if (selected.Count() == 0)
				return;

			// A null list means unselect everything.
			if (elements == null)
			{
				ClearElementSelection();
				return;
			}

			var view = GetContainer();

			var unsel = ElementUtil.FilterMultilevel(elements).Select(e => e.Name).ToList();

			// Unselecting is done by reselecting the remaining names, because the service only
			// sets a selection. If names repeat, every element with an excluded name drops out.
			var names = selected.Select(e => e.Name).Where(sel_name => !unsel.Contains(sel_name));
			view.SelectElements(names.ToArray(), true, true);
		}

		/// <summary>
		/// Find a graphic element in the active layout view given the name of the element.
		/// </summary>
		/// <param name="elementName">The element name of the graphic to find.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="elementName"/> is null or empty.</exception>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <returns>The located element or null if the element could not be found.</returns>
		/// <remarks>The search includes elements in groups.</remarks>
		public Element FindElement(string elementName)
		{
			LayoutUtil.EnsureWorkerThread();
			if (string.IsNullOrEmpty(elementName))
				throw new ArgumentNullException(nameof(elementName));

			// Passing true makes the search reach into groups, as the remarks say.
			return (GetContainerForAddingGraphics() as IElementCollectionInternal)?.FindElement(elementName, true) as Element;
		}

		/// <summary>
		/// Find graphic elements in a layout view given the element names.
		/// </summary>
		/// <param name="elementNames">The element names of the graphic elements to find.</param>
		/// <exception cref="System.ArgumentException"><paramref name="elementNames"/> is null.</exception>
		/// <returns>Matching elements found by name.</returns>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <remarks>Although empty strings are not an allowed element name, there is no harm in including one in the <i>elementNames</i> string
		/// enumerable. Empty strings are ignored. Matches include elements in groups.</remarks>
		public IList<Element> FindElements(IEnumerable<string> elementNames)
		{
			LayoutUtil.EnsureWorkerThread();
			if (elementNames == null)
				throw new ArgumentException(nameof(elementNames));

			// An empty list returns early and skips the container lookup.
			if (!elementNames.Any())
				return new List<Element>();

			var flattened_elements_list = (GetContainerForAddingGraphics() as IElementCollectionInternal)?.FlattenedElements.OfType<Element>().ToList() ?? new List<Element>();
			// Elements are matched by exact name. The input is enumerated again for every element,
			// so a lazy sequence is evaluated many times.
			return flattened_elements_list.Where(e => elementNames.Any(name => name == e.Name)).ToList();
		}

		/// <summary>
		/// Remove a graphic element from the active layout view.
		/// </summary>
		/// <param name="element">The graphic element to be removed.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="element"/> is null.</exception>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		public void RemoveElement(Element element)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			RemoveElements(new List<Element> { element });
		}

		/// <summary>
		/// Remove all graphic elements from the active layout view.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thread on which method is invoked is not the GUI thread.</exception>
		/// <remarks>If there are no graphic elements in the active view or the active view is null, nothing happens.</remarks>
		public void RemoveElements(IEnumerable<Element> elements = null)
		{
			LayoutUtil.EnsureWorkerThread();
			var view = GetContainerForAddingGraphics();
			var container = (view as IElementCollectionInternal);

			// No container (no active view) returns early. With Elements null, the comparison is
			// false and execution carries on; an empty collection returns early.
			if (container == null || container.Elements?.Count() == 0)
				return;

			// A null argument deletes every top-level element. A given list is filtered first.
			var elements_to_delete = elements == null ? container.Elements.Cast<Element>() : ElementUtil.FilterMultilevel(elements);
			// Deleting through an operation on the view's OperationManager makes the deletion
			// undoable.
			var op = new ArcGIS.Desktop.Internal.Layouts.Operations.DeleteElementsOperation(view as ArcGIS.Desktop.Mapping.IElementContainer, elements_to_delete.Select(e => e.Name).ToArray());
			view.OperationManager.Do(op);
		}
		#endregion
	}
}
