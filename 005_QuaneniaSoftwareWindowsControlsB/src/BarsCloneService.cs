namespace QuaneniaSoftware.Windows.Controls.Bars;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Themes;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

/// <summary>
/// Provides cloning for various Bar controls.
/// </summary>
public class BarsCloneService : CloneServiceBase {
	/// <summary>
	/// Creates a clone of the specified object.
	/// </summary>
	/// <param name="original">The object to clone.</param>
	/// <param name="options">Optional parameters to influence the clone operation.</param>
	/// <param name="defaultType">The default type of object to instantiate if <c>IsCloneable</c> is <c>true</c>.</param>
	/// <returns>A clone of the specified object.</returns>
	protected override object? CreateCloneCore(object original, CloneOptions? options, Type? defaultType) {
		var result = base.CreateCloneCore(original, options, defaultType);

		// Handle BarMenuGalleryHostBase
		if (original is BarMenuGalleryHostBase barMenuGalleryHost && result is BarMenuItem barMenuItem) {
			// We are swapping the BarMenuGallery in for the BarMenuItem
			barMenuItem.ItemsSource = null;
			// Container templates and styles meant for the host's gallery items would otherwise be
			// applied to the menu items and gallery added below.
			barMenuItem.ItemContainerStyle = null;
			barMenuItem.ItemContainerStyleSelector = null;
			barMenuItem.ItemTemplate = null;
			barMenuItem.ItemTemplateSelector = null;

			// Create a new BarMenuGallery
			options ??= new CloneOptions();
			// The same options object flows into the nested clones of the surrounding menu items,
			// so the caller's CloneType is restored right after the gallery is created; leaving
			// typeof(BarMenuGallery) in place would turn every later clone into a gallery.
			var originalCloneType = options.CloneType;
			options.CloneType = typeof(BarMenuGallery);
			// Passing null as the default type makes CloneType the only type source besides the
			// factory and the original's own type.
			var menuGallery = (BarMenuGallery)base.CreateCloneCore(original, options, null);
			options.CloneType = originalCloneType;

			// Set BarMenuGallery supported properties
			var originalMarkupProperties = System.Windows.Markup.Primitives.MarkupWriter.GetMarkupObjectFor(original).Properties;
			// Only properties absent from the markup properties are copied here; present ones are
			// already transferred through the markup pass inside the base clone, so each value is
			// written once.
			foreach (var originalDependencyProperty in new DependencyProperty[] {
				BarMenuGalleryHostBase.MaxMenuColumnCountProperty,
				}) {
				if (!originalMarkupProperties.Any(x => x.DependencyProperty == originalDependencyProperty)) {
					// Resolves against the host-to-gallery mapping below, for example
					// MaxMenuColumnCount to MaxColumnCount; a null result means no counterpart and
					// the value is skipped.
					var targetDependencyProperty = this.ResolveTargetDependencyProperty(barMenuGalleryHost, menuGallery, originalDependencyProperty);
					if (targetDependencyProperty is not null)
						menuGallery.SetValue(targetDependencyProperty, barMenuGalleryHost.GetValue(originalDependencyProperty));
				}
			}

			// Transfer the menu items shown above the gallery
			if (barMenuGalleryHost.AboveMenuItems is not null) {
				// Non-UI items are skipped, and the order above-items, gallery, below-items is the
				// order they appear on the resulting menu.
				foreach (var item in barMenuGalleryHost.AboveMenuItems.OfType<UIElement>()) {
					// Base cloning is called directly, so these items skip the gallery and toggle
					// conversions of this override.
					var itemClone = base.CreateCloneCore(item, options, null);
					if (itemClone is not null)
						barMenuItem.Items.Add(itemClone);
				}
			}

			// Add the BarMenuGallery
			if (menuGallery is not null)
				barMenuItem.Items.Add(menuGallery);

			// Transfer the menu items shown below the gallery
			if (barMenuGalleryHost.BelowMenuItems is not null) {
				foreach (var item in barMenuGalleryHost.BelowMenuItems.OfType<UIElement>()) {
					var itemClone = base.CreateCloneCore(item, options, null);
					if (itemClone is not null)
						barMenuItem.Items.Add(itemClone);
				}
			}
		}

		// Handle BarToggleButton on normal menus
		else if (original is BarToggleButton || original is System.Windows.Controls.Primitives.ToggleButton) {
			// Only MenuItem results get this; a toggle cloned to another toggle keeps its own
			// checked behavior, and the IsChecked value itself comes through the property mapping.
			if (result is MenuItem menuItem) {
				// We want checked toggle buttons to show up on normal menus as checked menu items
				menuItem.IsCheckable = true;
			}
		}

		// When the original is a gallery host but the result is not a BarMenuItem, neither branch
		// runs and the plain clone is returned.
		return result;
	}

