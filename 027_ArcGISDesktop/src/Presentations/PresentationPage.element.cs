using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Presentations;
using PresentationUtils = ArcGIS.Desktop.Internal.Presentations.PresentationUtils;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Presentations
{
	// Element management
	public partial class PresentationPage
	{
		#region element ops
		/// <summary>
		/// Returns true if the element can be brought forward in Z-order
		/// </summary>
		/// <param name="element"></param>
		public bool CanBringForward(Element element)
		{
			if (element == null || ElementContainer == null)
				return false;

			// A single element is wrapped in an array and handled by the collection overload.
			return this.CanBringForward(new[] { element });
		}
		/// <summary>
		/// Returns true if the elements can be brought forward in Z-order
		/// </summary>
		/// <param name="elements"></param>
		public bool CanBringForward(IEnumerable<Element> elements)
		{
			if (elements == null || elements.Count() == 0 || ElementContainer == null)
				return false;

			try
			{
				// Any verification failure becomes false, so a query never throws for elements
				// from another page.
				PresentationUtils.VerifyElements(this, elements, false);
			}
			catch (Exception)
			{
				return false;
			}
			return ElementContainer.CanBringForward(elements);
		}
		/// <summary>
		/// Returns true if the element can be sent backward in Z-order
		/// </summary>
		/// <param name="element"></param>
		public bool CanSendBackward(Element element)
		{
			if (element == null || ElementContainer == null)
				return false;

			return this.CanSendBackward(new[] { element });
		}
		/// <summary>
		/// Returns true if the elements can be sent backward in Z-order
		/// </summary>
		/// <param name="elements"></param>
		public bool CanSendBackward(IEnumerable<Element> elements)
		{
			if (elements == null || elements.Count() == 0 || ElementContainer == null)
				return false;

			try
			{
				PresentationUtils.VerifyElements(this, elements, false);
			}
			catch (Exception)
			{
				return false;
			}

			return ElementContainer.CanSendBackward(elements);
		}

		/// <summary>
		/// Raises an element by one step in the Z-order.
		/// </summary>
		/// <param name="element">The element to bring forward one step in Z-order.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="element"/> is null.</exception>
		public void BringToFront(Element element)
		{
			// The message says null or empty, but for a single element only null is rejected here.
			if (element == null)
				throw new ArgumentException("element cannot be null or empty");
			this.BringToFront(new[] { element });
		}

		/// <summary>
		/// Raises the elements by one step in the Z-order.
		/// </summary>
		/// <param name="elements">The elements to bring forward one step in Z-order.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="elements"/> is null or empty.</exception>
		public void BringToFront(IEnumerable<Element> elements)
		{
			// Null or empty input is a caller error and throws. A missing container is a no-op
			// instead.
			if (elements == null || elements.Count() == 0)
				throw new ArgumentException("elements cannot be null or empty");
			if (ElementContainer == null)
				return;
			// The thread check comes before verification and before the Z-order change, both of
			// which touch CIM state.
			LayoutUtil.EnsureCIMThread();

			// Elements must belong to this page; verification throws otherwise and nothing is
			// moved.
			PresentationUtils.VerifyElements(this, elements, false);
			ZOrderHelper.BringToFront(ElementContainer, elements);
		}

		/// <summary>
		/// Raises an element by one step in the Z-order.
		/// </summary>
		/// <param name="element">The element to bring forward one step in Z-order.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="element"/> is null.</exception>
		public void BringForward(Element element)
		{
			if (element == null)
				throw new ArgumentException("element cannot be null or empty");
			this.BringForward(new[] { element });
		}

		/// <summary>
		/// Raises the elements by one step in the Z-order.
		/// </summary>
		/// <param name="elements">The elements to bring forward one step in Z-order.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="elements"/> is null or empty.</exception>
		public void BringForward(IEnumerable<Element> elements)
		{
			if (elements == null || elements.Count() == 0)
				throw new ArgumentException("elements cannot be null or empty");
			if (ElementContainer == null)
				return;
			LayoutUtil.EnsureCIMThread();

			PresentationUtils.VerifyElements(this, elements, false);
			ZOrderHelper.BringForward(ElementContainer, elements);
		}

		/// <summary>
		/// Lowers an element to the bottom of the Z-order.
		/// </summary>
		/// <param name="element">The element to send to the back of the Z-order.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="element"/> is null.</exception>
		public void SendToBack(Element element)
		{
			if (element == null)
				throw new ArgumentException("element cannot be null or empty");
			this.SendToBack(new[] { element });
		}

		/// <summary>
		/// Lowers the elements to the bottom of the Z-order.
		/// </summary>
		/// <param name="elements">The elements to send to the back of the Z-order.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="elements"/> is null or empty.</exception>
		public void SendToBack(IEnumerable<Element> elements)
		{
			if (elements == null || elements.Count() == 0)
				throw new ArgumentException("elements cannot be null or empty");
			if (ElementContainer == null)
				return;
			LayoutUtil.EnsureCIMThread();

			PresentationUtils.VerifyElements(this, elements, false);
			ZOrderHelper.SendToBack(ElementContainer, elements);
		}

		/// <summary>
		/// Lowers an element by one step in the Z-order.
		/// </summary>
		/// <param name="element">The element to send backward one step in Z-order.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="element"/> is null.</exception>
		public void SendBackward(Element element)
		{
			if (element == null)
				throw new ArgumentException("element cannot be null or empty");
			this.SendBackward(new[] { element });
		}

		/// <summary>
		/// Lowers the elements by one step in the Z-order.
		/// </summary>
		/// <param name="elements">The elements to send backwads by one step in the Z-order.</param>
		/// <exception cref="ArgumentException">Thrown if <paramref name="elements"/> is null or empty.</exception>
		public void SendBackward(IEnumerable<Element> elements)
		{
			if (elements == null || elements.Count() == 0)
				throw new ArgumentException("elements cannot be null or empty");
			if (ElementContainer == null)
				return;
			LayoutUtil.EnsureCIMThread();

			PresentationUtils.VerifyElements(this, elements, false);
			ZOrderHelper.SendBackward(ElementContainer, elements);
		}

		/// <summary>
		/// Creates elements at the root level of the element heirarchy.
		/// This will destroy any existing unit definitions allowing direact editing of the element container.
		/// </summary>
		/// <param name="elements">The elements to copy.</param>
		/// <exception cref="InvalidOperationException">Thrown if the specified elements have no container, or 
		/// the container has an invalid element URI.</exception>
		public IReadOnlyList<Element> CopyElements(IEnumerable<Element> elements)
		{
			return CopyElements(null, elements);
		}

		/// <summary>
		/// Creates elements within the specified group.
		/// This will destroy any existing unit definitions allowing direact editing of the element container.
		/// </summary>
		/// <param name="group">The group element parent to copy the new elements to.</param>
		/// <param name="elements">The elements to copy.</param>
		/// <exception cref="InvalidOperationException">Thrown if the specified elements have no container, or 
		/// the container has an invalid element URI.</exception>
		public IReadOnlyList<Element> CopyElements(GroupElement group, IEnumerable<Element> elements)
		{
			LayoutUtil.EnsureCIMThread();

			// No input gives an empty list rather than an exception.
			if (elements == null || elements.Count() == 0)
				return new List<Element>();
			// The source container is taken from the first element. Verification then requires all
			// elements to share it.
			var host = elements.First().Container as IElementContainerInternal;
			var graphicsLayer = ElementContainer;
			try
			{
				if (host == null || graphicsLayer == null)
					throw new ArgumentException("elements must belong to a valid presentation page");

				PresentationUtils.VerifyElements(host, elements, false);
				// FilterMultilevel is applied before the names are taken, so each element is
				// serialized only once, whether it is named directly or sits inside a named group.
				var elementNames = ElementUtil.FilterMultilevel(elements).Select(e => e.Name)?.ToArray();
				if (group != null)
					PresentationUtils.VerifyElements(this, new[] { group }, false);

				// First, have elements serialized from the very same source.
				var payloads = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(),
						host.URI, elementNames,
						ServiceContracts.SerializationFlags.complete);
				// An empty serialization result means none of the names resolved.
				if (payloads?.Any() != true)
					throw new ArgumentException("specify valid element names");

				var copies = LayoutsModule.ElementService.InsertElements(Project.Current.GetID(),
					graphicsLayer.URI, payloads, group?.Name, null, true, LayoutsModule.GetActiveMapScale());

				// Copies are matched by name against the flattened list of this page's layer,
				// where the copies land.
				return (graphicsLayer as IElementContainer).GetFlattenedElements().OfType<Element>().Where(
							e => copies.Any(c => string.Compare(c, e.Name) == 0)).ToList();
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				// COM failures that stand for the graphics element limit become a readable
				// exception; any other COM error is rethrown unchanged.
				Exception excep = LayoutExceptionTranslator.TranslateGraphicLimitException(e, graphicsLayer);
				if (excep != null)
					throw excep;
				throw;
			}
		}

		/// <summary>
		/// Elements combined into a group.  The first element in the list will be the lowest.
		/// </summary>
		/// <param name="elements">The list of elements to group together.</param>
		/// <returns>The group element.</returns>
		/// <exception cref="System.ArgumentException">Thrown if <paramref name="elements"/> is either null or empty, or 
		/// if elements do not belong to the host page or container, or elements are not at the top level (e.g, nested)</exception>
		public GroupElement GroupElements(IEnumerable<Element> elements)
		{
			LayoutUtil.EnsureCIMThread();
			var container = ElementContainer;
			if (container == null)
				throw new ArgumentException("elements must belong to a valid presentation page");
			GroupElement groupElement = null;

			if (elements == null || elements.Count() == 0)
				throw new ArgumentException("elements cannot be null or empty");

			// Passing true requires top-level elements; nested ones make verification throw before
			// anything changes.
			PresentationUtils.VerifyElements(this, elements, true);

			// Notifications stay suspended until the operation completes, so observers see one
			// change, not one per moved element.
			using (var an = new AutoSuspendNotification(container))
			{
				var operation = new GroupElementsOperation(container, elements.ToArray(), true);
				// The group is looked up only when the operation succeeds. A refused operation
				// returns null.
				if (((IElementContainerInternal)container).OperationManager.Do(operation))
					groupElement = (container as IElementContainer).FindElement(operation.NewElementName, true) as GroupElement;
			}
			return groupElement;
		}

		/// <summary>
		/// Move the element to the root level and remove the group.
		/// </summary>
		/// <param name="group">The group element to ungroup.</param>
		public void UnGroupElement(GroupElement group)
		{
			if (group == null)
				throw new ArgumentException("group cannot be null or empty");

			UnGroupElements(new[] { group });
		}

		/// <summary>
		/// Move the group elements to the root level and remove the groups.
		/// </summary>
		/// <param name="groups">List of group elements to break apart and remove.  Nested groups will be moved to the root level</param>
		public void UnGroupElements(IEnumerable<GroupElement> groups)
		{
			LayoutUtil.EnsureCIMThread();
			var container = ElementContainer;
			if (groups == null || groups.Count() == 0)
				throw new ArgumentException("groups cannot be null or empty");

			// Groups must sit at the top level of this page.
			PresentationUtils.VerifyElements(this, groups, true);

			using (var an = new AutoSuspendNotification(container))
			{
				var operation = new UngroupElementsOperation(container, groups.ToArray());
				((IElementContainerInternal)container).OperationManager.Do(operation);
			}
		}

		/// <summary>
		/// Deletes the specified element from the parent container.
		/// </summary>
		/// <param name="element">The element to delete.</param>
		public void DeleteElement(Element element)
		{
			if (element == null)
				return;
			DeleteElements(new[] { element });
		}

		/// <summary>
		/// Deletes all elements specified by the predicate.
		/// </summary>
		/// <param name="predicate">Method to test element to determine whether to delete.</param>
		public void DeleteElements(Func<Element, bool> predicate)
		{
			if (ElementContainer == null)
				return;
			LayoutUtil.EnsureCIMThread();

			// The predicate is tested only on root-level elements, so nested elements are never
			// matched on their own.
			var elements = ElementContainer.GetElements().Cast<Element>().Where(predicate);
			if (!elements.Any())
				return;
			DeleteElements(elements);
		}

		/// <summary>
		/// Deletes the specified elements from the host.
		/// If elements contain groups then all elements in the group will be deleted as well.
		/// If elements are null then all elements at the root level will be deleted.
		/// </summary>
		/// <param name="elements">The list of elements to delete.</param>
		public void DeleteElements(IEnumerable<Element> elements = null)
		{
			LayoutUtil.EnsureCIMThread();

			var container = ElementContainer;
			var host = ElementContainer as IElementContainer;
			// An empty page returns at once, even when elements were passed.
			if (host == null || host.GetElements()?.Count() == 0)
				return;

			IEnumerable<Element> delElements = null;

			if (elements != null)
			{
				PresentationUtils.VerifyElements(this, elements, false);
				// FilterMultilevel keeps children out of the list when their group is also listed,
				// so no name is deleted twice.
				delElements = ElementUtil.FilterMultilevel(elements);
			}
			else
				delElements = host.GetElements().Cast<Element>();
			var operation = new DeleteElementsOperation(container,
					delElements.Select(e => e.Name).ToArray());

			((IElementContainerInternal)container).OperationManager.Do(operation);
		}

		/// <summary>
		/// Search for elements in the host.  Those searchs through all levels of the element heirarchy (e.g. groups).
		/// </summary>
		/// <param name="elementNames">A list of element names to search for.</param>
		/// <returns>List of elements if found.</returns>
		public IReadOnlyList<Element> FindElements(IEnumerable<string> elementNames)
		{
			if (ElementContainer == null)
				return new List<Element>();
			// A null name list is a caller error, while an empty one just gives an empty result.
			if (elementNames == null)
				throw new ArgumentException("elementNames");
			if (elementNames.Count() == 0)
				return new List<Element>();

			// Names are matched exactly and across all nesting levels. Names with no match are
			// skipped without error.
			return ((IElementContainer)ElementContainer).GetFlattenedElements().OfType<Element>().ToList().Where(
				e => elementNames.Any(name => name == e.Name)).ToList();
		}

		/// <summary>
		/// Returns all root level elements of the presentation page.
		/// </summary>
		public IReadOnlyList<Element> GetElements()
		{
			if (ElementContainer == null)
				return new List<Element>();
			return ElementContainer.GetElements().OfType<Element>().ToList();
		}

		/// <summary>
		/// Get a flattened list of all elements of the presenation page.
		/// Nested elements are returned in the list as well..
		/// The root level container (e.g. the elelement's container) is the first item in the list.
		/// </summary>		
		public IReadOnlyList<Element> GetFlattenedElements()
		{
			if (ElementContainer == null)
				return new List<Element>();
			return ElementContainer.GetElementsAsFlattenedList().OfType<Element>().ToList();
		}

		/// <summary>
		/// Search for an element by the name given.
		/// </summary>
		/// <param name="elementName">The name of the element to find.</param>
		public Element FindElement(string elementName)
		{
			if (ElementContainer == null)
				return null;
			return ElementContainer.FindElement(elementName) as Element;
		}

		/// <summary>
		/// Returns all the selected elements in this presentation page.
		/// </summary>
		/// <returns>List of selected elements.</returns>
		public IReadOnlyList<Element> GetSelectedElements()
		{
			// With no container this returns null, not an empty list, unlike the other getters.
			if (ElementContainer == null)
				return null;
			return ElementContainer.GetSelectedElements().OfType<Element>().ToList();
		}

		/// <summary>
		/// Select a presentation page element.
		/// </summary>
		/// <param name="element">The element to select.</param>
		/// <exception cref="ArgumentNullException">If the element is null.</exception>
		public void SelectElement(Element element)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));
			SelectElements(new[] { element });
		}

		/// <summary>
		/// Select the elements by name.
		/// </summary>
		/// <param name="elements">The elements to select.</param>
		public void SelectElements(IEnumerable<Element> elements)
		{
			// Passing null or an empty list clears the selection instead of selecting nothing.
			if (elements == null || !elements.Any())
			{
				// clear selection
				ElementContainer?.ClearSelection();
				return;
			}

			LayoutUtil.EnsureCIMThread();

			PresentationUtils.VerifyElements(this, elements, false);
			var names = ElementUtil.FilterMultilevel(elements);
			((IElementContainer)ElementContainer).SelectElements(names.Select(e => e.Name).ToArray(), true, true);
		}

		/// <summary>
		/// Unselect a presentation page element.
		/// </summary>
		/// <param name="element">The element to unselect.</param>
		/// <exception cref="ArgumentNullException">If the element is null.</exception>
		/// <exception cref="System.ArgumentException">If the element does not exist in this presentation pge.</exception>
		public void UnSelectElement(Element element)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			UnSelectElements(new[] { element });
		}

		/// <summary>
		/// Unselect the elements.
		/// When the elements parameter is not given, nothing is unselected.
		/// </summary>
		/// <param name="elements">The elements to unselect.</param>
		/// <exception cref="ArgumentException">If the element does not exist in this presentation page.</exception>
		public void UnSelectElements(IEnumerable<Element> elements = null)
		{
			// Null means nothing to unselect. It does not mean clear all.
			if (elements == null || ElementContainer == null)
				return;

			LayoutUtil.EnsureCIMThread();

			var sel = GetSelectedElements();
			// With no current selection the elements are not verified, so names from another page
			// pass without error.
			if (sel.Count() == 0)
				return;
			PresentationUtils.VerifyElements(this, elements, false);

			var unsel = ElementUtil.FilterMultilevel(elements).Select(e => e.Name).ToList();
			// The whole selection is replaced by what remains after the names are removed, not
			// changed element by element.
			var newSelection = sel.Select(e => e.Name).Where(sel_name => !unsel.Contains(sel_name));
			LayoutsModule.MappingInternal.SelectElements(ElementContainer, newSelection);
		}

		IReadOnlyList<ArcGIS.Desktop.Mapping.IElement> IElementContainer.GetElements()
		{
			// Interface getters return empty lists without a container; the void members fall
			// through to no-ops.
			if (ElementContainer == null)
				return new List<Layouts.Element>();
			return ((IElementContainer)ElementContainer).GetElements();
		}

		IReadOnlyList<ArcGIS.Desktop.Mapping.IElement> IElementContainer.GetFlattenedElements()
		{
			if (ElementContainer == null)
				return new List<Layouts.Element>();
			return ((IElementContainer)ElementContainer).GetFlattenedElements();
		}

		ArcGIS.Desktop.Mapping.IElement IElementContainer.FindElement(string elementName, bool recurse)
		{
			if (ElementContainer == null)
				return null;
			return ((IElementContainer)ElementContainer).FindElement(elementName, recurse);
		}

		void IElementContainer.RemoveElement(string elementName, bool recurse)
		{
			((IElementContainer)ElementContainer)?.RemoveElement(elementName, recurse);
		}

		void IElementContainer.MoveElement(string elementName, int newIndex)
		{
			((IElementContainer)ElementContainer)?.MoveElement(elementName, newIndex);
		}

		void IElementContainer.InsertElement(ArcGIS.Desktop.Mapping.IElement element, int index)
		{
			((IElementContainer)ElementContainer)?.InsertElement(element, index);
		}

		void IElementContainer.ClearElements()
		{
			((IElementContainer)ElementContainer)?.ClearElements();
		}

		void IElementContainer.SelectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC)
		{
			((IElementContainer)ElementContainer)?.SelectElements(names, syncViewer, syncTOC);
		}

		void IElementContainer.SelectElements(ArcGIS.Core.Geometry.Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin)
		{
			((IElementContainer)ElementContainer)?.SelectElements(geometry, method, isWhollyWithin);
		}

		void IElementContainer.UnselectElements(IEnumerable<string> names, bool syncViewer, bool syncTOC)
		{
			((IElementContainer)ElementContainer)?.UnselectElements(names, syncViewer, syncTOC);
		}

		IReadOnlyList<ArcGIS.Desktop.Mapping.IElement> IElementContainer.GetSelectedElements()
		{
			if (ElementContainer == null)
				return new List<Layouts.Element>();
			return ((IElementContainer)ElementContainer)?.GetSelectedElements();
		}
		#endregion element ops
	}
}
