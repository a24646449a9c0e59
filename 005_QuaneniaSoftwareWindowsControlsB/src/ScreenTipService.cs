using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Gives bar controls screen tips: the header and footer attached to a control, its label and its plain tool tip
	/// content become a <see cref="ScreenTip"/>, and a tip that would only repeat what the control shows is not opened.
	/// </summary>
	public class ScreenTipService {

		/// <summary>Identifies the ScreenTipFooter attached property.</summary>
		public static readonly DependencyProperty ScreenTipFooterProperty = DependencyProperty.RegisterAttached("ScreenTipFooter", typeof(object), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipPropertyValueChanged));

		/// <summary>Identifies the ScreenTipHeader attached property.</summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty = DependencyProperty.RegisterAttached("ScreenTipHeader", typeof(object), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipPropertyValueChanged));

		/// <summary>Gets the service of the application.</summary>
		public static ScreenTipService Current { get; } = new ScreenTipService();

		/// <summary>Gets or sets the screen tip that is open, if any.</summary>
		public ScreenTip CurrentScreenTip { get; set; }

		/// <summary>Gets the provider that builds and places the screen tips.</summary>
		internal ScreenTipProvider ScreenTipProvider { get; } = new ScreenTipProvider();

		/// <summary>
		/// Sets up the tool tip properties of a control type: its tool tip is enabled only while a screen tip is worth
		/// showing and, if <paramref name="coerceToolTip"/> is set, its tool tip is made into a screen tip from its screen tip properties and label.
		/// </summary>
		/// <typeparam name="T">The control type.</typeparam>
		/// <param name="coerceIsEnabledCallback">The coercion of the tool tip's enabled state, or <see langword="null"/> for <see cref="CoerceIsEnabledPropertyValue"/>.</param>
		/// <param name="coerceToolTip">Whether the tool tip is made from the screen tip properties.</param>
		public static void ConfigureScreenTipProperties<T>(CoerceValueCallback coerceIsEnabledCallback = null, bool coerceToolTip = false) where T : FrameworkElement {
			ToolTipService.IsEnabledProperty.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(true, null, coerceIsEnabledCallback ?? CoerceIsEnabledPropertyValue));
			ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(true));
			if (coerceToolTip)
				FrameworkElement.ToolTipProperty.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(null, null, CoerceToolTipPropertyValue));
		}

		/// <summary>Coerces the enabled state of a tool tip: off while the provider finds no screen tip worth showing.</summary>
		public static object CoerceIsEnabledPropertyValue(DependencyObject obj, object value) {
			if (true.Equals(value) && !Current.ScreenTipProvider.IsToolTipEnabled(obj))
				return false;
			return value;
		}

		/// <summary>Coerces a tool tip: content that isn't a tool tip, or none, is made into a screen tip with the element's header and footer.</summary>
		private static object CoerceToolTipPropertyValue(DependencyObject obj, object value) {
			// The callback sees the value that was set, never a screen tip it made itself, so a tip is made afresh each time.
			if (value is ToolTip)
				return value;

			var content = value;
			return (object)Current.ScreenTipProvider.CreateScreenTipUsingContent(obj, content) ?? content;
		}

		/// <summary>Asks the element to coerce the enabled state of its tool tip again.</summary>
		public static void RequestCoerceIsEnabledPropertyValue(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			obj.CoerceValue(ToolTipService.IsEnabledProperty);
		}

		/// <summary>Asks the element to coerce its tool tip again.</summary>
		public static void RequestCoerceToolTipPropertyValue(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			obj.CoerceValue(FrameworkElement.ToolTipProperty);
		}

		/// <summary>Gets the screen tip footer of the element.</summary>
		public static object GetScreenTipFooter(DependencyObject obj) => (obj ?? throw new ArgumentNullException(nameof(obj))).GetValue(ScreenTipFooterProperty);

		/// <summary>Sets the screen tip footer of the element.</summary>
		public static void SetScreenTipFooter(DependencyObject obj, object value) => (obj ?? throw new ArgumentNullException(nameof(obj))).SetValue(ScreenTipFooterProperty, value);

		/// <summary>Gets the screen tip header of the element.</summary>
		public static object GetScreenTipHeader(DependencyObject obj) => (obj ?? throw new ArgumentNullException(nameof(obj))).GetValue(ScreenTipHeaderProperty);

		/// <summary>Sets the screen tip header of the element.</summary>
		public static void SetScreenTipHeader(DependencyObject obj, object value) => (obj ?? throw new ArgumentNullException(nameof(obj))).SetValue(ScreenTipHeaderProperty, value);

		/// <summary>Called by a control whose tool tip is opening: the tip is kept from opening while the provider finds it not worth showing.</summary>
		public void NotifyToolTipOpening(DependencyObject element, ToolTipEventArgs e) {
			if (element == null)
				throw new ArgumentNullException(nameof(element));
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			element.CoerceValue(FrameworkElement.ToolTipProperty);
			if (!this.ScreenTipProvider.IsToolTipEnabled(element))
				e.Handled = true;
		}

		private static void OnScreenTipPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			obj.CoerceValue(FrameworkElement.ToolTipProperty);
			obj.CoerceValue(ToolTipService.IsEnabledProperty);
		}
	}
}
