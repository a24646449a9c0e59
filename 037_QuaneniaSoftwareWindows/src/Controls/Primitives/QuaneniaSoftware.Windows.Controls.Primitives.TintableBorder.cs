using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Primitives {
    
	/// <summary>
	/// Implements a <see cref="Border"/> control that supports overriding colors based on a tint color.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tintable")]
	[ToolboxItem(false)]
	public class TintableBorder : Border {

		// Dependency properties
		public static readonly DependencyProperty TintColorProperty;

		/// <summary>
		/// Initializes the <see cref="TintableBorder"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static TintableBorder() {

			// The default is Transparent, so a new border shows its brushes untinted.
			TintColorProperty = DependencyProperty.Register("TintColor", typeof(Color), typeof(TintableBorder), new  FrameworkPropertyMetadata(Colors.Transparent, OnTintColorPropertyValueChanged));

			// Metadata is overridden so the coerce callback can substitute a tinted brush. The
			// null default matches an unset Background.
			BackgroundProperty.OverrideMetadata(typeof(TintableBorder), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender, null, CoerceBrushPropertyValue));
			// The base property-changed callback is kept so existing BorderBrush change handling
			// still runs for this type.
			BorderBrushProperty.OverrideMetadata(typeof(TintableBorder), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender, BorderBrushProperty.DefaultMetadata.PropertyChangedCallback, CoerceBrushPropertyValue2));

		}
		
		/// <summary>
		/// Coerces the value of the <see cref="Border.Background"/> dependency property.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the dependency property exists.</param>
		/// <param name="value">The potential new value.</param>
		/// <returns>The coerced value.</returns>
		private static object CoerceBrushPropertyValue(DependencyObject d, object value) {
			if (d is TintableBorder brushBorder) {
				Color tintColor = brushBorder.TintColor;
				// Transparent is the default tint and means "no tint", so the brush passes through
				// unchanged. A tint color that is fully transparent but not exactly
				// Colors.Transparent still counts as a tint.
				if (tintColor != Colors.Transparent) {
					// A null brush, or any value that is not a Brush, is returned as given.
					if (value is Brush brush)
						return brush.Tint(tintColor);
				}
			}

			return value;
		}
		
		/// <summary>
		/// Coerces the value of the <see cref="Border.BorderBrush"/> dependency property.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the dependency property exists.</param>
		/// <param name="value">The potential new value.</param>
		/// <returns>The coerced value.</returns>
		private static object CoerceBrushPropertyValue2(DependencyObject d, object value) {
			if (d is TintableBorder brushBorder) {
				Color tintColor = brushBorder.TintColor;
				if (tintColor != Colors.Transparent) {
					if (value is Brush brush)
						return brush.Tint(tintColor);
				}
			}

			return value;
		}
		
		/// <summary>
		/// Occurs when the <see cref="TintColor"/> property value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> object on which the property value has changed.</param>
		/// <param name="e">Information about the property value change.</param>
		private static void OnTintColorPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {

			// Get a reference to the object
			if (d is TintableBorder tintableBorder) {
				// Re-coercion runs the coerce callbacks against the base brush values, so the tint
				// is applied to the brushes as set, not on top of a brush that was already tinted.
				// Both brushes are refreshed here because neither coerce callback runs on its own
				// when only the tint changes.
				tintableBorder.CoerceValue(BackgroundProperty);
				tintableBorder.CoerceValue(BorderBrushProperty);
			}
		}

        /// <summary>
		/// Gets or sets the color that will be used to tint the background and borderBrush.
		/// </summary>
		/// <value>The tint color.</value>
		public Color TintColor {
			get { return (Color)GetValue(TintColorProperty); }
			set { SetValue(TintColorProperty, value); }
		}
	}
}
