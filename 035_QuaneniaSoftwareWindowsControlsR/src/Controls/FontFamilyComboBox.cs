namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
	using QuaneniaSoftware.Windows.Controls.Ribbon.Input;

	/// <summary>
	/// Represents a <see cref="ComboBox"/> for specifying <see cref="FontFamily"/> values.
	/// </summary>
	public class FontFamilyComboBox : ComboBox {
		
		// This value is swapped in CoerceCommandParameter when needed.
		private object	defaultCommandParameter;

		/// <summary>
		/// Identifies the IsTypefaceValidationEnabled dependency property.
		/// </summary>
		public static readonly DependencyProperty IsTypefaceValidationEnabledProperty = DependencyProperty.Register("IsTypefaceValidationEnabled", typeof(bool), typeof(FontFamilyComboBox), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the UsePreviewInItemRendering dependency property.
		/// </summary>
		public static readonly DependencyProperty UsePreviewInItemRenderingProperty = DependencyProperty.Register("UsePreviewInItemRendering", typeof(bool), typeof(FontFamilyComboBox), new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Initializes the type.
		/// </summary>
		/// <exception cref="System.TypeInitializationException">An error occurred while initializing the type.</exception>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static FontFamilyComboBox() {
			// Items are editable by default so a name that is not in the list can still be typed,
			// and the FontFamilyConverter turns that typed text into a FontFamily value.
			ComboBox.IsEditableProperty.OverrideMetadata(typeof(FontFamilyComboBox), new FrameworkPropertyMetadata(true));
			ComboBox.IsPreviewEnabledProperty.OverrideMetadata(typeof(FontFamilyComboBox), new FrameworkPropertyMetadata(true));
			ComboBox.TextToValueConverterProperty.OverrideMetadata(typeof(FontFamilyComboBox), new FrameworkPropertyMetadata(new FontFamilyConverter()));
			// A grow-only virtualizing panel keeps the long font list cheap to render, since each
			// item may draw in its own font.
			ItemsControl.ItemsPanelProperty.OverrideMetadata(typeof(FontFamilyComboBox), new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(GrowOnlyVirtualizingStackPanel)))));
			// Selection resolves through each item's Content, which holds the FontFamily or size
			// itself rather than the ComboBoxItem wrapper.
			ComboBox.SelectedValuePathProperty.OverrideMetadata(typeof(FontFamilyComboBox), new FrameworkPropertyMetadata("Content"));
		}

		/// <summary>
		/// Gets or sets whether typeface validation is performed when populating the font families.  Default is false.
		/// </summary>
		/// <returns>
		/// <see langword="true"/> if typeface validation is performed when populating the font families; otherwise, <see langword="false"/>.
		/// The default is <c>false</c>.
		/// </returns>
		public bool IsTypefaceValidationEnabled {
			get { return (bool)this.GetValue(FontFamilyComboBox.IsTypefaceValidationEnabledProperty); }
			set { this.SetValue(FontFamilyComboBox.IsTypefaceValidationEnabledProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the preview is enabled during item rendering.  Default is true.
		/// </summary>
		/// <returns>
		/// <see langword="true"/> if the preview is enabled during item rendering; otherwise, <see langword="false"/>.
		/// The default is <c>true</c>.
		/// </returns>
		public bool UsePreviewInItemRendering {
			get { return (bool)this.GetValue(FontFamilyComboBox.UsePreviewInItemRenderingProperty); }
			set { this.SetValue(FontFamilyComboBox.UsePreviewInItemRenderingProperty, value); }
		}

		/// <summary>
		/// Returns a <see cref="FontFamily"/> value from the specified name.
		/// </summary>
		/// <param name="fontFamilyName">The font family name.</param>
		/// <returns>
		/// The matching <see cref="FontFamily"/> value if found; otherwise, <see langword="null"/>.
		/// </returns>
		/// <remarks>
		/// This method is relatively expensive because each time it is called the system font families are enumerated to find the matching 
		/// font family name.
		/// </remarks>
		public static FontFamily GetFontFamily(string fontFamilyName) {
			// Validate
			if (fontFamilyName == null)
				return null;

			// Normalize for comparison
			fontFamilyName = fontFamilyName.ToLower(CultureInfo.CurrentCulture);

			// Find the font
			ICollection<FontFamily> fontFamilies = null;
			// Enumerating system fonts can throw; a failure leaves the collection null and the
			// method answers null as if no font matched.
			try { fontFamilies = Fonts.SystemFontFamilies; } catch { }	// Sometimes this fails if the registry cannot be read properly
			if (fontFamilies != null) {
				foreach (FontFamily fontFamily in fontFamilies) {
					// The comparison is on the lowered Source string under the current culture, so
					// "arial" and "Arial" match, but aliases or localized family names do not.
					if (fontFamily.Source.ToLower(CultureInfo.CurrentCulture) == fontFamilyName)
						return fontFamily;
				}
			}
			// Reached for unmatched names and also when enumeration failed, so a null result does
			// not prove the font is absent.
			return null;
		}

		/// <summary>
		/// Returns whether font validation fails on the specified <see cref="FontFamily"/>.
		/// </summary>
		/// <param name="fontFamily">The font family to check.</param>
		/// <returns>
		/// <see langword="true"/> if the font family is valid; otherwise, <see langword="false"/>.
		/// </returns>
		/// <remarks>
		/// Some font families cause exceptions when accessing their typefaces.
		/// </remarks>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private static bool IsValidFont(FontFamily fontFamily) {
			// Touching every typeface's glyph data is what surfaces a broken font; the
			// TryGetGlyphTypeface results are ignored and only an exception counts as failure.
			try {
				GlyphTypeface glyphTypeface;
				foreach (Typeface typeface in fontFamily.GetTypefaces())
					typeface.TryGetGlyphTypeface(out glyphTypeface);
				return true;
			} catch {
				// Any exception marks the family invalid, so with validation on such fonts are
				// left out of the list instead of failing later during rendering.
				return false;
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
			// The default parameter is supplied only while a command is set and no explicit
			// parameter exists; an explicit non-null value always passes through unchanged.
			if ((value == null) && (this.Command != null)) {
				// If the command parameter isn't explicitly set but a command is, set a default value
				// This occurs when wiring up this default support here at the control level instead
				// of in multiple places where this value would actually be used
				if (this.defaultCommandParameter == null)
					this.defaultCommandParameter = new FontFamilyValueCommandParameter();
				// One instance is created lazily and reused for later coercions, so the same
				// default object is returned each time.
				value = this.defaultCommandParameter;
			}
			return value;
		}

		/// <summary>
		/// Returns whether the font family for a specific font family name.
		/// </summary>
		/// <param name="fontFamilyName">The font family name.</param>
		/// <returns>
		/// Returns whether the font family for a specific font family name if valid; otherwise, <see langword="false" />.
		/// </returns>
		public static bool IsValidFontFamilyName(string fontFamilyName) { return FontFamilyComboBox.GetFontFamily(fontFamilyName) != null; }
		
		/// <summary>
		/// Called when the element has been initialized.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnInitialized(EventArgs e) {
			// Allow base operations
			base.OnInitialized(e);
			
			// Populate the available font families
			this.RefreshFontFamilies();
		}

		/// <summary>
		/// Populates the <see cref="FontFamilyComboBox"/> with installed <see cref="FontFamily"/> values.
		/// </summary>
		/// <remarks>
		/// Populates the font combo box with installed fonts.
		/// </remarks>
		public virtual void RefreshFontFamilies() {
			// Clear current items
			this.Items.Clear();
			
			// Check whether typeface validation is enabled
			bool isTypefaceValidationEnabled = this.IsTypefaceValidationEnabled;
			
			// Populate from installed font families
			List<ComboBoxItem> fakeFontItems = new List<ComboBoxItem>();
			ICollection<FontFamily> fontFamilies = null;
			// As in GetFontFamily, an enumeration failure is swallowed and yields an empty list
			// rather than an exception during initialization.
			try { fontFamilies = Fonts.SystemFontFamilies; } catch { }	// Sometimes this fails if the registry cannot be read properly
			if (fontFamilies != null) {
				foreach (FontFamily fontFamily in fontFamilies) {
					// Skip invalid fonts based on typeface validation status
					if (isTypefaceValidationEnabled && !IsValidFont(fontFamily))
						continue;

					ComboBoxItem newFontItem = new ComboBoxItem();					
					newFontItem.Content = fontFamily;
					// The preview setting is read once per item here, so changing it later has no
					// effect until RefreshFontFamilies runs again.
					if (this.UsePreviewInItemRendering) {
						newFontItem.FontFamily = fontFamily;
						// Preview items draw 3 units larger than the control's own font, so a
						// FontSize of 12 gives 15-unit previews; the size is captured at refresh
						// time.
						newFontItem.FontSize = this.FontSize + 3;
					}
					// The tooltip string doubles as the sort key below, so it must stay a non-null
					// string per item.
					newFontItem.ToolTip = fontFamily.ToString();

					fakeFontItems.Add(newFontItem);
				}
			}

			// Sort the items
			fakeFontItems.Sort(delegate(ComboBoxItem x, ComboBoxItem y) {
				// Sorting uses culture-aware comparison on the family names, giving an
				// alphabetical list that matches the user's locale.
				return string.Compare(x.ToolTip.ToString() ?? string.Empty, y.ToolTip.ToString() ?? string.Empty, StringComparison.CurrentCulture);
			});

			// Add the items in order
			foreach (ComboBoxItem item in fakeFontItems) {
				// Items are sorted in a side list first and added afterward, so the combo box
				// never holds a partly ordered list.
				this.Items.Add(item);
			}
		}
	}
}
