namespace QuaneniaSoftware.Windows.Themes;

using System;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

/// <summary>
/// Represents properties controlling various aspects of a theme.
/// </summary>
public static class ContextMenuThemeProperties {
	/// <summary>
	/// Identifies the CanAdjustOffsetsForShadow dependency property.
	/// </summary>
	#pragma warning disable AP0011, IDE1006
	public static readonly DependencyProperty CanAdjustOffsetsForShadowProperty = DependencyProperty.RegisterAttached("CanAdjustOffsetsForShadow", typeof(bool), typeof(ContextMenuThemeProperties), new FrameworkPropertyMetadata(false, OnCanAdjustOffsetsForShadowPropertyChanged));

	/// <summary>
	/// Identifies the OldHorizontalOffset dependency property.
	/// </summary>
	private static readonly DependencyProperty OldHorizontalOffsetProperty = DependencyProperty.RegisterAttached("OldHorizontalOffset", typeof(double), typeof(ContextMenuThemeProperties), new FrameworkPropertyMetadata(0d));

	/// <summary>
	/// Identifies the OldVerticalOffset dependency property.
	/// </summary>
	private static readonly DependencyProperty OldVerticalOffsetProperty = DependencyProperty.RegisterAttached("OldVerticalOffset", typeof(double), typeof(ContextMenuThemeProperties), new FrameworkPropertyMetadata(0d));
	#pragma warning restore AP0011, IDE1006

	/// <summary>
	/// Gets the value of the <see cref="OldHorizontalOffsetProperty"/> attached property for a specified <see cref="T:DependencyObject" />.
	/// </summary>
	/// <param name="obj">The <see cref="T:DependencyObject" /> from which the property value is read.</param>
	/// <returns>The double horizontal offset of the control.</returns>
	[AttachedPropertyBrowsableForType(typeof(ContextMenu))]
	private static double GetOldHorizontalOffset(DependencyObject obj) {
		if (obj is null) {
			throw new ArgumentNullException(nameof(obj));
		}

		return (double)obj.GetValue(ContextMenuThemeProperties.OldHorizontalOffsetProperty);
	}

	/// <summary>
	/// Sets the value of the <see cref="OldHorizontalOffsetProperty"/> attached property to a specified <see cref="T:DependencyObject" />.
	/// </summary>
	/// <param name="obj">The <see cref="T:DependencyObject" /> to which the property value is written.</param>
	/// <param name="value">The double horizontal offset of the context menu.</param>
	private static void SetOldHorizontalOffset(DependencyObject obj, double value) {
		if (obj is null) {
			throw new ArgumentNullException(nameof(obj));
		}

		obj.SetValue(ContextMenuThemeProperties.OldHorizontalOffsetProperty, value);
	}

	/// <summary>
	/// Gets the value of the <see cref="OldVerticalOffsetProperty"/> attached property for a specified <see cref="T:DependencyObject" />.
	/// </summary>
	/// <param name="obj">The <see cref="T:DependencyObject" /> from which the property value is read.</param>
	/// <returns>The double vertical offset of the control.</returns>
	[AttachedPropertyBrowsableForType(typeof(ContextMenu))]
	private static double GetOldVerticalOffset(DependencyObject obj) {
		if (obj is null) {
			throw new ArgumentNullException(nameof(obj));
		}

		return (double)obj.GetValue(ContextMenuThemeProperties.OldVerticalOffsetProperty);
	}

	/// <summary>
	/// Sets the value of the <see cref="OldVerticalOffsetProperty"/> attached property to a specified <see cref="T:DependencyObject" />.
	/// </summary>
	/// <param name="obj">The <see cref="T:DependencyObject" /> to which the property value is written.</param>
	/// <param name="value">The double vertical offset of the context menu.</param>
	private static void SetOldVerticalOffset(DependencyObject obj, double value) {
		if (obj is null) {
			throw new ArgumentNullException(nameof(obj));
		}

		obj.SetValue(ContextMenuThemeProperties.OldVerticalOffsetProperty, value);
	}

