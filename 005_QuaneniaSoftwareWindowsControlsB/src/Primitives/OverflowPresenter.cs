using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using QuaneniaSoftware.Products.Bars;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>Hosts a single scrollable UI element.</summary>
	/// <remarks>
	/// This class is typically intended for internal use.
	/// </remarks>
	/// <threadsafety static="true" instance="false" />
	[ToolboxItem(false), ContentProperty("Child")]
	public class OverflowPresenter : FrameworkElement, IOrientedElement, IScrollProvider {

		private UIElementCollection					children;

		private bool								isOverflowed;

		private Decorator							scrollableChildDecorator;
		private UIElement							scrollableChildElement;
		private ButtonBase							scrollBackwardButton;
		private ButtonBase							scrollForwardButton;

		private static ComponentResourceKey			scrollButtonStyleKey;

		private const double						MinScrollAmount = 30;
		private const double						NoScrollPercent = (double)-1;
		private const double						ScrollVisibleOverlap = 40;

		/// <summary>Defines the dependency property for the <see cref="CanScrollBackward" /> property.</summary>
		public static readonly DependencyProperty	CanScrollBackwardProperty;

		/// <summary>Defines the dependency property for the <see cref="CanScrollForward" /> property.</summary>
		public static readonly DependencyProperty	CanScrollForwardProperty;

		/// <summary>Defines the dependency property for the <see cref="MinChildExtent" /> property.</summary>
		public static readonly DependencyProperty	MinChildExtentProperty;

		/// <summary>Defines the dependency property for the <see cref="Orientation" /> property.</summary>
		public static readonly DependencyProperty	OrientationProperty;

		/// <summary>Defines the dependency property for the <see cref="RequiresAdornerDecorator" /> property.</summary>
		public static readonly DependencyProperty	RequiresAdornerDecoratorProperty;

		/// <summary>Defines the dependency property for the <see cref="ScrollButtonStyle" /> property.</summary>
		public static readonly DependencyProperty	ScrollButtonStyleProperty;

		/// <summary>Defines the dependency property for the <see cref="ScrollOffset" /> property.</summary>
		public static readonly DependencyProperty	ScrollOffsetProperty;

		/// <summary>Defines the dependency property for the <see cref="TargetScrollOffset" /> property.</summary>
		public static readonly DependencyProperty	TargetScrollOffsetProperty;

		/// <summary>
		/// Occurs when the ScrollOffset property changes.
		/// </summary>
		[Description("Occurs when the ScrollOffset property changes.")]
		public event RoutedEventHandler ScrollOffsetChanged {
			add { base.AddHandler(ScrollOffsetChangedEvent, value); }
			remove { base.RemoveHandler(ScrollOffsetChangedEvent, value); }
		}

		/// <summary>Occurs when the ScrollOffset property changes.</summary>
		public static readonly RoutedEvent			ScrollOffsetChangedEvent;

		/// <summary>
		/// Initializes the <see cref="OverflowPresenter"/> type.
		/// </summary>
		static OverflowPresenter() {

			ScrollOffsetChangedEvent = EventManager.RegisterRoutedEvent("ScrollOffsetChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OverflowPresenter));

			CanScrollBackwardProperty = DependencyProperty.Register("CanScrollBackward", typeof(bool), typeof(OverflowPresenter), new FrameworkPropertyMetadata(false));
			CanScrollForwardProperty = DependencyProperty.Register("CanScrollForward", typeof(bool), typeof(OverflowPresenter), new FrameworkPropertyMetadata(false));
			MinChildExtentProperty = DependencyProperty.Register("MinChildExtent", typeof(double), typeof(OverflowPresenter), new FrameworkPropertyMetadata((double)0));
			OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(OverflowPresenter), new FrameworkPropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback(OnOrientationPropertyValueChanged)));
			RequiresAdornerDecoratorProperty = DependencyProperty.Register("RequiresAdornerDecorator", typeof(bool), typeof(OverflowPresenter), new FrameworkPropertyMetadata(false));
			ScrollButtonStyleProperty = DependencyProperty.Register("ScrollButtonStyle", typeof(Style), typeof(OverflowPresenter), new FrameworkPropertyMetadata((Style)null, new PropertyChangedCallback(OnScrollButtonStylePropertyValueChanged)));
			ScrollOffsetProperty = DependencyProperty.Register("ScrollOffset", typeof(double), typeof(OverflowPresenter), new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(OnScrollOffsetPropertyValueChanged)));
			TargetScrollOffsetProperty = DependencyProperty.Register("TargetScrollOffset", typeof(double), typeof(OverflowPresenter), new FrameworkPropertyMetadata((double)0));

			EventManager.RegisterClassHandler(typeof(OverflowPresenter), FrameworkElement.RequestBringIntoViewEvent, new RoutedEventHandler(OnRequestBringIntoViewEvent));
			CommandManager.RegisterClassCommandBinding(typeof(OverflowPresenter), new CommandBinding(ScrollBar.LineDownCommand, new ExecutedRoutedEventHandler(OnScrollForwardCommandExecute)));
			CommandManager.RegisterClassCommandBinding(typeof(OverflowPresenter), new CommandBinding(ScrollBar.LineLeftCommand, new ExecutedRoutedEventHandler(OnScrollBackwardCommandExecute)));
			CommandManager.RegisterClassCommandBinding(typeof(OverflowPresenter), new CommandBinding(ScrollBar.LineRightCommand, new ExecutedRoutedEventHandler(OnScrollForwardCommandExecute)));
			CommandManager.RegisterClassCommandBinding(typeof(OverflowPresenter), new CommandBinding(ScrollBar.LineUpCommand, new ExecutedRoutedEventHandler(OnScrollBackwardCommandExecute)));
		}

		/// <summary>
		/// NoScrollPercent (-1) signals that the content fits, matching the UI Automation
		/// convention for an axis that cannot scroll.
		/// </summary>
		bool IScrollProvider.HorizontallyScrollable { get { return (this.Orientation == Orientation.Horizontal) && (this.GetScrollPercent() != NoScrollPercent); } }
		double IScrollProvider.HorizontalScrollPercent { get { return this.GetOrientedValue<double>(() => this.GetScrollPercent(), () => NoScrollPercent); } }
		/// <summary>
		/// The view size is reported as a fixed 100 percent rather than a ratio of visible to total
		/// extent.
		/// </summary>
		double IScrollProvider.HorizontalViewSize { get { return 100; } }
		bool IScrollProvider.VerticallyScrollable { get { return (this.Orientation == Orientation.Vertical) && (this.GetScrollPercent() != NoScrollPercent); } }
		double IScrollProvider.VerticalScrollPercent { get { return this.GetOrientedValue<double>(() => NoScrollPercent, () => this.GetScrollPercent()); } }
		double IScrollProvider.VerticalViewSize { get { return 100; } }
		void IScrollProvider.Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount) {
			if (!this.IsEnabled)
				throw new ElementNotEnabledException();
			// Only the axis matching Orientation can scroll, so a request on the other axis is
			// rejected.
			if (this.GetOrientedValue<ScrollAmount>(verticalAmount, horizontalAmount) != ScrollAmount.NoAmount)
				throw new InvalidOperationException();
			switch (this.GetOrientedValue(horizontalAmount, verticalAmount)) {
				case ScrollAmount.SmallDecrement:
				case ScrollAmount.LargeDecrement:
					if (this.CanScrollBackward) this.ScrollContent(false);
					break;
				case ScrollAmount.SmallIncrement:
				case ScrollAmount.LargeIncrement:
					if (this.CanScrollForward) this.ScrollContent(true); 
					break;
				// Any unknown ScrollAmount value falls to this default. NoAmount on the active
				// axis is a no-op.
				default:
					throw new NotImplementedException();
				case ScrollAmount.NoAmount:
					break;
			}
		}
		void IScrollProvider.SetScrollPercent(double horizontalPercent, double verticalPercent) {
			if (!this.IsEnabled)
				throw new ElementNotEnabledException();
			// A real percent on the cross axis is rejected. Only NoScrollPercent is accepted
			// there.
			if (this.GetOrientedValue(verticalPercent, horizontalPercent) != NoScrollPercent)
				throw new InvalidOperationException();
			double value = this.GetOrientedValue(horizontalPercent, verticalPercent);
			this.SetScrollPercent(value, true);
		}

		private void EnsureInternalChildren() {
			if (this.children == null) {
				// RequiresAdornerDecorator is read only once, here, when the children are first
				// created. Changing it later has no effect.
				this.scrollableChildDecorator = (this.RequiresAdornerDecorator ? new AdornerDecorator() : new Decorator());
				this.scrollableChildDecorator.RenderTransform = new TranslateTransform();
				var booleanVisibilityConverter = new BooleanToVisibilityConverter();
				this.scrollBackwardButton = new Button() { IsTabStop = false };
				this.scrollBackwardButton.BindToProperty(UIElement.VisibilityProperty, this, "CanScrollBackward", BindingMode.OneWay, booleanVisibilityConverter);
				this.scrollForwardButton = new Button() { IsTabStop = false };
				this.scrollForwardButton.BindToProperty(UIElement.VisibilityProperty, this, "CanScrollForward", BindingMode.OneWay, booleanVisibilityConverter);
				// This runs before the collection exists but after the decorator and buttons are
				// assigned, so bindings, commands and styles attach on first creation.
				this.UpdateForOrientationChange();
				// The decorator is first, so the scroll buttons render above the content.
				this.children = new UIElementCollection(this, this) { this.scrollableChildDecorator, this.scrollBackwardButton, this.scrollForwardButton };
			}
		}
		private UIElementCollection InternalChildren {
			get {
				this.EnsureInternalChildren();
				return this.children;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified descendant element is visibly within the bounds of the current instance.
		/// </summary>
		/// <param name="descendantElement">The descendant element to check.</param>
		/// <returns>A value indicating whether the specified descendant element is visibly within the bounds of the current instance.</returns>
		internal static bool IsDescendantVisibleWithin(UIElement descendantElement) {
			var overflowPresenter = VisualTreeHelperExtended.GetAncestor<OverflowPresenter>(descendantElement);
			if (overflowPresenter != null) {
				var rect1 = new Rect(overflowPresenter.RenderSize);
				// The descendant's bounds are compared in this presenter's coordinates, so a
				// partial overlap counts as visible.
				var rect2 = descendantElement.TransformToAncestor(overflowPresenter).TransformBounds(new Rect(descendantElement.RenderSize));
				return rect1.IntersectsWith(rect2);
			}
			// Without an enclosing presenter, the element is treated as visible.
			return true;
		}

		private bool IsOverflowed {
			get { return this.isOverflowed; }
			set {
				if (this.isOverflowed != value) {
					this.isOverflowed = value;
					// Assigning ClipToBounds only on a real change avoids needless invalidation.
					if (this.ClipToBounds != this.isOverflowed)
						this.ClipToBounds = this.isOverflowed;
				}
			}
		}

		private static void OnOrientationPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((OverflowPresenter)obj).UpdateForOrientationChange();
		}

		private static void OnRequestBringIntoViewEvent(object sender, RoutedEventArgs e) {
			var overflowPresenter = (OverflowPresenter)sender;
			var descendantElement = e.OriginalSource as FrameworkElement;
			// Only descendants of this presenter are handled, and only after it has a nonzero
			// size. Otherwise the request bubbles on to outer scroll hosts.
			if ((descendantElement != null) && (overflowPresenter.GetSizeExtent(overflowPresenter.RenderSize) > 0) && descendantElement.IsDescendantOf(overflowPresenter)) {
				var rect = descendantElement.TransformToAncestor(overflowPresenter).TransformBounds(new Rect(new Point(), descendantElement.RenderSize));
				// The element starts before the visible area, so the offset is reduced by the
				// overhang, making the element's leading edge align with the view start.
				if (overflowPresenter.GetLocationExtent(rect) < 0)
					overflowPresenter.ScrollTo(overflowPresenter.TargetScrollOffset + (overflowPresenter.GetLocationExtent(rect)), true);
				else if ((overflowPresenter.GetLocationExtent(rect) + overflowPresenter.GetSizeExtent(rect)) > overflowPresenter.GetSizeExtent(overflowPresenter.RenderSize))
					overflowPresenter.ScrollTo(overflowPresenter.TargetScrollOffset + (overflowPresenter.GetLocationExtent(rect) + overflowPresenter.GetSizeExtent(rect) - overflowPresenter.GetSizeExtent(overflowPresenter.RenderSize)), true);
				// The request is marked handled even when the element is already fully visible, so
				// ancestors do not scroll as well.
				e.Handled = true;
			}
		}

		private static void OnScrollBackwardCommandExecute(object sender, RoutedEventArgs e) {
			var overflowPresenter = (OverflowPresenter)sender;
			e.Handled = true;
			overflowPresenter.ScrollContent(false);
		}

		private static void OnScrollButtonStylePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((OverflowPresenter)obj).UpdateForOrientationChange();
		}

		private static void OnScrollForwardCommandExecute(object sender, RoutedEventArgs e) {
			var overflowPresenter = (OverflowPresenter)sender;
			e.Handled = true;
			overflowPresenter.ScrollContent(true);
		}

		private static void OnScrollOffsetPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((OverflowPresenter)obj).RaiseScrollOffsetChangedEvent();
		}

		private void RaiseScrollOffsetChangedEvent() {
			var args = new RoutedEventArgs(ScrollOffsetChangedEvent, this);
			this.OnScrollOffsetChanged(args);
			this.RaiseEvent(args);
		}

		private void ScrollContent(bool forward) {
			var availableExtent = this.GetSizeExtent(this.RenderSize);
			var oldTargetScrollOffset = this.TargetScrollOffset;
			// Each step scrolls by the visible extent minus a 40 overlap, so some of the previous
			// view stays visible, but never by less than 30. Example: a 300-wide view scrolls by
			// 260, and a 50-wide view scrolls by 30.
			var amount = Math.Max(MinScrollAmount, availableExtent - ScrollVisibleOverlap);
			if (forward)
				this.TargetScrollOffset = Math.Max(0, Math.Min(this.MinChildExtent - availableExtent, this.TargetScrollOffset + amount));
			else
				this.TargetScrollOffset = Math.Max(0, this.TargetScrollOffset - amount);
			// The animation is skipped when the clamp leaves the target unchanged, for example
			// when already at an end.
			if (this.TargetScrollOffset != oldTargetScrollOffset)
				this.ScrollToScrollOffset(true);
			// The buttons are refreshed even without movement, so their visibility reflects the
			// current size.
			this.UpdateScrollUI(availableExtent);
		}

		private double GetScrollPercent() {
			var availableExtent = this.GetSizeExtent(this.RenderSize);
			// No scroll percent is reported while the content fits. This also guards the division
			// below against zero.
			if (availableExtent >= this.MinChildExtent)
				return NoScrollPercent;
			var scrollMax = Math.Abs(availableExtent - this.MinChildExtent);
			// Example: a view of 300 and content of 500 give a scrollMax of 200, so an offset of
			// 50 yields 25. The result is capped at 100.
			return Math.Min(scrollMax, Math.Abs(this.ScrollOffset)) / scrollMax * 100;
		}

		private void SetScrollPercent(double value, bool animate) {
			// The negated range test also rejects NaN.
			if (!((0 <= value) && (value <= 100)))
				throw new ArgumentOutOfRangeException("value");
			var availableExtent = this.GetSizeExtent(this.RenderSize);
			if (availableExtent >= this.MinChildExtent)
				throw new InvalidOperationException();
			// Example: value 50 with 200 of overflow gives an offset of 100.
			var scrollOffset = Math.Abs(availableExtent - this.MinChildExtent) * value / 100;
			this.ScrollTo(scrollOffset, animate);
		}

		/// <summary>
		/// Initiates a backward scroll toward the minimum scroll offset.
		/// </summary>
		internal void ScrollBackward() {
			this.ScrollContent(false);
		}

		/// <summary>
		/// Initiates a forward scroll toward the maximum scroll offset.
		/// </summary>
		internal void ScrollForward() {
			this.ScrollContent(true);
		}

		/// <summary>
		/// Scrolls to the specified offset.
		/// </summary>
		/// <param name="targetScrollOffset">The target scroll offset.</param>
		/// <param name="animate">Determines whether to animate the transition.</param>
		internal void ScrollTo(double targetScrollOffset, bool animate) {
			var availableExtent = this.GetSizeExtent(this.RenderSize);
			// The same clamp as forward scrolling is used, so any requested offset stays within 0
			// and the content overflow.
			targetScrollOffset = Math.Max(0, Math.Min(this.MinChildExtent - availableExtent, targetScrollOffset));
			this.TargetScrollOffset = targetScrollOffset;
			this.ScrollToScrollOffset(animate);
			this.UpdateScrollUI(availableExtent);
		}

		/// <summary>
		/// ScrollOffset is only ever changed by this animation toward TargetScrollOffset.
		/// TargetScrollOffset is the settled value, and ScrollOffset may lag behind it while the
		/// animation runs.
		/// </summary>
		private void ScrollToScrollOffset(bool animate) {
			if (this.ScrollOffset != this.TargetScrollOffset) {
				// A zero duration still goes through a storyboard, so the animated ScrollOffset
				// value replaces the prior animation instead of being hidden beneath it.
				double durationSeconds = (animate && ThemeManager.GetIsAnimationEnabled(this) ? 0.167 : 0);
				var storyBoard = new Storyboard();
				var animation = new DoubleAnimation(this.TargetScrollOffset, (animate ? TimeSpan.FromSeconds(durationSeconds) : TimeSpan.Zero));
				Storyboard.SetTargetProperty(animation, new PropertyPath("ScrollOffset"));
				storyBoard.Children.Add(animation);
				// Beginning a storyboard on the same property replaces any running one, so rapid
				// clicks retarget rather than stack.
				storyBoard.Begin(this);
			}
		}

		private void UpdateForOrientationChange() {
			if (this.scrollableChildDecorator != null) {
				// The decorator is moved by the negative of ScrollOffset along the oriented axis,
				// so a positive offset reveals content further along.
				var translate = new Binding("ScrollOffset") { Converter = new MultiplicationConverter(), ConverterParameter = -1, Source = this, Mode = BindingMode.OneWay };
				// Orientation chooses X or Y. Rebinding on each orientation change moves the
				// translation to the new axis.
				BindingOperations.SetBinding(this.scrollableChildDecorator.RenderTransform, this.GetOrientedValue(TranslateTransform.XProperty, TranslateTransform.YProperty), translate);
				BindingOperations.ClearBinding(this.scrollableChildDecorator.RenderTransform, this.GetOrientedValue(TranslateTransform.YProperty, TranslateTransform.XProperty));
			}
			if (this.scrollBackwardButton != null) {
				this.scrollBackwardButton.Command = this.GetOrientedValue(ScrollBar.LineLeftCommand, ScrollBar.LineUpCommand);
				if (this.ScrollButtonStyle != null)
					this.scrollBackwardButton.Style = this.ScrollButtonStyle;
				else
					this.scrollBackwardButton.SetResourceReference(FrameworkElement.StyleProperty, OverflowPresenter.ScrollButtonStyleKey);
			}
			if (this.scrollForwardButton != null) {
				this.scrollForwardButton.Command = this.GetOrientedValue(ScrollBar.LineRightCommand, ScrollBar.LineDownCommand);
				if (this.ScrollButtonStyle != null)
					this.scrollForwardButton.Style = this.ScrollButtonStyle;
				else
					this.scrollForwardButton.SetResourceReference(FrameworkElement.StyleProperty, OverflowPresenter.ScrollButtonStyleKey);
			}
		}

		/// <summary>
		/// Update UI in response to scrollable area changes.
		/// </summary>
		/// <param name="availableExtent">The extent of the available area.</param>
		internal void UpdateScrollUI(double availableExtent) {
			var isOverflowed = (this.MinChildExtent > availableExtent);
			var canScrollBackward = false;
			var canScrollForward = false;
			if (isOverflowed) {
				// Negative while content extends past the far edge. Example: with
				// TargetScrollOffset 0, a 300-wide view and MinChildExtent 500, this gives -200,
				// so forward scrolling is possible. A positive value means the view has grown past
				// the content end, so the offset is pulled back.
				var targetScrollAmount = (this.TargetScrollOffset + availableExtent) - this.MinChildExtent;
				// The thresholds of 1 and -1 keep sub-pixel rounding from leaving a scroll button
				// visible when there is effectively nothing left to scroll.
				canScrollBackward = (this.TargetScrollOffset >= 1);
				canScrollForward = (targetScrollAmount <= -1);
				if (targetScrollAmount > 0) {
					this.TargetScrollOffset = Math.Max(0, this.TargetScrollOffset - targetScrollAmount);
					// This snaps without animation, because it corrects a stale offset after a
					// resize rather than responding to a user scroll.
					this.ScrollToScrollOffset(false);
				}
			}
			else if (this.TargetScrollOffset != 0) {
				this.TargetScrollOffset = 0;
				this.ScrollToScrollOffset(false);
			}
			this.CanScrollBackward = canScrollBackward;
			this.CanScrollForward = canScrollForward;
			// Clipping is tied to the button state, so content is only clipped while at least one
			// direction can scroll.
			this.IsOverflowed = (canScrollBackward || canScrollForward);
		}

		/// <summary>When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement" /> derived class. </summary>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		protected override Size ArrangeOverride(Size finalSize) {
			foreach (UIElement element in this.InternalChildren) {
				if (element.Visibility != Visibility.Collapsed) {
					// The content is arranged at least MinChildExtent long on the scroll axis,
					// even beyond finalSize, so it keeps its size and is clipped and translated
					// rather than squeezed.
					if (element == this.scrollableChildDecorator)
						element.Arrange(this.CreateRect(0, 0, Math.Max(this.MinChildExtent, this.GetSizeExtent(element.DesiredSize)), this.GetSizeAscent(finalSize)));
					else
						element.Arrange(new Rect(new Point(), finalSize));
				}
			}
			// Arrange is where the final available extent is known, so the scroll state is
			// recomputed on every layout pass.
			this.UpdateScrollUI(this.GetSizeExtent(finalSize));
			return finalSize;
		}

		/// <summary>
		/// Gets or sets value indicating whether content can be scrolled backward.
		/// </summary>
		public bool CanScrollBackward {
			get { return (bool)this.GetValue(OverflowPresenter.CanScrollBackwardProperty); }
			private set { this.SetValue(OverflowPresenter.CanScrollBackwardProperty, value); }
		}

		/// <summary>
		/// Gets or sets value indicating whether content can be scrolled forward.
		/// </summary>
		public bool CanScrollForward {
			get { return (bool)this.GetValue(OverflowPresenter.CanScrollForwardProperty); }
			private set { this.SetValue(OverflowPresenter.CanScrollForwardProperty, value); }
		}

		/// <summary>
		/// Gets or sets the scrollable element.
		/// </summary>
		public UIElement Child {
			get { return this.scrollableChildElement; }
			set {
				if (this.scrollableChildElement != value) {
					this.EnsureInternalChildren();
					// The old child is detached before the new one is attached, so an element is
					// never parented twice.
					if (this.scrollableChildElement != null)
						this.scrollableChildDecorator.Child = null;
					this.scrollableChildElement = value;
					if (this.scrollableChildElement != null)
						this.scrollableChildDecorator.Child = this.scrollableChildElement;
				}
			}
		}

		/// <summary>
		/// Overrides <see cref="M:System.Windows.Media.Visual.GetVisualChild(System.Int32)" />, and returns a child at the specified index from a collection of child elements.
		/// </summary>
		/// <returns>
		/// The requested child element. This should not return null; if the provided index is out of range, an exception is thrown.
		/// </returns>
		/// <param name="index">The zero-based index of the requested child element in the collection.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">The <paramref name="index" /> is less than 0, or is equal to or greater than <see cref="P:System.Windows.Media.VisualCollection.Count" />. </exception>
		protected override Visual GetVisualChild(int index) {
			// Before the children are created, the reported count is zero, so any index is out of
			// range.
			if (this.children == null)
				throw new ArgumentOutOfRangeException("index");
			else
				return this.children[index];
		}

		/// <summary>
		/// Gets an enumerator for logical child elements of this element.
		/// </summary>
		/// <value>A System.Collections.IEnumerator object.</value>
		protected override System.Collections.IEnumerator LogicalChildren { get { return this.InternalChildren.GetEnumerator(); } }

		/// <summary>
		/// Measures the size in layout required for child elements and determines a size for the <see cref="OverflowPresenter"/>.
		/// </summary>
		/// <returns>The size that is required to arrange child elements.</returns>
		/// <param name="availableSize">The available size that a parent element can give to child elements.</param>
		protected override Size MeasureOverride(Size availableSize) {
			foreach (UIElement element in this.InternalChildren) {
				if (element.Visibility != Visibility.Collapsed)
					element.Measure(availableSize);
			}
			var desiredSize = (this.scrollableChildDecorator?.DesiredSize ?? new Size());
			// The presenter never asks for more than is available. Overflow is absorbed by
			// scrolling instead of growing.
			return new Size(Math.Min(availableSize.Width, desiredSize.Width), Math.Min(availableSize.Height, desiredSize.Height));
		}

		/// <summary>
		/// Gets or sets the minimum size of the scrollable element.
		/// </summary>
		public double MinChildExtent {
			get { return (double)this.GetValue(OverflowPresenter.MinChildExtentProperty); }
			set { this.SetValue(OverflowPresenter.MinChildExtentProperty, value); }
		}

		/// <summary>
		/// Raises the <see cref="ScrollOffsetChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data.</param>
		protected virtual void OnScrollOffsetChanged(RoutedEventArgs e) {
		}

		/// <summary>
		/// Gets or sets the orientation.
		/// </summary>
		public Orientation Orientation {
			get { return (Orientation)this.GetValue(OverflowPresenter.OrientationProperty); }
			set { this.SetValue(OverflowPresenter.OrientationProperty, value); }
		}

		/// <summary>
		/// Gets or sets value indicating whether the hosted content requires an <see cref="T:System.Windows.Documents.AdornerDecorator"/> to allow adorners on and within the content.
		/// </summary>
		public bool RequiresAdornerDecorator {
			get { return (bool)this.GetValue(OverflowPresenter.RequiresAdornerDecoratorProperty); }
			set { this.SetValue(OverflowPresenter.RequiresAdornerDecoratorProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style used by the scroll buttons.
		/// </summary>
		public Style ScrollButtonStyle {
			get { return (Style)this.GetValue(OverflowPresenter.ScrollButtonStyleProperty); }
			set { this.SetValue(OverflowPresenter.ScrollButtonStyleProperty, value); }
		}

		/// <summary>
		/// Returns the resource key to use for getting the default scroll button style.
		/// </summary>
		public static ResourceKey ScrollButtonStyleKey {
			// The key is created lazily and cached. This is not thread safe, in line with the
			// type's thread-safety note.
			get { return scrollButtonStyleKey ?? (scrollButtonStyleKey = new ComponentResourceKey(typeof(OverflowPresenter), "ScrollButtonStyleKey")); }
		}

		/// <summary>
		/// Gets or sets the current offset used for scrolling.
		/// </summary>
		public double ScrollOffset {
			get { return (double)this.GetValue(OverflowPresenter.ScrollOffsetProperty); }
			private set { this.SetValue(OverflowPresenter.ScrollOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the target scroll offset.
		/// </summary>
		public double TargetScrollOffset {
			get { return (double)this.GetValue(OverflowPresenter.TargetScrollOffsetProperty); }
			private set { this.SetValue(OverflowPresenter.TargetScrollOffsetProperty, value); }
		}

		/// <summary>
		/// Overrides <see cref="P:System.Windows.Media.Visual.VisualChildrenCount" />, and returns the number of visual child elements for this element.
		/// </summary>
		/// <returns>
		/// The number of visual child elements for this element.
		/// </returns>
		protected override int VisualChildrenCount { get { return (this.children?.Count ?? 0); } }

	}

}

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// Converts a <see cref="Uri"/> to a <see cref="string"/>.
	/// </summary>
	[ValueConversion(typeof(Uri), typeof(string))]
	public class RecentDocumentDisplayLocationConverter : IValueConverter {

		///<summary>
		///Converts a <see cref="Uri"/> to a <see cref="string"/>.
		///</summary>
		///<returns>
		///A <see cref="string"/> based on the <see cref="Uri"/>.
		///</returns>
		///<param name="value">The <see cref="Uri"/> to convert.</param>
		///<param name="targetType">Not used.</param>
		///<param name="parameter">Not used.</param>
		///<param name="culture">Not used.</param>
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture) {
			if (value is Uri uri) {
				try {
					// Only file URIs are reduced to their folder. Other schemes show the full URI.
					if ((uri.Scheme ?? String.Empty).Equals("file", StringComparison.OrdinalIgnoreCase))
						return System.IO.Path.GetDirectoryName(uri.LocalPath);
				}
				catch { }
				return uri.ToString();
			}
			// Null or non-Uri values display as empty.
			return String.Empty;
		}

		///<summary>
		///Not implemented.
		///</summary>
		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}

	}

}

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives { 

	/// <summary>
	/// Describes the grouping applied to a recent document list.
	/// </summary>
	public class RecentDocumentGroupDescription : GroupDescription {

		/// <summary>Gets the name to use for the group based on the specified item.</summary> 
		/// <param name="item">The item to retrieve the name for.</param>
		/// <param name="level">The level of the group.</param>
		/// <param name="culture">The CultureInfo to use for IFormattable conversions.</param>
		/// <returns>Returns the name to use for the group.</returns>
		public override Object GroupNameFromItem(object item, int level, System.Globalization.CultureInfo culture) {
			if (item is DocumentManagement.IDocumentReference documentReference) {
				// Pinned items are grouped first, regardless of their date.
				if (documentReference.IsPinnedRecentDocument)
					return SR.GetString(SRName.UIRecentDocumentGroupPinnedText);
				// DateTime.MinValue marks a document that was never opened. It falls through to
				// the Other group.
				if (documentReference.LastOpenedDateTime > DateTime.MinValue) {
					// Days are counted between calendar dates, so an item opened late yesterday
					// counts as 1 even if it was less than 24 hours ago.
					int dayCount = (DateTime.Now.Date - documentReference.LastOpenedDateTime.Date).Days;
					if (dayCount == 0)
						return SR.GetString(SRName.UIRecentDocumentGroupTodayText);
					if (dayCount == 1)
						return SR.GetString(SRName.UIRecentDocumentGroupYesterdayText);
					else if (documentReference.LastOpenedDateTime > DateTime.Now)
						return SR.GetString(SRName.UIRecentDocumentGroupFutureText);
					else
						return SR.GetString(SRName.UIRecentDocumentGroupOlderText);
				}
			}
			return SR.GetString(SRName.UIRecentDocumentGroupOtherText);
		}

	}

}

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// Represents a close button for a ribbon backstage.
	/// </summary>
	[ToolboxItem(false)]
	public class RibbonBackstageCloseButton : Button {

		/// <summary>
		/// Initialize the <see cref="RibbonBackstageCloseButton"/> class.
		/// </summary>
		public RibbonBackstageCloseButton() {
			this.DefaultStyleKey = typeof(RibbonBackstageCloseButton);
		}

		/// <summary>
		/// Returns an automation peer for use by the automation infrastructure.
		/// </summary>
		/// <returns>The automation peer for this instance.</returns>
		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer() {
			return new Automation.Peers.RibbonBackstageCloseButtonAutomationPeer(this);
		}

	}

}
