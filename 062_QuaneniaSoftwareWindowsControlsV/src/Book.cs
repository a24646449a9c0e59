namespace QuaneniaSoftware.Windows.Controls.Views {
	using QuaneniaSoftware.Compatibility;
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Controls.Views.Primitives;
	using QuaneniaSoftware.Windows.Data;
	using QuaneniaSoftware.Windows.Extensions;
	using QuaneniaSoftware.Windows.Media;
	using System;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Shapes;

	/// <summary>
	/// Represents an animated control that presents a collection of panes, where two panes are presented in a spread.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "The contained disposable object is disposed on unload.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[TemplatePart(Name = Book.OverlayCanvasPartName, Type = typeof(Canvas))]
	public class Book : ItemsControl {
		/// <summary>
		/// Upper limit, in milliseconds, for distance-scaled corner animations.
		/// </summary>
		private const double MaxDefaultDuration = 500;

		/// <summary>
		/// Fixed and minimum duration, in milliseconds, for corner animations.
		/// </summary>
		private const double MinDefaultDuration = 150;

		private BookPageFlipData flipData;
		private AnimationProxy proxy;
		private Rect topLeftCornerRect;
		private Rect topRightCornerRect;
		private Rect bottomLeftCornerRect;
		private Rect bottomRightCornerRect;

		/// <summary>Identifies the <see cref="Book.PageCurlActivated"/> routed event.</summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly RoutedEvent PageCurlActivatedEvent = EventManager.RegisterRoutedEvent("PageCurlActivated", RoutingStrategy.Bubble, typeof(EventHandler<BookPageRoutedEventArgs>), typeof(Book));

		/// <summary>Identifies the <see cref="Book.PageCurlActivating"/> routed event.</summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly RoutedEvent PageCurlActivatingEvent = EventManager.RegisterRoutedEvent("PageCurlActivating", RoutingStrategy.Bubble, typeof(EventHandler<CancelBookPageRoutedEventArgs>), typeof(Book));

		/// <summary>Identifies the <see cref="Book.PageCurlDeactivated"/> routed event.</summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly RoutedEvent PageCurlDeactivatedEvent = EventManager.RegisterRoutedEvent("PageCurlDeactivated", RoutingStrategy.Bubble, typeof(EventHandler<BookPageRoutedEventArgs>), typeof(Book));

		/// <summary>Identifies the <see cref="Book.PageFlipped"/> routed event.</summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly RoutedEvent PageFlippedEvent = EventManager.RegisterRoutedEvent("PageFlipped", RoutingStrategy.Bubble, typeof(EventHandler<BookPageRoutedEventArgs>), typeof(Book));

		/// <summary>Identifies the <see cref="Book.PageFlipping"/> routed event.</summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly RoutedEvent PageFlippingEvent = EventManager.RegisterRoutedEvent("PageFlipping", RoutingStrategy.Bubble, typeof(EventHandler<CancelBookPageRoutedEventArgs>), typeof(Book));

		/// <summary>Identifies the <see cref="Book.SelectedViewChanged"/> routed event.</summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly RoutedEvent SelectedViewChangedEvent = EventManager.RegisterRoutedEvent("SelectedViewChanged", RoutingStrategy.Bubble, typeof(EventHandler<PropertyChangedRoutedEventArgs<int>>), typeof(Book));

		/// <summary>Identifies the <see cref="Book.SelectedViewChanging"/> routed event.</summary>
		public static readonly RoutedEvent SelectedViewChangingEvent = EventManager.RegisterRoutedEvent("SelectedViewChanging", RoutingStrategy.Bubble, typeof(EventHandler<PropertyChangingRoutedEventArgs<int>>), typeof(Book));

		// Dependency Property Keys
		private static readonly DependencyPropertyKey AnimationStatePropertyKey = QuaneniaSoftware.Compatibility.DependencyPropertyEx.RegisterReadOnly("AnimationState", typeof(BookAnimationState), typeof(Book), new FrameworkPropertyMetadata(BookAnimationState.None));
		private static readonly DependencyPropertyKey SelectedBackIndexPropertyKey = QuaneniaSoftware.Compatibility.DependencyPropertyEx.RegisterReadOnly("SelectedBackIndex", typeof(int), typeof(Book), new FrameworkPropertyMetadata(-1));
		private static readonly DependencyPropertyKey SelectedBackItemPropertyKey = QuaneniaSoftware.Compatibility.DependencyPropertyEx.RegisterReadOnly("SelectedBackItem", typeof(object), typeof(Book), new FrameworkPropertyMetadata(null));
		private static readonly DependencyPropertyKey SelectedFrontIndexPropertyKey = QuaneniaSoftware.Compatibility.DependencyPropertyEx.RegisterReadOnly("SelectedFrontIndex", typeof(int), typeof(Book), new FrameworkPropertyMetadata(-1));
		private static readonly DependencyPropertyKey SelectedFrontItemPropertyKey = QuaneniaSoftware.Compatibility.DependencyPropertyEx.RegisterReadOnly("SelectedFrontItem", typeof(object), typeof(Book), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="Book.AnimationState"/> dependency property.</summary>
		public static readonly DependencyProperty AnimationStateProperty = AnimationStatePropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="Book.CornerRadius"/> dependency property.</summary>
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(Book), new FrameworkPropertyMetadata(default(CornerRadius)));

		/// <summary>Identifies the <see cref="Book.HotspotExtent"/> dependency property.</summary>
		public static readonly DependencyProperty HotspotExtentProperty = DependencyProperty.Register("HotspotExtent", typeof(Unit), typeof(Book), new FrameworkPropertyMetadata(Unit.Percentage(15), OnHotspotExtentPropertyValueChanged));

		/// <summary>Identifies the <see cref="Book.IsFirstPageFront"/> dependency property.</summary>
		public static readonly DependencyProperty IsFirstPageFrontProperty = DependencyProperty.Register("IsFirstPageFront", typeof(bool), typeof(Book), new FrameworkPropertyMetadata(false, OnIsFirstPageFrontPropertyValueChanged));

		/// <summary>Identifies the <see cref="Book.MousePositionAnimated"/> dependency property.</summary>
		static readonly DependencyProperty MousePositionAnimatedProperty = DependencyPropertyEx.Register("MousePositionAnimated", typeof(Point), typeof(Book), new FrameworkPropertyMetadata(default(Point), OnMousePositionAnimatedPropertyValueChanged));

		/// <summary>Identifies the <see cref="Book.Orientation"/> dependency property.</summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(Book), new FrameworkPropertyMetadata(Orientation.Horizontal, OnOrientationPropertyValueChanged));

		/// <summary>Identifies the <see cref="Book.PageDepth"/> dependency property.</summary>
		public static readonly DependencyProperty PageDepthProperty = DependencyPropertyEx.Register("PageDepth", typeof(int), typeof(Book), new FrameworkPropertyMetadata(1), ValidationHelper.ValidateDoubleIsPositive);

		/// <summary>Identifies the <see cref="Book.PendingViewIndex"/> dependency property.</summary>
		public static readonly DependencyProperty PendingViewIndexProperty = DependencyProperty.Register("PendingViewIndex", typeof(int?), typeof(Book), new FrameworkPropertyMetadata(null, OnPendingViewIndexPropertyValueChanged, CoercePendingViewIndexPropertyValue));

		/// <summary>Identifies the <see cref="Book.SelectedBackIndex"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedBackIndexProperty = SelectedBackIndexPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="Book.SelectedBackItem"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedBackItemProperty = SelectedBackItemPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="Book.SelectedFrontIndex"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedFrontIndexProperty = SelectedFrontIndexPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="Book.SelectedFrontItem"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedFrontItemProperty = SelectedFrontItemPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="Book.SelectedViewIndex"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedViewIndexProperty = DependencyProperty.Register("SelectedViewIndex", typeof(int), typeof(Book), new FrameworkPropertyMetadata(0, OnSelectedViewIndexPropertyValueChanged, CoerceSelectedViewIndexPropertyValue));

		// Template Part Names
		private const string OverlayCanvasPartName = "PART_OverlayCanvas";

		// Debug state
		#pragma warning disable 0169, 0414, 0649
		private DebugState debugState;
		#pragma warning restore 0169, 0414, 0649

		// Static data
		private static Brush	defaultDotBrush;
		private static Brush	defaultPolylineStroke;
		private static Brush	defaultPolylineFill;

		/// <summary>
		/// Occurs when a page has curled.
		/// </summary>
		[Description("Occurs when a page has curled.")]
		public event EventHandler<BookPageRoutedEventArgs> PageCurlActivated {
			add { AddHandler(Book.PageCurlActivatedEvent, value); }
			remove { RemoveHandler(Book.PageCurlActivatedEvent, value); }
		}

		/// <summary>
		/// Occurs when a page is about to curl.
		/// </summary>
		[Description("Occurs when a page is about to curl.")]
		public event EventHandler<CancelBookPageRoutedEventArgs> PageCurlActivating {
			add { AddHandler(Book.PageCurlActivatingEvent, value); }
			remove { RemoveHandler(Book.PageCurlActivatingEvent, value); }
		}

		/// <summary>
		/// Occurs when a page is no longer curled.
		/// </summary>
		[Description("Occurs when a page is no longer curled.")]
		public event EventHandler<BookPageRoutedEventArgs> PageCurlDeactivated {
			add { AddHandler(Book.PageCurlDeactivatedEvent, value); }
			remove { RemoveHandler(Book.PageCurlDeactivatedEvent, value); }
		}

		/// <summary>
		/// Occurs when a page has flipped.
		/// </summary>
		[Description("Occurs when a page has flipped.")]
		public event EventHandler<BookPageRoutedEventArgs> PageFlipped {
			add { AddHandler(Book.PageFlippedEvent, value); }
			remove { RemoveHandler(Book.PageFlippedEvent, value); }
		}

		/// <summary>
		/// Occurs when a page is about to flip.
		/// </summary>
		[Description("Occurs when a page is about to flip.")]
		public event EventHandler<CancelBookPageRoutedEventArgs> PageFlipping {
			add { AddHandler(Book.PageFlippingEvent, value); }
			remove { RemoveHandler(Book.PageFlippingEvent, value); }
		}

		/// <summary>
		/// Occurs when the selected view has changed.
		/// </summary>
		[Description("Occurs when the selected view has changed.")]
		public event EventHandler<PropertyChangedRoutedEventArgs<int>> SelectedViewChanged {
			add { AddHandler(Book.SelectedViewChangedEvent, value); }
			remove { RemoveHandler(Book.SelectedViewChangedEvent, value); }
		}

		/// <summary>
		/// Occurs when the selected view is about to change.
		/// </summary>
		[Description("Occurs when the selected view is about to change.")]
		public event EventHandler<PropertyChangingRoutedEventArgs<int>> SelectedViewChanging {
			add { AddHandler(Book.SelectedViewChangingEvent, value); }
			remove { RemoveHandler(Book.SelectedViewChangingEvent, value); }
		}

		// Track the last mouse position
		private Point lastMousePosition = new Point(double.PositiveInfinity, double.PositiveInfinity);

		/// <summary>
		/// Initializes static members of the <see cref="Book"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static Book() {
			// Init static data
			defaultDotBrush = new SolidColorBrush(Color.FromArgb(153, 0, 0, 0));	// 60% alpha
			defaultPolylineStroke = new SolidColorBrush(Color.FromArgb(136, 0, 0, 0));	// 50% alpha
			defaultPolylineFill = new SolidColorBrush(Color.FromArgb(34, 0, 0, 0));

			// Override metadata
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Book), new FrameworkPropertyMetadata(typeof(Book)));

			// Register class event handlers
			EventManager.RegisterClassHandler(typeof(Book), Book.PageCurlActivatedEvent, new EventHandler<BookPageRoutedEventArgs>(Book.OnPageCurlActivatedEvent));
			EventManager.RegisterClassHandler(typeof(Book), Book.PageCurlActivatingEvent, new EventHandler<CancelBookPageRoutedEventArgs>(Book.OnPageCurlActivatingEvent));
			EventManager.RegisterClassHandler(typeof(Book), Book.PageCurlDeactivatedEvent, new EventHandler<BookPageRoutedEventArgs>(Book.OnPageCurlDeactivatedEvent));
			EventManager.RegisterClassHandler(typeof(Book), Book.PageFlippedEvent, new EventHandler<BookPageRoutedEventArgs>(Book.OnPageFlippedEvent));
			EventManager.RegisterClassHandler(typeof(Book), Book.PageFlippingEvent, new EventHandler<CancelBookPageRoutedEventArgs>(Book.OnPageFlippingEvent));
			EventManager.RegisterClassHandler(typeof(Book), Book.SelectedViewChangedEvent, new EventHandler<PropertyChangedRoutedEventArgs<int>>(Book.OnSelectedViewChangedEvent));
			EventManager.RegisterClassHandler(typeof(Book), Book.SelectedViewChangingEvent, new EventHandler<PropertyChangingRoutedEventArgs<int>>(Book.OnSelectedViewChangingEvent));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Book"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public Book() {
			// Bindings are set up in the constructor so that keyboard and command navigation work
			// before any template is applied.
			ResetCommandBindings();
			ResetInputBindings();
			SizeChanged += OnSizeChanged;
		}

		/// <summary>
		/// Undoes page transforms before dropping the flip data, so pages are not left curled once
		/// no flip is tracked.
		/// </summary>
		private void ClearFlipData() {
			if (flipData != null) {
				flipData.ResetPages();
				flipData = null;
			}
		}

		/// <summary>
		/// Clamps a requested view index to the valid views. Null passes through unchanged and
		/// means no navigation is pending.
		/// </summary>
		private static object CoercePendingViewIndexPropertyValue(DependencyObject d, object value) {
			Book control = d as Book;
			if (control != null) {
				if (value is int)
					return MathHelper.Range((int)value, 0, control.ViewCount - 1);
			}
			return value;
		}

		/// <summary>
		/// Raises SelectedViewChanging from inside coercion, so every path that sets
		/// SelectedViewIndex can be vetoed. Canceling keeps the old index. Otherwise the handler's
		/// NewValue is used, clamped to the available views.
		/// </summary>
		private static object CoerceSelectedViewIndexPropertyValue(DependencyObject d, object value) {
			Book control = d as Book;
			if (control != null) {
				// The event args carry the current and requested index, and a handler may change
				// NewValue before the clamp.
				PropertyChangingRoutedEventArgs<int> args = new PropertyChangingRoutedEventArgs<int>(SelectedViewChangingEvent, control.SelectedViewIndex, (int)value, control);
				control.RaiseEvent(args);
				// A canceled change coerces back to the current value, so the property system sees
				// no change and no Changed callback fires.
				if (args.Cancel)
					return args.OldValue;
				return MathHelper.Range(args.NewValue, 0, control.ViewCount - 1);
			}
			return value;
		}

		/// <summary>
		/// Accepts a boxed Int32 or a numeric string such as "3". Any other parameter, including
		/// null, yields the default.
		/// </summary>
		private static int ConvertParameterToInt32(object parameter, int defaultValue) {
			if (parameter is int)
				return (int)parameter;

			// If a string, try to parse as Int32
			string parameterText = parameter as string;
			int result;
			if (parameterText != null)
				if (Int32.TryParse(parameterText, out result))
					return result;

			return defaultValue;
		}

		/// <summary>
		/// Ends a hover curl. A canceled curl with flip data animates back to the nearest edge and
		/// only raises PageCurlDeactivated and clears the data once that animation completes.
		/// </summary>
		private void EndPageCurl(bool canceled) {
			if (canceled) {
				if (this.flipData != null) {
					AnimationState = BookAnimationState.Canceling;
					BookPageFlipData cancelingFlipData = this.flipData;
					// The completion callback runs after the storyboard finishes, so
					// AnimationState stays Canceling while the page settles.
					UpdateMousePosition(this.flipData.NearestEdgePoint, () => {
						if (this.flipData != cancelingFlipData)
							return;
						AnimationState = BookAnimationState.None;
						RaisePageCurlDeactivatedEvent();
						ClearFlipData();
					});
				}
				else {
					AnimationState = BookAnimationState.None;
					RaisePageCurlDeactivatedEvent();
				}
			}
			else {
				RaisePageCurlDeactivatedEvent();
			}
		}

		/// <summary>
		/// Decides whether a released drag commits or cancels. Releasing inside the hotspot of the
		/// active corner always commits.
		/// </summary>
		private void EndPageFlip(Point position) {
			bool canceled = true;

			if (flipData != null) {
				Corner? hotspotCorner = GetHotspotCorner(position);
				if (hotspotCorner.HasValue && (flipData.ActiveCorner == hotspotCorner.Value))
					canceled = false;
				else {
					// Outside that hotspot, a horizontal book cancels when the pointer is released
					// on the same side of the spine as the grabbed corner. For example, a left
					// corner released left of the spine's X is canceled.
					if (flipData.IsHorizontal) {
						switch (flipData.ActiveCorner) {
							case Corner.TopLeft:
							case Corner.BottomLeft:
								canceled = position.X < flipData.NearestSpinePoint.X;
								break;
							default:
								canceled = position.X > flipData.NearestSpinePoint.X;
								break;
						}
					}
					else {
						// In a vertical book the same test uses Y, because top and bottom corners
						// sit on opposite sides of a horizontal spine.
						switch (flipData.ActiveCorner) {
							case Corner.TopLeft:
							case Corner.TopRight:
								canceled = position.Y < flipData.NearestSpinePoint.Y;
								break;
							default:
								canceled = position.Y > flipData.NearestSpinePoint.Y;
								break;
						}
					}
				}
			}
			EndPageFlip(canceled);
		}

		/// <summary>
		/// Mouse capture is always released first, since StartPageFlip captured it and both
		/// outcomes end the drag.
		/// </summary>
		private void EndPageFlip(bool canceled) {
			ReleaseMouseCapture();
			if (canceled) {
				if (flipData != null) {
					AnimationState = BookAnimationState.Canceling;
					BookPageFlipData cancelingFlipData = flipData;
					// Cancel animates the corner back to its own edge. PageFlipped is still
					// raised, with the original corner, after it settles.
					UpdateMousePosition(flipData.NearestEdgePoint, () => {
						if (flipData != cancelingFlipData)
							return;
						AnimationState = BookAnimationState.None;
						RaisePageFlippedEvent();
						ClearFlipData();
					});
				}
				else {
					AnimationState = BookAnimationState.None;
					RaisePageFlippedEvent();
				}
			}
			else {
				if (flipData != null) {
					AnimationState = BookAnimationState.Committing;
					// Commit animates to the opposite edge with a distance-based duration rather
					// than the fixed one.
					UpdateMousePosition(flipData.OppositeEdgePoint, true, false, () => {
						AnimationState = BookAnimationState.None;
						// The new index is computed only when the animation completes.
						// SelectedViewIndex stays unchanged during Committing.
						int newIndex = SelectedViewIndex;
						// Left corners in a horizontal book, or top corners in a vertical one,
						// turn back one view; any other corner turns forward one view.
						if (flipData.IsHorizontal) {
							switch (flipData.ActiveCorner) {
								case Corner.TopLeft:
								case Corner.BottomLeft:
									newIndex--;
									break;
								default:
									newIndex++;
									break;
							}
						}
						else {
							switch (flipData.ActiveCorner) {
								case Corner.TopLeft:
								case Corner.TopRight:
									newIndex--;
									break;
								default:
									newIndex++;
									break;
							}
						}
						// Clamped so a flip at the first or last spread cannot leave the valid
						// range. Setting the index also clears flipData through its change
						// callback, so it is put back for the event and cleared after it.
						BookPageFlipData committedFlipData = flipData;
						SelectedViewIndex = MathHelper.Range(newIndex, 0, ViewCount - 1);
						flipData = committedFlipData;
						RaisePageFlippedEvent();
						ClearFlipData();
					});
				}
			}
		}

		/// <summary>
		/// The field is nulled before End is called, so a re-entrant call made while ending finds
		/// no proxy and does nothing. With no running proxy, no state change or event occurs.
		/// </summary>
		private void EndProxyAnimation() {
			AnimationProxy proxyTemp = proxy;
			proxy = null;
			if (proxyTemp != null) {
				proxyTemp.End();
				AnimationState = BookAnimationState.None;
				RaisePageFlippedEvent();
			}
		}

		/// <summary>
		/// Checked in a fixed order, so when the corner squares overlap on a small control, top
		/// corners win over bottom ones and left corners over right ones.
		/// </summary>
		private Corner? GetHotspotCorner(Point position) {
			if (topLeftCornerRect.Contains(position))
				return Corner.TopLeft;
			else if (topRightCornerRect.Contains(position))
				return Corner.TopRight;
			else if (bottomLeftCornerRect.Contains(position))
				return Corner.BottomLeft;
			else if (bottomRightCornerRect.Contains(position))
				return Corner.BottomRight;
			return null;
		}

		/// <summary>
		/// Returns null for out-of-range indexes and for items whose container is not generated or
		/// is not a BookPage.
		/// </summary>
		internal BookPage GetPage(int index) {
			if ((index < 0) || (index >= Items.Count))
				return null;

			return ItemContainerGenerator.ContainerFromIndex(index) as BookPage;
		}

		/// <summary>
		/// Adding one leading slot when the first page is a front, then rounding up in pairs. For
		/// example, 5 items give 3 views either way, and 4 items give 2 views, or 3 when
		/// IsFirstPageFront is set.
		/// </summary>
		private static int GetViewCount(int count, bool isFirstPageFront) {
			count += (isFirstPageFront ? 1 : 0);
			return (count / 2) + (count % 2);
		}

		/// <summary>
		/// Gets or sets the animated mouse position.
		/// </summary>
		private Point MousePositionAnimated {
			get { return (Point)this.GetValue(MousePositionAnimatedProperty); }
			set { this.SetValue(MousePositionAnimatedProperty, value); }
		}

		/// <summary>
		/// Drives a programmatic flip: the animated corner sweeps along a circle of radius
		/// SpineRadius, from the near edge's angle to the opposite edge's angle, in proportion to
		/// proxy progress.
		/// </summary>
		private void OnAnimationProxyProgressChanged(object sender, RoutedEventArgs e) {
			if (!(sender is AnimationProxy proxy) || (flipData == null))
				return;

			// The circle's centre is the farthest spine point pushed two page lengths away from
			// the active corner's side, so the swept arc stays close to a flat turn across the
			// page.
			var fixPoint = flipData.FarthestSpinePoint;
			if (flipData.IsHorizontal) {
				switch (flipData.ActiveCorner) {
					case Corner.TopLeft:
					case Corner.TopRight:
						fixPoint.Y -= (flipData.PageHeight * 2);
						break;
					default:		// BottomLeft and BottomRight
						fixPoint.Y += (flipData.PageHeight * 2);
						break;
				}
			}
			else {
				switch (flipData.ActiveCorner) {
					case Corner.TopLeft:
					case Corner.BottomLeft:
						fixPoint.X -= (flipData.PageWidth * 2);
						break;
					default:		// TopRight and BottomRight
						fixPoint.X += (flipData.PageWidth * 2);
						break;
				}
			}

			var angleToNearestEdge = fixPoint.AngleTo(flipData.NearestEdgePoint).ToDegrees(true);
			var angleToOppositeEdge = fixPoint.AngleTo(flipData.OppositeEdgePoint).ToDegrees(true);
			// The angle is interpolated linearly between the two edge angles by Progress, from 0
			// to 1, and then offset by 180 degrees.
			var newAngle = 180 + (angleToNearestEdge + ((angleToOppositeEdge - angleToNearestEdge) * proxy.Progress)).NormalizeDegrees();

			// Clear any existing animation
			this.BeginAnimation(MousePositionAnimatedProperty, null);

			MousePositionAnimated = fixPoint.GetPoint(flipData.SpineRadius, newAngle);
		}

		private static void OnHotspotExtentPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			Book control = d as Book;
			if (control != null)
				control.UpdateStaticData();
		}

		/// <summary>
		/// Toggling IsFirstPageFront can reduce ViewCount by one, so an index on the last view is
		/// stepped back before the selections are recomputed.
		/// </summary>
		private static void OnIsFirstPageFrontPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			Book control = d as Book;
			if (control != null) {
				if (control.SelectedViewIndex >= control.ViewCount)
					control.SelectedViewIndex--;

				control.SynchronizeSelections();
			}
		}

		private static void OnMousePositionAnimatedPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			Book control = d as Book;
			if (control != null)
				control.UpdateDynamicData();
		}

		private static void OnOrientationPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			Book control = d as Book;
			if (control != null) {
				control.ResetInputBindings();
				control.UpdateStaticData();
			}
		}

		private static void OnPageCurlActivatedEvent(object sender, BookPageRoutedEventArgs e) {
			if (!e.Handled)
				((Book)sender).OnPageCurlActivated(e);
		}

		private static void OnPageCurlActivatingEvent(object sender, CancelBookPageRoutedEventArgs e) {
			if (!e.Handled)
				((Book)sender).OnPageCurlActivating(e);
		}

		private static void OnPageCurlDeactivatedEvent(object sender, BookPageRoutedEventArgs e) {
			if (!e.Handled)
				((Book)sender).OnPageCurlDeactivated(e);
		}

		private static void OnPageFlippedEvent(object sender, BookPageRoutedEventArgs e) {
			if (!e.Handled)
				((Book)sender).OnPageFlipped(e);
		}

		private static void OnPageFlippingEvent(object sender, CancelBookPageRoutedEventArgs e) {
			if (!e.Handled)
				((Book)sender).OnPageFlipping(e);
		}

		/// <summary>
		/// Setting PendingViewIndex starts an animated flip toward that view. Setting it to null
		/// only resets the panel.
		/// </summary>
		private static void OnPendingViewIndexPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			Book book = d as Book;
			if (book != null) {
				int? newValue = e.NewValue as int?;

				// Synchronize the panel
				BookPanel panel = VisualTreeHelperExtended.GetFirstDescendant(book, typeof(BookPanel)) as BookPanel;
				if (panel != null) {
					panel.PendingViewIndex = newValue;
					panel.UpdateLayout();
				}

				if (!newValue.HasValue)
					return;

				Corner corner;
				// Going backward grabs a left or top corner, and going forward a right or bottom
				// one, matching the corners that EndPageFlip maps to decrementing or incrementing
				// the index.
				if (newValue.Value < book.SelectedViewIndex)
					corner = (book.Orientation == Orientation.Horizontal) ? Corner.BottomLeft : Corner.TopLeft;
				else
					corner = (book.Orientation == Orientation.Horizontal) ? Corner.BottomRight : Corner.BottomLeft;

				BookPageFlipData flipData = BookPageFlipData.Create(book, corner);
				// A handler of PageFlipping can veto the navigation. In that case no animation
				// starts and PendingViewIndex keeps its value.
				if (book.RaisePageFlippingEvent(flipData)) {
					book.AnimationState = BookAnimationState.Flipping;
					book.flipData = flipData;
					book.proxy = new AnimationProxy(() => {
						// Reads PendingViewIndex again when the animation finishes, so a change
						// during the flip jumps straight to the latest target. It is then cleared
						// so the next request is seen as a change.
						book.SelectedViewIndex = (book.PendingViewIndex ?? book.SelectedViewIndex).Range(0, book.ViewCount - 1);
						book.PendingViewIndex = null;
						book.EndProxyAnimation();
					});
					book.proxy.ProgressChanged += book.OnAnimationProxyProgressChanged;
					book.proxy.Begin();
				}
			}
		}

		private static void OnSelectedViewChangedEvent(object sender, PropertyChangedRoutedEventArgs<int> e) {
			if (sender is Book control)
				if (!e.Handled)
					control.OnSelectedViewChanged(e);
		}

		private static void OnSelectedViewChangingEvent(object sender, PropertyChangingRoutedEventArgs<int> e) {
			if (!e.Handled)
				((Book)sender).OnSelectedViewChanging(e);
		}

		/// <summary>
		/// Flip data is dropped after the selection is synchronized, because the old spread's pages
		/// no longer apply. Commands are requeried because navigation CanExecute depends on the
		/// index.
		/// </summary>
		private static void OnSelectedViewIndexPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			Book control = d as Book;
			if (control != null) {
				control.SynchronizeSelections();
				if (control.flipData != null) {
					control.flipData.ResetPages();
					control.flipData = null;
				}
				CommandManager.InvalidateRequerySuggested();
				control.RaiseEvent(new PropertyChangedRoutedEventArgs<int>(Book.SelectedViewChangedEvent, (int)e.OldValue, (int)e.NewValue, control));
			}
		}

		/// <summary>
		/// Hotspot squares depend on the control size, so they are rebuilt on every resize.
		/// </summary>
		private void OnSizeChanged(object sender, SizeChangedEventArgs e) {
			UpdateStaticData();
		}

		/// <summary>
		/// Gets or sets the overlay <see cref="Canvas"/> instance.
		/// </summary>
		private Canvas OverlayCanvas { get; set; }

		/// <summary>
		/// With no flip data, the event reports BottomRight and the Front face as defaults. The
		/// other Raise helpers use the same fallback.
		/// </summary>
		private void RaisePageCurlActivatedEvent() {
			Corner corner = Corner.BottomRight;
			BookPageFace face = BookPageFace.Front;
			if (flipData != null) {
				corner = flipData.ActiveCorner;
				if (flipData.ObversePage != null)
					face = flipData.ObversePage.Face;
			}

			var eventArgs = new BookPageRoutedEventArgs(Book.PageCurlActivatedEvent, this, corner, face);
			RaiseEvent(eventArgs);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "flipData")]
		private bool RaisePageCurlActivatingEvent(BookPageFlipData flipData) {
			Corner corner = Corner.BottomRight;
			BookPageFace face = BookPageFace.Front;
			if (flipData != null) {
				corner = flipData.ActiveCorner;
				if (flipData.ObversePage != null)
					face = flipData.ObversePage.Face;
			}
			var eventArgs = new CancelBookPageRoutedEventArgs(Book.PageCurlActivatingEvent, this, corner, face);
			RaiseEvent(eventArgs);
			return !eventArgs.Cancel;
		}

		private void RaisePageCurlDeactivatedEvent() {
			Corner corner = Corner.BottomRight;
			BookPageFace face = BookPageFace.Front;
			if (flipData != null) {
				corner = flipData.ActiveCorner;
				if (flipData.ObversePage != null)
					face = flipData.ObversePage.Face;
			}
			var eventArgs = new BookPageRoutedEventArgs(Book.PageCurlDeactivatedEvent, this, corner, face);
			RaiseEvent(eventArgs);
		}

		private void RaisePageFlippedEvent() {
			Corner corner = Corner.BottomRight;
			BookPageFace face = BookPageFace.Front;
			if (flipData != null) {
				corner = flipData.ActiveCorner;
				if (flipData.ObversePage != null)
					face = flipData.ObversePage.Face;
			}
			var eventArgs = new BookPageRoutedEventArgs(Book.PageFlippedEvent, this, corner, face);
			RaiseEvent(eventArgs);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "flipData")]
		private bool RaisePageFlippingEvent(BookPageFlipData flipData) {
			Corner corner = Corner.BottomRight;
			BookPageFace face = BookPageFace.Front;
			if (flipData != null) {
				corner = flipData.ActiveCorner;
				if (flipData.ObversePage != null)
					face = flipData.ObversePage.Face;
			}
			var eventArgs = new CancelBookPageRoutedEventArgs(Book.PageFlippingEvent, this, corner, face);
			RaiseEvent(eventArgs);
			return !eventArgs.Cancel;
		}

		/// <summary>
		/// Handles hover curls. While Curling, moving within the active hotspot follows the
		/// pointer, and moving anywhere else cancels the curl.
		/// </summary>
		private void StartPageCurl(Point position) {
			Corner? hotspotCorner = GetHotspotCorner(position);
			switch (AnimationState) {
				case BookAnimationState.Curling:
					if (hotspotCorner.HasValue && flipData != null && (hotspotCorner.Value == flipData.ActiveCorner))
						UpdateMousePosition(position);
					else
						EndPageCurl(true);
					break;
				case BookAnimationState.Canceling:
					// Re-entering the same hotspot while a cancel animates back resumes curling
					// with fresh flip data instead of waiting for the cancel to finish.
					if (hotspotCorner.HasValue && flipData != null && (hotspotCorner.Value == flipData.ActiveCorner)) {
						// Create data
						flipData = BookPageFlipData.Create(this, hotspotCorner.Value);
						AnimationState = BookAnimationState.Curling;
						UpdateMousePosition(position);
					}
					break;
				case BookAnimationState.None:
					if (hotspotCorner.HasValue) {
						BookPageFlipData newFlipData = BookPageFlipData.Create(this, hotspotCorner.Value);
						// Invalid flip data, for example a corner with no page to turn, or a
						// vetoed PageCurlActivating, leaves the book idle.
						if (newFlipData.IsValid && this.RaisePageCurlActivatingEvent(newFlipData)) {
							flipData = newFlipData;
							// The animated position first snaps to the corner's edge without
							// animation, so the following animated move starts at the page corner
							// rather than at a stale point.
							UpdateMousePosition(flipData.NearestEdgePoint, false);
							AnimationState = BookAnimationState.Curling;
							UpdateMousePosition(position);
							RaisePageCurlActivatedEvent();
						}
					}
					break;
			}
		}

		/// <summary>
		/// Handles a press. Pressing outside the active hotspot during a flip cancels it. Pressing
		/// the same corner while it cancels restarts the drag.
		/// </summary>
		private void StartPageFlip(Point position) {
			Corner? hotspotCorner = GetHotspotCorner(position);
			switch (AnimationState) {
				case BookAnimationState.Flipping:
					if (hotspotCorner.HasValue && flipData != null && (hotspotCorner.Value == flipData.ActiveCorner))
						UpdateMousePosition(position);
					else
						EndPageFlip(true);
					break;
				case BookAnimationState.Canceling:
					if (hotspotCorner.HasValue && flipData != null && (hotspotCorner.Value == flipData.ActiveCorner) && RaisePageFlippingEvent(flipData)) {
						// Capture mouse
						CaptureMouse();

						// Create data
						flipData = BookPageFlipData.Create(this, hotspotCorner.Value);
						AnimationState = BookAnimationState.Flipping;
						UpdateMousePosition(position);
					}
					break;
				case BookAnimationState.None:
				case BookAnimationState.Curling:
					if (hotspotCorner.HasValue) {
						BookPageFlipData newFlipData = BookPageFlipData.Create(this, hotspotCorner.Value);
						if (newFlipData.IsValid && this.RaisePageFlippingEvent(newFlipData)) {
							// A curl on another corner is discarded, while a curl on the same
							// corner is kept, so the drag continues from the current curl position
							// without a snap.
							if ((flipData != null) && (flipData.ActiveCorner != hotspotCorner.Value))
								ClearFlipData();

							if (flipData == null) {
								flipData = newFlipData;
								UpdateMousePosition(flipData.NearestEdgePoint, false);
							}

							// Capture mouse
							CaptureMouse();

							// Update state
							AnimationState = BookAnimationState.Flipping;
							UpdateMousePosition(position);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Back and front indexes may be -1 on the first or last spread; the matching item is null
		/// then.
		/// </summary>
		private void SynchronizeSelections() {
			int[] indexes = ViewIndexToItemIndexes(SelectedViewIndex);
			SelectedBackIndex = indexes[0];
			SelectedBackItem = ((indexes[0] >= 0) && (indexes[0] < Items.Count)) ? Items[indexes[0]] : null;
			SelectedFrontIndex = indexes[1];
			SelectedFrontItem = ((indexes[1] >= 0) && (indexes[1] < Items.Count)) ? Items[indexes[1]] : null;
		}

		/// <summary>
		/// Only recomputes page geometry when the flip data is usable. A null transform means no
		/// geometry can be built for this position, and pages keep their current state.
		/// </summary>
		private void UpdateDynamicData() {
			if ((flipData == null) || !flipData.IsValid)
				return;

			// The last argument tells the transform whether a drag is in progress rather than a
			// hover curl.
			BookPageTransformData transformData = BookPageTransformData.Create(flipData, MousePositionAnimated, AnimationState == BookAnimationState.Flipping);
			if (transformData == null)
				return;

			if (flipData.ReversePage != null)
				flipData.ReversePage.UpdateReversePage(transformData);

			if (flipData.ObversePage != null)
				flipData.ObversePage.UpdateObversePage(transformData);

			if (flipData.RevealedPage != null)
				flipData.RevealedPage.UpdateRevealedPage(this, flipData, transformData);
		}

		private void UpdateMousePosition(Point position) {
			UpdateMousePosition(position, true, true, null);
		}

		private void UpdateMousePosition(Point position, bool animate) {
			UpdateMousePosition(position, animate, true, null);
		}

		private void UpdateMousePosition(Point position, SimpleAction completedAction) {
			UpdateMousePosition(position, true, true, completedAction);
		}

		[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		private void UpdateMousePosition(Point position, bool animate, bool useFixedDuration, SimpleAction completedAction) {
			// Moves within 0.1 pixel of the last target are ignored to avoid restarting
			// storyboards for jitter. This also drops the completion action, so callers must not
			// depend on it when the target is unchanged.
			if (position.IsWithin(lastMousePosition, 0.1))
				return;
			lastMousePosition = position;

			if (animate) {
				// Fixed duration is 150 ms. Otherwise the duration scales with the distance
				// relative to the control's width (horizontal) or height (vertical), clamped to
				// 150–500 ms. For example, 400 pixels on an 800-pixel-wide book gives 250 ms.
				double duration = MinDefaultDuration;
				if (!useFixedDuration) {
					double width = ActualWidth;
					double height = ActualHeight;
					double travelDistance = (Orientation == Orientation.Horizontal ? width : height);
					double distance = this.MousePositionAnimated.DistanceTo(position);
					duration = MathHelper.Range(MaxDefaultDuration * ((travelDistance != 0d) ? (distance / travelDistance) : 0d), MinDefaultDuration, MaxDefaultDuration);
				}

				Storyboard storyboard = new Storyboard();
				storyboard.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
				// HoldEnd keeps the final point after completion. That held value is why later
				// direct sets first clear the animation.
				storyboard.FillBehavior = FillBehavior.HoldEnd;
				PointAnimation animation = new PointAnimation();
				animation.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
				animation.To = position;
				Storyboard.SetTarget(animation, this);
				Storyboard.SetTargetProperty(animation, new PropertyPath(MousePositionAnimatedProperty));
				storyboard.Children.Add(animation);
				if (completedAction != null)
					storyboard.Completed += new EventHandler((object s, EventArgs e) => {
						completedAction.Invoke();
					});
				// Compose hands off from any running animation at its current value, so
				// retargeting mid-move does not jump.
				storyboard.Begin(this, HandoffBehavior.Compose);
			} else {
				// The animation is cleared before the local value is set, since an active or held
				// animation would otherwise mask it. The completion action runs synchronously
				// here.
				this.BeginAnimation(MousePositionAnimatedProperty, null);
				MousePositionAnimated = position;
				if (completedAction != null)
					completedAction.Invoke();
			}
		}

		/// <summary>
		/// Resets the animated position and rebuilds the four square corner hotspots. The side is
		/// HotspotExtent of the smaller dimension; for example, 15% of a 600x400 control gives
		/// 60-pixel squares.
		/// </summary>
		private void UpdateStaticData() {
			MousePositionAnimated = new Point(0, 0);
			double width = ActualWidth;
			double height = ActualHeight;
			double hotspotLength = HotspotExtent.GetPixels(Math.Min(width, height));
			topLeftCornerRect = new Rect(0, 0, hotspotLength, hotspotLength);
			// Max keeps the right and bottom squares from starting at a negative coordinate when
			// the hotspot is larger than the control.
			topRightCornerRect = new Rect(Math.Max(width - hotspotLength, 0), 0, hotspotLength, hotspotLength);
			bottomLeftCornerRect = new Rect(0, Math.Max(height - hotspotLength, 0), hotspotLength, hotspotLength);
			bottomRightCornerRect = new Rect(topRightCornerRect.X, bottomLeftCornerRect.Y, hotspotLength, hotspotLength);
		}

		/// <summary>
		/// Gets a value indicating the animation state of the control.
		/// </summary>
		/// <value>A <see cref="BookAnimationState"/> value indicating the animation state of the control.</value>
		/// <remarks>The default is <see cref="BookAnimationState.None"/>.</remarks>
		public BookAnimationState AnimationState {
			get { return (BookAnimationState)this.GetValue(AnimationStateProperty); }
			private set { this.SetValue(AnimationStatePropertyKey, value); }
		}

		/// <summary>
		/// When overridden in a derived class, undoes the effects of the <see cref="ItemsControl.PrepareContainerForItemOverride(DependencyObject, object)"/> method.
		/// </summary>
		/// <param name="element">The container element.</param>
		/// <param name="item">The item.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			base.ClearContainerForItemOverride(element, item);

			BookPage container = element as BookPage;
			if (container != null)
				container.ClearContainer(this, item);
		}

		/// <summary>
		/// Gets or sets the radius of the corners of the pages.
		/// </summary>
		/// <value>A <see cref="CornerRadius"/> value indicating the radius of the corners of the pages.</value>
		/// <remarks>The default is an empty <see cref="CornerRadius"/> instance.</remarks>
		public CornerRadius CornerRadius {
			get { return (CornerRadius)this.GetValue(CornerRadiusProperty); }
			set { this.SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// Creates or identifies the element that is used to display the given item.
		/// </summary>
		/// <returns>The element that is used to display the given item.</returns>
		protected override DependencyObject GetContainerForItemOverride() {
			return new BookPage();
		}

		/// <summary>
		/// Goes to the first page in the book.
		/// </summary>
		public void GoToFirstPage() {
			// Every navigation method does nothing on an empty book, ends any running programmatic
			// flip first, and sets PendingViewIndex only when the target differs from the current
			// view, because an equal value would not start a flip.
			if (ViewCount == 0)
				return;

			// Stop animation
			EndProxyAnimation();

			int newViewIndex = 0;
			if (newViewIndex != SelectedViewIndex)
				PendingViewIndex = newViewIndex;
		}

		/// <summary>
		/// Goes to the last page in the book.
		/// </summary>
		public void GoToLastPage() {
			if (ViewCount == 0)
				return;

			// Stop animation
			EndProxyAnimation();
			int newViewIndex = Math.Max(0, ViewCount - 1);
			if (newViewIndex != SelectedViewIndex)
				PendingViewIndex = newViewIndex;
		}

		/// <summary>
		/// Goes to the next page in the book.
		/// </summary>
		public void GoToNextPage() {
			GoToNextPage(1);
		}

		/// <summary>
		/// Goes to the next page in the book.
		/// </summary>
		/// <param name="count">A <see cref="System.Int32"/> number of items to go forward.</param>
		public void GoToNextPage(int count) {
			if (ViewCount == 0)
				return;

			// Stop animation
			EndProxyAnimation();
			int newViewIndex = Math.Min(SelectedViewIndex + count, ViewCount - 1);
			if (newViewIndex != SelectedViewIndex)
				PendingViewIndex = newViewIndex;
		}

		/// <summary>
		/// Goes to the specified item in the book.
		/// </summary>
		/// <param name="item">The <see cref="Object"/> item to navigate to.</param>
		public void GoToPage(object item) {
			if (ViewCount == 0)
				return;

			// Get the target index
			int index = Items.IndexOf(item);
			if (index != -1)
				GoToPage(index);
		}

		/// <summary>
		/// Goes to the specified item in the book.
		/// </summary>
		/// <param name="index">An <see cref="System.Int32"/> representing the index of the item to navigate to.</param>
		public void GoToPage(int index) {
			// The argument is validated before the empty check, so an out-of-range index always
			// throws.
			if ((index < 0) || (index >= Items.Count))
				throw new ArgumentOutOfRangeException(nameof(index));
			if (ViewCount == 0)
				return;

			// Stop animation
			EndProxyAnimation();
			int newViewIndex = MathHelper.Range(ItemIndexToViewIndex(index), 0, ViewCount - 1);
			if (newViewIndex != SelectedViewIndex)
				PendingViewIndex = newViewIndex;
		}

		/// <summary>
		/// Goes to the previous page in the book.
		/// </summary>
		public void GoToPreviousPage() {
			GoToPreviousPage(1);
		}

		/// <summary>
		/// Goes to the previous page in the book.
		/// </summary>
		/// <param name="count">A <see cref="System.Int32"/> number of items to go back.</param>
		public void GoToPreviousPage(int count) {
			if (ViewCount == 0)
				return;

			// Stop animation
			EndProxyAnimation();
			int newViewIndex = Math.Max(SelectedViewIndex - count, 0);
			if (newViewIndex != SelectedViewIndex)
				PendingViewIndex = newViewIndex;
		}

		/// <summary>
		/// Gets or set the extent of all pages on a standard four-point corner hotspot.
		/// </summary>
		/// <value>A <see cref="Unit"/> indicating the extent of all pages on a standard four-point corner hotspot.</value>
		/// <remarks>The default is 15 percent.</remarks>
		public Unit HotspotExtent {
			get { return (Unit)this.GetValue(HotspotExtentProperty); }
			set { this.SetValue(HotspotExtentProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the first page is the front-most page in the book.
		/// </summary>
		/// <value>True if the first page is the front-most page in the book; otherwise False.</value>
		/// <remarks>The default is False.</remarks>
		public bool IsFirstPageFront {
			get { return (bool)this.GetValue(IsFirstPageFrontProperty); }
			set { this.SetValue(IsFirstPageFrontProperty, value); }
		}

		/// <summary>
		/// Determines whether the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>True if the item is (or is eligible to be) its own container; otherwise False.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			return item is BookPage;
		}

		/// <summary>
		/// Returns the <see cref="BookPageFace"/> value of the item at a given index.
		/// </summary>
		/// <param name="itemIndex">An <see cref="Int32"/> value indicating the index of the item.</param>
		/// <returns>A <see cref="BookPageFace"/> value indicating the page face of the item at the given index.</returns>
		public BookPageFace ItemIndexToBookPageFace(int itemIndex) {
			return ItemIndexToBookPageFace(itemIndex, IsFirstPageFront);
		}

		/// <summary>
		/// Returns the <see cref="BookPageFace"/> value of the item at a given index.
		/// </summary>
		/// <param name="itemIndex">An <see cref="Int32"/> value indicating the index of the item.</param>
		/// <param name="isFirstPageFront">A <see cref="Boolean"/> value indicating whether a dummy page was added as the first page.</param>
		/// <returns>A <see cref="BookPageFace"/> value indicating the page face of the item at the given index.</returns>
		public static BookPageFace ItemIndexToBookPageFace(int itemIndex, bool isFirstPageFront) {
			// Even indexes are backs unless IsFirstPageFront flips the parity. For example, item 0
			// is a Back by default and a Front when the flag is set.
			return (((itemIndex % 2 == 0) ^ isFirstPageFront) ? BookPageFace.Back : BookPageFace.Front);
		}

		/// <summary>
		/// Returns the page view index corresponding to the given item index.
		/// </summary>
		/// <param name="itemIndex">An <see cref="Int32"/> value indicating the index of the item.</param>
		/// <returns>An <see cref="Int32"/> value indicating the page view index corresponding to the given item index.</returns>
		public int ItemIndexToViewIndex(int itemIndex) {
			return ItemIndexToViewIndex(itemIndex, IsFirstPageFront);
		}

		/// <summary>
		/// Returns the page view index corresponding to the given item index.
		/// </summary>
		/// <param name="itemIndex">An <see cref="Int32"/> value indicating the index of the item.</param>
		/// <param name="isFirstPageFront">A <see cref="Boolean"/> value indicating whether a dummy page was added as the first page.</param>
		/// <returns>An <see cref="Int32"/> value indicating the page view index corresponding to the given item index.</returns>
		public int ItemIndexToViewIndex(int itemIndex, bool isFirstPageFront) {
			// Integer halving after the optional leading slot. For example, item 3 with
			// IsFirstPageFront maps to view 2; without it, to view 1.
			return MathHelper.Range((itemIndex + (isFirstPageFront ? 1 : 0)) / 2, 0, ViewCount);
		}

		/// <summary>
		/// Builds the visual tree for the <see cref="Book"/> when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			this.OverlayCanvas = GetTemplateChild(OverlayCanvasPartName) as Canvas;
		}

		/// <summary>
		/// Called when the <see cref="ItemsControl.Items"/> collection associated with the <see cref="Book"/> control has changed.
		/// </summary>
		/// <param name="e">A <see cref="NotifyCollectionChangedEventArgs"/> containing the event data.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			// Item changes can move which items sit in the selected spread, so the back and front
			// selections are recomputed.
			SynchronizeSelections();
		}

		/// <summary>
		/// When implemented in a derived class, is invoked whenever an unhandled <see cref="Mouse.MouseLeaveEvent"/> attached event reaches an element in its route that is derived from this class.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			base.OnMouseLeave(e);
			// Leaving the control cancels only a hover curl. A drag keeps going through mouse
			// capture, and a committing flip finishes on its own.
			switch (AnimationState) {
				case BookAnimationState.Committing:
					break;
				case BookAnimationState.Curling:
					EndPageCurl(true);
					break;
			}
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever an unhandled <see cref="Mouse.PreviewMouseLeftButtonDownEvent"/> routed event reaches a class in its inheritance hierarchy.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			base.OnMouseLeftButtonDown(e);

			if (e.Handled)
				return;

			// Presses during the commit animation are ignored, so the index change in its
			// completion callback cannot be disturbed.
			if (AnimationState == BookAnimationState.Committing)
				return;

			Point position = e.GetPosition(this);
			StartPageFlip(position);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="Mouse.MouseUpEvent"/> routed event reaches a class in its inheritance hierarchy.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			base.OnMouseLeftButtonUp(e);
			if (e.Handled)
				return;

			// Only a drag started by a press is ended here. A release during a curl or an
			// animation is ignored.
			if (AnimationState != BookAnimationState.Flipping)
				return;

			Point position = e.GetPosition(this);
			EndPageFlip(position);
		}

		/// <summary>
		/// Called before the <see cref="UIElement.MouseMove"/> event occurs.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> containing the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			base.OnMouseMove(e);

			// During a drag the corner follows the pointer. In all other states except Committing,
			// movement may start, continue or cancel a hover curl.
			switch (AnimationState) {
				case BookAnimationState.Committing:
					break;
				default:
					Point position = e.GetPosition(this);
					if (AnimationState == BookAnimationState.Flipping) {
						UpdateMousePosition(position);
					} else {
						StartPageCurl(position);
					}
					break;
			}
		}

		/// <summary>
		/// Raises the <see cref="PageCurlActivated"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="BookPageRoutedEventArgs"/> containing the event data.</param>
		protected virtual void OnPageCurlActivated(BookPageRoutedEventArgs e) {
		}

		/// <summary>
		/// Raises the <see cref="PageCurlActivating"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="CancelBookPageRoutedEventArgs"/> containing the event data.</param>
		protected virtual void OnPageCurlActivating(CancelBookPageRoutedEventArgs e) {
		}

		/// <summary>
		/// Raises the <see cref="PageCurlDeactivated"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="BookPageRoutedEventArgs"/> containing the event data.</param>
		protected virtual void OnPageCurlDeactivated(BookPageRoutedEventArgs e) {
		}

		/// <summary>
		/// Raises the <see cref="PageFlipped"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="BookPageRoutedEventArgs"/> containing the event data.</param>
		protected virtual void OnPageFlipped(BookPageRoutedEventArgs e) {
		}

		/// <summary>
		/// Raises the <see cref="PageFlipping"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="CancelBookPageRoutedEventArgs"/> containing the event data.</param>
		protected virtual void OnPageFlipping(CancelBookPageRoutedEventArgs e) {
		}

		/// <summary>
		/// Raises the <see cref="SelectedViewChanged"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="PropertyChangedRoutedEventArgs{Int32}"/> containing the event data.</param>
		protected virtual void OnSelectedViewChanged(PropertyChangedRoutedEventArgs<int> e) {
		}

		/// <summary>
		/// Raises the <see cref="SelectedViewChanging"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="PropertyChangingRoutedEventArgs{Int32}"/> containing the event data.</param>
		protected virtual void OnSelectedViewChanging(PropertyChangingRoutedEventArgs<int> e) {
		}

		/// <summary>
		/// Gets or sets the orientation of the book.
		/// </summary>
		/// <value>An <see cref="Orientation"/> value indicating the orientation of the book.</value>
		/// <remarks>The default is <see cref="Orientation.Horizontal"/>.</remarks>
		public Orientation Orientation {
			get { return (Orientation)this.GetValue(OrientationProperty); }
			set { this.SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Gets or sets the depth in pages of each book cover.
		/// </summary>
		/// <value>An <see cref="Int32"/> value indicating the depth in pages of each book cover.</value>
		/// <remarks>The default is 1.</remarks>
		public int PageDepth {
			get { return (int)this.GetValue(PageDepthProperty); }
			set { this.SetValue(PageDepthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the pending view index.
		/// </summary>
		/// <value>A nullable <see cref="Int32"/> value indicating the pending view index.</value>
		/// <remarks>The default is null.</remarks>
		public int? PendingViewIndex {
			get { return (int?)this.GetValue(PendingViewIndexProperty); }
			set { this.SetValue(PendingViewIndexProperty, value); }
		}

		/// <summary>
		/// When overridden in a derived class, is invoked just before the <see cref="ItemsControl.GetContainerForItemOverride"/> method is called.
		/// </summary>
		/// <param name="element">The container element.</param>
		/// <param name="item">The item to be placed in the container.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);

			BookPage container = element as BookPage;
			if (container != null) {
				// A container is generated when the item is not itself a BookPage.
				container.IsGeneratedContainer = !(container == item);
				container.PrepareContainer(this, item);
			}
		}

		/// <summary>
		/// Resets the command bindings.
		/// </summary>
		public virtual void ResetCommandBindings() {
			CommandBindings.Clear();
			CommandBindings.Add(new CommandBinding(NavigationCommands.FirstPage, (sender, e) => {
				GoToFirstPage();
				e.Handled = true;
			}, (sender, e) => {
				// Each CanExecute marks the event handled so the bound command resolves here
				// without routing further.
				e.CanExecute = ((ViewCount != 0) && (SelectedViewIndex > 0));
				e.Handled = true;
			}));
			CommandBindings.Add(new CommandBinding(NavigationCommands.GoToPage, (sender, e) => {
				// A missing or unparsable parameter navigates to item 0. The parameter is an item
				// index, not a view index.
				int itemIndex = ConvertParameterToInt32(e.Parameter, 0);
				GoToPage(itemIndex);
				e.Handled = true;
			}, (sender, e) => {
				e.CanExecute = (ViewCount > 1);
				e.Handled = true;
			}));
			CommandBindings.Add(new CommandBinding(NavigationCommands.LastPage, (sender, e) => {
				GoToLastPage();
				e.Handled = true;
			}, (sender, e) => {
				e.CanExecute = (ViewCount != 0) && (SelectedViewIndex < ViewCount - 1);
				e.Handled = true;
			}));
			CommandBindings.Add(new CommandBinding(NavigationCommands.NextPage, (sender, e) => {
				// The parameter is a count of views to advance, and defaults to 1.
				int amount = ConvertParameterToInt32(e.Parameter, 1);
				GoToNextPage(amount);
				e.Handled = true;
			}, (sender, e) => {
				e.CanExecute = (ViewCount != 0) && (SelectedViewIndex < ViewCount - 1);
				e.Handled = true;
			}));
			CommandBindings.Add(new CommandBinding(NavigationCommands.PreviousPage, (sender, e) => {
				int amount = ConvertParameterToInt32(e.Parameter, 1);
				GoToPreviousPage(amount);
				e.Handled = true;
			}, (sender, e) => {
				e.CanExecute = (ViewCount != 0) && (SelectedViewIndex > 0);
				e.Handled = true;
			}));
		}

		/// <summary>
		/// Resets the input bindings.
		/// </summary>
		public virtual void ResetInputBindings() {
			// Arrow keys follow the orientation, so these bindings are rebuilt whenever
			// Orientation changes.
			InputBindings.Clear();
			InputBindings.Add(new KeyBinding(NavigationCommands.FirstPage, Key.Home, ModifierKeys.None));
			InputBindings.Add(new KeyBinding(NavigationCommands.LastPage, Key.End, ModifierKeys.None));
			if (Orientation == Orientation.Horizontal) {
				InputBindings.Add(new KeyBinding(NavigationCommands.NextPage, Key.Right, ModifierKeys.None));
				InputBindings.Add(new KeyBinding(NavigationCommands.PreviousPage, Key.Left, ModifierKeys.None));
			} else {
				InputBindings.Add(new KeyBinding(NavigationCommands.NextPage, Key.Down, ModifierKeys.None));
				InputBindings.Add(new KeyBinding(NavigationCommands.PreviousPage, Key.Up, ModifierKeys.None));
			}
		}

		/// <summary>
		/// Gets or sets the selected back index.
		/// </summary>
		/// <value>An <see cref="Int32"/> value indicating the back index, or -1.</value>
		/// <remarks>The default is -1.</remarks>
		public int SelectedBackIndex {
			get { return (int)this.GetValue(SelectedBackIndexProperty); }
			private set { this.SetValue(SelectedBackIndexPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets the back item.
		/// </summary>
		/// <value>An <see cref="Object"/> indicating the back item.</value>
		/// <remarks>The default is null.</remarks>
		public object SelectedBackItem {
			get { return (object)this.GetValue(SelectedBackItemProperty); }
			private set { this.SetValue(SelectedBackItemPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets the selected front item index.
		/// </summary>
		/// <value>An <see cref="Int32"/> value indicating the front index, or -1.</value>
		/// <remarks>The default is -1.</remarks>
		public int SelectedFrontIndex {
			get { return (int)this.GetValue(SelectedFrontIndexProperty); }
			private set { this.SetValue(SelectedFrontIndexPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets the front item.
		/// </summary>
		/// <value>An <see cref="Object"/> indicating the front item.</value>
		/// <remarks>The default is null.</remarks>
		public object SelectedFrontItem {
			get { return (object)this.GetValue(SelectedFrontItemProperty); }
			private set { this.SetValue(SelectedFrontItemPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets the selected view index.
		/// </summary>
		/// <value>An <see cref="Int32"/> value indicating the selected index.</value>
		/// <remarks>The default is 0.</remarks>
		public int SelectedViewIndex {
			get { return (int)this.GetValue(SelectedViewIndexProperty); }
			set { this.SetValue(SelectedViewIndexProperty, value); }
		}

		/// <summary>
		/// Gets the view count.
		/// </summary>
		/// <value>An <see cref="Int32"/> value indicating the number of views based on the item count.</value>
		public int ViewCount {
			get { return GetViewCount(Items.Count, IsFirstPageFront); }
		}

		/// <summary>
		/// Returns the pair of page item indexes corresponding to the given view index.
		/// </summary>
		/// <param name="viewIndex">An <see cref="Int32"/> value indicating the index of the view.</param>
		/// <returns>An <see cref="Array"/> of <see cref="Int32"/> values indicating the pair of page item indexes corresponding to the given view index.</returns>
		public int[] ViewIndexToItemIndexes(int viewIndex) {
			return ViewIndexToItemIndexes(viewIndex, Items.Count, IsFirstPageFront);
		}

		/// <summary>
		/// Returns the pair of page item indexes corresponding to the given view index.
		/// </summary>
		/// <param name="viewIndex">An <see cref="Int32"/> value indicating the index of the view.</param>
		/// <param name="count">An <see cref="Int32"/> value indicating the number of items.</param>
		/// <param name="isFirstPageFront">A <see cref="Boolean"/> value indicating whether a dummy page was added as the first page.</param>
		/// <returns>An <see cref="Array"/> of <see cref="Int32"/> values indicating the pair of page item indexes corresponding to the given view index.</returns>
		public static int[] ViewIndexToItemIndexes(int viewIndex, int count, bool isFirstPageFront) {
			if (viewIndex < 0)
				throw new ArgumentOutOfRangeException(nameof(viewIndex));
			if (count < 0)
				throw new ArgumentOutOfRangeException(nameof(count));

			int viewCount = GetViewCount(count, isFirstPageFront);
			if (viewCount == 0)
				return new[] { -1, -1 };

			// The last view holds a single page, on the back side, when the count and
			// IsFirstPageFront leave an odd slot. For example, 5 items without the flag give {4,
			// -1} for view 2.
			if (viewIndex == viewCount - 1) {
				// Last page
				if (((count % 2 == 1) && (!isFirstPageFront)) ||
					((count % 2 == 0) & (isFirstPageFront))) {
					return new[] { count - 1, -1 };
				}
			}

			// Views otherwise pair consecutive items. For example, view 1 maps to {2, 3}, or {1,
			// 2} with IsFirstPageFront, where view 0 becomes {-1, 0}.
			viewIndex *= 2;
			return new[] { viewIndex + (isFirstPageFront ? -1 : 0), viewIndex + (isFirstPageFront ? 0 : 1) };
		}

		#region Visual Debugging

		#region DebugDot Type

		private class DebugDot : Canvas {
			public DebugDot(string label, Brush fill) {
				SetZIndex(this, 100);
				Ellipse ellipse = new Ellipse();
				ellipse.Fill = fill;
				ellipse.Width = 20;
				ellipse.Height = 20;
				Canvas.SetLeft(ellipse, -10);
				Canvas.SetTop(ellipse, -10);
				Children.Add(ellipse);

				TextBlock textBlock = new TextBlock();
				textBlock.Foreground = new SolidColorBrush(Colors.White);
				textBlock.FontSize = 10;
				textBlock.Width = 20;
				textBlock.Text = label;
				textBlock.TextAlignment = TextAlignment.Center;
				Canvas.SetLeft(textBlock, -10);
				Canvas.SetTop(textBlock, -8);
				Children.Add(textBlock);
			}

			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			public Point Location {
				get { return new Point(Canvas.GetLeft(this), Canvas.GetTop(this)); }
				set {
					Canvas.SetLeft(this, value.X);
					Canvas.SetTop(this, value.Y);
				}
			}
		}

		#endregion

		#region DebugState Type

		private struct DebugState {
			public Canvas	Canvas;
			public Canvas	DebugCanvas;
		}

		#endregion

		private void DebugAddDot(Point position, string label) {
			DebugAddDot(position, label, defaultDotBrush, 0);
		}

		private void DebugAddDot(Point position, string label, int zindex) {
			DebugAddDot(position, label, defaultDotBrush, zindex);
		}

		private void DebugAddDot(Point position, string label, Brush fill) {
			DebugAddDot(position, label, fill, 0);
		}

		private void DebugAddDot(Point position, string label, Brush fill, int zindex) {
			DebugDot dot = new DebugDot(label, fill);
			dot.Location = position;
			Panel.SetZIndex(dot, zindex);
			debugState.DebugCanvas.Children.Add(dot);
		}

		private void DebugAddEllipse(Brush fill, Brush stroke, Rect bounds) {
			Ellipse ellipse = new Ellipse();
			ellipse.Fill = fill;
			ellipse.Stroke = stroke;
			ellipse.StrokeDashArray = new DoubleCollection(new[] { 1.0, 2.0 });
			ellipse.StrokeThickness = 1;
			Canvas.SetLeft(ellipse, bounds.X);
			Canvas.SetTop(ellipse, bounds.Y);
			ellipse.Width = bounds.Width;
			ellipse.Height = bounds.Height;
			debugState.DebugCanvas.Children.Add(ellipse);
		}

		private void DebugAddPolyline(params Point[] points) {
			DebugAddPolyline(defaultPolylineFill, defaultPolylineStroke, points);
		}

		private void DebugAddPolyline(Brush fill, Brush stroke, params Point[] points) {
			Polyline line = new Polyline();
			line.Fill = fill;
			line.Stroke = stroke;
			line.StrokeDashArray = new DoubleCollection(new[] { 1.0, 2.0 });
			line.StrokeThickness = 1;

			if ((points != null) && (points.Length > 0)) {
				foreach (Point point in points) {
					line.Points.Add(point);
				}

				// More than two points are closed back to the first one so the outline forms a
				// loop. A single segment is left open.
				if (points.Length > 2)
					line.Points.Add(points[0]);
			}

			debugState.DebugCanvas.Children.Add(line);
		}

		private void DebugAddPolyline(Brush fill, Brush stroke, BookPage page, PathGeometry path) {
			if ((page == null) || (path == null) || (path.Figures.Count == 0))
				return;

			var figure = path.Figures[0];
			if (figure == null)
				return;

			Point[] points = null;
			// Figures with more than two segments repeat the start point at the end, in page
			// coordinates mapped into this control, so the shape closes.
			if (figure.Segments.Count > 2) {
				points = new Point[figure.Segments.Count + 2];
				GeneralTransform trans = page.TransformToVisual(this);
				points[0] = points[points.Length - 1] = trans.Transform(figure.StartPoint);
				int i = 1;
				foreach (LineSegment segment in figure.Segments)
					points[i++] = trans.Transform(segment.Point);
			} else {
				points = new Point[figure.Segments.Count + 1];
				GeneralTransform trans = page.TransformToVisual(this);
				points[0] = trans.Transform(figure.StartPoint);
				int i = 1;
				foreach (LineSegment segment in figure.Segments)
					points[i++] = trans.Transform(segment.Point);
			}

			DebugAddPolyline(fill, stroke, points);
		}

		private void DebugAddPolyline(Brush fill, Brush stroke, BookPage page, Quadrangle quan) {
			if (page == null)
				return;

			var points = new Point[5];
			GeneralTransform trans = page.TransformToVisual(this);
			points[0] = points[4] = trans.Transform(quan.Point1);
			points[1] = trans.Transform(quan.Point2);
			points[2] = trans.Transform(quan.Point3);
			points[3] = trans.Transform(quan.Point4);
			DebugAddPolyline(fill, stroke, points);
		}

		private void DebugAddPolyline(Brush fill, Brush stroke, BookPage page, Rect rect) {
			if (page == null)
				return;

			var points = new Point[5];
			GeneralTransform trans = page.TransformToVisual(this);
			points[0] = points[4] = trans.Transform(new Point(rect.Left, rect.Top));
			points[1] = trans.Transform(new Point(rect.Right, rect.Top));
			points[2] = trans.Transform(new Point(rect.Right, rect.Bottom));
			points[3] = trans.Transform(new Point(rect.Left, rect.Bottom));
			DebugAddPolyline(fill, stroke, points);
		}

		private void DebugAddPolyline(Brush fill, Brush stroke, BookPage page) {
			if ((page == null) || (page.Clip == null))
				return;
			DebugAddPolyline(fill, stroke, page, page.Clip as PathGeometry);
		}

		private void DebugAddPolyline(Brush fill, Brush stroke, Rect rect) {
			DebugAddPolyline(fill, stroke, new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom));
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		private void DebugInitialize() {
			throw new InvalidOperationException();
		}

		private void DebugOnRendering(object sender, EventArgs e) {
			// If the overlay canvas instance is not yet initialized, add it to the visual tree
			if (this.OverlayCanvas != debugState.Canvas) {
				if (debugState.Canvas != null)
					debugState.Canvas.Children.Remove(debugState.DebugCanvas);
				debugState.Canvas = OverlayCanvas;
				if (debugState.Canvas != null) {
					debugState.DebugCanvas = new Canvas();
					// Width and height are bound to the overlay's actual size so the debug drawing
					// covers it after resizes.
					debugState.DebugCanvas.SetBinding(WidthProperty, new System.Windows.Data.Binding("ActualWidth") { Source = debugState.Canvas });
					debugState.DebugCanvas.SetBinding(HeightProperty, new System.Windows.Data.Binding("ActualHeight") { Source = debugState.Canvas });
					debugState.Canvas.Children.Add(debugState.DebugCanvas);
				}
			}

			if (debugState.DebugCanvas == null)
				return;

			// Otherwise, update the debug visual
			debugState.DebugCanvas.Children.Clear();

			if (flipData == null)
				return;

			BookPageTransformData transformData = BookPageTransformData.Create(flipData, MousePositionAnimated, AnimationState == BookAnimationState.Flipping);
			if (transformData == null)
				return;

			double height = ActualHeight;
			double width = ActualWidth;
			Point mousePositionAnimated = MousePositionAnimated;

			DebugAddDot(transformData.MousePosition, "M");
			DebugAddDot(mousePositionAnimated, "A");
			DebugAddDot(transformData.ConstrainedMousePosition, "C", 101);

			DebugAddDot(flipData.GetPageRadiusConstraint(mousePositionAnimated), "PR");
			DebugAddDot(flipData.GetSpineRadiusConstraint(transformData.ConstrainedMousePosition, AnimationState == BookAnimationState.Flipping), "SR");
			DebugAddDot(transformData.BisectorPoint, "T0", 101);
			DebugAddDot(transformData.BisectorBottomPoint, "T1", 101);
			DebugAddDot(transformData.BisectorTangentPoint, "T2", 101);

			Point debugTopPoint = new Point(width / 2, height / 2);

			DebugAddDot(debugTopPoint, "SC");
			if (flipData.IsHorizontal) {
				DebugAddDot(new Point(debugTopPoint.X, height), "SB");
				DebugAddDot(new Point(debugTopPoint.X, 0), "ST");
			} else {
				DebugAddDot(new Point(0, debugTopPoint.Y), "SB");
				DebugAddDot(new Point(width, debugTopPoint.Y), "ST");
			}

			// Mouse direction parity lines
			DebugAddPolyline(new[] { mousePositionAnimated, debugTopPoint });
			DebugAddPolyline(new[] { mousePositionAnimated, flipData.NearestEdgePoint });
			DebugAddPolyline(new[] { mousePositionAnimated, flipData.NearestSpinePoint });

			Brush fill = null;
			Brush stroke = new SolidColorBrush(Color.FromArgb(136, 255, 0, 0));	// 50% alpha
			DebugAddPolyline(fill, stroke, new[] { transformData.ConstrainedMousePosition, debugTopPoint });
			DebugAddPolyline(fill, stroke, new[] { transformData.ConstrainedMousePosition, flipData.NearestEdgePoint });
			DebugAddPolyline(fill, stroke, new[] { transformData.ConstrainedMousePosition, flipData.NearestSpinePoint });

			// Bisector left parity lines
			fill = new SolidColorBrush(Color.FromArgb(34, 0, 0, 255));
			stroke = new SolidColorBrush(Color.FromArgb(136, 0, 0, 255));	// 50% alpha
			DebugAddPolyline(fill, stroke, new[] { transformData.BisectorPoint, transformData.BisectorBottomPoint, transformData.BisectorTangentPoint });

			// Corners
			fill = new SolidColorBrush(Color.FromArgb(34, 255, 255, 0));
			stroke = new SolidColorBrush(Color.FromArgb(136, 255, 255, 0));	// 50% alpha
			DebugAddPolyline(fill, stroke, topLeftCornerRect);
			DebugAddPolyline(fill, stroke, topRightCornerRect);
			DebugAddPolyline(fill, stroke, bottomLeftCornerRect);
			DebugAddPolyline(fill, stroke, bottomRightCornerRect);

			// Spine circles
			Rect debugSpineRect1;
			Rect debugSpineRect2;
			Rect debugSpineRect3;
			var circleRadius = flipData.SpineRadius * 2;
			if (flipData.IsHorizontal) {
				switch (flipData.ActiveCorner) {
					case Corner.TopLeft:
					case Corner.TopRight:
						debugSpineRect1 = new Rect(0, -width / 2, width, width);
						debugSpineRect2 = new Rect(-(circleRadius - width) / 2, -(flipData.SpineRadius - height), circleRadius, circleRadius);
						debugSpineRect3 = new Rect(-(circleRadius - width) / 2, -(flipData.SpineRadius - height) - (height * 2), circleRadius, circleRadius);
						break;
					default:		// BottomLeft and BottomRight
						debugSpineRect1 = new Rect(0, height - width / 2, width, width);
						debugSpineRect2 = new Rect(-(circleRadius - width) / 2, -flipData.SpineRadius, circleRadius, circleRadius);
						debugSpineRect3 = new Rect(-(circleRadius - width) / 2, -(circleRadius - (height * 2)) + flipData.SpineRadius, circleRadius, circleRadius);
						break;
				}
			} else {
				switch (flipData.ActiveCorner) {
					case Corner.TopLeft:
					case Corner.BottomLeft:
						debugSpineRect1 = new Rect(-height / 2, 0, height, height);
						debugSpineRect2 = new Rect(-(flipData.SpineRadius - width), -(circleRadius - height) / 2, circleRadius, circleRadius);
						debugSpineRect3 = new Rect(-(flipData.SpineRadius - width) - (width * 2), -(circleRadius - height) / 2, circleRadius, circleRadius);
						break;
					default:		// TopRight and BottomRight
						debugSpineRect1 = new Rect(width - height / 2, 0, height, height);
						debugSpineRect2 = new Rect(-flipData.SpineRadius, -(circleRadius - height) / 2, circleRadius, circleRadius);
						debugSpineRect3 = new Rect(-(circleRadius - (width * 2)) + flipData.SpineRadius, -(circleRadius - height) / 2, circleRadius, circleRadius);
						break;
				}
			}
			fill = null;
			stroke = new SolidColorBrush(Color.FromArgb(136, 255, 0, 255)); // 50% alpha
			DebugAddEllipse(fill, stroke, debugSpineRect1);
			DebugAddEllipse(fill, stroke, debugSpineRect2);
			DebugAddEllipse(fill, stroke, debugSpineRect3);
		}

		#endregion
	}
}
