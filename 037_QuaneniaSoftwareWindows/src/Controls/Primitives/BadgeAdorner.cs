using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>
	/// Represents an adorner for an adorned element.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class BadgeAdorner : System.Windows.Documents.Adorner
	{
		private readonly System.Windows.FrameworkElement _adorned;
		/// <summary>
		/// This is null while the adorner is not in a layer; AddBadge and RemoveBadge keep it in
		/// step with attachment.
		/// </summary>
		private System.Windows.Documents.AdornerLayer _adornerLayer;
		private readonly Badge _badge;
		private readonly System.Windows.Controls.Canvas _canvas;

		/// <summary>
		/// Initializes a new instance of the <see cref="BadgeAdorner"/> class.
		/// </summary>
		/// <param name="adorned">The adorned element.</param>
		/// <param name="badge">The <see cref="Badge"/> instance.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="adorned"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="badge"/> is <c>null</c>.</exception>
		public BadgeAdorner(FrameworkElement adorned, Badge badge)
            : base(adorned)
        {
			_adorned = adorned ?? throw new ArgumentNullException(nameof(adorned));
			_badge = badge ?? throw new ArgumentNullException(nameof(badge));

			// The badge follows the adorned element's enabled state one way; changes on the badge
			// never flow back.
			_badge.BindToProperty(UIElement.IsEnabledProperty, _adorned, UIElement.IsEnabledProperty, BindingMode.OneWay);
			// A data context set on the badge is kept; otherwise the badge takes the adorned
			// element's.
			if (_badge.DataContext == null)
				_badge.BindToProperty(FrameworkElement.DataContextProperty, _adorned, FrameworkElement.DataContextProperty, BindingMode.OneWay);

			// The canvas is the single visual child, and the badge is placed inside it through
			// Canvas.Left and Canvas.Top.
			_canvas = new Canvas
			{
				Children = { _badge }
			};
			// This must match VisualChildrenCount and GetVisualChild, which report exactly this
			// canvas.
			this.AddVisualChild(_canvas);

			// The adorner attaches now if the element is already loaded; otherwise the Loaded
			// handler does it.
			this.AddBadge();

			// Each handler here is removed in Destroy. While subscribed, the adorned element keeps
			// this adorner reachable.
			_adorned.IsVisibleChanged += this.OnAdornedIsVisibleChanged;
			_adorned.Loaded += this.OnAdornedLoaded;
			_adorned.Unloaded += this.OnAdornedUnloaded;

			_badge.RenderPropertyChanged += this.OnBadgeRenderPropertyChanged;
			_badge.SizeChanged += this.OnBadgeSizeChanged;
		}

		/// <summary>
		/// Refreshes the adorned control.
		/// </summary>
		private void Refresh()
		{
			// Removing and re-adding makes the layer lay out and draw the adorner again. This is
			// skipped while layout is pending, since that pass picks up the change.
			if ((_adornerLayer != null) && (this.IsMeasureValid) && (this.IsArrangeValid))
			{
				_adornerLayer.Remove(this);
				_adornerLayer.Add(this);
			}
		}

		/// <summary>
		/// Destroys the internal state of the instance.
		/// </summary>
		internal void Destroy()
		{
			// Handlers are detached first, so no Loaded event can re-attach the adorner during
			// teardown.
			_adorned.IsVisibleChanged -= this.OnAdornedIsVisibleChanged;
			_adorned.Loaded -= this.OnAdornedLoaded;
			_adorned.Unloaded -= this.OnAdornedUnloaded;

			_badge.RenderPropertyChanged -= this.OnBadgeRenderPropertyChanged;
			_badge.SizeChanged -= this.OnBadgeSizeChanged;

			// Clearing the canvas releases the badge as a visual child so it can be parented
			// elsewhere.
			_canvas?.Children.Clear();

			this.RemoveBadge();
		}

		/// <summary>
		/// Adds the badge icon to the adorned element.
		/// </summary>
		private void AddBadge()
		{
			// Verify
			if (_adornerLayer == null)
			{
				// The layer is looked up only once the element is loaded. If none is found, the
				// field stays null and the next Loaded event retries.
				if (_adorned.IsLoaded)
				{
					_adornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(_adorned);
					if (_adornerLayer != null)
					{
						_adornerLayer.Add(this);
						_badge.BindToProperty(VisibilityProperty, _adorned, VisibilityProperty, BindingMode.OneWay);
						this.UpdatePosition();
					}
				}
			}
		}

		/// <summary>
		/// Occurs when the <see cref="System.Windows.UIElement.IsVisibleChanged"/> event occurs.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> instance.</param>
		private void OnAdornedIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// IsVisible also turns false when an ancestor is hidden, unlike the Visibility
			// binding.
			_badge.IsAdornedElementVisible = (bool)e.NewValue;
		}

		/// <summary>
		/// Occurs when the <see cref="System.Windows.FrameworkElement.Loaded"/> event occurs.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="RoutedEventArgs"/> instance.</param>
		private void OnAdornedLoaded(object sender, RoutedEventArgs e)
		{
			this.AddBadge();
		}

		/// <summary>
		/// Occurs when the <see cref="System.Windows.FrameworkElement.Unloaded"/> event occurs.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="RoutedEventArgs"/> instance.</param>
		private void OnAdornedUnloaded(object sender, RoutedEventArgs e)
		{
			// Clearing the layer reference makes the next Loaded event look it up again, in case
			// the element moved to another tree.
			this.RemoveBadge();
		}

		/// <summary>
		/// Occurs when the <see cref="Badge.RenderPropertyChanged"/> event occurs.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="EventArgs"/> instance.</param>
		private void OnBadgeRenderPropertyChanged(object sender, EventArgs e)
		{
			this.Refresh();
		}

		/// <summary>
		/// Occurs when the <see cref="Badge.SizeChanged"/> event occurs.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="SizeChangedEventArgs"/> instance.</param>
		private void OnBadgeSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Most alignments subtract the badge size, so a size change moves the badge.
			this.UpdatePosition();
		}

		/// <summary>
		/// Removes the badge icon from the adorned element.
		/// </summary>
		private void RemoveBadge()
		{
			if (_adornerLayer != null)
			{
				_adornerLayer.Remove(this);
				_adornerLayer = null;
			}
		}

		/// <summary>
		/// Updates the position of the badge.
		/// </summary>
		internal void UpdatePosition()
		{
			// Both sizes come from the last arrange pass and are zero before it.
			var badgeSize = _badge.RenderSize;
			var adornedSize = _adorned.RenderSize;

			_badge.HorizontalAlignment = HorizontalAlignment.Left;
			_badge.VerticalAlignment = VerticalAlignment.Top;

			double left, top, value;

			// Coordinates are relative to the adorned element's top-left corner. For a 40 wide
			// element and a 16 wide badge: CenterOnTarget 12, LeftOfTargetCenter 4,
			// RightOfTargetCenter 20, OutsideOfTargetLeftEdge -16, CenterOnTargetLeftEdge -8,
			// InsideOfTargetRightEdge 24, OutsideOfTargetRightEdge 40, CenterOnTargetRightEdge 32.
			switch (BadgeService.GetHorizontalAlignment(_adorned))
			{
				case AdornmentHorizontalAlignment.CenterOnTarget:
					value = Data.MathHelper.Round(RoundMode.Round, (adornedSize.Width - badgeSize.Width) / 2);
					break;
				case AdornmentHorizontalAlignment.LeftOfTargetCenter:
					value = Data.MathHelper.Round(RoundMode.Round, adornedSize.Width / 2) - badgeSize.Width;
					break;
				case AdornmentHorizontalAlignment.RightOfTargetCenter:
					value = Data.MathHelper.Round(RoundMode.Round, adornedSize.Width / 2);
					break;
				case AdornmentHorizontalAlignment.InsideOfTargetLeftEdge:
					value = 0;
					break;
				case AdornmentHorizontalAlignment.OutsideOfTargetLeftEdge:
					value = -badgeSize.Width;
					break;
				case AdornmentHorizontalAlignment.CenterOnTargetLeftEdge:
					value = -1 * Data.MathHelper.Round(RoundMode.Round, badgeSize.Width / 2);
					break;
				case AdornmentHorizontalAlignment.InsideOfTargetRightEdge:
					value = adornedSize.Width - badgeSize.Width;
					break;
				case AdornmentHorizontalAlignment.OutsideOfTargetRightEdge:
					value = adornedSize.Width;
					break;
				case AdornmentHorizontalAlignment.CenterOnTargetRightEdge:
					value = adornedSize.Width - Data.MathHelper.Round(RoundMode.Round, badgeSize.Width / 2);
					break;
				// Unknown values fall back to the left edge.
				default:
					value = 0;
					break;
			}
			left = value;

			switch (BadgeService.GetVerticalAlignment(_adorned))
			{
				case AdornmentVerticalAlignment.CenterOnTarget:
					value = Data.MathHelper.Round(RoundMode.Round, (adornedSize.Height - badgeSize.Height) / 2);
					break;
				case AdornmentVerticalAlignment.AboveTargetCenter:
					value = Data.MathHelper.Round(RoundMode.Round, adornedSize.Height / 2) - badgeSize.Height;
					break;
				case AdornmentVerticalAlignment.BelowTargetCenter:
					value = Data.MathHelper.Round(RoundMode.Round, adornedSize.Height / 2);
					break;
				case AdornmentVerticalAlignment.InsideOfTargetTopEdge:
					value = 0;
					break;
				case AdornmentVerticalAlignment.OutsideOfTargetTopEdge:
					value = -badgeSize.Height;
					break;
				case AdornmentVerticalAlignment.CenterOnTargetTopEdge:
					value = -1 * Data.MathHelper.Round(RoundMode.Round, badgeSize.Height / 2);
					break;
				case AdornmentVerticalAlignment.InsideOfTargetBottomEdge:
					value = adornedSize.Height - badgeSize.Height;
					break;
				case AdornmentVerticalAlignment.OutsideOfTargetBottomEdge:
					value = adornedSize.Height;
					break;
				case AdornmentVerticalAlignment.CenterOnTargetBottomEdge:
					value = adornedSize.Height - Data.MathHelper.Round(RoundMode.Round, badgeSize.Height / 2);
					break;
				// Unknown values fall back to the top edge.
				default:
					value = 0;
					break;
			}
			top = value;

			// Offsets are added after alignment; positive values move the badge right and down.
			left += BadgeService.GetHorizontalOffset(_adorned);
			top += BadgeService.GetVerticalOffset(_adorned);

			Canvas.SetLeft(_badge, left);
			Canvas.SetTop(_badge, top);
		}

		/// <summary>
		/// When implemented in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement" /> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>
		/// The actual size that is used after the element is arranged in layout.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Arrange self
			_canvas?.Arrange(new Rect(finalSize));

			return finalSize;
		}

		/// <summary>
		/// Overrides <see cref="M:System.Windows.Media.Visual.GetVisualChild(System.Int32)" />, and returns a child at the specified index from a collection of child elements.
		/// </summary>
		/// <param name="index">The zero-based index of the requested child element in the collection.</param>
		/// <returns>
		/// The requested child element. This should not return <c>null</c>; if the provided index is out of range, an exception is thrown.
		/// </returns>
		protected override Visual GetVisualChild(int index)
		{
			// Verify index
			if (index != 0 || _canvas == null)
				throw new ArgumentOutOfRangeException(nameof(index));

			return _canvas;
		}

		/// <summary>
		/// When implemented in a derived class, returns desired size of the control.
		/// </summary>
		/// <param name="constraint">The <see cref="Size" /> provided by a parent.</param>
		/// <returns>
		/// The desired <see cref="Size" /> of the control.
		/// </returns>
		protected override Size MeasureOverride(Size constraint)
		{
			// Measure self
			if (_canvas != null)
			{
				// The badge is measured with unlimited space so it gets its natural size. The
				// canvas itself reports zero, yet the badge still draws because the canvas does
				// not clip.
				_canvas.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				return _canvas.DesiredSize;
			}

			return default;
		}

		/// <summary>
		/// Gets the number of visual child elements within this element.
		/// </summary>
		protected override int VisualChildrenCount
		{
			// This is always 1, since the canvas is assigned in the constructor and never
			// replaced.
			get { return (_canvas != null) ? 1 : 0; }
		}
	}
}
