namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

partial class RibbonGroupPanel
{
	enum SpacerKind
	{
		None = 0,
		Spacer = 1,
		Separator = 2,
	}
}

/// <summary>
/// Represents a panel optimized for a <see cref="RibbonGroup"/>.
/// </summary>
[ToolboxItem(false)]
public partial class RibbonGroupPanel : AnimatedPanelBase
{
	List<Rect> separatorBoundsList;

	const double SeparatorExtent = 1;
	const double SpacerExtent = 2;
	const double StackingSeparatorMarginExtent = 6;
	const double StackingSeparatorVerticalIndent = 7;

	/// <summary>
	/// Ensures the owner <see cref="RibbonGroup"/> is a functional item host.
	/// </summary>
	void EnsureOwnerBound()
	{
		// The owner is found two templated parents up. Outside that template structure, Owner is
		// null and nothing is bound.
		if (this.Owner is RibbonGroup owner)
			owner.ItemsHostPanel = this;
	}

	/// <summary>
	/// Returns the layout orientation.
	/// </summary>
	Orientation GetLayoutOrientation()
	{
		// Without an owner the panel falls back to Vertical, which enables separators.
		return this.Owner?.LayoutOrientation ?? Orientation.Vertical;
	}

	/// <summary>
	/// Arranges the panel using <see cref="RibbonGroupLayoutMode.Stacking"/> rules.
	/// </summary>
	/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
	/// <param name="layoutOrientation">The layout orientation.</param>
	Size ArrangeUsingStackingLayoutMode(Size finalSize, Orientation layoutOrientation)
	{
		// Cleared on every arrange so OnRender draws only the separators of the latest pass; it
		// stays null when no separator is needed.
		this.separatorBoundsList = null;
		var offset = 0d;
		var count = 0;
		var previousSpacerExtent = 0d;
		// Separators are only drawn in the Vertical orientation. Otherwise every gap is a plain
		// spacer.
		var stackingSeparatorsAreEnabled = layoutOrientation == Orientation.Vertical;
		var childElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed).ToList();

		for (var childIndex = 0; childIndex < childElements.Count; childIndex++)
		{
			var childElement = childElements[childIndex];

			// Process spaced area
			BarsHelper.GetSpacerExtentAroundChild(childElement, out var currentSpacerLeading, out var currentSpacerTrailing);
			// The first visible child never gets a leading gap. Later children get one only if
			// they have a positive width.
			if (count++ > 0)
				if (childElement.DesiredSize.Width > 0)
				{
					// Process separator if specified
					if (stackingSeparatorsAreEnabled && GetStackedSpacerKind(childElements, childIndex) == SpacerKind.Separator)
					{
						// Measure computes this same width, so both passes must keep using the
						// same constants and max rules or the measured width will not match the
						// arranged width.
						var separatorExtent = Math.Max(StackingSeparatorMarginExtent, Math.Max(previousSpacerExtent, currentSpacerLeading));

						// Get the separator bounding rect
						this.separatorBoundsList ??= new List<Rect>();
						// The separator is a 1-wide line centred in its gap and inset 7 from top
						// and bottom, so its height is finalSize.Height - 14, clamped at 0 for
						// short panels.
						this.separatorBoundsList.Add(new Rect(offset + separatorExtent, StackingSeparatorVerticalIndent, SeparatorExtent, Math.Max(0, finalSize.Height - (StackingSeparatorVerticalIndent*2))));

						// The gap is the margin on both sides plus the line. For example, trailing
						// 3 and leading 4 give a margin of max(6, 3, 4) = 6, so the offset grows
						// by 1 + 2*6 = 13.
						offset += SeparatorExtent + (2*separatorExtent);
					}
					else
						offset += Math.Max(SpacerExtent, Math.Max(previousSpacerExtent, currentSpacerLeading));
				}

			// Arrange the child element
			var childBounds = new Rect(offset, 0, childElement.DesiredSize.Width, finalSize.Height);
			this.ArrangeChildWithAnimation(childElement, childBounds);
			offset += childElement.DesiredSize.Width;
			// The trailing spacer of this child is paired with the leading spacer of the next
			// child when the gap is chosen.
			previousSpacerExtent = currentSpacerTrailing;
		}

