using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives
{
	/// <summary>
	/// Serves as a proxy property that can be animated and automatically applies animated values to the associated element's RenderTransform facility.
	/// </summary>
	public sealed class RenderTransformAnimationProxy : DependencyObject
	{
		/// <summary>
		/// Identifies the Angle attached dependency property.
		/// This field is read-only.
		/// </summary>
		public static readonly DependencyProperty AngleProperty = DependencyProperty.RegisterAttached(
			"Angle", 
			typeof(double),
			typeof(RenderTransformAnimationProxy),
			new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyValueChanged)));
		
		/// <summary>
		/// Identifies the RenderTransformSaved private attached dependency property.
		/// </summary>
		private static readonly DependencyProperty RenderTransformSavedProperty = DependencyProperty.RegisterAttached(
			"RenderTransformSaved", 
			typeof(Settable<Transform>),
			typeof(RenderTransformAnimationProxy),
			new FrameworkPropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// Identifies the ScaleX attached dependency property.
		/// This field is read-only.
		/// </summary>
		public static readonly DependencyProperty ScaleXProperty = DependencyProperty.RegisterAttached(
			"ScaleX", 
			typeof(double),
			typeof(RenderTransformAnimationProxy),
			new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyValueChanged)));

		/// <summary>
		/// Identifies the ScaleY attached dependency property.
		/// This field is read-only.
		/// </summary>
		public static readonly DependencyProperty ScaleYProperty = DependencyProperty.RegisterAttached(
			"ScaleY", 
			typeof(double),
			typeof(RenderTransformAnimationProxy),
			new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyValueChanged)));

		/// <summary>
		/// Identifies the TransformGroup private attached dependency property.
		/// </summary>
		private static readonly DependencyProperty TransformGroupProperty = DependencyProperty.RegisterAttached(
			"TransformGroup", 
			typeof(TransformGroup),
			typeof(RenderTransformAnimationProxy),
			new FrameworkPropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// Identifies the TranslateX attached dependency property.
		/// This field is read-only.
		/// </summary>
		public static readonly DependencyProperty TranslateXProperty = DependencyProperty.RegisterAttached(
			"TranslateX", 
			typeof(double),
			typeof(RenderTransformAnimationProxy),
			new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyValueChanged)));

		/// <summary>
		/// Identifies the TranslateY attached dependency property.
		/// This field is read-only.
		/// </summary>
		public static readonly DependencyProperty TranslateYProperty = DependencyProperty.RegisterAttached(
			"TranslateY", 
			typeof(double),
			typeof(RenderTransformAnimationProxy),
			new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyValueChanged)));

		/// <summary>
		/// Identifies the UniformScale attached dependency property.
		/// This field is read-only.
		/// </summary>
		public static readonly DependencyProperty UniformScaleProperty = DependencyProperty.RegisterAttached(
			"UniformScale", 
			typeof(double),
			typeof(RenderTransformAnimationProxy),
			new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyValueChanged)));
		
		/// <summary>
		/// Called when any of the animatable attached dependency properties is changed.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// All six proxy properties share this callback, so every change rebuilds the whole
			// transform from the current values of all six rather than from e.NewValue alone.
			UIElement element = d as UIElement;
			if (element != null) {
				// NaN is the default of each proxy property and means "not set"; the transform is
				// built only while at least one of them holds a real number.
				double angle = GetAngle(element);
				double scaleX = GetScaleX(element);
				double scaleY = GetScaleY(element);
				double uniformScale = GetUniformScale(element);
				double translateX = GetTranslateX(element);
				double translateY = GetTranslateY(element);
				
				// Non-null only while the proxy owns the element's RenderTransform; it wraps the
				// pre-animation transform, and that transform may itself be null.
				var savedTransform = GetRenderTransformSaved(element);

				// If the new value for any attachable property isn't NaN...
				if (!double.IsNaN(angle) || !double.IsNaN(scaleX) || !double.IsNaN(scaleY) || !double.IsNaN(uniformScale) || !double.IsNaN(translateX) || !double.IsNaN(translateY)) {
					// Get the FrameworkElement version of the UIElement
					FrameworkElement frameworkElement = element as FrameworkElement;

					// Save the original RenderTransform
					if (savedTransform == null)
						SetRenderTransformSaved(element, new Settable<Transform>(element.RenderTransform));

					// Get the associated transform group
					TransformGroup transformGroup = GetTransformGroup(element);

					// These stay null when an existing group has neither 3 nor 4 children, and
					// then each configuration step below is skipped.
					RotateTransform rotationTransform = null;
					ScaleTransform scaleTransform = null;
					TranslateTransform translateTransform = null;

					// Create the needed components for animation
					if (transformGroup == null) {
						// The group is built once and kept on the element, so later changes only
						// update these three transforms in place and never nest a new group around
						// the old one.
						rotationTransform = new RotateTransform();
						scaleTransform = new ScaleTransform();
						translateTransform = new TranslateTransform();

						// Child order is fixed: the original transform (if any) comes first, then
						// rotate, scale and translate. The lookups by index below depend on this
						// order.
						transformGroup = new TransformGroup();
						if (element.RenderTransform != null)
							transformGroup.Children.Add(element.RenderTransform);
						transformGroup.Children.Add(rotationTransform);
						transformGroup.Children.Add(scaleTransform);
						transformGroup.Children.Add(translateTransform);

						// The group stays attached after a restore, so a later animation reuses
						// it, along with its captured original transform, without rebuilding it.
						SetTransformGroup(element, transformGroup);
					}
					else if (transformGroup.Children.Count == 4) {
						// A 4-child group was built around a non-null original transform, so the
						// proxy transforms start at index 1.
						rotationTransform = transformGroup.Children[1] as RotateTransform;
						scaleTransform = transformGroup.Children[2] as ScaleTransform;
						translateTransform = transformGroup.Children[3] as TranslateTransform;
					}
					else if (transformGroup.Children.Count == 3) {
						// A 3-child group had no original transform, so the proxy transforms start
						// at index 0.
						rotationTransform = transformGroup.Children[0] as RotateTransform;
						scaleTransform = transformGroup.Children[1] as ScaleTransform;
						translateTransform = transformGroup.Children[2] as TranslateTransform;
					}

					// Configure the rotation transform
					if (rotationTransform != null) {
						// An unset angle means no rotation, so other properties can still be
						// animated on their own.
						rotationTransform.Angle = (!double.IsNaN(angle) ? angle : 0d);

						// Rotation is centred on the element. A non-FrameworkElement has no size
						// here, so it rotates about its origin.
						if (frameworkElement != null) {
							// Get the element width/height using the desired size if the ActualWidth/Height are not valid
							double width = (frameworkElement.IsArrangeValid ? frameworkElement.ActualWidth : frameworkElement.DesiredSize.Width);
							// Before arrange, ActualWidth/Height are stale, so the measured
							// DesiredSize is used in their place.
							double height = (frameworkElement.IsArrangeValid ? frameworkElement.ActualHeight : frameworkElement.DesiredSize.Height);
							
							// If the width/height is the width/height of a collapsed element, get the width/height from the arranged size
							if (width == 0d || height == 0d) {
								// A zero size often means a collapsed element; the panel's arrange
								// rectangle minus margins gives the size it will take. For
								// example, a 120-wide rect with 10 left and 10 right margin gives
								// 100.
								ArrangeState arrangeState = PanelBase.GetArrangeState(element);
								if (arrangeState != null) {
									// Each dimension is replaced only when it is zero, so a valid
									// width is kept even when the height needs a fallback.
									if (width == 0d)
										width = arrangeState.ArrangeRect.Width - (frameworkElement.Margin.Left + frameworkElement.Margin.Right);
									if (height == 0d)
										height = arrangeState.ArrangeRect.Height - (frameworkElement.Margin.Top + frameworkElement.Margin.Bottom);
								}
								else {
									// With no arrange state, the panel's animated arrange size is
									// the remaining source of width and height.
									if (width == 0d)
										width = PanelBase.GetArrangeWidthAnimated(element);
									if (height == 0d)
										height = PanelBase.GetArrangeHeightAnimated(element);
								}
							}

							// Update the center
							rotationTransform.CenterX = width / 2;
							// Example: a 100x60 element rotates about (50, 30).
							rotationTransform.CenterY = height / 2;
						}
					}

					// Configure the scaling transform
					if (scaleTransform != null) {
						// UniformScale multiplies the per-axis scales rather than replacing them.
						// Example: UniformScale 2 with ScaleX 1.5 and ScaleY unset gives ScaleX 3
						// and ScaleY 2.
						if (!double.IsNaN(uniformScale)) {
							scaleX = uniformScale * (!double.IsNaN(scaleX) ? scaleX : 1d);
							scaleY = uniformScale * (!double.IsNaN(scaleY) ? scaleY : 1d);
						}
						else {
							// Without a uniform scale, an unset axis falls back to 1, which means
							// no scaling.
							if (double.IsNaN(scaleX))
								scaleX = 1d;
							if (double.IsNaN(scaleY))
								scaleY = 1d;
						}
						scaleTransform.ScaleX = scaleX;
						scaleTransform.ScaleY = scaleY;

						// Unlike the rotation centre, the scale centre uses ActualWidth/Height
						// directly, with no fallback for a size that is not yet arranged.
						if (frameworkElement != null) {
							scaleTransform.CenterX = frameworkElement.ActualWidth / 2;
							scaleTransform.CenterY = frameworkElement.ActualHeight / 2;
						}
					}

					// Configure the translation transform
					if (translateTransform != null) {
						// Unset translations mean no offset, which leaves the element in place.
						translateTransform.X = (!double.IsNaN(translateX) ? translateX : 0d);
						translateTransform.Y = (!double.IsNaN(translateY) ? translateY : 0d);
					}

					// Set the transform group as the element's RenderTransform
					element.RenderTransform = transformGroup;
				}
				else {
					// This runs only once all six values are NaN again, and only if the proxy had
					// replaced the transform, so an element the proxy never touched keeps its own
					// RenderTransform.
					if (savedTransform != null) {
						// Restore the element's original RenderTransform

						// Clear the value to give the restore operation an even playing field with regard to caching and other operations
						element.ClearValue(UIElement.RenderTransformProperty);
						
						// If the value is still different, set it
						if (element.RenderTransform != savedTransform.Value)
							element.RenderTransform = savedTransform.Value;

						// Clear the saved transform
						SetRenderTransformSaved(element, null);
					}
				}
			}
		}

		/// <summary>
		/// Gets the RenderTransformSaved private attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <returns>The attached dependency property value.</returns>
		private static Settable<Transform> GetRenderTransformSaved(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (Settable<Transform>)element.GetValue(RenderTransformSavedProperty);
		}

		/// <summary>
		/// Sets the RenderTransformSaved private attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <param name="value">The attached dependency property value.</param>
		private static void SetRenderTransformSaved(UIElement element, Settable<Transform> value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(RenderTransformSavedProperty, value);
		}
		
		/// <summary>
		/// Gets the TransformGroup private attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <returns>The attached dependency property value.</returns>
		private static TransformGroup GetTransformGroup(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (TransformGroup)element.GetValue(TransformGroupProperty);
		}

		/// <summary>
		/// Sets the TransformGroup private attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <param name="value">The attached dependency property value.</param>
		private static void SetTransformGroup(UIElement element, TransformGroup value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(TransformGroupProperty, value);
		}

		/// <summary>
		/// Gets the Angle attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <returns>The attached dependency property value.</returns>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static double GetAngle(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (double)element.GetValue(AngleProperty);
		}

		/// <summary>
		/// Sets the Angle attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <param name="value">The attached dependency property value.</param>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetAngle(UIElement element, double value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(AngleProperty, value);
		}

		/// <summary>
		/// Gets the ScaleX attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <returns>The attached dependency property value.</returns>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static double GetScaleX(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (double)element.GetValue(ScaleXProperty);
		}

		/// <summary>
		/// Sets the ScaleX attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <param name="value">The attached dependency property value.</param>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetScaleX(UIElement element, double value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(ScaleXProperty, value);
		}

		/// <summary>
		/// Gets the ScaleY attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <returns>The attached dependency property value.</returns>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static double GetScaleY(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (double)element.GetValue(ScaleYProperty);
		}

		/// <summary>
		/// Sets the ScaleY attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <param name="value">The attached dependency property value.</param>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetScaleY(UIElement element, double value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(ScaleYProperty, value);
		}

		/// <summary>
		/// Gets the TranslateX attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <returns>The attached dependency property value.</returns>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static double GetTranslateX(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (double)element.GetValue(TranslateXProperty);
		}

		/// <summary>
		/// Sets the TranslateX attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <param name="value">The attached dependency property value.</param>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetTranslateX(UIElement element, double value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(TranslateXProperty, value);
		}

		/// <summary>
		/// Gets the TranslateY attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <returns>The attached dependency property value.</returns>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static double GetTranslateY(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (double)element.GetValue(TranslateYProperty);
		}

		/// <summary>
		/// Sets the TranslateY attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <param name="value">The attached dependency property value.</param>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetTranslateY(UIElement element, double value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(TranslateYProperty, value);
		}

		/// <summary>
		/// Gets the UniformScale attached dependency property value for the specified element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <returns>The attached dependency property value.</returns>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static double GetUniformScale(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (double)element.GetValue(UniformScaleProperty);
		}

		/// <summary>
		/// Sets the UniformScale attached dependency property value for the associated element.
		/// </summary>
		/// <param name="element">The element to which the property is attached.</param>
		/// <param name="value">The attached dependency property value.</param>
		[SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetUniformScale(UIElement element, double value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(UniformScaleProperty, value);
		}
	}
}
