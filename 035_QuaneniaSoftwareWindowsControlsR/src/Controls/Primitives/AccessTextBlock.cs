using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>
	/// Represents a text element that displays an access text pointer for the underlying text.
	/// </summary>
	[ToolboxItem(false)]
	public class AccessTextBlock : TextBlock {
		
		/// <summary>
		/// Identifies the <see cref="KeyTipAccessText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyTipAccessTextProperty = 
			DependencyProperty.Register(nameof(KeyTipAccessText), typeof(string), typeof(AccessTextBlock),
			new FrameworkPropertyMetadata(null, OnTextRelatedPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="Label"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = 
			DependencyProperty.Register(nameof(Label), typeof(string), typeof(AccessTextBlock),
			new FrameworkPropertyMetadata(null, OnTextRelatedPropertyValueChanged));
		
		/// <summary>
		/// Gets or sets the access text to be displayed.
		/// </summary>
		/// <value>The access text to be displayed.</value>
		public string KeyTipAccessText {
			get { return (string)GetValue(KeyTipAccessTextProperty); }
			set { SetValue(KeyTipAccessTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text to be displayed.
		/// </summary>
		/// <value>The text to be displayed.</value>
		public string? Label {
			get { return (string)GetValue(LabelProperty)!; }
			set { SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Called when a text relatated property value has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnTextRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Inlines are rebuilt from scratch on every change of Label or KeyTipAccessText.
			var textLabel = (AccessTextBlock)obj;
			var label = textLabel.Label;
			var accessText = textLabel.KeyTipAccessText;
			textLabel.Inlines.Clear();

			// Only a single-character access text is underlined; null or longer access text shows
			// the plain label.
			if (label != null && accessText != null && accessText.Length == 1) {
				// Look for key tip access text
				int index = label.IndexOf(accessText, System.StringComparison.Ordinal);
				// An exact-case match is preferred; the case-insensitive search is the fallback.
				// For label "Save As" and access text "a", the "a" of "Save" at index 1 is
				// underlined.
				if (index == -1)
					index = label.IndexOf(accessText, System.StringComparison.OrdinalIgnoreCase);

				if (index != -1) {
					// Underline the access text
					string preText = label.Substring(0, index);
					// The underlined part is always one character, so the rest starts at index +
					// 1.
					string suffix = label.Substring(index + 1);

					if (!string.IsNullOrEmpty(preText))
						textLabel.Inlines.Add(new Run(preText));
					// The underline takes the character from the label, so it keeps the label's
					// own case.
					textLabel.Inlines.Add(new Underline(new Run(label.Substring(index, 1))));
					if (!string.IsNullOrEmpty(suffix))
						textLabel.Inlines.Add(new Run(suffix));
					
					// Return here so the plain run below does not add the label a second time.
					return;
				}
			}
			
			// A null or empty label leaves the block with no inlines.
			if (!string.IsNullOrEmpty(label))
				textLabel.Inlines.Add(new Run(label));
		}

	}
}