	/// <summary>
	/// Called when the value of the <see cref="CanAdjustOffsetsForShadowProperty"/> property changes.
	/// </summary>
	/// <param name="obj">The object that contains the property that changed.</param>
	/// <param name="e">The event data.</param>
	private static void OnCanAdjustOffsetsForShadowPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
		// Only ContextMenu instances get handlers. Because this runs only when the value actually
		// changes, setting true twice does not subscribe twice.
		if (obj is ContextMenu contextMenu) {
			if (true.Equals(e.NewValue)) {
				contextMenu.Closed += OnContextMenuClosed;
				contextMenu.Opened += OnContextMenuOpened;
			}
			else {
				contextMenu.Closed -= OnContextMenuClosed;
				contextMenu.Opened -= OnContextMenuOpened;
			}
		}
	}

	/// <summary>
	/// When a <see cref="ContextMenu"/> is closed, restores the original offset values.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached.</param>
	/// <param name="e">The event data.</param>
	private static void OnContextMenuClosed(object sender, RoutedEventArgs e) {
		// Restore, then clear, so the next Opened sees no saved values and captures fresh offsets.
		if ((sender is ContextMenu contextMenu) && contextMenu.HasDropShadow) {
			contextMenu.HorizontalOffset = ContextMenuThemeProperties.GetOldHorizontalOffset(contextMenu);
			contextMenu.VerticalOffset = ContextMenuThemeProperties.GetOldVerticalOffset(contextMenu);
			// Clearing reopens the guard checked in OnContextMenuOpened.
			contextMenu.ClearValue(ContextMenuThemeProperties.OldHorizontalOffsetProperty);
			contextMenu.ClearValue(ContextMenuThemeProperties.OldVerticalOffsetProperty);
		}
	}

	/// <summary>
	/// When a <see cref="ContextMenu"/> is opened, adjusts its offset values for if it has a drop shadow.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached.</param>
	/// <param name="e">The event data.</param>
	private static void OnContextMenuOpened(object sender, RoutedEventArgs e) {
		if ((sender is ContextMenu contextMenu) && contextMenu.HasDropShadow) {
			// The saved offsets act as a guard. If they are still set, this menu was adjusted on
			// an earlier open that never restored them, so it is skipped to keep the shift from
			// piling up.
			if (contextMenu.ReadLocalValue(ContextMenuThemeProperties.OldHorizontalOffsetProperty) == DependencyProperty.UnsetValue) {
				// Save the offsets before changing them so that Closed can put back exactly the
				// values the menu had.
				ContextMenuThemeProperties.SetOldHorizontalOffset(contextMenu, contextMenu.HorizontalOffset);
				ContextMenuThemeProperties.SetOldVerticalOffset(contextMenu, contextMenu.VerticalOffset);

				// Only the first ShadowChrome descendant is used. If there is none, the offsets
				// are saved but not changed, so closing restores the same values.
				var shadowChrome = contextMenu.GetDescendant<ShadowChrome>(0);
				if (shadowChrome is not null) {
					var shadowMargin = shadowChrome.Margin;
					// A unit scale leaves the margin unchanged when there is no placement target
					// or root visual.
					var shadowScale = new Size(1, 1);
					var target = contextMenu.PlacementTarget;
					if (target is not null) {
						// Get the combined scale for the position of the context menu,
						// checking for a non-null root visual to avoid an exception
						var rootVisual = PresentationSource.FromVisual(target)?.RootVisual;
						if (rootVisual is not null) {
							// Mapping a 1x1 rect to the root gives the combined scale of the
							// target. With a margin Left of 6 and a scale of 2, the margin becomes
							// 3.
							shadowScale = target.TransformToAncestor(rootVisual).TransformBounds(new Rect(0, 0, 1, 1)).Size;
							// Scales of 0.1 or less are skipped so the division cannot blow up or
							// divide by zero.
							if (shadowScale.Width > 0.1)
								shadowMargin.Left /= shadowScale.Width;
							if (shadowScale.Height > 0.1)
								shadowMargin.Top /= shadowScale.Height;
						}
					}

					// Adjust offset so it's alignment is on the shadow border instead of the context menu's border
					contextMenu.HorizontalOffset -= ((SystemParameters.MenuDropAlignment ? -1 : 1) * shadowMargin.Left);
					// The vertical shift never depends on drop alignment.
					contextMenu.VerticalOffset -= shadowMargin.Top;
				}
			}
		}
	}

	/// <summary>
	/// Gets the value of the <see cref="CanAdjustOffsetsForShadowProperty"/> attached property for a specified <see cref="T:DependencyObject" />.
	/// </summary>
	/// <param name="obj">The <see cref="T:DependencyObject" /> from which the property value is read.</param>
	/// <returns>
	/// <see langword="true"/> if the context menu's should update offsets for a drop shadow; otherwise, <see langword="false"/>.
	/// </returns>
	[AttachedPropertyBrowsableForType(typeof(ContextMenu))]
	public static bool GetCanAdjustOffsetsForShadow(DependencyObject obj) {
		if (obj is null) {
			throw new ArgumentNullException(nameof(obj));
		}

		return (bool)obj.GetValue(ContextMenuThemeProperties.CanAdjustOffsetsForShadowProperty);
	}

	/// <summary>
	/// Sets the value of the <see cref="CanAdjustOffsetsForShadowProperty"/> attached property to a specified <see cref="T:DependencyObject" />.
	/// </summary>
	/// <param name="obj">The <see cref="T:DependencyObject" /> to which the property value is written.</param>
	/// <param name="value"><see langword="true"/> if the context menu's should update offsets for a drop shadow; otherwise, <see langword="false"/>.</param>
	public static void SetCanAdjustOffsetsForShadow(DependencyObject obj, bool value) {
		if (obj is null) {
			throw new ArgumentNullException(nameof(obj));
		}

		obj.SetValue(ContextMenuThemeProperties.CanAdjustOffsetsForShadowProperty, value);
	}
}
