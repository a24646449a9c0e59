namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives;

using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

/// <summary>
/// Represents an adorner that decorates a <see cref="UIElement"/> with a <see cref="KeyTip"/>.
/// </summary>
internal class KeyTipAdorner : Adorner {

	private readonly KeyTip keyTip;

	/// <summary>
	/// Initializes a new instance of the <see cref="KeyTipAdorner"/> class.
	/// </summary>
	/// <param name="adornedElement">The <see cref="UIElement"/> that is being adorned.</param>
	/// <param name="keyTipText">The text of the <see cref="KeyTip"/> associated with the element being adorned.</param>
	public KeyTipAdorner(UIElement adornedElement, string keyTipText) : base(adornedElement) {
		// The key tip starts with the element's current enabled state; the handler keeps it in
		// step afterwards.
		keyTip = new KeyTip {
			IsEnabled = adornedElement.IsEnabled,
			Text = keyTipText
		};
		this.AddVisualChild(keyTip);

		// This is required to respond to changes of the adorned element's IsEnabled state
		adornedElement.IsEnabledChanged += this.OnAdornedElementIsEnabledChanged;
	}

	/// <summary>
	/// Receives the necessary event notifications to to properly cleanup resources and references.
	/// </summary>
	internal void Destroy() {
		// Must be called when the adorner is discarded; otherwise the adorned element keeps this
		// adorner alive through the event.
		if (this.AdornedElement != null)
			// This is required to respond to changes of the adorned element's IsEnabled state
			this.AdornedElement.IsEnabledChanged -= this.OnAdornedElementIsEnabledChanged;
	}
	
	/// <summary>
	/// Invoked when the element being adorned has its enabled state changed.
	/// </summary>
	private void OnAdornedElementIsEnabledChanged(object? sender, DependencyPropertyChangedEventArgs e) {
		// Display correct visible KeyTip states
		if ((keyTip != null) && (this.AdornedElement != null)) {
			keyTip.IsEnabled = this.AdornedElement.IsEnabled;
			this.RefreshAdorner();
		}
	}

	/// <summary>
	/// Removes and re-adds this adorner to the <see cref="AdornerLayer"/>.
	/// </summary>
	private void RefreshAdorner() {
		var adornerLayer = AdornerLayer.GetAdornerLayer(this.AdornedElement);
		if (adornerLayer != null) {
			// Removing and adding again makes the adorner layer render the new enabled state.
			adornerLayer.Remove(this);
			adornerLayer.Add(this);
		}
	}
	
	/// <inheritdoc/>
	protected override Size ArrangeOverride(Size finalSize) {
		keyTip?.Arrange(new Rect(finalSize));
		return finalSize;
	}

	/// <inheritdoc/>
	protected override Visual GetVisualChild(int index) {
		// The key tip is the only visual child, at index 0.
		if ((index == 0) && (keyTip != null))
			return keyTip;
		throw new ArgumentOutOfRangeException(nameof(index));
	}

	/// <inheritdoc/>
	protected override Size MeasureOverride(Size constraint) {
		if (keyTip != null) {
			// An unbounded constraint lets the key tip take its natural size, whatever the adorned
			// element's size.
			keyTip.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			return keyTip.DesiredSize;
		}

		return new Size();
	}

