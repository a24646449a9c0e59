using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using QuaneniaSoftware.Compatibility;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Products.Views;
using System.Windows.Data;

#pragma warning disable 0809

namespace QuaneniaSoftware.Windows.Controls.Views {

	/// <summary>
	/// Represents a panel that is arranged with elements fanned out from a central position.
	/// </summary>
	public class FanPanel : PanelBase, IScrollInfo {

		/// <summary>
		/// Identifies the <see cref="BackAngleStep"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackAngleStepProperty = DependencyPropertyEx.Register("BackAngleStep", typeof(double), typeof(FanPanel), 
			new FrameworkPropertyMetadata(15.0, FrameworkPropertyMetadataOptions.AffectsArrange),
			(obj) => ValidationHelper.ValidateDoubleIsBetweenInclusive(obj, -360, 360));

		/// <summary>
		/// Identifies the <see cref="BackOffsetStep"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackOffsetStepProperty = DependencyPropertyEx.Register("BackOffsetStep", typeof(Point), typeof(FanPanel),
			new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Identifies the <see cref="BackOpacityStep"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackOpacityStepProperty = DependencyPropertyEx.Register("BackOpacityStep", typeof(double), typeof(FanPanel),
			new FrameworkPropertyMetadata(0.1, FrameworkPropertyMetadataOptions.AffectsArrange),
			(obj) => ValidationHelper.ValidateDoubleIsBetweenInclusive(obj, 0, 1));