	/// <summary>
	/// Returns whether a markup property is transferable when cloning an object.
	/// </summary>
	/// <param name="source">The source object, from which markup properties are transferred.</param>
	/// <param name="property">The markup property to check.</param>
	/// <returns>
	/// <c>true</c> if the markup property is transferable; otherwise, <c>false</c>.
	/// </returns>
	protected override bool IsTransferableMarkupProperty(object source, System.Windows.Markup.Primitives.MarkupProperty property) {
		if (property.DependencyProperty is not null) {
			// These properties describe where the original sits in its bar or ribbon layout, so
			// copying them would pin the clone to that layout instead of letting its new host
			// assign them.
			if (property.DependencyProperty == BarControlService.RootBarControlProperty ||
				property.DependencyProperty == BarControlService.VariantSizeProperty ||
				property.DependencyProperty == Ribbon.LayoutModeProperty ||
				property.DependencyProperty == ThemeProperties.UserInterfaceDensityProperty
				)
				return false;
		}
		return base.IsTransferableMarkupProperty(source, property);
	}

	/// <summary>
	/// Resolves a target <c>DependencyProperty</c> from a source <c>DependencyProperty</c> when copying dependency properties and bindings.
	/// </summary>
	/// <param name="source">The source object, from which values are transferred.</param>
	/// <param name="target">The target object, to which values are transferred.</param>
	/// <param name="sourceDependencyProperty">The source <c>DependencyProperty</c>, the name of which is checked against.</param>
	/// <returns>
	/// The <c>DependencyProperty</c> on <paramref name="target" /> that matches <paramref name="sourceDependencyProperty" />,
	/// or <c>null</c> if no match is found.
	/// </returns>
	protected override DependencyProperty? ResolveTargetDependencyProperty(DependencyObject source, DependencyObject target, DependencyProperty sourceDependencyProperty) {
		// These are the ribbon-side types whose label and image map to a MenuItem's header and
		// icon.
		static bool IsTransformableRibbonControl(object item) {
			return item is BarButton || item is BarPopupButton || item is BarMenuItem;
		}

		var isSourceTransformableRibbonControl = IsTransformableRibbonControl(source);
		var isTargetTransformableRibbonControl = IsTransformableRibbonControl(target);

		// Transfer control properties when transforming from a system menu control to a ribbon control
		if (!isSourceTransformableRibbonControl && isTargetTransformableRibbonControl) {
			// Only string headers become labels; a header holding a UI element falls through to
			// the default mapping.
			if (sourceDependencyProperty == HeaderedItemsControl.HeaderProperty &&
				(source.GetValue(HeaderedItemsControl.HeaderProperty) is string)
				)
				return BarControlService.LabelProperty;
			else if (sourceDependencyProperty == MenuItem.IconProperty) {
				// An icon that is not an Image with a source has no small image equivalent and
				// falls through.
				if (source.GetValue(MenuItem.IconProperty) is System.Windows.Controls.Image image && image.Source is not null)
					return BarControlService.SmallImageSourceProperty;
			}
		}

		// Transfer control properties when transforming from a ribbon control to a system menu control
		else if (isSourceTransformableRibbonControl && !isTargetTransformableRibbonControl) {
			// Any other non-ribbon target falls through to the shared mappings below.
			if (target is MenuItem) {
				if (sourceDependencyProperty == BarControlService.LabelProperty)
					return HeaderedItemsControl.HeaderProperty;
				else if (sourceDependencyProperty == BarControlService.SmallImageSourceProperty)
					return MenuItem.IconProperty;
			}
		}

		// Map input gesture text and checked state between menu items and other controls
		if (sourceDependencyProperty == MenuItem.InputGestureTextProperty && target is not MenuItem)
			return BarControlService.InputGestureTextProperty;
		// The gesture and checked mappings run for every pair, even when neither side is a ribbon
		// control, as long as the menu-item side matches.
		if (sourceDependencyProperty == BarControlService.InputGestureTextProperty && target is MenuItem)
			return MenuItem.InputGestureTextProperty;
		if (sourceDependencyProperty == MenuItem.IsCheckedProperty && target is not MenuItem)
			return BarControlService.IsCheckedProperty;
		if (sourceDependencyProperty == BarControlService.IsCheckedProperty && target is MenuItem)
			return MenuItem.IsCheckedProperty;

		if (target is BarMenuItem) {
			// Returning null tells the transfer step to copy nothing for this property.
			if (source is System.Windows.Controls.ContentControl && sourceDependencyProperty == System.Windows.Controls.ContentControl.ContentProperty) {
				// Don't transfer content to a BarMenuItem that can act as a container for a BarMenuGallery
					return null;
			}
		} else if (target is BarMenuGallery && source is BarMenuGalleryHostBase) {
			// Each host property named ...OnMenu or Menu... maps to the gallery property without
			// that qualifier; unlisted properties fall to the base name-based rules.
			if (sourceDependencyProperty == BarMenuGalleryHostBase.AreSurroundingSeparatorsAllowedOnMenuProperty)
				return BarMenuGallery.AreSurroundingSeparatorsAllowedProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.CanCategorizeOnMenuProperty)
				return BarMenuGallery.CanCategorizeProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.CanFilterOnMenuProperty)
				return BarMenuGallery.CanFilterProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.CategoryHeaderTemplateProperty)
				return BarMenuGallery.CategoryHeaderTemplateProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.HasCategoryHeadersOnMenuProperty)
				return BarMenuGallery.HasCategoryHeadersProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.MaxMenuColumnCountProperty)
				return BarMenuGallery.MaxColumnCountProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.MinMenuColumnCountProperty)
				return BarMenuGallery.MinColumnCountProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.MenuResizeModeProperty)
				return BarMenuGallery.ResizeModeProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.SelectedFilterCategoryProperty)
				return BarMenuGallery.SelectedFilterCategoryProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.UseMenuItemAppearanceProperty)
				return BarMenuGallery.UseMenuItemAppearanceProperty;
			else if (sourceDependencyProperty == BarMenuGalleryHostBase.UseMenuItemIndentProperty)
				return BarMenuGallery.UseMenuItemIndentProperty;
		}

		// Leverage CloneServiceBase
		return base.ResolveTargetDependencyProperty(source, target, sourceDependencyProperty);
	}

	/// <summary>
	/// Transfers a dependency property from a source value to a target value, including its bindings and values.
	/// </summary>
	/// <param name="source">The source <see cref="DependencyObject" />, from which properties are transferred.</param>
	/// <param name="target">The target <see cref="DependencyObject" />, to which properties are transferred.</param>
	/// <param name="sourceDependencyProperty">The <see cref="DependencyProperty" /> from <paramref name="source" /> whose value is transferred.</param>
	/// <param name="targetDependencyProperty">The <see cref="DependencyProperty" /> from <paramref name="target" />. If <c>null</c>, no property is transferred.</param>
	/// <exception cref="ArgumentNullException"><paramref name="source">source</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="target">target</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="sourceDependencyProperty">sourceDependencyProperty</paramref> is <c>null</c>.</exception>
	protected override void TransferDependencyProperty(DependencyObject? source, DependencyObject? target, DependencyProperty sourceDependencyProperty, DependencyProperty? targetDependencyProperty) {
		if (this.CanCloneDependencyPropertyValue(source, sourceDependencyProperty)) {
			// Both special cases need a value conversion as well as a property mapping:
			// ImageSource to an Image element and back.
			if (sourceDependencyProperty.OwnerType == typeof(BarControlService)) {
				if ((sourceDependencyProperty == Bars.BarControlService.SmallImageSourceProperty) &&
					(targetDependencyProperty == System.Windows.Controls.MenuItem.IconProperty)
					) {
					if (source.GetValue(sourceDependencyProperty) is ImageSource imageSource) {
						// A new Image is created per clone because a UI element can only have one
						// visual parent, so the clone must not share the original's icon element.
						var image = new System.Windows.Controls.Image() { Source = imageSource };
						target.SetValue(targetDependencyProperty, image);
						// Returning here skips the base transfer, so a binding on the small image
						// source is not carried over; the converted value is set instead.
						return;
					}
				}
			}
			else if (sourceDependencyProperty.OwnerType == typeof(System.Windows.Controls.MenuItem)) {
				if ((sourceDependencyProperty == System.Windows.Controls.MenuItem.IconProperty) &&
					(targetDependencyProperty == Bars.BarControlService.SmallImageSourceProperty)
					) {
					if (source.GetValue(sourceDependencyProperty) is System.Windows.Controls.Image image &&
						image?.Source is not null
						) {
						// The ImageSource itself is shared, not cloned, since it is reused across
						// the icon and the image source.
						target.SetValue(targetDependencyProperty, image.Source);
						return;
					}
				}
			}
		}

		// Leverage CloneServiceBase
		base.TransferDependencyProperty(source, target, sourceDependencyProperty, targetDependencyProperty);
	}
}
