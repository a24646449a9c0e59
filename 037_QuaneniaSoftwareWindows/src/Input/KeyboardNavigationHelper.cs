using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Contains helper methods that can be used to depict keyboard navigation.
	/// </summary>
	internal static class KeyboardNavigationHelper
	{
		#region Options private class --------------------------------------------------
		/// <summary>
		/// Per-call settings shared by every step of one focus search. AllowEdgeWrapping false
		/// together with OriginalContainer stops the walk from leaving that container, so a search
		/// that reaches its edge yields null instead of wrapping.
		/// </summary>
		private class Options
		{
			public bool AllowEdgeWrapping { get; set; } = true;
			public DependencyObject OriginalContainer { get; set; }
			public DependencyObject OriginalElement { get; set; }
		}
		#endregion

		// Constants ==========================================================

		// Fields =============================================================
		// ...none...

		// Constructors =======================================================
		// ...none...

		// Properties =========================================================
		// ...none...

		// Methods ============================================================
		/// <summary>
		/// Enumerates all of the child elements of the specified parent as defined by the visual tree.
		/// </summary>
		/// <param name="parent">The parent element whose children are required.</param>
		/// <param name="reverse"><c>true</c> to enumerate the collection in reverse order; otherwise, <c>false</c>.</param>
		/// <returns>An <see cref="IEnumerable"/> that contains all of the child elements of the specified <paramref name="parent"/>.</returns>
		private static IEnumerable<DependencyObject> GetChildren(DependencyObject parent, bool reverse = false)
		{
			// If the parent is a content host, the 'visual children' should just be the content
			if (parent is IContentHost contentHost)
			{
				// Content hosts expose their hosted elements instead of visual children, so text
				// content such as hyperlinks takes part in tab order. Reversing buffers the whole
				// sequence before yielding.
				IEnumerable<DependencyObject> hostedElements = GetHostedElements(contentHost);
				if (reverse)
					hostedElements = hostedElements.Reverse();
				foreach (DependencyObject child in hostedElements)
					yield return child;
			}
			else if (IsVisual(parent))
			{
				// Only UIElement and UIElement3D are walked; any other object yields no children,
				// which ends recursion through it.
				int childCount = VisualTreeHelper.GetChildrenCount(parent);
				if (reverse)
				{
					for (int childIndex = childCount - 1; childIndex >= 0; childIndex--)
					{
						DependencyObject child = VisualTreeHelper.GetChild(parent, childIndex);
						yield return child;
					}
				}
				else
				{
					for (int childIndex = 0; childIndex < childCount; childIndex++)
					{
						DependencyObject child = VisualTreeHelper.GetChild(parent, childIndex);
						yield return child;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first navigable ancestor.
		/// </summary>
		/// <param name="element">The element whose ancestors should be queried.</param>
		/// <returns>The ancestor of <paramref name="element"/>, or <see langword="null"/> if none were found.</returns>
		private static DependencyObject GetFirstNavigableAncestor(DependencyObject element, Options options)
		{
			// Once the walk reaches the original container with wrapping disabled, it may not
			// climb past it; this is what confines an edge test to that container.
			bool CanGetParent(DependencyObject e)
			{
				return options.AllowEdgeWrapping || options.OriginalContainer != e;
			}
			if (IsVisual(element))
			{
				// The assignment inside the condition climbs one level per pass. Non-visual
				// elements return null at once, since VisualTreeHelper.GetParent accepts only
				// visuals.
				while (CanGetParent(element) && (element = VisualTreeHelper.GetParent(element)) != null)
				{
					// Invisible ancestors are skipped, so the result is the nearest visible one,
					// not the direct parent.
					if (IsInNavigationTree(element))
						return element;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first navigable descendant.
		/// </summary>
		/// <param name="element">The element whose descendants should be queried.</param>
		/// <returns>The child of <paramref name="element"/>, or <see langword="null"/> if none were found.</returns>
		private static DependencyObject GetFirstNavigableDescendant(DependencyObject element)
		{
			// For a content host, only the first hosted element that is a UI element or a
			// focusable content element counts; its other hosted elements are never searched here.
			if (element is IContentHost contentHost)
				return GetHostedElements(contentHost).FirstOrDefault(e => IsUIElement(e) || (e is ContentElement contentElement && IsTabStop(contentElement)));
			// A collapsed or hidden subtree contributes nothing, so its descendants are not
			// searched.
			if (IsUIElement(element) && !IsVisibleUIElement(element))
				return null;

			foreach (DependencyObject child in GetChildren(element, false))
			{
				// Depth-first in child order: a visible child is returned as it is, and only an
				// invisible or non-navigable child is searched further.
				if (IsInNavigationTree(child))
					return child;
				DependencyObject firstNavigableDescendant = GetFirstNavigableDescendant(child);
				if (firstNavigableDescendant != null)
					return firstNavigableDescendant;
			}
			return null;
		}

		/// <summary>
		/// Returns the first tab stop in the specified container.
		/// </summary>
		/// <param name="container">The tab navigtion container to search within.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>The first tab stop in the specified container.</returns>
		private static DependencyObject GetFirstTabStopInGroup(DependencyObject container, Options options)
		{
			// Picks the lowest TabIndex among tab stops and grouped containers. Strict less-than
			// keeps the earliest in tree order on ties; for indices 3, 1, 1 the first element with
			// 1 wins.
			DependencyObject tabStop = null;
			int? tabIndex = null;
			DependencyObject descendant = container;
			// Starting from the container itself makes the first step return its first navigable
			// descendant.
			while ((descendant = GetNextInTabNavigationTree(descendant, container, options)) != null)
			{
				if (IsTabStopOrGroupedTabNavigation(descendant))
				{
					int descendantTabIndex = GetTabIndex(descendant);
					if (!tabIndex.HasValue || descendantTabIndex < tabIndex.Value)
					{
						tabIndex = descendantTabIndex;
						tabStop = descendant;
					}
				}
			}
			return tabStop;
		}

		/// <summary>
		/// Finds the nearest ancestor, or the element itself when includeCurrent is true, whose
		/// TabNavigation is not Continue. If none exists, the topmost navigable ancestor reached is
		/// returned; an element with no navigable parent is its own container.
		/// </summary>
		private static DependencyObject GetGroupedTabNavigationContainer(DependencyObject element, Options options, bool includeCurrent = false)
		{
			if (!includeCurrent)
			{
				// Get parent first
				DependencyObject parent = GetFirstNavigableAncestor(element, options);
				// With no navigable parent the element acts as its own container, which ends the
				// outward search in the tab-stop methods.
				if (parent == null)
					return element;
				element = parent;
			}

			DependencyObject result = element;
			while (element != null)
			{
				if (IsGroupedTabNavigation(element))
					return element;
				result = element;
				element = GetFirstNavigableAncestor(element, options);
			}
			return result;
		}

		private static IEnumerable<DependencyObject> GetHostedElements(IContentHost contentHost)
		{
			if (contentHost != null)
			{
				// The enumerator is read directly; hosted elements that are not dependency objects
				// are skipped.
				IEnumerator<IInputElement> hostedElements = contentHost.HostedElements;
				while (hostedElements.MoveNext())
				{
					if (hostedElements.Current is DependencyObject hostedDependencyObject)
						yield return hostedDependencyObject;
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether keyboard focus is within the specified element.
		/// </summary>
		/// <param name="element">The element to check.</param>
		/// <returns><c>true</c> if the keyboard element is within the specified <paramref name="element"/>; otherwise, <c>false</c>.</returns>
		private static bool GetIsKeyboardFocusWithin(DependencyObject element)
		{
			// Other types, content elements included, report false, so IsAtFocusEdgeWithin returns
			// false for them.
			if (element is UIElement uiElement)
				return uiElement.IsKeyboardFocusWithin;
			if (element is UIElement3D uiElement3D)
				return uiElement3D.IsKeyboardFocusWithin;
			return false;
		}

		/// <summary>
		/// Returns the last navigable descendant.
		/// </summary>
		/// <param name="element">The element whose descendants should be queried.</param>
		/// <returns>The child of <paramref name="element"/>, or <see langword="null"/> if none were found.</returns>
		private static DependencyObject GetLastNavigableDescendant(DependencyObject element)
		{
			// Mirror of GetFirstNavigableDescendant, taking the last match and walking children in
			// reverse.
			if (element is IContentHost contentHost)
				return GetHostedElements(contentHost).LastOrDefault(e => IsUIElement(e) || (e is ContentElement contentElement && IsTabStop(contentElement)));
			if (IsUIElement(element) && !IsVisibleUIElement(element))
				return null;

			foreach (DependencyObject child in GetChildren(element, true))
			{
				if (IsInNavigationTree(child))
					return child;
				DependencyObject lastNavigableDescendant = GetLastNavigableDescendant(child);
				if (lastNavigableDescendant != null)
					return lastNavigableDescendant;
			}
			return null;
		}

		/// <summary>
		/// Returns the last tab stop in the specified container.
		/// </summary>
		/// <param name="container">The tab navigtion container to search within.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>The last tab stop in the specified container.</returns>
		private static DependencyObject GetLastTabStopInGroup(DependencyObject container, Options options)
		{
			// Mirror of GetFirstTabStopInGroup: the highest TabIndex wins, and because the walk
			// runs backwards, ties go to the element latest in tree order.
			DependencyObject tabStop = null;
			int? tabIndex = null;
			DependencyObject descendant = container;
			while ((descendant = GetPreviousInTabNavigationTree(descendant, container, options)) != null)
			{
				if (IsTabStopOrGroupedTabNavigation(descendant))
				{
					int descendantTabIndex = GetTabIndex(descendant);
					if (!tabIndex.HasValue || descendantTabIndex > tabIndex.Value)
					{
						tabIndex = descendantTabIndex;
						tabStop = descendant;
					}
				}
			}
			return tabStop;
		}

		/// <summary>
		/// Returns the next element in the tree, ignoring all descendants of the given element.
		/// </summary>
		/// <param name="sourceElement">The element to use as a starting point.</param>
		/// <param name="container">The element to bind the walk to.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>The next element, or <see langword="null"/> if there is no more element.</returns>
		private static DependencyObject GetNextInTabNavigationTree(DependencyObject sourceElement, DependencyObject container, Options options)
		{
			// No need to walk if it's the container
			if (sourceElement == container)
				return GetFirstNavigableDescendant(container);

			// A grouped container's inside is handled as its own group by the tab-stop methods, so
			// the walk steps over it instead of entering.
			if (!IsGroupedTabNavigation(sourceElement))
			{
				DependencyObject firstNavigableDescendant = GetFirstNavigableDescendant(sourceElement);
				if (firstNavigableDescendant != null)
					return firstNavigableDescendant;
			}

			DependencyObject element = sourceElement;
			while (element != null)
			{
				// Pre-order step: try the next sibling, otherwise climb one navigable ancestor and
				// retry there.
				DependencyObject nextNavigableSibling = GetNextNavigableSibling(element, options);
				if (nextNavigableSibling != null)
					return nextNavigableSibling;

				// Go higher up in the visual tree
				element = GetFirstNavigableAncestor(element, options);
				// Stops at the container's boundary so the walk never reaches elements outside the
				// group.
				if (element == container)
					break;
			}
			return null;
		}

		/// <summary>
		/// Returns the next element in the parent's collection of children.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element.</param>
		/// <returns>The next navigable sibling, or <see langword="null"/> if it was not found.</returns>
		private static DependencyObject GetNextNavigableSibling(DependencyObject sourceElement, Options options)
		{
			// A null parent makes GetChildren yield nothing, so an element with no navigable
			// ancestor has no siblings.
			DependencyObject parent = GetFirstNavigableAncestor(sourceElement, options);

			// Get index of current element
			bool hasFoundCurrent = false;
			foreach (DependencyObject child in GetChildren(parent, false))
			{
				// Invisible siblings after the source are passed over; the source itself is
				// matched by reference.
				if (hasFoundCurrent && IsInNavigationTree(child))
					return child;
				if (child == sourceElement)
					hasFoundCurrent = true;
			}

			return null;
		}

		/// <summary>
		/// Returns the next tab stop.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> at which to start the search.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetNextTabStop(DependencyObject sourceElement, Options options)
		{
			// Get container
			DependencyObject container = GetGroupedTabNavigationContainer(sourceElement, options, true);
			return GetNextTabStopCore(sourceElement, container, false, options);
		}

		/// <summary>
		/// Returns the next tab stop given a container.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element to begin the search.</param>
		/// <param name="container">A <see cref="DependencyObject"/> at which to start the search.</param>
		/// <param name="descendantsOnly">Indicates to only check descendants of the source.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetNextTabStopCore(DependencyObject sourceElement, DependencyObject container, bool descendantsOnly, Options options)
		{
			// The mode comes from the container, not the source; modes on the source itself count
			// only when it is also the container.
			KeyboardNavigationMode tabNavigationMode = GetTabKeyboardNavigationMode(container);
			// A null source means the container is being entered from outside. A focusable
			// container is then its own first stop, before any of its descendants.
			if (sourceElement == null)
			{
				// If there's no source element, treat it like the container is the source element
				if (IsTabStop(container))
					return container;
			}
			else
			{
				// In Once and None groups, moving from an inner element leaves the group, so the
				// search restarts from the container in the next grouped ancestor.
				if ((tabNavigationMode == KeyboardNavigationMode.Once) || (tabNavigationMode == KeyboardNavigationMode.None))
				{
					if (container != sourceElement)
					{
						// When probing a nested container's descendants, leaving it is not
						// allowed; the caller moves on instead.
						if (descendantsOnly)
							return null;

						if (!options.AllowEdgeWrapping && options.OriginalContainer == container)
							return null;

						// Search outwards
						DependencyObject containerContainer = GetGroupedTabNavigationContainer(container, options);
						return GetNextTabStopCore(container, containerContainer, descendantsOnly, options);
					}
				}
			}

			DependencyObject tabStop = null;
			KeyboardNavigationMode descendantTabNavigationMode = tabNavigationMode;
			DependencyObject descendant = sourceElement;
			// Each group member that is found is tried as a nested group first, with
			// descendantsOnly set, so a container with no stops of its own is passed over.
			while ((descendant = GetNextTabStopInGroup(descendant, container, descendantTabNavigationMode, options)) != null)
			{
				// If it's the same as the last tab stop, we're probably in a loop...so bust out
				if (tabStop == descendant)
					break;
				if (tabStop == null)
					tabStop = descendant;

				DependencyObject nextTabStop = GetNextTabStopCore(null, descendant, true, options);
				if (nextTabStop != null)
					return nextTabStop;

				// Once yields only a group's first stop. After that stop has been tried, the mode
				// switches to Contained, which ends the loop and keeps the search from climbing
				// out through the parent check.
				if (descendantTabNavigationMode == KeyboardNavigationMode.Once)
					descendantTabNavigationMode = KeyboardNavigationMode.Contained;
			}

			// Don't consider siblings if cycling outwards is disabled
			if (!descendantsOnly && (descendantTabNavigationMode != KeyboardNavigationMode.Contained))
			{
				// Reaching the original container's edge with wrapping disabled returns null,
				// which is how IsAtFocusEdgeWithin detects an edge.
				if (!options.AllowEdgeWrapping && options.OriginalContainer == container)
					return null;

				DependencyObject parentContainer = GetFirstNavigableAncestor(container, options);
				if (parentContainer != null)
				{
					// Find next parent container (lets treat cycle as continue for this purpose)
					DependencyObject next = GetGroupedTabNavigationContainer(container, options);
					return GetNextTabStopCore(container, next, false, options);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the next tab stop in a given group.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element.</param>
		/// <param name="container">A <see cref="DependencyObject"/> that represents the container.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetNextTabStopInGroup(DependencyObject sourceElement, DependencyObject container, KeyboardNavigationMode tabNavigationMode, Options options)
		{
			// No need to check siblings if tab navigation is none
			if (tabNavigationMode == KeyboardNavigationMode.None)
				return null;

			// Entering a group, or starting from it, lands on its lowest-index stop.
			if ((sourceElement == null) || (sourceElement == container))
				return GetFirstTabStopInGroup(container, options);

			// Once mode ends after the first tab stop in the group
			if (tabNavigationMode == KeyboardNavigationMode.Once)
				return null;

			// Elements sharing the source's TabIndex come first in tree order. Only after those is
			// the next higher index used, as WPF orders tab navigation.
			return GetNextTabStopWithSameIndex(sourceElement, container, options) ?? GetNextTabStopWithNextIndex(sourceElement, container, tabNavigationMode, options);
		}

		/// <summary>
		/// Returns the next tab stop with the next tab index.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element.</param>
		/// <param name="container">A <see cref="DependencyObject"/> that represents the container.</param>
		/// <param name="tabNavigationMode">A <see cref="KeyboardNavigationMode"/> value to use.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetNextTabStopWithNextIndex(DependencyObject sourceElement, DependencyObject container, KeyboardNavigationMode tabNavigationMode, Options options)
		{
			// Finds the smallest TabIndex greater than the source's, and also the lowest index
			// overall for Cycle wrap-around. For indices 1, 2, 5 and a source of 2, the next is 5;
			// a source of 5 wraps to 1 in a Cycle group.
			int currentIndex = GetTabIndex(sourceElement);
			DependencyObject nextTabStopAfterSourceElement = null;
			int? nextIndex = null;
			DependencyObject lowestTabStop = null;
			int? lowestIndex = null;

			DependencyObject descendant = container;
			// Every descendant of the container is scanned because higher indices may sit anywhere
			// in tree order.
			while ((descendant = GetNextInTabNavigationTree(descendant, container, options)) != null)
			{
				if (IsTabStopOrGroupedTabNavigation(descendant))
				{
					// Get descendant tab index
					int indexOfDescendant = GetTabIndex(descendant);

					// Update to find element with next lower/higher index
					if (indexOfDescendant > currentIndex)
					{
						if (!nextIndex.HasValue || indexOfDescendant < nextIndex.Value)
						{
							nextIndex = indexOfDescendant;
							nextTabStopAfterSourceElement = descendant;
						}
					}

					// Update to find element with lowest index
					if (!lowestIndex.HasValue || indexOfDescendant < lowestIndex.Value)
					{
						lowestIndex = indexOfDescendant;
						lowestTabStop = descendant;
					}
				}
			}

			// If we have the cycle option and no element were found after our sourceElement 
			if ((tabNavigationMode == KeyboardNavigationMode.Cycle) && (nextTabStopAfterSourceElement == null))
			{
				// Outsanding edge?
				if (!options.AllowEdgeWrapping)
					return null;

				// Outer cycle
				return lowestTabStop;
			}

			return nextTabStopAfterSourceElement;
		}

		/// <summary>
		/// Returns the next tab stop that has the same tab index.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element.</param>
		/// <param name="container">A <see cref="DependencyObject"/> that represents the container.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetNextTabStopWithSameIndex(DependencyObject sourceElement, DependencyObject container, Options options)
		{
			int sourceIndex = GetTabIndex(sourceElement);

			// Starts after the source, so only elements later in tree order with an equal index
			// match; earlier ones are reached through the higher-index step.
			DependencyObject descendant = sourceElement;
			while ((descendant = GetNextInTabNavigationTree(descendant, container, options)) != null)
			{
				if (IsTabStopOrGroupedTabNavigation(descendant) && (GetTabIndex(descendant) == sourceIndex))
					return descendant;
			}
			return null;
		}

		/// <summary>
		/// Returns the previous element in the tree, ignoring all descendants of the given element.
		/// </summary>
		/// <param name="sourceElement">The element to use as a starting point.</param>
		/// <param name="container">The element to bind the walk to.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>The next element, or <see langword="null"/> if there is no more element.</returns>
		private static DependencyObject GetPreviousInTabNavigationTree(DependencyObject sourceElement, DependencyObject container, Options options)
		{
			// No need to walk if it's the container
			if (sourceElement == container)
				return GetLastNavigableDescendant(container);

			// Mirror of GetNextInTabNavigationTree: grouped containers are not entered from
			// inside.
			if (!IsGroupedTabNavigation(sourceElement))
			{
				DependencyObject lastNavigableDescendant = GetLastNavigableDescendant(sourceElement);
				if (lastNavigableDescendant != null)
					return lastNavigableDescendant;
			}

			DependencyObject element = sourceElement;
			while (element != null)
			{
				DependencyObject previousNavigableSibling = GetPreviousNavigableSibling(element, options);
				if (previousNavigableSibling != null)
					return previousNavigableSibling;

				// Go higher up in the visual tree
				element = GetFirstNavigableAncestor(element, options);
				if (element == container)
					break;
			}
			return null;
		}

		/// <summary>
		/// Returns the previous element in the parent's collection of children.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element.</param>
		/// <returns>The next navigable sibling, or <see langword="null"/> if it was not found.</returns>
		private static DependencyObject GetPreviousNavigableSibling(DependencyObject sourceElement, Options options)
		{
			// Get index of current element
			DependencyObject parent = GetFirstNavigableAncestor(sourceElement, options);
			DependencyObject lastSibling = null;
			// Keeps the last visible sibling seen before the source; null when the source is first
			// or not found.
			foreach (DependencyObject child in GetChildren(parent, false))
			{
				if (child == sourceElement)
					return lastSibling;
				if (IsInNavigationTree(child))
					lastSibling = child;
			}

			return null;
		}

		private static DependencyObject GetPreviousTabStop(DependencyObject sourceElement, Options options)
		{
			// Get container
			DependencyObject container = GetGroupedTabNavigationContainer(sourceElement, options, true);
			return GetPreviousTabStopCore(sourceElement, container, false, options);
		}

		/// <summary>
		/// Returns the previous tab stop given a container.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element to begin the search.</param>
		/// <param name="container">A <see cref="DependencyObject"/> at which to start the search.</param>
		/// <param name="descendantsOnly">Indicates to only check descendants of the source.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetPreviousTabStopCore(DependencyObject sourceElement, DependencyObject container, bool descendantsOnly, Options options)
		{
			// Mirror of GetNextTabStopCore, stepping backwards through each group.
			KeyboardNavigationMode tabNavigationMode = GetTabKeyboardNavigationMode(container);
			if (sourceElement == null)
			{
				// If there's no source element, treat it like the container is the source element
				if (IsTabStop(container))
					return container;
			}
			else
			{
				if ((tabNavigationMode == KeyboardNavigationMode.Once) || (tabNavigationMode == KeyboardNavigationMode.None))
				{
					if (container != sourceElement)
					{
						if (descendantsOnly)
							return null;

						if (!options.AllowEdgeWrapping && options.OriginalContainer == container)
							return null;

						// Search outwards
						DependencyObject containerContainer = GetGroupedTabNavigationContainer(container, options);
						return GetPreviousTabStopCore(container, containerContainer, descendantsOnly, options);
					}
				}
			}

			DependencyObject tabStop = null;
			KeyboardNavigationMode descendantTabNavigationMode = tabNavigationMode;
			DependencyObject descendant = sourceElement;
			while ((descendant = GetPreviousTabStopInGroup(descendant, container, descendantTabNavigationMode, options)) != null)
			{
				// If it's the same as the last tab stop, we're probably in a loop...so bust out
				if (tabStop == descendant)
					break;
				if (tabStop == null)
					tabStop = descendant;

				DependencyObject previousTabStop = GetPreviousTabStopCore(null, descendant, true, options);
				if (previousTabStop != null)
					return previousTabStop;

				if (descendantTabNavigationMode == KeyboardNavigationMode.Once)
					descendantTabNavigationMode = KeyboardNavigationMode.Contained;
			}

			// Don't consider siblings if cycling outwards is disabled
			if (!descendantsOnly && (descendantTabNavigationMode != KeyboardNavigationMode.Contained))
			{
				if (!options.AllowEdgeWrapping && options.OriginalContainer == container)
					return null;

				DependencyObject parentContainer = GetFirstNavigableAncestor(container, options);
				if (parentContainer != null)
				{
					// Find next parent container (lets treat cycle as continue for this purpose)
					DependencyObject previous = GetGroupedTabNavigationContainer(container, options);
					return GetPreviousTabStopCore(container, previous, false, options);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the previous tab stop in a given group.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element.</param>
		/// <param name="container">A <see cref="DependencyObject"/> that represents the container.</param>
		/// <param name="tabNavigationMode">A <see cref="KeyboardNavigationMode"/> value to use.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetPreviousTabStopInGroup(DependencyObject sourceElement, DependencyObject container, KeyboardNavigationMode tabNavigationMode, Options options)
		{
			// No need to check siblings if tab navigation is none
			if (tabNavigationMode == KeyboardNavigationMode.None)
				return null;

			// Backwards entry into a group lands on its highest-index stop, except in Once mode,
			// where a group always yields its first stop in either direction.
			if ((sourceElement == null) || (sourceElement == container))
			{
				if (tabNavigationMode == KeyboardNavigationMode.Once)
					return GetFirstTabStopInGroup(container, options);
				return GetLastTabStopInGroup(container, options);
			}

			// Once mode ends after the first tab stop in the group
			if (tabNavigationMode == KeyboardNavigationMode.Once)
				return null;

			// Equal index earlier in tree order first, then the next lower index.
			return GetPreviousTabStopWithSameIndex(sourceElement, container, options) ?? GetPreviousTabStopWithNextIndex(sourceElement, container, tabNavigationMode, options);
		}

		/// <summary>
		/// Returns the previous tab stop with the next tab index.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element.</param>
		/// <param name="container">A <see cref="DependencyObject"/> that represents the container.</param>
		/// <param name="tabNavigationMode">A <see cref="KeyboardNavigationMode"/> value to use.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetPreviousTabStopWithNextIndex(DependencyObject sourceElement, DependencyObject container, KeyboardNavigationMode tabNavigationMode, Options options)
		{
			// Finds the largest TabIndex below the source's, plus the highest index for Cycle
			// wrap-around. For indices 1, 2, 5 and a source of 2, the previous is 1; a source of 1
			// wraps to 5 in a Cycle group.
			int currentIndex = GetTabIndex(sourceElement);
			DependencyObject previousTabStopBeforeSourceElement = null;
			int? previousIndex = null;
			DependencyObject highestTabStop = null;
			int? highestIndex = null;

			DependencyObject descendant = container;
			while ((descendant = GetPreviousInTabNavigationTree(descendant, container, options)) != null)
			{
				if (IsTabStopOrGroupedTabNavigation(descendant))
				{
					// Get descendant tab index
					int indexOfDescendant = GetTabIndex(descendant);

					// Update to find element with next lower/higher index
					if (indexOfDescendant < currentIndex)
					{
						if (!previousIndex.HasValue || indexOfDescendant > previousIndex.Value)
						{
							previousIndex = indexOfDescendant;
							previousTabStopBeforeSourceElement = descendant;
						}
					}

					// Update to find element with highest index
					if (!highestIndex.HasValue || indexOfDescendant > highestIndex.Value)
					{
						highestIndex = indexOfDescendant;
						highestTabStop = descendant;
					}
				}
			}

			// If we have the cycle option and no element were found after our sourceElement 
			if ((tabNavigationMode == KeyboardNavigationMode.Cycle) && (previousTabStopBeforeSourceElement == null))
			{
				// Outsanding edge?
				if (!options.AllowEdgeWrapping)
					return null;

				// Outer cycle
				return highestTabStop;
			}

			return previousTabStopBeforeSourceElement;
		}

		/// <summary>
		/// Returns the previous tab stop that has the same tab index.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> that represents the source tab element.</param>
		/// <param name="container">A <see cref="DependencyObject"/> that represents the container.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		private static DependencyObject GetPreviousTabStopWithSameIndex(DependencyObject sourceElement, DependencyObject container, Options options)
		{
			int sourceIndex = GetTabIndex(sourceElement);
			DependencyObject descendant = sourceElement;
			while ((descendant = GetPreviousInTabNavigationTree(descendant, container, options)) != null)
			{
				if (IsTabStopOrGroupedTabNavigation(descendant) && (GetTabIndex(descendant) == sourceIndex))
					return descendant;
			}
			return null;
		}

		/// <summary>
		/// Returns the <see cref="KeyboardNavigationMode"/> value that determines how tabbing behaves for a <see cref="DependencyObject"/>
		/// that acts as the element to recursively walk.
		/// </summary>
		/// <param name="element">A <see cref="DependencyObject"/> to check.</param>
		/// <returns>A <see cref="KeyboardNavigationMode"/> value indicating the current group navigation mode.</returns>
		private static KeyboardNavigationMode GetTabKeyboardNavigationMode(DependencyObject element)
		{
			return (KeyboardNavigationMode)element.GetValue(KeyboardNavigation.TabNavigationProperty);
		}

		/// <summary>
		/// Returns the index of the <paramref name="element"/> within its keyboard navigation traversal order.
		/// </summary>
		/// <param name="element">A <see cref="DependencyObject"/> to check.</param>
		/// <returns>An <see cref="Int32"/> that contains the keyboard navigation traversal order of the <paramref name="element"/> within the contain control.</returns>
		private static int GetTabIndex(DependencyObject element)
		{
			return (int)element.GetValue(KeyboardNavigation.TabIndexProperty);
		}

		/// <summary>
		/// Returns a value indicating whether tabbing for the specified element is grouped.
		/// </summary>
		/// <param name="element">A <see cref="DependencyObject"/> to check.</param>
		/// <returns>
		/// 	<c>true</c> if grouped navigation is enabled for the specified <paramref name="element"/>; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsGroupedTabNavigation(DependencyObject element)
		{
			// Continue is the only mode that leaves an element's children in the parent's tab
			// order; every other mode, None included, makes it a group.
			return GetTabKeyboardNavigationMode(element) != KeyboardNavigationMode.Continue;
		}

		/// <summary>
		/// Returns a value indicating whether the specified element is in the navigation tree.
		/// </summary>
		/// <param name="element">The element to check.</param>
		/// <returns><c>true</c> if the specified <paramref name="element"/> is in the navigation tree; otherwise, <c>false</c>.</returns>
		private static bool IsInNavigationTree(DependencyObject element)
		{
			if (element is UIElement uiElement)
				return uiElement.IsVisible;
			if (element is UIElement3D uiElement3D)
				return uiElement3D.IsVisible;
			// Content elements, such as document hyperlinks, count only when they are real tab
			// stops. Other UI elements count when visible, focusable or not.
			if (element is ContentElement contentElement)
				return IsTabStop(contentElement);
			return false;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <see cref="DependencyObject"/> is a stop for tabbing.
		/// </summary>
		/// <param name="element">A <see cref="DependencyObject"/> to check.</param>
		/// <returns>
		/// 	<c>true</c> if the <paramref name="element"/> should stop when tabbing; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsTabStop(DependencyObject element)
		{
			// All four conditions must hold; a disabled or hidden element never receives Tab
			// focus. Content elements have no IsVisible here, so only their enabled state is
			// checked.
			if (element is FrameworkElement frameworkElement)
			{
				return
					frameworkElement.Focusable &&
					(bool)frameworkElement.GetValue(KeyboardNavigation.IsTabStopProperty) &&
					frameworkElement.IsEnabled &&
					frameworkElement.IsVisible;
			}
			else if (element is FrameworkContentElement frameworkContentElement)
			{
				return
					frameworkContentElement.Focusable &&
					(bool)frameworkContentElement.GetValue(KeyboardNavigation.IsTabStopProperty) &&
					frameworkContentElement.IsEnabled;
			}
			return false;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <see cref="DependencyObject"/> is a stop for tabbing or has grouped tab navigation enabled.
		/// </summary>
		/// <param name="element">A <see cref="DependencyObject"/> to check.</param>
		/// <returns>
		/// 	<c>true</c> if the <paramref name="element"/> should stop when tabbing or that it has grouped tab navigation enabled; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsTabStopOrGroupedTabNavigation(DependencyObject element)
		{
			// Grouped containers take part in index ordering even when not focusable, so their
			// children are reached in the right order.
			return IsTabStop(element) || IsGroupedTabNavigation(element);
		}

		/// <summary>
		/// Calls the protected <see cref="UIElement.PredictFocus"/> method of the specified element.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> to call the method on.</param>
		/// <param name="direction">An element that describes the direction in which to predict focus.</param>
		/// <param name="options">The options to use.</param>
		/// <returns>The element that gets logical focus if the current one moves according to the specified focus navigation direction.</returns>
		private static DependencyObject PredictFocus(DependencyObject sourceElement, FocusNavigationDirection direction, Options options)
		{
			DependencyObject element = null;
			// A null source predicts null for every direction without throwing.
			if (sourceElement != null)
			{
				switch (direction)
				{
					case FocusNavigationDirection.Down:
					case FocusNavigationDirection.Up:
					case FocusNavigationDirection.Left:
					case FocusNavigationDirection.Right:
						// Arrow directions defer to WPF's own directional navigation; only Next
						// and Previous use the tab logic here.
						if (sourceElement is UIElement uiElement)
							element = uiElement.PredictFocus(direction);
						else if (sourceElement is UIElement3D uiElement3D)
							element = uiElement3D.PredictFocus(direction);
						else
							throw new NotSupportedException($"Predicting focus on elements of type '{sourceElement.GetType().FullName}' is not supported for direction '{direction}'.");
						break;
					case FocusNavigationDirection.Next:
						element = GetNextTabStop(sourceElement, options);
						break;
					case FocusNavigationDirection.Previous:
						element = GetPreviousTabStop(sourceElement, options);
						break;
					// First and Last are rejected; callers pass only relative directions.
					case FocusNavigationDirection.First:
					case FocusNavigationDirection.Last:
						throw new NotSupportedException();

					default:
						throw new ArgumentOutOfRangeException(nameof(direction));
				}
			}
			return element;
		}

		/// <summary>
		/// Returns a value indicating whether the <paramref name="element"/> is a <see cref="UIElement"/> or a <see cref="UIElement3D"/>.
		/// </summary>
		/// <param name="element">The element to check.</param>
		/// <returns><c>true</c> if the <paramref name="element"/> is a <see cref="UIElement"/> or a <see cref="UIElement3D"/>; otherwise, <c>false</c>.</returns>
		private static bool IsUIElement(object element)
		{
			return (element is UIElement) || (element is UIElement3D);
		}

		/// <summary>
		/// Returns a value indicating whether the <paramref name="element"/> is visible.
		/// </summary>
		/// <param name="element">The element to check.</param>
		/// <returns><c>true</c> if the <paramref name="element"/> is a visible; otherwise, <c>false</c>.</returns>
		private static bool IsVisibleUIElement(object element)
		{
			if (element is UIElement uiElement)
				return uiElement.IsVisible;
			if (element is UIElement3D uiElement3D)
				return uiElement3D.IsVisible;
			return false;
		}

		/// <summary>
		/// Returns a value indicating whether the specified element is part of the visual tree.
		/// </summary>
		/// <param name="element">The element to check.</param>
		/// <returns><c>true</c> if the <paramref name="element"/> is part of the visual tree; otherwise, <c>false</c>.</returns>
		private static bool IsVisual(object element)
		{
			return (element is UIElement) || (element is UIElement3D);
		}

		// Public methods -----------------------------------------------------
		/// <summary>
		/// Returns the next tab stop.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> at which to start the search.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the next tab stop.</returns>
		public static DependencyObject GetNextTabStop(DependencyObject sourceElement)
		{
			Options options = new Options() { OriginalElement = sourceElement };
			return GetNextTabStop(sourceElement, options);
		}

		/// <summary>
		/// Returns the previous tab stop.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> at which to start the search.</param>
		/// <returns>A <see cref="DependencyObject"/> that contains the previous tab stop.</returns>
		public static DependencyObject GetPreviousTabStop(DependencyObject sourceElement)
		{
			Options options = new Options() { OriginalElement = sourceElement };
			return GetPreviousTabStop(sourceElement, options);
		}

		/// <summary>
		/// Returns a value indicating whether the specified container currently has focus and is at the edge in the given direction.
		/// </summary>
		/// <param name="container">The container to check.</param>
		/// <param name="direction">A <see cref="FocusNavigationDirection"/> that represents the direction to check.</param>
		/// <returns><c>true</c> if the <paramref name="container"/> has focus and is at the edge specified by the <paramref name="direction"/> parameter; otherwise, <c>false</c>.</returns>
		public static bool IsAtFocusEdgeWithin(DependencyObject container, FocusNavigationDirection direction)
		{
			// With focus outside the container there is no edge to be at, so the result is false.
			if (!GetIsKeyboardFocusWithin(container))
				return false;

			switch (direction)
			{
				case FocusNavigationDirection.Next:
				case FocusNavigationDirection.Previous:
					// Focus can rest on a non-dependency-object input element; that case reports
					// false.
					DependencyObject sourceElement = Keyboard.FocusedElement as DependencyObject;
					if (sourceElement != null)
					{
						// Disabling wrapping confines prediction to the container, so null means
						// no further stop in that direction, so focus is at the edge.
						Options options = new Options() { OriginalContainer = container, AllowEdgeWrapping = false };
						return PredictFocus(sourceElement, direction, options) == null;
					}
					return false;

				case FocusNavigationDirection.Down:
				case FocusNavigationDirection.First:
				case FocusNavigationDirection.Left:
				case FocusNavigationDirection.Last:
				case FocusNavigationDirection.Right:
				case FocusNavigationDirection.Up:
					throw new NotSupportedException($"The direction '{direction}' is not supported by this method.");

				default:
					throw new ArgumentOutOfRangeException(nameof(direction));
			}
		}

		/// <summary>
		/// Calls the protected <see cref="UIElement.PredictFocus"/> method of the specified element.
		/// </summary>
		/// <param name="sourceElement">A <see cref="DependencyObject"/> to call the method on.</param>
		/// <param name="direction">An element that describes the direction in which to predict focus.</param>
		/// <returns>The element that should receive focus according to the navigation direction that this method predicts.</returns>
		public static DependencyObject PredictFocus(DependencyObject sourceElement, FocusNavigationDirection direction)
		{
			Options options = new Options() { OriginalElement = sourceElement };
			return PredictFocus(sourceElement, direction, options);
		}
	}
}
