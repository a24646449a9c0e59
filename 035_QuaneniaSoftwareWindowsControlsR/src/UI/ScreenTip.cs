/*
 * A WPF ToolTip holds the header, description, footer, image, keyboard shortcut, disabled text and
 * help link as dependency properties, and its default style is keyed to this type. Setting Header,
 * Description or Footer runs a change callback that sets a matching read-only flag, which is true
 * only when the new value is a string. A template can use that flag to choose between plain text
 * and other content. Description is coerced first, so an empty string becomes null and its flag
 * stays false. Each instance reads the static ScaleFactor once, in its constructor, and
 * OwnerElement keeps the element that opened the tip only through a weak reference.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {
	
	/// <summary>
	/// Represents a tool tip that supports rich content.
	/// </summary>
	[ToolboxItem(false)]
	[StructLayout(LayoutKind.Auto)]
	public class ScreenTip : ToolTip {
		
		// Fields
		private System.WeakReference ownerElement;

		// Static Properties
		private static readonly System.Windows.DependencyPropertyKey IsDescriptionTextPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("IsDescriptionText", typeof(bool), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(false));
		/// <summary>
		/// The keys are private, so only the change callbacks in this class can write these flags;
		/// the public properties from IsDescriptionTextProperty on expose them read-only.
		/// </summary>
		private static readonly System.Windows.DependencyPropertyKey IsFooterTextPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("IsFooterText", typeof(bool), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(false));
		private static readonly System.Windows.DependencyPropertyKey IsHeaderTextPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("IsHeaderText", typeof(bool), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(false));
		private static readonly System.Windows.DependencyPropertyKey IsDisabledTextVisiblePropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("IsDisabledTextVisible", typeof(bool), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(false));
		
		// Public Properties
		public static readonly System.Windows.DependencyProperty DescriptionProperty = System.Windows.DependencyProperty.Register("Description", typeof(object), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(null, OnDescriptionPropertyValueChanged, CoerceDescriptionPropertyValue));
		/// <summary>
		/// Footer and Header have no coercion, unlike Description, so setting either to an empty
		/// string still makes IsFooterText or IsHeaderText true.
		/// </summary>
		public static readonly System.Windows.DependencyProperty FooterProperty = System.Windows.DependencyProperty.Register("Footer", typeof(object), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(null, OnFooterPropertyValueChanged));
		public static readonly System.Windows.DependencyProperty HeaderProperty = System.Windows.DependencyProperty.Register("Header", typeof(object), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(null, OnHeaderPropertyValueChanged));
		public static readonly System.Windows.DependencyProperty HelpUriProperty = System.Windows.DependencyProperty.Register("HelpUri", typeof(System.Uri), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(null));
		public static readonly System.Windows.DependencyProperty DisabledTextProperty = System.Windows.DependencyProperty.Register("DisabledText", typeof(string), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(null));
		public static readonly System.Windows.DependencyProperty ImageSourceProperty = System.Windows.DependencyProperty.Register("ImageSource", typeof(System.Windows.Media.ImageSource), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(null));
		public static readonly System.Windows.DependencyProperty IsDescriptionTextProperty = IsDescriptionTextPropertyKey.DependencyProperty;
		public static readonly System.Windows.DependencyProperty IsFooterTextProperty = IsFooterTextPropertyKey.DependencyProperty;
		public static readonly System.Windows.DependencyProperty IsHeaderTextProperty = IsHeaderTextPropertyKey.DependencyProperty;
		public static readonly System.Windows.DependencyProperty IsDisabledTextVisibleProperty = IsDisabledTextVisiblePropertyKey.DependencyProperty;
		public static readonly System.Windows.DependencyProperty KeyboardShortcutProperty = System.Windows.DependencyProperty.Register("KeyboardShortcut", typeof(string), typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(null));

		/// <summary>
		/// Initializes the static members of this class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ScreenTip() {
			// Publics
			System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(typeof(ScreenTip)));
			// ScreenTipIsEnabled defaults to false on ScreenTip instances themselves.
			ScreenTipService.ScreenTipIsEnabledProperty.OverrideMetadata(typeof(ScreenTip), new System.Windows.FrameworkPropertyMetadata(false));
		}
		
		// Constructors/Finalizers
		public ScreenTip() {
			// The default of zero leaves the layout unscaled; a factor such as 1.25 scales both
			// axes by 1.25. The value is read only here, so changing ScaleFactor later does not
			// affect tips that already exist.
			if (ScreenTip.ScaleFactor != 0)
				this.LayoutTransform = new System.Windows.Media.ScaleTransform(ScreenTip.ScaleFactor, ScreenTip.ScaleFactor);
		}
		
		// Static Properties
		public static double ScaleFactor { get; set; }
		
		/// <summary>
		/// Only an empty string is replaced: "" becomes null, while " " and non-string values pass
		/// through unchanged.
		/// </summary>
		private static object CoerceDescriptionPropertyValue(System.Windows.DependencyObject obj, object value) {
			if (value is string strValue && string.IsNullOrEmpty(strValue))
				return null;
			return value;
		}
		
		/// <summary>
		/// NewValue is the value after coercion, so after Description = "" it is null and
		/// IsDescriptionText becomes false.
		/// </summary>
		internal static void OnDescriptionPropertyValueChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			((ScreenTip)obj).IsDescriptionText = e.NewValue is string;
		}
		
		internal static void OnFooterPropertyValueChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			((ScreenTip)obj).IsFooterText = e.NewValue is string;
		}
		
		internal static void OnHeaderPropertyValueChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			((ScreenTip)obj).IsHeaderText = e.NewValue is string;
		}
		
		/// <summary>
		/// Reading after setting an empty string returns null because the stored value is the
		/// coerced one.
		/// </summary>
		public object Description {
			get { return base.GetValue(DescriptionProperty); }
			set { base.SetValue(DescriptionProperty, value); }
		}
		public object Footer {
			get { return base.GetValue(FooterProperty); }
			set { base.SetValue(FooterProperty, value); }
		}
		public object Header {
			get { return base.GetValue(HeaderProperty); }
			set { base.SetValue(HeaderProperty, value); }
		}
		public System.Uri HelpUri {
			get { return (System.Uri)GetValue(HelpUriProperty); }
			set { SetValue(HelpUriProperty, value); }
		}
		public string DisabledText {
			get { return (string)GetValue(DisabledTextProperty); }
			set { SetValue(DisabledTextProperty, value); }
		}
		public System.Windows.Media.ImageSource ImageSource {
			get { return (System.Windows.Media.ImageSource)GetValue(ImageSourceProperty); }
			set { SetValue(ImageSourceProperty, value); }
		}
		public bool IsDescriptionText {
			get { return (bool)GetValue(IsDescriptionTextProperty); }
			private set { SetValue(IsDescriptionTextPropertyKey, value); }
		}
		public bool IsFooterText {
			get { return (bool)GetValue(IsFooterTextProperty); }
			private set { SetValue(IsFooterTextPropertyKey, value); }
		}
		public bool IsHeaderText {
			get { return (bool)GetValue(IsHeaderTextProperty); }
			private set { SetValue(IsHeaderTextPropertyKey, value); }
		}
		/// <summary>
		/// Unlike the other three flags, this one has a public setter that writes through the
		/// read-only key, and nothing in this class changes it, so callers must set it themselves.
		/// </summary>
		public bool IsDisabledTextVisible {
			get { return (bool)GetValue(IsDisabledTextVisibleProperty); }
			set { SetValue(IsDisabledTextVisiblePropertyKey, value); }
		}
		public string KeyboardShortcut {
			get { return (string)GetValue(KeyboardShortcutProperty); }
			set { SetValue(KeyboardShortcutProperty, value); }
		}
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new ScreenTipAutomationPeer(this);
		}
		
		/// <summary>
		/// Gets or sets the element that opened the screen tip.
		/// </summary>
		public UIElement OwnerElement {
			// Returns null when no owner was set, when null was set, or when the owner has been
			// garbage collected, because IsAlive is then false.
			get {
				if (this.ownerElement != null && this.ownerElement.IsAlive)
					return this.ownerElement.Target as UIElement;
				return null;
			}
			// A new weak reference is made on every set, so the tip never keeps its owner alive;
			// setting null gives a reference that is never alive.
			set { this.ownerElement = new WeakReference(value); }
		}
	}
}