		// Round up to trim any decimals that may occur from scaling, etc.
		offset = Math.Ceiling(offset);

		return new Size(offset, finalSize.Height);
	}

	/// <summary>
	/// Returns the kind of spacer is relevant to a child element at a given <see cref="System.Windows.Controls.Panel"/>
	/// child index when arranging for the <see cref="RibbonGroupLayoutMode.Stacking"/> layout mode.
	/// </summary>
	/// <param name="childElements">A list of child elements.</param>
	/// <param name="index">The child index.</param>
	/// <returns>
	/// 	<see cref="SpacerKind"/>.
	/// </returns>
	static SpacerKind GetStackedSpacerKind(IList<UIElement> childElements, int index)
	{
		// Index 0 has no earlier neighbour, so it always gets None.
		if ((0 < index) && (index < childElements.Count))
		{
			// Search for the previous visible element
			UIElement previousElement = null;
			// The caller passes a list that already excludes collapsed children, so this search
			// normally stops at index - 1.
			for (var testIndex = index - 1; (previousElement == null) && (testIndex >= 0); testIndex--)
			{
				var testElement = childElements[testIndex];
				if (testElement.Visibility != Visibility.Collapsed)
					previousElement = testElement;
			}

			if (previousElement != null)
			{
				// Previous item
				bool? previousOverride = (previousElement as RibbonControlGroup)?.SeparatorMode switch
				{
					null => null,
					RibbonControlGroupSeparatorMode.Always => true,
					RibbonControlGroupSeparatorMode.StackingNeighborDifferentVariantSize => BarControlService.GetVariantSize(previousElement) != BarControlService.GetVariantSize(childElements[index]),
					RibbonControlGroupSeparatorMode.StackingNeighborSameVariantSize => BarControlService.GetVariantSize(previousElement) == BarControlService.GetVariantSize(childElements[index]),
					_ => false,
				};

				// Current item
				bool? nextOverride = (childElements[index] as RibbonControlGroup)?.SeparatorMode switch
				{
					null => null,
					RibbonControlGroupSeparatorMode.Always => true,
					RibbonControlGroupSeparatorMode.StackingNeighborDifferentVariantSize => BarControlService.GetVariantSize(previousElement) != BarControlService.GetVariantSize(childElements[index]),
					RibbonControlGroupSeparatorMode.StackingNeighborSameVariantSize => BarControlService.GetVariantSize(previousElement) == BarControlService.GetVariantSize(childElements[index]),
					_ => false,
				};

				// An explicit 'false' from either item prevents a separator
				if (previousOverride != false && nextOverride != false)
				{
					// If one of the two items requested a separator, we want to display one
					if (previousOverride == true || nextOverride == true)
						return SpacerKind.Separator;
				}
			}
		}

		return SpacerKind.None;
	}

	/// <summary>
	/// Measures the panel using <see cref="RibbonGroupLayoutMode.Stacking"/> rules.
	/// </summary>
	/// <param name="availableSize">The available size that has been given by the parent. Child objects can make a decision on how much space they want to occupy based on the available space.</param>
	/// <param name="layoutOrientation">The layout orientation.</param>
	Size MeasureUsingStackingLayoutMode(Size availableSize, Orientation layoutOrientation)
	{
		var requiredWidth = 0d;
		var requiredHeight = 0d;
		var count = 0;
		var previousSpacerExtent = 0d;
		var stackingSeparatorsAreEnabled = layoutOrientation == Orientation.Vertical;
		var childElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed).ToList();

		for (var childIndex = 0; childIndex < childElements.Count; childIndex++)
		{
			var childElement = childElements[childIndex];

			// Measure the child at an infinite width
			childElement.Measure(new Size(double.PositiveInfinity, availableSize.Height));

			// Zero-width children add no spacing and do not count as the first child, so the next
			// visible child is treated as the first.
			if (childElement.DesiredSize.Width > 0)
			{
				// Get the spacer
				BarsHelper.GetSpacerExtentAroundChild(childElement, out var currentSpacerLeading, out var currentSpacerTrailing);

				// Check if adding a spacer is appropriate
				if (count++ > 0)
				{
					// Process separator if specified
					if (stackingSeparatorsAreEnabled && GetStackedSpacerKind(childElements, childIndex) == SpacerKind.Separator)
						requiredWidth += SeparatorExtent + (2*Math.Max(StackingSeparatorMarginExtent, Math.Max(previousSpacerExtent, currentSpacerLeading)));
					else
						requiredWidth += Math.Max(SpacerExtent, Math.Max(previousSpacerExtent, currentSpacerLeading));
				}
				requiredWidth += childElement.DesiredSize.Width;
				// The panel is as tall as its tallest child.
				requiredHeight = Math.Max(requiredHeight, childElement.DesiredSize.Height);
				previousSpacerExtent = currentSpacerTrailing;
			}
		}

		// Round up to trim any decimals that may occur from scaling, etc.
		requiredWidth = Math.Ceiling(requiredWidth);

		return new Size(requiredWidth, requiredHeight);
	}

	/// <summary>
	/// Gets a value indicating the owner <see cref="RibbonGroup"/>.
	/// </summary>
	/// <value>
	/// The owner <see cref="RibbonGroup"/>, or <see langword="null"/> if not found.
	/// </value>
	internal RibbonGroup Owner => (this.TemplatedParent is FrameworkElement templatedParentElement) ? templatedParentElement.TemplatedParent as RibbonGroup : null;

	/// <summary>
	/// Arranges the content of a <see cref="System.Windows.Controls.Panel"/> element.
	/// </summary>
	/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
	/// <returns>
	/// The actual size that is used after the element is arranged in layout.
	/// </returns>
	protected override Size ArrangeOverride(Size finalSize)
	{
		var layoutOrientation = this.GetLayoutOrientation();

		// This arrange pass returns the full width the content needs, which can be more than
		// finalSize.Width.
		var requiredSize = this.ArrangeUsingStackingLayoutMode(finalSize, layoutOrientation);

		// Update an ancestor overflow presenter so it doesn't overflow ever
		if (QuaneniaSoftware.Windows.Media.VisualTreeHelperExtended.GetAncestor<OverflowPresenter>(this) is OverflowPresenter overflowPresenter)
			overflowPresenter.MinChildExtent = requiredSize.Width;

		// The panel always reports the size it was given, even when its content is wider.
		return finalSize;
	}

	/// <summary>
	/// Measures the child elements of a <see cref="System.Windows.Controls.Panel"/> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)"/> pass.
	/// </summary>
	/// <param name="availableSize">The available size that has been given by the parent. Child objects can make a decision on how much space they want to occupy based on the available space.</param>
	/// <returns>The <see cref="System.Windows.Size"/> that represents the desired size of this <see cref="RibbonGroupPanel"/> object overall.</returns>
	protected override Size MeasureOverride(Size availableSize)
	{
		var layoutOrientation = this.GetLayoutOrientation();
		return this.MeasureUsingStackingLayoutMode(availableSize, layoutOrientation);
	}

	/// <summary>
	/// Called when the <see cref="IsItemsHost"/> dependency property value changes.
	/// </summary>
	/// <param name="oldIsItemsHost">The old value of the <see cref="IsItemsHost"/> dependency property.</param>
	/// <param name="newIsItemsHost">The new value of the <see cref="IsItemsHost"/> dependency property.</param>
	protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost)
	{
		base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);
		// This runs after the base call so the owner sees the new items-host state when it takes
		// this panel as its host.
		this.EnsureOwnerBound();
	}

	/// <summary>
	/// When overridden in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
	/// </summary>
	/// <param name="dc">The drawing instructions for a specific element. This context is provided to the layout system.</param>
	protected override void OnRender(DrawingContext dc)
	{
		base.OnRender(dc);

		// Nothing is drawn unless a separator was recorded and the owner provides a
		// SeparatorBrush.
		if (this.separatorBoundsList != null)
			if (this.Owner?.SeparatorBrush is Brush separatorBrush)
				foreach (var separatorBounds in this.separatorBoundsList)
					dc.DrawRectangle(separatorBrush, null, separatorBounds);
	}
}