		/// <summary>
		/// Identifies the <see cref="FocalIndex"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocalIndexProperty = DependencyPropertyEx.Register("FocalIndex", typeof(int), typeof(FanPanel),
			new FrameworkPropertyMetadata(-1, OnFocalIndexPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="ForeAngleStep"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ForeAngleStepProperty = DependencyPropertyEx.Register("ForeAngleStep", typeof(double), typeof(FanPanel),
				new FrameworkPropertyMetadata(15.0, FrameworkPropertyMetadataOptions.AffectsArrange),
				(obj) => ValidationHelper.ValidateDoubleIsBetweenInclusive(obj, -360, 360));

		/// <summary>
		/// Identifies the <see cref="ForeElementLayoutPlacement"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ForeElementLayoutPlacementProperty = DependencyPropertyEx.Register("ForeElementLayoutPlacement", typeof(ElementLayoutPlacement), typeof(FanPanel),
			new FrameworkPropertyMetadata(ElementLayoutPlacement.Hidden, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Identifies the <see cref="ForeOffsetStep"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ForeOffsetStepProperty = DependencyPropertyEx.Register("ForeOffsetStep", typeof(Point), typeof(FanPanel),
			new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Identifies the <see cref="ForeOpacityStep"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ForeOpacityStepProperty = DependencyPropertyEx.Register("ForeOpacityStep", typeof(double), typeof(FanPanel),
			new FrameworkPropertyMetadata(0.1, FrameworkPropertyMetadataOptions.AffectsArrange),
			(obj) => ValidationHelper.ValidateDoubleIsBetweenInclusive(obj, 0, 1));

		/// <summary>
		/// Identifies the <see cref="IsFocalIndexAutoBound"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFocalIndexAutoBoundProperty = DependencyPropertyEx.Register("IsFocalIndexAutoBound", typeof(bool), typeof(FanPanel),
			new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Scroll state is created lazily. Getters check IsValueCreated and return defaults, so
		/// reading them never allocates it. Setters and ScrollOwner do create it.
		/// </summary>
		private Lazy<ScrollData> scrollData = new Lazy<ScrollData>(() => {
			return new ScrollData();
		});

		/// <summary>
		/// Initializes a new instance of the <see cref="FanPanel"/> class.
		/// </summary>
		public FanPanel() {
			Loaded += OnLoaded;
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		private void ArrangeElement(UIElement element, int distanceFromFocal, Size finalSize, bool isLayoutUpdatePending, ElementLayoutPlacement foreElementLayoutPlacement, double angleStep, double opacityStep, Point offsetStep) {
			// Compute state
			ArrangeState state = new ArrangeState(element, false, isLayoutUpdatePending);

			// Z-Index already set during MeasureElements

			// Compute element size
			double width = element.DesiredSize.Width;
			double height = element.DesiredSize.Height;

			// Compute element position
			double x = (finalSize.Width - width) / 2 + (offsetStep.X * (double)distanceFromFocal);
			double y = (finalSize.Height - height) / 2 + (offsetStep.Y * (double)distanceFromFocal);

			// Set arrange rect
			state.ArrangeRect = new Rect(x, y, width, height);

			// An element that was offscreen on the previous pass starts from its new target
			// position, not from wherever it was last shown.
			if (state.PreviousIsArrangedOffscreen) {
				state.ArrangeFromPoint = new Point(state.ArrangeRect.Left, state.ArrangeRect.Top);
			}

			// Set the opacity
			if ((distanceFromFocal <= 0) || (foreElementLayoutPlacement != ElementLayoutPlacement.Hidden)) {
				// Opacity drops by one step per position away from the focal element and is
				// floored at 0. Example: step 0.1, distance 3 gives 0.7; distance 12 gives 0, not
				// -0.2.
				state.Opacity = Math.Max(1.0 - (opacityStep * Math.Abs((double)distanceFromFocal)), 0);
			}
			else {
				// Positive distances are fore elements. With Hidden placement they are made fully
				// transparent and flagged offscreen instead of faded.
				state.Opacity = 0.0;
				state.IsArrangedOffscreen = true;
			}

			// Set the angle
			double angle = (angleStep * (double)distanceFromFocal) % 360;
			if (state.PreviousAngle != null) {
				// Picks whichever of angle and angle + 360 lies closer to the angle last applied,
				// so rotation takes the short way round. Example: new angle -30, previous 320;
				// |-30 - 320| = 350 is not less than |330 - 320| = 10, so 330 is used.
				if (Math.Abs(angle - state.PreviousAngle.Value) >= Math.Abs((angle + 360) - state.PreviousAngle.Value)) {
					angle += 360;
				}
			}
			state.Angle = angle;

			// Save the state
			PanelBase.SetArrangeState(element, state);
		}

		/// <summary>
		/// Gets or sets the angle increment to apply to back (unfocused) elements.
		/// </summary>
		/// <value>
		/// The angle increment to apply to back (unfocused) elements. The default value is 15.0.
		/// </value>
		/// <remarks>The value specifies the number of degrees to increment the angle for each back element arranged.</remarks>
		public double BackAngleStep {
			get {
				return (double)GetValue(BackAngleStepProperty);
			}
			set {
				SetValue(BackAngleStepProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the offset increment to apply to back (unfocused) elements.
		/// </summary>
		/// <value>
		/// The offset increment to apply to back (unfocused) elements. The default value is a new <see cref="Point"/> instance.
		/// </value>
		/// <remarks>The value specifies the number of pixels to increment the offset for each back element arranged.</remarks>
		public Point BackOffsetStep {
			get {
				return (Point)GetValue(BackOffsetStepProperty);
			}
			set {
				SetValue(BackOffsetStepProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the opacity increment to apply to back (unfocused) elements.
		/// </summary>
		/// <value>
		/// The opacity increment to apply to back (unfocused) elements. The default value is 0.1.
		/// </value>
		/// <remarks>The value specifies the amount to increment the opacity for each back element arranged.</remarks>
		public double BackOpacityStep {
			get {
				return (double)GetValue(BackOpacityStepProperty);
			}
			set {
				SetValue(BackOpacityStepProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the focal element index.
		/// </summary>
		/// <value>The focal element index. The default is -1.</value>
		public int FocalIndex {
			get {
				return (int)GetValue(FocalIndexProperty);
			}
			set {
				SetValue(FocalIndexProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the angle increment to apply to fore (focused) elements.
		/// </summary>
		/// <value>
		/// The angle increment to apply to fore (focused) elements. The default value is 15.0.
		/// </value>
		/// <remarks>The value specifies the number of degrees to increment the angle for each fore element arranged.</remarks>
		public double ForeAngleStep {
			get {
				return (double)GetValue(ForeAngleStepProperty);
			}
			set {
				SetValue(ForeAngleStepProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="ElementLayoutPlacement"/> that specifies how fore (focused) elements are laid out.
		/// </summary>
		/// <value>One of a <see cref="ElementLayoutPlacement"/> values. The default value is <see cref="ElementLayoutPlacement.Hidden"/>.</value>
		public ElementLayoutPlacement ForeElementLayoutPlacement {
			get {
				return (ElementLayoutPlacement)GetValue(ForeElementLayoutPlacementProperty);
			}
			set {
				SetValue(ForeElementLayoutPlacementProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the offset increment to apply to fore (focused) elements.
		/// </summary>
		/// <value>
		/// The offset increment to apply to fore (focused) elements. The default value is a new <see cref="Point"/> instance.
		/// </value>
		/// <remarks>The value specifies the number of pixels to increment the offset for each fore element arranged.</remarks>
		public Point ForeOffsetStep {
			get {
				return (Point)GetValue(ForeOffsetStepProperty);
			}
			set {
				SetValue(ForeOffsetStepProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the opacity increment to apply to fore (focused) elements.
		/// </summary>
		/// <value>
		/// The opacity increment to apply to fore (focused) elements. The default value is 0.1.
		/// </value>
		/// <remarks>The value specifies the amount to increment the opacity for each fore element arranged.</remarks>
		public double ForeOpacityStep {
			get {
				return (double)GetValue(ForeOpacityStepProperty);
			}
			set {
				SetValue(ForeOpacityStepProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets if the <see cref="FocalIndex"/> is auto-bound to the <see cref="Selector.SelectedIndex"/> of a containing selector.
		/// </summary>
		/// <value>
		/// <c>true</c> if the <see cref="FocalIndex"/> is auto-bound to the <see cref="Selector.SelectedIndex"/> of a containing selector; otherwise, <c>false</c>.
		/// </value>
		public bool IsFocalIndexAutoBound {
			get {
				return (bool)GetValue(IsFocalIndexAutoBoundProperty);
			}
			set {
				SetValue(IsFocalIndexAutoBoundProperty, value);
			}
		}

		/// <summary>
		/// When overridden in a derived class, returns the desired size of all child elements in the layout's child collection.
		/// </summary>
		/// <param name="elements">A list of child elements to measure.</param>
		/// <param name="availableSize">The available size that was given by the layout system.</param>
		/// <returns>The desired size representing the maximum size of the element collection.</returns>
		public override Size MeasureElements(IList<UIElement> elements, Size availableSize) {
			if (elements == null) {
				throw new ArgumentNullException("elements");
			}

			int count = elements.Count;
			ElementLayoutPlacement foreElementLayoutPlacement = ForeElementLayoutPlacement;
			ScrollData scrollData = this.scrollData.Value;

			// The unconstrained size needed by the child elements
			Size size = new Size();

			int actualFocalIndex = GetActualFocalIndex(count);

			// Loop through elements from the focal element up to the first and measure each
			for (int i = actualFocalIndex - 1; i >= 0; i--) {
				UIElement element = elements[i];
				if (element != null) {
					int zIndex;

					if (foreElementLayoutPlacement == ElementLayoutPlacement.Wrap) {
						// Z-indexes mirror the Wrap distances in ArrangeElements, so wrapped
						// elements stack behind the elements that come after the focal one.
						zIndex = -((count - actualFocalIndex) + i);
					}
					else if (foreElementLayoutPlacement == ElementLayoutPlacement.Below) {
						// With Below placement, fore elements stack behind the focal element,
						// deeper the further away they are.
						zIndex = -(actualFocalIndex - i);
					}
					else {
						// In any other placement, fore elements get positive z-indexes, deeper
						// away from the focal element.
						zIndex = actualFocalIndex - i;
					}
					Panel.SetZIndex(elements[i], zIndex);

					element.Measure(PanelBase.InfinitySize);

					size.Width = Math.Max(size.Width, element.DesiredSize.Width);
					size.Height = Math.Max(size.Height, element.DesiredSize.Height);
				}
			}

			// Loop through elements from the focal element to the last and measure each
			for (int i = actualFocalIndex + 1; i < count; i++) {
				UIElement element = elements[i];
				if (element != null) {
					// Back elements are stacked behind, one level deeper per position away from
					// the focal element.
					Panel.SetZIndex(elements[i], -(i - actualFocalIndex));

					element.Measure(PanelBase.InfinitySize);

					size.Width = Math.Max(size.Width, element.DesiredSize.Width);
					size.Height = Math.Max(size.Height, element.DesiredSize.Height);
				}
			}

			// Measure the focal layout element
			UIElement focalElement = null;
			if ((actualFocalIndex >= 0) && (actualFocalIndex < elements.Count)) {
				focalElement = elements[actualFocalIndex];
				if (focalElement != null) {
					// The focal element gets a temporary -1 here; it is raised to 0 below once the
					// panel has visual children.
					Panel.SetZIndex(focalElement, -1);

					focalElement.Measure(PanelBase.InfinitySize);

					size.Width = Math.Max(size.Width, focalElement.DesiredSize.Width);
					size.Height = Math.Max(size.Height, focalElement.DesiredSize.Height);
				}
			}

			// Ensure focused element appears above all others
			if (this.VisualChildrenCount > 0) {
				GetVisualChild(0);
				if (focalElement != null) {
					// Every element other than the focal one got a nonzero z-index above, and back
					// elements are all negative. Setting 0 here keeps the focal element above all
					// back elements.
					focalElement.SetValue(Panel.ZIndexProperty, 0);
				}
			}

			// Apply scrolling
			if (IsScrolling) {
				Size viewport = availableSize;
				Size extent = size;
				Point offset = scrollData.Offset;
				// The real pixel width is kept apart from the logical viewport, because
				// MakeVisible needs it to fit children by their pixel widths.
				scrollData.PhysicalViewport = viewport.Width;

				// Handle horizontal mode
				viewport.Width = 1;
				// Horizontal scrolling is logical: the extent is the item count, the viewport is
				// one item, and offset X is the focal item index. Example: 8 items with offset 3
				// focus item 3.
				extent.Width = count;
				offset.X = scrollData.Offset.X;
				size.Width = Math.Min(size.Width, availableSize.Width);

				// Handle vertical mode
				offset.Y = Math.Max(0, Math.Min(offset.Y, extent.Height - viewport.Height));
				size.Height = Math.Min(size.Height, availableSize.Height);

				// Update
				scrollData.Update(viewport, extent, offset);
			}

			return size;
		}

		/// <summary>
		/// When overridden in a derived class, arranges all child elements in the layout's child collection, using the provided element locations and size as arranged in the layout.
		/// </summary>
		/// <param name="elements">A read-only list of all elements to arrange.</param>
		/// <param name="finalSize">The final computed size of the layout.</param>
		/// <returns>The element <see cref="Size"/> representing the maximum size needed.</returns>
		public override Size ArrangeElements(IList<UIElement> elements, Size finalSize) {
			if (elements == null) {
				throw new ArgumentNullException("elements");
			}

			int count = elements.Count;

			ElementLayoutPlacement foreElementLayoutPlacement = ForeElementLayoutPlacement;
			double backAngleStep = BackAngleStep;
			double backOpacityStep = BackOpacityStep;
			Point backOffsetStep = BackOffsetStep;
			double foreAngleStep = ForeAngleStep;
			double foreOpacityStep = ForeOpacityStep;
			Point foreOffsetStep = ForeOffsetStep;

			// The pending flag is captured for this pass and then cleared, so it affects only one
			// arrange.
			bool isLayoutUpdatePending = IsLayoutUpdatePending;
			IsLayoutUpdatePending = false;

			int actualFocalIndex = GetActualFocalIndex(count);

			// Loop through elements from the focal element up to the first and arrange each
			for (int i = actualFocalIndex - 1; i >= 0; i--) {
				UIElement element = elements[i];
				if (element != null) {
					if (foreElementLayoutPlacement == ElementLayoutPlacement.Wrap) {
						// In Wrap mode, elements before the focal one get negative distances that
						// continue on from the last element, so the sequence wraps. Example: count
						// 5, focal 2. Elements 3 and 4 get -1 and -2; element 1 gets -(3 + 1) =
						// -4, and element 0 gets -3.
						ArrangeElement(element, -((count - actualFocalIndex) + i), finalSize, isLayoutUpdatePending, foreElementLayoutPlacement, backAngleStep, backOpacityStep, backOffsetStep);
					}
					else {
						// Outside Wrap mode, elements before the focal one get positive distances
						// and use the fore steps.
						ArrangeElement(element, actualFocalIndex - i, finalSize, isLayoutUpdatePending, foreElementLayoutPlacement, foreAngleStep, foreOpacityStep, foreOffsetStep);
					}
				}
			}

			// Loop through elements from the focal element to the last and arrange each
			for (int i = actualFocalIndex + 1; i < count; i++) {
				UIElement element = elements[i];
				if (element != null) {
					// Elements after the focal one always get negative distances and use the back
					// steps.
					ArrangeElement(element, -(i - actualFocalIndex), finalSize, isLayoutUpdatePending, foreElementLayoutPlacement, backAngleStep, backOpacityStep, backOffsetStep);
				}
			}

			// Arrange the focal layout element
			UIElement focalElement = null;
			if ((actualFocalIndex >= 0) && (actualFocalIndex < elements.Count)) {
				focalElement = elements[actualFocalIndex];
				if (focalElement != null) {
					// The focal element gets zero steps, so it is centred at full opacity with no
					// offset and an angle of 0.
					ArrangeElement(focalElement, 0, finalSize, isLayoutUpdatePending, foreElementLayoutPlacement, 0, 0, new Point());
				}
			}

			return finalSize;
		}

		/// <summary>
		/// Shared by measure and arrange, so z-ordering and placement agree on which element is
		/// focal.
		/// </summary>
		private int GetActualFocalIndex(int count) {
			int actualFocalIndex = FocalIndex;
			if (IsScrolling) {
				// While scrolling, the truncated horizontal offset picks the focal item and
				// overrides FocalIndex.
				actualFocalIndex = (int)this.scrollData.Value.Offset.X;
			}
			// Clamps the focal index to a valid element index for the current count.
			return MathHelper.Range(actualFocalIndex, 0, (count - 1));
		}

		private void OnLoaded(object sender, RoutedEventArgs e) {
			// Optionally bind to a parent selector
			if (IsFocalIndexAutoBound && IsItemsHost) {
				var ancestor = VisualTreeHelperExtended.GetAncestor(this, typeof(Selector)) as Selector;
				if (ancestor != null) {
					Binding binding = new Binding("SelectedIndex") {
						Source = ancestor,
						Mode = BindingMode.TwoWay,
					};

					this.SetBinding(FocalIndexProperty, binding);
				}
			}
		}

		private static void OnFocalIndexPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var target = d as FanPanel;
			if (target != null) {
				if (target.IsScrolling) {
					// A negative index, such as the default -1 for no selection, maps to scroll
					// offset 0.
					int value = Math.Max((int)e.NewValue, 0);

					// Update scroll data
					ScrollData scrollData = target.scrollData.Value;
					// Scroll data is reset before the offset is set, so the new focal index
					// becomes the scroll position.
					scrollData.Reset();
					scrollData.Offset = new Point(value, 0);
				}

				target.InvalidateMeasure();
			}
		}

		#region IScrollInfo Implementation

		/// <summary>
		/// Gets or sets a value that determines if the panel can horizontally scroll content.
		/// </summary>
		/// <value>
		/// <c>true</c> if the panel can horizontally scroll content; otherwise, <c>false</c>.
		/// </value>
		public bool CanHorizontallyScroll {
			get {
				// Reports false without creating scroll state.
				if (!scrollData.IsValueCreated) {
					return false;
				}
				else {
					return scrollData.Value.CanHorizontallyScroll;
				}
			}
			set {
				if (scrollData.Value.CanHorizontallyScroll != value) {
					scrollData.Value.CanHorizontallyScroll = value;
					InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that determines if the panel can vertically scroll content.
		/// </summary>
		/// <value>
		/// <c>true</c> if the panel can vertically scroll content; otherwise, <c>false</c>.
		/// </value>
		public bool CanVerticallyScroll {
			get {
				if (!scrollData.IsValueCreated) {
					return false;
				}
				else {
					return scrollData.Value.CanVerticallyScroll;
				}
			}
			set {
				if (scrollData.Value.CanVerticallyScroll != value) {
					scrollData.Value.CanVerticallyScroll = value;
					InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Gets the vertical size of the scroll extent.
		/// </summary>
		/// <value>
		/// The vertical size of the scroll extent. The default value is 0.
		/// </value>
		public double ExtentHeight {
			get {
				if (!scrollData.IsValueCreated) {
					return 0;
				}
				else {
					return scrollData.Value.Extent.Height;
				}
			}
		}

		/// <summary>
		/// Gets the horizontal size of the scroll extent.
		/// </summary>
		/// <value>
		/// The horizontal size of the scroll extent. The default value is 0.
		/// </value>
		public double ExtentWidth {
			get {
				if (!scrollData.IsValueCreated) {
					return 0;
				}
				else {
					return scrollData.Value.Extent.Width;
				}
			}
		}

		/// <summary>
		/// Gets the horizontal scroll offset.
		/// </summary>
		/// <value>
		/// The horizontal scroll offset. The default value is 0.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double HorizontalOffset {
			get {
				if (!scrollData.IsValueCreated) {
					return 0;
				}
				else {
					return scrollData.Value.ComputedOffset.X;
				}
			}
		}

		/// <summary>
		/// Scrolls down within content.
		/// </summary>
		public void LineDown() {
			// Vertical lines are 16 pixels.
			SetVerticalOffset(VerticalOffset + 16);
		}

		/// <summary>
		/// Scrolls left within content.
		/// </summary>
		public void LineLeft() {
			// One horizontal line is one item, because the horizontal axis counts items.
			SetHorizontalOffset(HorizontalOffset - 1);
		}

		/// <summary>
		/// Scrolls right within content.
		/// </summary>
		public void LineRight() {
			SetHorizontalOffset(HorizontalOffset + 1);
		}

		/// <summary>
		/// Scrolls up within content.
		/// </summary>
		public void LineUp() {
			SetVerticalOffset(VerticalOffset - 16);
		}

		/// <summary>
		/// Forces content to scroll until the coordinate space of a <see cref="Visual"/> object is visible.
		/// </summary>
		/// <param name="visual">A <see cref="Visual"/> that becomes visible.</param>
		/// <param name="rectangle">A bounding rectangle that identifies the coordinate space to make visible.</param>
		/// <returns>
		/// A <see cref="Rect"/> that is visible.
		/// </returns>
		public Rect MakeVisible(Visual visual, Rect rectangle) {
			// Returns Rect.Empty for an empty rectangle, a null visual, the panel itself, or a
			// visual that is not a descendant.
			if (rectangle.IsEmpty || visual == null || ReferenceEquals(this, visual) || !IsAncestorOf(visual)) {
				return Rect.Empty;
			}

			// Transform rectangle into coordinate space of the panel
			rectangle = visual.TransformToAncestor(this).TransformBounds(rectangle);
			if (!IsScrolling) {
				return rectangle;
			}

			// A visual that does not resolve to a direct child keeps its transformed rectangle,
			// and no scrolling happens.
			int index = IndexOf(visual);
			if (index == -1) {
				return rectangle;
			}

			Rect bounds = rectangle;

			// Calculate vertical (potential) scrolling
			Point newOffset = new Point();
			// The vertical offset is computed first and the horizontal one second; each adjusts
			// its own axis of the returned bounds.
			CalculatePhysicalScrolling(ref bounds, ref newOffset);

			// Calculate horizontal (actual) scrolling
			CalculateLogicalScrolling(index, ref bounds, ref newOffset);

			// Remeasures only when the offset actually changed.
			if (scrollData.Value.TryUpdateOffset(newOffset)) {
				InvalidateMeasure();
			}

			return bounds;
		}

		/// <summary>
		/// Scrolls down within content after a user clicks the wheel button on a mouse.
		/// </summary>
		public void MouseWheelDown() {
			// A wheel notch scrolls the system wheel-line count times 16 pixels.
			SetVerticalOffset(VerticalOffset + (ScrollData.WheelScrollLines * 16));
		}

		/// <summary>
		/// Scrolls left within content after a user clicks the wheel button on a mouse.
		/// </summary>
		public void MouseWheelLeft() {
			// A horizontal wheel notch moves three items.
			SetHorizontalOffset(HorizontalOffset - 3);
		}

		/// <summary>
		/// Scrolls right within content after a user clicks the wheel button on a mouse.
		/// </summary>
		public void MouseWheelRight() {
			SetHorizontalOffset(HorizontalOffset + 3);
		}

		/// <summary>
		/// Scrolls up within content after a user clicks the wheel button on a mouse.
		/// </summary>
		public void MouseWheelUp() {
			SetVerticalOffset(VerticalOffset - (ScrollData.WheelScrollLines * 16));
		}

		/// <summary>
		/// Scrolls down within content by one page.
		/// </summary>
		public void PageDown() {
			SetVerticalOffset(VerticalOffset + this.ViewportHeight);
		}

		/// <summary>
		/// Scrolls left within content by one page.
		/// </summary>
		public void PageLeft() {
			SetHorizontalOffset(HorizontalOffset - this.ViewportWidth);
		}

		/// <summary>
		/// Scrolls right within content by one page.
		/// </summary>
		public void PageRight() {
			SetHorizontalOffset(HorizontalOffset + this.ViewportWidth);
		}

		/// <summary>
		/// Scrolls up within content by one page.
		/// </summary>
		public void PageUp() {
			SetVerticalOffset(VerticalOffset - this.ViewportHeight);
		}

		/// <summary>
		/// Gets or sets a <see cref="ScrollViewer"/> element that controls scrolling behavior.
		/// </summary>
		/// <value>The <see cref="ScrollViewer"/> that controls scrolling behavior. The default value is <c>null</c>.</value>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ScrollViewer ScrollOwner {
			get {
				return scrollData.Value.ScrollOwner;
			}
			set {
				if (scrollData.Value.ScrollOwner != value) {
					// Invalidation runs before the owner is replaced, so the reset applies only
					// when a previous owner was scrolling.
					InvalidateScrolling();
					scrollData.Value.ScrollOwner = value;
				}
			}
		}

		/// <summary>
		/// Sets the amount of horizontal offset.
		/// </summary>
		/// <param name="offset">The degree to which content is horizontally offset from the containing viewport.</param>
		public void SetHorizontalOffset(double offset) {
			if (Double.IsNaN(offset)) {
				throw new ArgumentOutOfRangeException("HorizontalOffset", SR.GetString(SRName.ExScrollOffsetCannotBeNaN, "HorizontalOffset"));
			}

			// Negative offsets are clamped to 0. There is no upper clamp here; GetActualFocalIndex
			// limits the index when it is used.
			offset = Math.Max(0, offset);
			if (!DoubleExtensions.IsEffectivelyEqual(offset, scrollData.Value.Offset.X)) {
				scrollData.Value.Offset.X = offset;
				InvalidateMeasure();
			}
		}

		/// <summary>
		/// Sets the amount of vertical offset.
		/// </summary>
		/// <param name="offset">The degree to which content is vertically offset from the containing viewport.</param>
		public void SetVerticalOffset(double offset) {
			if (Double.IsNaN(offset)) {
				throw new ArgumentOutOfRangeException("VerticalOffset", SR.GetString(SRName.ExScrollOffsetCannotBeNaN, "VerticalOffset"));
			}

			offset = Math.Max(0, offset);
			if (!DoubleExtensions.IsEffectivelyEqual(offset, scrollData.Value.Offset.Y)) {
				scrollData.Value.Offset.Y = offset;
				InvalidateMeasure();
			}
		}

		/// <summary>
		/// Gets the vertical scroll offset.
		/// </summary>
		/// <value>
		/// The vertical scroll offset. The default value is 0.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double VerticalOffset {
			get {
				if (!scrollData.IsValueCreated) {
					return 0;
				}
				else {
					return scrollData.Value.ComputedOffset.Y;
				}
			}
		}

		/// <summary>
		/// Gets the vertical size of the viewport for this content.
		/// </summary>
		/// <value>
		/// The vertical size of the viewport for this content. The default value is 0.
		/// </value>
		public double ViewportHeight {
			get {
				if (!scrollData.IsValueCreated) {
					return 0;
				}
				else {
					return scrollData.Value.LogicalViewport.Height;
				}
			}
		}

		/// <summary>
		/// Gets the horizontal size of the viewport for this content.
		/// </summary>
		/// <value>
		/// The horizontal size of the viewport for this content. The default value is 0.
		/// </value>
		public double ViewportWidth {
			get {
				if (!scrollData.IsValueCreated) {
					return 0;
				}
				else {
					return scrollData.Value.LogicalViewport.Width;
				}
			}
		}

		#endregion

		private void CalculateLogicalScrolling(int childIndex, ref Rect rect, ref Point newOffset) {
			ScrollData scrollData = this.scrollData.Value;
			UIElementCollection children = this.Children;

			// Guards against an index past the current children.
			if (childIndex >= children.Count) {
				return;
			}

			// Offsets are truncated to whole item indexes.
			int firstChild = (int)scrollData.ComputedOffset.X;
			int viewportSize = (int)scrollData.LogicalViewport.Width;

			// Calculate logical offset
			double location = 0;
			// A child left of the viewport becomes the first visible item.
			if (childIndex < firstChild) {
				// Move to left side of viewport
				firstChild = childIndex;
			}
			else if (childIndex > (firstChild + viewportSize - 1)) {
				// For a child right of the viewport, this walks back from it, subtracting widths
				// of earlier children until the pixel viewport is exhausted. The first child that
				// still fits becomes the first visible item.
				double childWidth = children[childIndex].DesiredSize.Width;
				double computedViewportSize = scrollData.PhysicalViewport - childWidth;
				int lastChild = childIndex;
				while (lastChild > 0 && DoubleExtensions.IsEffectivelyGreaterThanOrEqual(computedViewportSize, 0)) {
					lastChild--;
					childWidth = children[lastChild].DesiredSize.Width;
					location += childWidth;
					computedViewportSize -= childWidth;
				}

				// Restore last calculation that was negative
				if (lastChild != childIndex && DoubleExtensions.IsEffectivelyLessThan(computedViewportSize, 0)) {
					location -= childWidth;
					lastChild++;
				}

				firstChild = lastChild;
			}
			newOffset.X = firstChild;

			// Scroll element into full view
			rect.X = location;
			rect.Width = children[childIndex].DesiredSize.Width;
		}

		/// <summary>
		/// Returns the smallest offset that brings a child into view, or the current top if the
		/// child is already within it or spans the whole view. Example: view 0 to 100, child 150 to
		/// 180. The child is below and fits, so the result is 180 - 100 = 80.
		/// </summary>
		private static double CalculateMinimalScrollOffset(double topView, double bottomView, double topChild, double bottomChild) {
			double viewportSize = bottomView - topView;

			bool fitsViewport = (bottomChild - topChild) <= viewportSize;

			if (DoubleExtensions.IsEffectivelyLessThan(topChild, topView) && DoubleExtensions.IsEffectivelyLessThan(bottomChild, bottomView)) {
				// A child above the view aligns its top with the view's top, or its bottom with
				// the view's bottom if it is taller than the view.
				return fitsViewport ? topChild : bottomChild - viewportSize;
			}
			else if (DoubleExtensions.IsEffectivelyGreaterThan(topChild, topView) && DoubleExtensions.IsEffectivelyGreaterThan(bottomChild, bottomView)) {
				return fitsViewport ? bottomChild - viewportSize : topChild;
			}

			return topView;
		}

		private static void CalculatePhysicalScrolling(double computedOffset, double viewportSize, ref double location, ref double size, out double offset) {
			offset = 0;

			// Converts the viewport-relative location into content coordinates.
			double topChild = location + computedOffset;
			double bottomChild = topChild + size;

			offset = CalculateMinimalScrollOffset(computedOffset, computedOffset + viewportSize, topChild, bottomChild);

			// Clips the child to the new view and converts back to viewport-relative coordinates.
			// The size never goes below 0.
			topChild = Math.Max(topChild, offset);
			bottomChild = Math.Min(bottomChild, offset + viewportSize);

			location = topChild - computedOffset;
			size = Math.Max(bottomChild - topChild, 0);
		}

		private void CalculatePhysicalScrolling(ref Rect rect, ref Point newOffset) {
			ScrollData scrollData = this.scrollData.Value;

			double location = rect.Y;
			double size = rect.Height;

			double offset;
			CalculatePhysicalScrolling(scrollData.ComputedOffset.Y, this.ViewportHeight, ref location, ref size, out offset);

			rect.Y = location;
			rect.Height = size;
			newOffset.Y = offset;
		}

		/// <summary>
		/// Climbs from the visual to the panel's direct child and returns its index. Returns -1 if
		/// the top of the tree is reached without finding the panel.
		/// </summary>
		private int IndexOf(Visual visual) {
			DependencyObject child = visual;
			DependencyObject parent = VisualTreeHelper.GetParent(child);
			while (!ReferenceEquals(this, parent)) {
				child = parent;
				parent = VisualTreeHelper.GetParent(child);
				if (parent == null) {
					return -1;
				}
			}
			return this.Children.IndexOf((UIElement)child);
		}

		private void InvalidateScrolling() {
			InvalidateMeasure();

			if (IsScrolling) {
				scrollData.Value.Reset();
			}
		}

		private bool IsScrolling {
			get {
				// The panel scrolls only while a ScrollViewer owns it.
				return (scrollData.IsValueCreated && (scrollData.Value.ScrollOwner != null));
			}
		}

	}

}
