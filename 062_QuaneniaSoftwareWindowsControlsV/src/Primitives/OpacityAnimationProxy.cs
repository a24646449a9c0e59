using System;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// An attached opacity that arrange animations animate instead of the element's own opacity, so
	/// that the element's local opacity is kept; the element shows the product of the two.
	/// </summary>
	internal static class OpacityAnimationProxy {

		private static readonly DependencyProperty BaseOpacityProperty = DependencyProperty.RegisterAttached("BaseOpacity", typeof(double?), typeof(OpacityAnimationProxy), new PropertyMetadata(null));

		/// <summary>Identifies the Opacity attached property.</summary>
		public static readonly DependencyProperty OpacityProperty = DependencyProperty.RegisterAttached("Opacity", typeof(double), typeof(OpacityAnimationProxy),
			new PropertyMetadata(1.0, OnOpacityPropertyValueChanged));

		/// <summary>Returns the animated opacity of the element.</summary>
		public static double GetOpacity(UIElement element) {
			if (element == null)
				throw new ArgumentNullException(nameof(element));
			return (double)element.GetValue(OpacityProperty);
		}

		private static void OnOpacityPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var element = (UIElement)obj;
			var baseOpacity = (double?)element.GetValue(BaseOpacityProperty);
			if (baseOpacity == null) {
				baseOpacity = element.Opacity;
				element.SetValue(BaseOpacityProperty, baseOpacity);
			}
			element.Opacity = baseOpacity.Value * (double)e.NewValue;
		}
	}
}
