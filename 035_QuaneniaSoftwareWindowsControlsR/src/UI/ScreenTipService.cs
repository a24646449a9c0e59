using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// Holds the screen tip properties of elements and shows them in a <see cref="ScreenTip"/> when the element's tool tip opens.
	/// </summary>
	public static class ScreenTipService {

		/// <summary>Identifies the ScreenTipClosing routed event.</summary>
		public static readonly RoutedEvent ScreenTipClosingEvent = EventManager.RegisterRoutedEvent("ScreenTipClosing", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ScreenTipService));

		/// <summary>Identifies the ScreenTipOpening routed event; handling it keeps the screen tip closed.</summary>
		public static readonly RoutedEvent ScreenTipOpeningEvent = EventManager.RegisterRoutedEvent("ScreenTipOpening", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ScreenTipService));

		/// <summary>Identifies the ScreenTipDescription attached property.</summary>
		public static readonly DependencyProperty ScreenTipDescriptionProperty = DependencyProperty.RegisterAttached("ScreenTipDescription", typeof(object), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipPropertyValueChanged));

		/// <summary>Identifies the ScreenTipFooter attached property.</summary>
		public static readonly DependencyProperty ScreenTipFooterProperty = DependencyProperty.RegisterAttached("ScreenTipFooter", typeof(object), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipPropertyValueChanged));

		/// <summary>Identifies the ScreenTipHeader attached property.</summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty = DependencyProperty.RegisterAttached("ScreenTipHeader", typeof(object), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipPropertyValueChanged));

		/// <summary>Identifies the ScreenTipHelpUri attached property.</summary>
		public static readonly DependencyProperty ScreenTipHelpUriProperty = DependencyProperty.RegisterAttached("ScreenTipHelpUri", typeof(Uri), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipPropertyValueChanged));

		/// <summary>Identifies the ScreenTipImageSource attached property.</summary>
		public static readonly DependencyProperty ScreenTipImageSourceProperty = DependencyProperty.RegisterAttached("ScreenTipImageSource", typeof(ImageSource), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipPropertyValueChanged));

		/// <summary>Identifies the ScreenTipIsEnabled attached property.</summary>
		public static readonly DependencyProperty ScreenTipIsEnabledProperty = DependencyProperty.RegisterAttached("ScreenTipIsEnabled", typeof(bool), typeof(ScreenTipService), new FrameworkPropertyMetadata(true));

		/// <summary>Gets the screen tip that is open, or <c>null</c>.</summary>
		public static ScreenTip CurrentScreenTip { get; private set; }

		/// <summary>Gets the screen tip description of the element.</summary>
		public static object GetScreenTipDescription(DependencyObject obj) => Get(obj, ScreenTipDescriptionProperty);

		/// <summary>Sets the screen tip description of the element.</summary>
		public static void SetScreenTipDescription(DependencyObject obj, object value) => Set(obj, ScreenTipDescriptionProperty, value);

		/// <summary>Gets the screen tip footer of the element.</summary>
		public static object GetScreenTipFooter(DependencyObject obj) => Get(obj, ScreenTipFooterProperty);

		/// <summary>Sets the screen tip footer of the element.</summary>
		public static void SetScreenTipFooter(DependencyObject obj, object value) => Set(obj, ScreenTipFooterProperty, value);

		/// <summary>Gets the screen tip header of the element.</summary>
		public static object GetScreenTipHeader(DependencyObject obj) => Get(obj, ScreenTipHeaderProperty);

		/// <summary>Sets the screen tip header of the element.</summary>
		public static void SetScreenTipHeader(DependencyObject obj, object value) => Set(obj, ScreenTipHeaderProperty, value);

		/// <summary>Gets the help address of the element's screen tip.</summary>
		public static Uri GetScreenTipHelpUri(DependencyObject obj) => (Uri)Get(obj, ScreenTipHelpUriProperty);

		/// <summary>Sets the help address of the element's screen tip.</summary>
		public static void SetScreenTipHelpUri(DependencyObject obj, Uri value) => Set(obj, ScreenTipHelpUriProperty, value);

		/// <summary>Gets the image of the element's screen tip.</summary>
		public static ImageSource GetScreenTipImageSource(DependencyObject obj) => (ImageSource)Get(obj, ScreenTipImageSourceProperty);

		/// <summary>Sets the image of the element's screen tip.</summary>
		public static void SetScreenTipImageSource(DependencyObject obj, ImageSource value) => Set(obj, ScreenTipImageSourceProperty, value);

		/// <summary>Gets whether the element shows a screen tip.</summary>
		public static bool GetScreenTipIsEnabled(DependencyObject obj) => (bool)Get(obj, ScreenTipIsEnabledProperty);

		/// <summary>Sets whether the element shows a screen tip.</summary>
		public static void SetScreenTipIsEnabled(DependencyObject obj, bool isEnabled) => Set(obj, ScreenTipIsEnabledProperty, isEnabled);

		/// <summary>Adds a handler of the ScreenTipOpening event to the element.</summary>
		public static void AddScreenTipOpeningHandler(UIElement element, RoutedEventHandler handler) {
			if (element == null) throw new ArgumentNullException(nameof(element));
			element.AddHandler(ScreenTipOpeningEvent, handler);
		}

		/// <summary>Returns whether any screen tip text or image is set on the element.</summary>
		public static bool HasScreenTipProperties(DependencyObject obj) {
			return (GetScreenTipHeader(obj) != null) || (GetScreenTipDescription(obj) != null) || (GetScreenTipFooter(obj) != null) || (GetScreenTipImageSource(obj) != null);
		}

		/// <summary>Returns the display text of the first key gesture of the element's routed command, or <c>null</c>.</summary>
		public static string GetKeyboardShortcut(DependencyObject obj) {
			if ((obj is ICommandSource source) && (source.Command is RoutedCommand command)) {
				foreach (InputGesture gesture in command.InputGestures) {
					if (gesture is KeyGesture keyGesture)
						return keyGesture.GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentCulture);
				}
			}
			return null;
		}

		private static object Get(DependencyObject obj, DependencyProperty property) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return obj.GetValue(property);
		}

		private static void Set(DependencyObject obj, DependencyProperty property, object value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(property, value);
		}

		/// <summary>An element that gets screen tip properties and has no tool tip of its own gets a screen tip.</summary>
		private static void OnScreenTipPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (!(obj is FrameworkElement element) || (obj is ScreenTip) || (element.ToolTip != null) || (e.NewValue == null))
				return;
			element.ToolTip = new ScreenTip();
			element.ToolTipOpening += OnToolTipOpening;
			element.ToolTipClosing += OnToolTipClosing;
		}

		private static void OnToolTipOpening(object sender, ToolTipEventArgs e) {
			var element = (FrameworkElement)sender;
			if (!(element.ToolTip is ScreenTip screenTip))
				return;
			if (!GetScreenTipIsEnabled(element)) {
				e.Handled = true;
				return;
			}
			var opening = new RoutedEventArgs(ScreenTipOpeningEvent, element);
			element.RaiseEvent(opening);
			if (opening.Handled) {
				e.Handled = true;
				return;
			}
			screenTip.Header = GetScreenTipHeader(element);
			screenTip.Description = GetScreenTipDescription(element);
			screenTip.Footer = GetScreenTipFooter(element);
			screenTip.HelpUri = GetScreenTipHelpUri(element);
			screenTip.ImageSource = GetScreenTipImageSource(element);
			screenTip.KeyboardShortcut = GetKeyboardShortcut(element);
			screenTip.OwnerElement = element;
			CurrentScreenTip = screenTip;
		}

		private static void OnToolTipClosing(object sender, ToolTipEventArgs e) {
			var element = (FrameworkElement)sender;
			element.RaiseEvent(new RoutedEventArgs(ScreenTipClosingEvent, element));
			if (CurrentScreenTip != null && CurrentScreenTip.OwnerElement == element)
				CurrentScreenTip = null;
		}
	}
}
