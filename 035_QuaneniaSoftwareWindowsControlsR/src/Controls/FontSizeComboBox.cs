namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
	using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
	
	/// <summary>
	/// Represents a <see cref="ComboBox"/> for specifying font size values.
	/// </summary>
	public class FontSizeComboBox : ComboBox {
		
		// This value is swapped in CoerceCommandParameter when needed.
		private object		defaultCommandParameter;

		/// <summary>
		/// Initializes the type.
		/// </summary>
		/// <exception cref="System.TypeInitializationException">An error occurred while initializing the type.</exception>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static FontSizeComboBox() {
			ComboBox.IsEditableProperty.OverrideMetadata(typeof(FontSizeComboBox), new FrameworkPropertyMetadata(true));
			ComboBox.IsPreviewEnabledProperty.OverrideMetadata(typeof(FontSizeComboBox), new FrameworkPropertyMetadata(true));
			// Typed text is parsed to a double, so entering "10.5" yields a size not in the preset
			// list.
			ComboBox.TextToValueConverterProperty.OverrideMetadata(typeof(FontSizeComboBox), new FrameworkPropertyMetadata(new DoubleConverter()));
			// Selection resolves through the item's Content, which holds the boxed double size.
			ComboBox.SelectedValuePathProperty.OverrideMetadata(typeof(FontSizeComboBox), new FrameworkPropertyMetadata("Content"));
		}
	
		/// <summary>
		/// Populates the <see cref="ComboBox"/> with predefined font sizes.
		/// </summary>
		private void RefreshFontSizes() {
			// Define a list of standard font sizes
			double[] fontSizes = new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

			// Clear current items
			this.Items.Clear();

			// Add new items
			foreach (double fontSize in fontSizes) {
				// The preset sizes run from 8 to 72 in fixed steps; each is wrapped in its own
				// item with the raw double as Content.
				ComboBoxItem comboBoxItem = new ComboBoxItem();
				comboBoxItem.Content = fontSize;
				this.Items.Add(comboBoxItem);
			}
		}

		/// <summary>
		/// Coerces the value of the <c>CommandParameter</c> dependency property.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has been coerced.</param>
		/// <param name="value">The coerced value.</param>
		/// <returns>
		/// The coerced value.
		/// </returns>
		protected override object CoerceCommandParameter(DependencyObject obj, object value) {
			if ((value == null) && (this.Command != null)) {
				// If the command parameter isn't explicitly set but a command is, set a default value
				// This occurs when wiring up this default support here at the control level instead
				// of in multiple places where this value would actually be used
				if (this.defaultCommandParameter == null)
					this.defaultCommandParameter = new DoubleValueCommandParameter();
				// A single default parameter is created lazily and reused; an explicit non-null
				// parameter or a missing command leaves the value untouched.
				value = this.defaultCommandParameter;
			}
			return value;
		}

		/// <summary>
		/// Extracts the value data item from the specified item container.
		/// </summary>
		/// <param name="itemContainer">The item container to extract data from.</param>
		/// <remarks>
		/// We specialize the behavior of this method so that a missing value is returned as <see cref="double.NaN"/>.
		/// </remarks>
		protected override object ExtractDataItem(object itemContainer) {
			// When the base extraction yields null, NaN stands in for "no size" so the value stays
			// a double.
			object retval = base.ExtractDataItem(itemContainer);
			if (retval != null)
				return retval;
			// This must agree with IsNullValue, which treats NaN as the empty value.
			return double.NaN;
		}

		/// <summary>
		/// Determines whether the specified value is considered a 'null' value in the context of this control.
		/// </summary>
		/// <param name="value">The value to check.</param>
		/// <returns>
		/// <see langword="true"/> if the specified value is considered 'null'; otherwise, <see langword="false"/>.
		/// </returns>
		/// <remarks>
		/// We specialize the behavior of this method so that a <see cref="double.NaN"/> value is treated as 'null'.
		/// </remarks>
		protected override bool IsNullValue(object value) {
			// Only a boxed NaN double counts as empty here; a null reference or any other type
			// returns false.
			return value is double && Double.IsNaN((double)value);
		}

		/// <summary>
		/// Called when the element has been initialized.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnInitialized(EventArgs e) {
			// Allow base operations
			base.OnInitialized(e);
			
			// Populate the available font sizes
			this.RefreshFontSizes();
		}
	}
}
