namespace QuaneniaSoftware.Windows.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;
	using QuaneniaSoftware.Windows.Controls;
	using QuaneniaSoftware.Windows.Controls.Primitives;

	/// <summary>
	/// Creates badges for controls.
	/// </summary>
	public class BadgeService {
		/// <summary>
		/// Weak keys do not keep adorned elements alive. An entry whose target was collected stays
		/// in the dictionary until it is removed; lookups skip it because TryGetTarget fails.
		/// </summary>
		private static readonly Dictionary<WeakReference<UIElement>, BadgeAdorner> _adorners = new();
		private static readonly object _adornersLock = new();

		/// <summary>
		/// Initializes a new instance of the <see cref="BadgeService"/> class.
		/// </summary>
		private BadgeService() {
		}

		/// <summary>
		/// Called when the value of the horizontal or vertical alignment and offset attached properties change.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> for which the property value is changing.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnPositionRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Position changes on an element without a badge are ignored.
			if ((obj is Visual visual) && TryGetAdornerForVisual(visual, out var adorner))
				adorner!.UpdatePosition();
		}

		/// <summary>
		/// Called when a <see cref="Badge"/> changes on an element.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> for which the property value is changing.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnBadgePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (obj is FrameworkElement fe &&
				((e.OldValue is Badge) || (e.NewValue is Badge))) {
				// Every read and write of the dictionary takes this lock, so the lookup and the
				// replacement happen as one step.
				lock (_adornersLock) {
					// The old adorner is found by scanning for the element itself, because each
					// entry has its own WeakReference key and a new key never equals an old one.
					// Iteration stops right after the removal, because continuing to enumerate a
					// modified dictionary would throw.
					if (e.OldValue is Badge)
						foreach (var adorner in _adorners) {
							if (adorner.Key.TryGetTarget(out var element) && element.Equals(fe)) {
								_adorners.Remove(adorner.Key);
								adorner.Value.Destroy();
								break;
							}
						}

					if (e.NewValue is Badge badge) {
						var adorner = new BadgeAdorner(fe, badge);
						// A badge replaced on the same element gets a new adorner after the old
						// one has been destroyed above.
						_adorners[new WeakReference<UIElement>(fe)] = adorner;
					}
				}
			}
		}

		/// <summary>
		/// Tries to get the <see cref="BadgeAdorner"/> associated with the specified target visual.
		/// </summary>
		/// <param name="visual">The target visual.</param>
		/// <param name="adorner">The <see cref="BadgeAdorner"/> or <see langword="null"/>.</param>
		/// <returns><c>true</c> if an adorner was located; otherwise <c>false</c>.</returns>
		private static bool TryGetAdornerForVisual(Visual visual, out BadgeAdorner? adorner) {
			lock (_adornersLock) {
				foreach (var item in _adorners) {
					// This is a linear scan comparing each live target with the visual; the first
					// match wins.
					if (item.Key.TryGetTarget(out var element) && element.Equals(visual)) {
						adorner = item.Value;
						return true;
					}
				}

				adorner = null;
				return false;
			}
		}

		/// <summary>
		/// Gets the badge applied to the specified element.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> from which the property value is read.</param>
		/// <returns>The badge applied to the specified element.</returns>
		public static Badge? GetBadge(DependencyObject obj)
			=> (Badge?)obj.GetValue(BadgeProperty);

		/// <summary>
		/// Sets the badge applied to the specified element.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> from which the property value is read.</param>
		/// <param name="value">The badge to apply to the specified element.</param>
		public static void SetBadge(DependencyObject obj, Badge? value) {
			if (value == null)
				obj.SetValue(BadgeProperty, value);
			else {
				// An active badge is switched off before it is attached and on again when it
				// loads, so the Show animation plays once the badge is in the visual tree. An
				// inactive badge is attached as it is.
				if (value.IsActive) {
					value.IsActive = false;
					// The handler removes itself, so only the first Loaded event sets IsActive back
					// to true.
					RoutedEventHandler? onLoaded = null;
					onLoaded = (_, _) => {
						value.Loaded -= onLoaded;
						value.IsActive = true;
					};
					value.Loaded += onLoaded;
				}

				obj.SetValue(BadgeProperty, value);
			}
		}

		/// <summary>
		/// Returns the value of the <see cref="HorizontalAlignmentProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The dependency object from which the property value is read.</param>
		/// <returns>The value of the <see cref="HorizontalAlignmentProperty"/> attached property.</returns>
		public static AdornmentHorizontalAlignment GetHorizontalAlignment(DependencyObject obj)
			=> (AdornmentHorizontalAlignment)obj.GetValue(HorizontalAlignmentProperty);

		/// <summary>
		/// Sets the value of the <see cref="HorizontalAlignmentProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The dependency object to which the attached property setting is applied.</param>
		/// <param name="value">The value of the <see cref="HorizontalAlignmentProperty"/> attached property to set.</param>
		public static void SetHorizontalAlignment(DependencyObject obj, AdornmentHorizontalAlignment value) 
			=> obj.SetValue(HorizontalAlignmentProperty, value);

		/// <summary>
		/// Returns the value of the <see cref="HorizontalOffsetProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The dependency object from which the property value is read.</param>
		/// <returns>The value of the <see cref="HorizontalOffsetProperty"/> attached property.</returns>
		public static double GetHorizontalOffset(DependencyObject obj)
			=> (double)obj.GetValue(HorizontalOffsetProperty);

		/// <summary>
		/// Sets the value of the <see cref="HorizontalOffsetProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The dependency object to which the attached property setting is applied.</param>
		/// <param name="value">The value of the <see cref="HorizontalOffsetProperty"/> attached property to set.</param>
		public static void SetHorizontalOffset(DependencyObject obj, double value)
			=> obj.SetValue(HorizontalOffsetProperty, value);

		/// <summary>
		/// Returns the value of the <see cref="VerticalAlignmentProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The dependency object from which the property value is read.</param>
		/// <returns>The value of the <see cref="VerticalAlignmentProperty"/> attached property.</returns>
		public static AdornmentVerticalAlignment GetVerticalAlignment(DependencyObject obj)
			=> (AdornmentVerticalAlignment)obj.GetValue(VerticalAlignmentProperty);

		/// <summary>
		/// Sets the value of the <see cref="VerticalAlignmentProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The dependency object to which the attached property setting is applied.</param>
		/// <param name="value">The value of the <see cref="VerticalAlignmentProperty"/> attached property to set.</param>
		public static void SetVerticalAlignment(DependencyObject obj, AdornmentVerticalAlignment value)
			=> obj.SetValue(VerticalAlignmentProperty, value);

		/// <summary>
		/// Returns the value of the <see cref="VerticalOffsetProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The dependency object from which the property value is read.</param>
		/// <returns>The value of the <see cref="VerticalOffsetProperty"/> attached property.</returns>
		public static double GetVerticalOffset(DependencyObject obj)
			=> (double)obj.GetValue(VerticalOffsetProperty);

		/// <summary>
		/// Sets the value of the <see cref="VerticalOffsetProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The dependency object to which the attached property setting is applied.</param>
		/// <param name="value">The value of the <see cref="VerticalOffsetProperty"/> attached property to set.</param>
		public static void SetVerticalOffset(DependencyObject obj, double value)
			=> obj.SetValue(VerticalOffsetProperty, value);

		#region BadgeProperty

		/// <summary>
		/// Identifies the <see cref="BadgeProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BadgeProperty
			= DependencyProperty.RegisterAttached("Badge", typeof(Badge), typeof(BadgeService), new FrameworkPropertyMetadata(null, OnBadgePropertyValueChanged));

		#endregion
		
		#region HorizontalAlignmentProperty

		/// <summary>
		/// Identifies the <see cref="HorizontalAlignmentProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalAlignmentProperty
			= DependencyProperty.RegisterAttached("HorizontalAlignment", typeof(AdornmentHorizontalAlignment), typeof(BadgeService), new FrameworkPropertyMetadata(AdornmentHorizontalAlignment.CenterOnTargetRightEdge, OnPositionRelatedPropertyValueChanged));

		#endregion
		
		#region HorizontalOffsetProperty
		
		/// <summary>
		/// Identifies the <see cref="HorizontalOffsetProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalOffsetProperty
			= DependencyProperty.RegisterAttached("HorizontalOffset", typeof(double), typeof(BadgeService), new FrameworkPropertyMetadata(0.0, OnPositionRelatedPropertyValueChanged));
		
		#endregion
		
		#region VerticalAlignmentProperty

		/// <summary>
		/// Identifies the <see cref="VerticalAlignmentProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalAlignmentProperty
			= DependencyProperty.RegisterAttached("VerticalAlignment", typeof(AdornmentVerticalAlignment), typeof(BadgeService), new FrameworkPropertyMetadata(AdornmentVerticalAlignment.CenterOnTargetTopEdge, OnPositionRelatedPropertyValueChanged));
		
		#endregion
		
		#region VerticalOffsetProperty
		
		/// <summary>
		/// Identifies the <see cref="VerticalOffsetProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalOffsetProperty
			= DependencyProperty.RegisterAttached("VerticalOffset", typeof(double), typeof(BadgeService), new FrameworkPropertyMetadata(0.0, OnPositionRelatedPropertyValueChanged));
		
		#endregion
	}
}
