using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>Helpers the bar controls share: making item containers, passing property values from parents to children, and finding the bar an element lies in.</summary>
	public static class BarsHelper {

		/// <summary>The properties every bar item container takes from the bar that holds it.</summary>
		private static readonly DependencyProperty[] CommonParentProperties = { BarControlService.RootBarControlProperty };

		/// <summary>Binds the common properties, and the additional ones, of the element to those of its parent; a property set locally on the element is left alone.</summary>
		public static void BindToCommonPropertiesFromParentElement(this DependencyObject element, DependencyObject parent, params DependencyProperty[] additionalProperties) {
			BindToPropertiesFromParentElement(element, parent, CommonParentProperties.Concat(additionalProperties ?? Array.Empty<DependencyProperty>()).Distinct().ToArray());
		}

		/// <summary>Binds the properties of the element to those of its parent; a property set locally on the element is left alone.</summary>
		public static void BindToPropertiesFromParentElement(DependencyObject element, DependencyObject parent, DependencyProperty[] properties) {
			if (element == null)
				throw new ArgumentNullException(nameof(element));
			if (parent == null)
				throw new ArgumentNullException(nameof(parent));

			foreach (var property in properties ?? Array.Empty<DependencyProperty>()) {
				if ((element.ReadLocalValue(property) != DependencyProperty.UnsetValue) && (BindingOperations.GetBindingExpressionBase(element, property) == null))
					continue;
				BindingOperations.SetBinding(element, property, new Binding { Source = parent, Path = new PropertyPath(property), Mode = BindingMode.OneWay });
			}
		}

		/// <summary>Removes the bindings made by <see cref="BindToCommonPropertiesFromParentElement"/>.</summary>
		public static void ClearCommonParentElementPropertyBindings(this DependencyObject element, params DependencyProperty[] additionalProperties) {
			ClearParentElementPropertyBindings(element, CommonParentProperties.Concat(additionalProperties ?? Array.Empty<DependencyProperty>()).Distinct().ToArray());
		}

		/// <summary>Removes the bindings made by <see cref="BindToPropertiesFromParentElement"/>.</summary>
		public static void ClearParentElementPropertyBindings(DependencyObject element, DependencyProperty[] properties) {
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			foreach (var property in properties ?? Array.Empty<DependencyProperty>()) {
				if (BindingOperations.GetBindingExpressionBase(element, property) != null)
					BindingOperations.ClearBinding(element, property);
			}
		}

		/// <summary>Makes the container of an item from the template the selector picks for it; <see langword="null"/> if it picks none.</summary>
		public static DependencyObject CreateItemsControlContainer(this ItemContainerTemplateSelector selector, ItemsControl owner, object item) {
			if (selector == null)
				throw new ArgumentNullException(nameof(selector));

			var template = selector.SelectTemplate(item, owner);
			return template?.LoadContent();
		}

		/// <summary>Runs the action on each item of the control that is a <typeparamref name="T"/>, or whose container is.</summary>
		public static void ExecuteOnItemsControlChildren<T>(this ItemsControl owner, Action<T> action) where T : class {
			if (owner == null)
				throw new ArgumentNullException(nameof(owner));
			if (action == null)
				throw new ArgumentNullException(nameof(action));

			// A copy is walked, so the action may change the items.
			var items = owner.Items.Cast<object>().ToList();
			for (int index = 0; index < items.Count; index++) {
				var child = (items[index] as T) ?? (owner.ItemContainerGenerator.ContainerFromIndex(index) as T);
				if (child != null)
					action(child);
			}
		}

		/// <summary>Returns the data item of a container, or the container itself when it is its own item.</summary>
		public static object GetItemFromContainer(ItemsControl owner, DependencyObject container) {
			if (owner == null)
				throw new ArgumentNullException(nameof(owner));

			var item = owner.ItemContainerGenerator.ItemFromContainer(container);
			return (item == DependencyProperty.UnsetValue) ? container : item;
		}

		/// <summary>Returns the root bar control among the visual (and, across popups, logical) ancestors of the element.</summary>
		public static IRootBarControl GetRootBarControlVisualAncestor(DependencyObject element) {
			for (var node = element; node != null; node = VisualTreeHelperExtended.GetVisualParent(node, true)) {
				if (node is IRootBarControl rootBarControl)
					return rootBarControl;
				if ((node is Popup popup) && (popup.PlacementTarget != null))
					node = popup.PlacementTarget;
			}
			return null;
		}

		/// <summary>
		/// Finds the popup anchor at the root of the popups the element is in (the control the first popup opened from)
		/// and the focus behavior it asks for when an item is invoked.
		/// </summary>
		public static void GetRootPopupAnchorInvocationFocusBehavior(DependencyObject element, out UIElement targetElement, out InvocationFocusBehavior invocationFocusBehavior) {
			targetElement = null;
			for (var node = element; node != null; ) {
				if (node is IPopupAnchor && node is UIElement anchor)
					targetElement = anchor;

				var parent = VisualTreeHelperExtended.GetVisualParent(node, true);
				if (parent == null && node is FrameworkElement fe && fe.Parent is Popup popup)
					parent = popup.PlacementTarget;
				if (parent == null && node is ContextMenu menu)
					parent = menu.PlacementTarget;
				node = parent;
			}

			invocationFocusBehavior = (targetElement != null) ? BarControlService.GetInvocationFocusBehavior(targetElement) : BarControlService.GetInvocationFocusBehavior(element);
		}

		/// <summary>Returns the extents of the spacers a child asks for before and after it: the horizontal margins of the child.</summary>
		public static void GetSpacerExtentAroundChild(UIElement child, out double leadingExtent, out double trailingExtent) {
			var margin = (child as FrameworkElement)?.Margin ?? new Thickness();
			leadingExtent = Math.Max(0, margin.Left);
			trailingExtent = Math.Max(0, margin.Right);
		}

		/// <summary>Returns the data item an element was generated for, or <see langword="null"/> if it is its own item.</summary>
		public static object GetViewModel(DependencyObject element) {
			var owner = ItemsControl.ItemsControlFromItemContainer(element);
			if (owner == null)
				return null;
			var item = owner.ItemContainerGenerator.ItemFromContainer(element);
			return ((item == DependencyProperty.UnsetValue) || (item == element)) ? null : item;
		}

		/// <summary>Scrolls the selected gallery item within the popup content into view, and focuses it if asked.</summary>
		public static void ScrollSelectedGalleryItemIntoView(DependencyObject popupContent, bool focus) {
			if (popupContent == null)
				return;
			var selected = popupContent.GetAllDescendants<BarGalleryItem>().FirstOrDefault(i => i.IsSelected);
			if (selected == null)
				return;
			selected.BringIntoView();
			if (focus)
				selected.Focus();
		}

		/// <summary>Sets the value of the property on each item container of the control that is a <typeparamref name="T"/>.</summary>
		public static void TransferPropertyValueToItemsControlChildren<T>(this ItemsControl owner, DependencyProperty property, Func<T, object> valueFunc) where T : DependencyObject {
			if (owner == null)
				throw new ArgumentNullException(nameof(owner));
			if (valueFunc == null)
				throw new ArgumentNullException(nameof(valueFunc));

			for (int index = 0; index < owner.Items.Count; index++) {
				var child = (owner.ItemContainerGenerator.ContainerFromIndex(index) ?? owner.Items[index]) as T;
				if (child != null)
					child.SetValue(property, valueFunc(child));
			}
		}

		/// <summary>Sets the value of the property on each item container of the control.</summary>
		public static void TransferPropertyValueToItemsControlChildren(this ItemsControl owner, DependencyProperty property, Func<DependencyObject, object> valueFunc)
			=> TransferPropertyValueToItemsControlChildren<DependencyObject>(owner, property, valueFunc);

		/// <summary>Sets the value of the property on a child element that is a <typeparamref name="T"/>.</summary>
		public static void TransferPropertyValueToControlChild<T>(this DependencyObject element, DependencyProperty property, object value) where T : DependencyObject {
			if (element is T child)
				child.SetValue(property, value);
		}

		/// <summary>Sets the value of the property on a child element.</summary>
		public static void TransferPropertyValueToControlChild(this DependencyObject element, DependencyProperty property, object value)
			=> TransferPropertyValueToControlChild<DependencyObject>(element, property, value);

		/// <summary>Returns the child of the popup, or <see langword="null"/>.</summary>
		public static UIElement TryGetChild(Popup popup) => popup?.Child;

		/// <summary>Throws if the container can't be shown in a menu: only menu items, separators and elements marked as menu controls can.</summary>
		public static void ValidateContainerForMenuContext(DependencyObject element) {
			if ((element is MenuItem) || (element is Separator) || (element == null) || BarControlService.GetIsMenuControl(element))
				return;
			throw new InvalidOperationException($"A '{element.GetType().Name}' can't be shown in a menu; wrap it in a menu item or mark it as a menu control.");
		}

		/// <summary>Throws if the container can't be shown in a toolbar: a menu item can't, unless it is marked as a menu control.</summary>
		public static void ValidateContainerForToolBarContext(this DependencyObject element) {
			if ((element is MenuItem) && !BarControlService.GetIsMenuControl(element))
				throw new InvalidOperationException($"A '{element.GetType().Name}' can only be shown in a menu, not in a toolbar.");
		}
	}
}