	/// <summary>
	/// Updates the location of the rectangle.
	/// </summary>
	public void UpdateLocation(KeyTipOpeningEventArgs e) {
		// Ensure that the KeyTip's measurement is up-to-date
		this.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

		// Get key information required for all calculations
		var adornedElementSize = this.AdornedElement.RenderSize;
		// The offsets below use this size, so the Measure above must run first.
		var keyTipDesiredSize = keyTip.DesiredSize;

		// Calculate horizontal offset
		double offsetX;
		switch (e.HorizontalAlignment) {
			case KeyTipHorizontalAlignment.KeyTipLeftAtTargetLeft:
				offsetX = 0;
				break;
			case KeyTipHorizontalAlignment.KeyTipLeftAtTargetCenter:
				offsetX = adornedElementSize.Width / 2;
				break;
			case KeyTipHorizontalAlignment.KeyTipLeftAtTargetRight:
				offsetX = adornedElementSize.Width;
				break;
			case KeyTipHorizontalAlignment.KeyTipCenterAtTargetLeft:
				// For example, a 20-wide key tip centered on the target's left edge sits at X =
				// -10.
				offsetX = 0 - keyTipDesiredSize.Width / 2;
				break;
			case KeyTipHorizontalAlignment.KeyTipCenterAtTargetRight:
				offsetX = adornedElementSize.Width - keyTipDesiredSize.Width / 2;
				break;
			case KeyTipHorizontalAlignment.KeyTipRightAtTargetLeft:
				offsetX = 0 - keyTipDesiredSize.Width;
				break;
			case KeyTipHorizontalAlignment.KeyTipRightAtTargetCenter:
				offsetX = adornedElementSize.Width / 2 - keyTipDesiredSize.Width;
				break;
			case KeyTipHorizontalAlignment.KeyTipRightAtTargetRight:
				offsetX = adornedElementSize.Width - keyTipDesiredSize.Width;
				break;
			default:
				// Unknown alignments center the key tip; a 40-wide target with a 20-wide tip gives
				// X = 10.
				offsetX = adornedElementSize.Width / 2 - keyTipDesiredSize.Width / 2;
				break;
		}

		// Calculate vertical offset
		double offsetY;
		switch (e.VerticalAlignment) {
			case KeyTipVerticalAlignment.KeyTipTopAtTargetTop:
				offsetY = 0;
				break;
			case KeyTipVerticalAlignment.KeyTipTopAtTargetCenter:
				offsetY = adornedElementSize.Height / 2;
				break;
			case KeyTipVerticalAlignment.KeyTipTopAtTargetBottom:
				offsetY = adornedElementSize.Height;
				break;
			case KeyTipVerticalAlignment.KeyTipCenterAtTargetTop:
				offsetY = 0 - keyTipDesiredSize.Height / 2;
				break;
			case KeyTipVerticalAlignment.KeyTipCenterAtTargetBottom:
				offsetY = adornedElementSize.Height - keyTipDesiredSize.Height / 2;
				break;
			case KeyTipVerticalAlignment.KeyTipBottomAtTargetTop:
				offsetY = 0 - keyTipDesiredSize.Height;
				break;
			case KeyTipVerticalAlignment.KeyTipBottomAtTargetCenter:
				offsetY = adornedElementSize.Height / 2 - keyTipDesiredSize.Height;
				break;
			case KeyTipVerticalAlignment.KeyTipBottomAtTargetBottom:
				offsetY = adornedElementSize.Height - keyTipDesiredSize.Height;
				break;
			default:
				// Unknown vertical alignments also center, using the same formula as the
				// horizontal default.
				offsetY = adornedElementSize.Height / 2 - keyTipDesiredSize.Height / 2;
				break;
		}

		var flowDirection = (this.AdornedElement as FrameworkElement)?.FlowDirection ?? FlowDirection.LeftToRight;
		var transformGroup = new TransformGroup();
		// The -1 X scale flips the key tip back under a right-to-left parent so its text reads
		// correctly; the center origin keeps the flip in place.
		transformGroup.Children.Add(new ScaleTransform(flowDirection == FlowDirection.LeftToRight ? 1 : -1, 1));
		// The extra offsets are added and the sum is rounded away from zero to whole pixels, so
		// 3.5 becomes 4 and -3.5 becomes -4.
		transformGroup.Children.Add(new TranslateTransform(Math.Round(offsetX + e.HorizontalOffset, MidpointRounding.AwayFromZero), Math.Round(offsetY + e.VerticalOffset, MidpointRounding.AwayFromZero)));
		keyTip.RenderTransformOrigin = new Point(0.5, 0.5);
		keyTip.RenderTransform = transformGroup;
	}
	
	/// <inheritdoc/>
	protected override int VisualChildrenCount => (keyTip != null) ? 1 : 0;
}
