using System;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// A menu of ribbon controls, shown in a popup: its items stand in the menu item context and the item under the
	/// pointer is highlighted.
	/// </summary>
	public class Menu : ItemsControlBase {

		/// <summary>Identifies the CanUnhighlightWhenFocused attached property: whether a focused item loses its highlight when the pointer leaves it.</summary>
		public static readonly DependencyProperty CanUnhighlightWhenFocusedProperty = DependencyProperty.RegisterAttached("CanUnhighlightWhenFocused", typeof(bool), typeof(Menu), new FrameworkPropertyMetadata(true));

		/// <summary>Identifies the IsMenuItemInputGestureTextVisible attached property: whether the items of a menu show their input gesture text.</summary>
		public static readonly DependencyProperty IsMenuItemInputGestureTextVisibleProperty = DependencyProperty.RegisterAttached("IsMenuItemInputGestureTextVisible", typeof(bool), typeof(Menu), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Identifies the <see cref="ItemVariantSize"/> dependency property.</summary>
		public static readonly DependencyProperty ItemVariantSizeProperty = DependencyProperty.Register("ItemVariantSize", typeof(VariantSize), typeof(Menu), new FrameworkPropertyMetadata(VariantSize.NotSet));

		static Menu() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Menu), new FrameworkPropertyMetadata(typeof(Menu)));
			KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(Menu), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
			KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(Menu), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
			UIElement.FocusableProperty.OverrideMetadata(typeof(Menu), new FrameworkPropertyMetadata(false));
		}

		/// <summary>Gets or sets the size the items show in; <see cref="VariantSize.NotSet"/> leaves each item's own.</summary>
		public VariantSize ItemVariantSize {
			get { return (VariantSize)GetValue(ItemVariantSizeProperty); }
			set { SetValue(ItemVariantSizeProperty, value); }
		}

		/// <summary>Gets the item that holds the keyboard focus, or <c>null</c>.</summary>
		internal UIElement CurrentSelection {
			get {
				for (int i = 0; i < this.Items.Count; i++) {
					if ((this.ItemContainerGenerator.ContainerFromIndex(i) is UIElement container) && container.IsKeyboardFocusWithin)
						return container;
				}
				return null;
			}
		}

		/// <summary>Gets whether a focused element loses its highlight when the pointer leaves it.</summary>
		public static bool GetCanUnhighlightWhenFocused(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (bool)obj.GetValue(CanUnhighlightWhenFocusedProperty);
		}

		/// <summary>Sets whether the items of a menu show their input gesture text.</summary>
		public static void SetIsMenuItemInputGestureTextVisible(DependencyObject obj, bool value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(IsMenuItemInputGestureTextVisibleProperty, value);
		}

		/// <inheritdoc/>
		protected override bool IsItemItsOwnContainerOverride(object item) => item is UIElement;

		/// <summary>Puts each item in the menu item context.</summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);
			RibbonControlService.SetContext(element, ControlContext.MenuItem);
			if (this.ItemVariantSize != VariantSize.NotSet)
				RibbonControlService.SetVariantSize(element, this.ItemVariantSize);
		}

		/// <summary>Highlights the item under the pointer.</summary>
		protected override void OnPreviewMouseMove(MouseEventArgs e) {
			base.OnPreviewMouseMove(e);
			DependencyObject hovered = (e?.OriginalSource as DependencyObject) != null ? this.ContainerFromElement((DependencyObject)e.OriginalSource) : null;
			this.UpdateHighlight(hovered);
		}

		/// <summary>Takes the highlight off the items when the pointer leaves the menu.</summary>
		protected override void OnMouseLeave(MouseEventArgs e) {
			base.OnMouseLeave(e);
			this.UpdateHighlight(null);
		}

		private void UpdateHighlight(DependencyObject hovered) {
			for (int i = 0; i < this.Items.Count; i++) {
				DependencyObject container = this.ItemContainerGenerator.ContainerFromIndex(i);
				if (container == null)
					continue;
				bool keep = (container is UIElement element) && element.IsKeyboardFocusWithin && !GetCanUnhighlightWhenFocused(container);
				bool highlighted = (container == hovered) || keep;
				if ((bool)container.GetValue(RibbonControlService.IsHighlightedProperty) != highlighted)
					container.SetValue(RibbonControlService.IsHighlightedProperty, highlighted);
			}
		}
	}
}
