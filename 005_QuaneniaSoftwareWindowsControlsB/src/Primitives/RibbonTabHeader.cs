using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	
	/// <summary>
	/// Represents the control that creates a single tab within a <see cref="Ribbon"/> control's tab header area.
	/// </summary>
	/// <remarks>
	/// This class serves as the container for the content within the corresponding <see cref="RibbonTabItem"/>.
	/// </remarks>
	[ToolboxItem(false), TemplatePart(Name = SelectionElementPartName, Type = typeof(FrameworkElement))]
	public class RibbonTabHeader : Control, ISupportsCoerceKeyTipText {

		/// <summary>
		/// Identifies the <see cref="ContextualTabGroup"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContextualTabGroupProperty = DependencyProperty.Register(nameof(ContextualTabGroup), typeof(RibbonContextualTabGroup), typeof(RibbonTabHeader), new FrameworkPropertyMetadata(null, OnContextualTabGroupPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty = QuaneniaSoftware.Windows.Themes.ThemeProperties.CornerRadiusProperty.AddOwner(typeof(RibbonTabHeader), new FrameworkPropertyMetadata(new CornerRadius()));

		/// <summary>
		/// Identifies the <see cref="IsContentTruncated"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsContentTruncatedProperty = DependencyProperty.Register(nameof(IsContentTruncated), typeof(bool), typeof(RibbonTabHeader), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="IsContextualTab"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsContextualTabProperty = DependencyProperty.Register(nameof(IsContextualTab), typeof(bool), typeof(RibbonTabHeader), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="IsFirstTabInContextualTabGroup"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFirstTabInContextualTabGroupProperty = DependencyProperty.Register(nameof(IsFirstTabInContextualTabGroup), typeof(bool), typeof(RibbonTabHeader), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="IsLastTabInContextualTabGroup"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsLastTabInContextualTabGroupProperty = DependencyProperty.Register(nameof(IsLastTabInContextualTabGroup), typeof(bool), typeof(RibbonTabHeader), new FrameworkPropertyMetadata(false));
		
		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = Selector.IsSelectedProperty.AddOwner(typeof(RibbonTabHeader));

		/// <summary>
		/// Identifies the <see cref="IsTabContentVisible"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsTabContentVisibleProperty = RibbonTabHeaderItemsControl.IsTabContentVisibleProperty.AddOwner(typeof(RibbonTabHeader));

		/// <summary>
		/// Identifies the <see cref="Key"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyProperty = BarControlService.KeyProperty.AddOwner(typeof(RibbonTabHeader));

		/// <summary>
		/// Identifies the <see cref="KeyTipText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(RibbonTabHeader));

		/// <summary>
		/// Identifies the <see cref="Label"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(RibbonTabHeader), new FrameworkPropertyMetadata());

		/// <summary>
		/// Identifies the <see cref="MaxPaddingExtent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxPaddingExtentProperty = DependencyProperty.Register(nameof(MaxPaddingExtent), typeof(double), typeof(RibbonTabHeader), new FrameworkPropertyMetadata(9d));
		
		/// <summary>
		/// Identifies the <see cref="MinPaddingExtent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinPaddingExtentProperty = DependencyProperty.Register(nameof(MinPaddingExtent), typeof(double), typeof(RibbonTabHeader), new FrameworkPropertyMetadata(4d));
		
		/// <summary>
		/// Identifies the <see cref="ScreenTipFooter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(RibbonTabHeader));

		/// <summary>
		/// Identifies the <see cref="ScreenTipHeader"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(RibbonTabHeader));

		/// <summary>
		/// Identifies the <see cref="SeparatorOpacity"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SeparatorOpacityProperty = DependencyProperty.Register(nameof(SeparatorOpacity), typeof(double), typeof(RibbonTabHeader), new FrameworkPropertyMetadata(0d));
		
		/// <summary>
		/// Identifies the <see cref="Title"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = BarControlService.TitleProperty.AddOwner(typeof(RibbonTabHeader));

		/// <summary>
		/// Identifies the <see cref="UserInterfaceDensity"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UserInterfaceDensityProperty = QuaneniaSoftware.Windows.Themes.ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(RibbonTabHeader), new FrameworkPropertyMetadata(UserInterfaceDensity.Normal));


		private const string SelectionElementPartName = "PART_SelectionElement";

		/// <summary>
		/// Initializes class resources.
		/// </summary>
		static RibbonTabHeader() {
			// Routes IsEnabled coercion through CoerceIsEnabledPropertyValue so that keyboard
			// focus inside the header can force the value to false before the screen tip service's
			// own coercion is applied.
			ScreenTipService.ConfigureScreenTipProperties<RibbonTabHeader>(CoerceIsEnabledPropertyValue, true);
			// Class handlers run for every instance without per-instance wiring, and they pass the
			// event to the virtual OnKeyTipInvoked so derived classes can change the behavior.
			EventManager.RegisterClassHandler(typeof(RibbonTabHeader), KeyTipService.KeyTipInvokedEvent, new EventHandler<KeyTipInvokedEventArgs>(OnKeyTipInvokedEvent));
			// Like the invoked handler, this forwards to the virtual OnKeyTipOpening, which only
			// adjusts the key tip when the header itself is the original source.
			EventManager.RegisterClassHandler(typeof(RibbonTabHeader), KeyTipService.KeyTipOpeningEvent, new EventHandler<KeyTipOpeningEventArgs>(OnKeyTipOpeningEvent));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabHeader"/> class.
		/// </summary>
		public RibbonTabHeader() {
			base.DefaultStyleKey = typeof(RibbonTabHeader);
		}

		/// <summary>
		/// Coerces the value that should be used for the <see cref="UIElement.IsEnabledProperty"/> dependency property.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="value">The value.</param>
		private static object CoerceIsEnabledPropertyValue(DependencyObject obj, object value) {
			// The coercer is registered only for RibbonTabHeader, so the cast cannot meet another
			// type.
			var instance = (RibbonTabHeader)obj;

			// Make sure the IsEnabled value is false if we're in keyboard focus mode so we don't get WPF tooltips
			if (instance.IsKeyboardFocusWithin) return false;

			// Without keyboard focus inside, the screen tip service's normal coercion decides the
			// value.
			return ScreenTipService.CoerceIsEnabledPropertyValue(obj, value);
		}

		internal FrameworkElement GetSelectionElementTarget() => this.SelectionElement;
		
		/// <summary>
		/// Replaces only the left and right padding and keeps top and bottom. For example, a
		/// padding of (6,3,6,3) measured with 4 becomes (4,3,4,3).
		/// </summary>
		internal Size MeasureWithHorizontalPadding(Size availableSize, double horizontalPadding) {
			var existingPadding = base.Padding;
			// The new padding is set on the control and is not restored, so the arrange pass uses
			// the same padding as this measure.
			base.Padding = new Thickness(horizontalPadding, existingPadding.Top, horizontalPadding, existingPadding.Bottom);
			base.Measure(availableSize);
			// DesiredSize already includes the padding just applied, so callers can compare
			// results for different padding values.
			return base.DesiredSize;
		}

		/// <summary>
		/// Occurs when the value of the <see cref="ContextualTabGroup"/> property changes.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that provides information about the value change.</param>
		private static void OnContextualTabGroupPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var instance = (RibbonTabHeader)obj;
			// This is the only place IsContextualTab is written, which keeps it equal to whether a
			// group is assigned. Setting the group to null clears it.
			instance.IsContextualTab = (instance.ContextualTabGroup != null);
		}

		/// <summary>
		/// Called when the value of the <see cref="UIElement.IsMouseOver"/> property changes.
		/// </summary>
		private void OnIsMouseOverChanged() {
			var ribbon = Ribbon;
			// No animation runs when the header is not under a Ribbon root, for example before it
			// is attached to one.
			ribbon?.AnimateTabSelectionIndicator();
		}

		/// <summary>
		/// Dispatches a KeyTipInvoked event to indicate that a key tip has been invoked for the <see cref="RibbonTabHeader"/>.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">The event data.</param>
		private static void OnKeyTipInvokedEvent(object sender, KeyTipInvokedEventArgs e) {
			((RibbonTabHeader)sender).OnKeyTipInvoked(e);
		}

		/// <summary>
		/// Dispatches a KeyTipOpening event to indicate that a key tip is about to show for the <see cref="RibbonTabHeader"/>.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">The event data.</param>
		private static void OnKeyTipOpeningEvent(object sender, KeyTipOpeningEventArgs e) {
			((RibbonTabHeader)sender).OnKeyTipOpening(e);
		}


		/// <summary>
		/// Gets the <see cref="Ribbon"/> to which the <see cref="RibbonTabHeader"/> belongs.
		/// </summary>
		/// <value>The <see cref="Ribbon"/> to which the <see cref="RibbonTabHeader"/> belongs.</value>
		private Ribbon Ribbon => BarControlService.GetRootBarControl(this) as Ribbon;

		/// <summary>
		/// Assigned in OnApplyTemplate. It is null before the template is applied, or when the
		/// template has no suitable part.
		/// </summary>
		private FrameworkElement SelectionElement { get; set; }

		/// <summary>
		/// Null when the DataContext is not a RibbonTabItem. In that case the key tip target scope
		/// is null.
		/// </summary>
		private RibbonTabItem TabItem => this.DataContext as RibbonTabItem;

		/// <summary>
		/// Gets or sets the contextual tab group with which the tab item is associated.
		/// </summary>
		/// <value>The contextual tab group with which the tab item is associated.</value>
		public RibbonContextualTabGroup ContextualTabGroup {
			get => (RibbonContextualTabGroup)this.GetValue(ContextualTabGroupProperty);
			set => this.SetValue(ContextualTabGroupProperty, value);
		}

		/// <summary>
		/// Gets or sets the corner radius used when drawing the element's background.
		/// </summary>
		/// <value>The corner radius, in device-independent units (1/96th inch per unit), which is used when drawing the element's background.</value>
		public CornerRadius CornerRadius {
			get => (CornerRadius)this.GetValue(CornerRadiusProperty);
			set => this.SetValue(CornerRadiusProperty, value);
		}
		
		/// <summary>
		/// Gets whether the tab's content has been truncated.
		/// </summary>
		/// <value><see langword="true"/> if tab's content has been truncated; otherwise, <see langword="false"/>.</value>
		public bool IsContentTruncated {
			get => (bool)this.GetValue(IsContentTruncatedProperty);
			internal set => this.SetValue(IsContentTruncatedProperty, value);
		}
		
		/// <summary>
		/// Gets whether the tab item is associated with a contextual tab group.
		/// </summary>
		/// <value><see langword="true"/> if the tab item is associated with a contextual tab group; otherwise, <see langword="false"/>.</value>
		public bool IsContextualTab {
			get => (bool)this.GetValue(IsContextualTabProperty);
			// The setter is private because the value is derived from ContextualTabGroup. Setting
			// it anywhere else would let the two disagree.
			private set => this.SetValue(IsContextualTabProperty, value);
		}
		
		/// <summary>
		/// Gets or sets whether the <see cref="RibbonTabHeader"/> is the first within a contextual tab group.
		/// </summary>
		/// <value><see langword="true"/> if the <see cref="RibbonTabHeader"/> is the first within a contextual tab group; otherwise, <see langword="false"/>.</value>
		public bool IsFirstTabInContextualTabGroup {
			get => (bool)this.GetValue(IsFirstTabInContextualTabGroupProperty);
			set => this.SetValue(IsFirstTabInContextualTabGroupProperty, value);
		}

		/// <summary>
		/// Gets or sets whether the <see cref="RibbonTabHeader"/> is the last within a contextual tab group.
		/// </summary>
		/// <value><see langword="true"/> if the <see cref="RibbonTabHeader"/> is the last within a contextual tab group; otherwise, <see langword="false"/>.</value>
		public bool IsLastTabInContextualTabGroup {
			get => (bool)this.GetValue(IsLastTabInContextualTabGroupProperty);
			set => this.SetValue(IsLastTabInContextualTabGroupProperty, value);
		}
		
		/// <summary>
		/// Gets or sets whether the item is selected.
		/// </summary>
		/// <value><see langword="true"/> if the item is selected; otherwise, <see langword="false"/>.</value>
		public bool IsSelected {
			get => (bool)this.GetValue(IsSelectedProperty);
			set => this.SetValue(IsSelectedProperty, value);
		}
		
		/// <summary>
		/// Gets whether the tab content is visible.
		/// </summary>
		/// <value><see langword="true"/> if the tab content is visible; otherwise, <see langword="false"/>.</value>
		public bool IsTabContentVisible {
			get => (bool)this.GetValue(IsTabContentVisibleProperty);
			internal set => this.SetValue(IsTabContentVisibleProperty, value);
		}
		
		/// <summary>
		/// Gets or sets the alphanumeric key combination, that when pressed, invokes the <see cref="RibbonTabHeader"/>.
		/// </summary>
		/// <value>A string that represents the key combination that invokes the <see cref="RibbonTabHeader"/>.</value>
		[Localizability(LocalizationCategory.NeverLocalize)]
		public string Key {
			get => (string)this.GetValue(KeyProperty);
			set => this.SetValue(KeyProperty, value);
		}
		
		/// <summary>
		/// Gets or sets the text that is displayed in the key tip.
		/// </summary>
		/// <value>The text that is displayed in the key tip.</value>
		[Localizability(LocalizationCategory.Label)]
		public string KeyTipText {
			get => (string)this.GetValue(KeyTipTextProperty);
			set => this.SetValue(KeyTipTextProperty, value);
		}

		/// <summary>
		/// Gets or sets the content of the bar item.
		/// </summary>
		/// <value>The content of the bar item.</value>
		[Localizability(LocalizationCategory.Label)]
		public string Label {
			get => (string)this.GetValue(LabelProperty);
			set => this.SetValue(LabelProperty, value);
		}
		
		/// <summary>
		/// Gets or sets the maximum padding extent measured in device-independent units (1/96th inch per unit).
		/// </summary>
		/// <value>The maximum padding extent measured in device-independent units (1/96th inch per unit) and defaults to <c>9</c>.</value>
		public double MaxPaddingExtent {
			get => (double)this.GetValue(MaxPaddingExtentProperty);
			set => this.SetValue(MaxPaddingExtentProperty, value);
		}

		/// <summary>
		/// Gets or sets the minimum padding extent measured in device-independent units (1/96th inch per unit).
		/// </summary>
		/// <value>The minimum padding extent measured in device-independent units (1/96th inch per unit) and defaults to <c>4</c>.</value>
		public double MinPaddingExtent {
			get => (double)this.GetValue(MinPaddingExtentProperty);
			set => this.SetValue(MinPaddingExtentProperty, value);
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// The `as` cast makes a missing part, or a part that is not a FrameworkElement,
			// produce null instead of throwing. GetSelectionElementTarget then returns null.
			this.SelectionElement = this.GetTemplateChild(SelectionElementPartName) as FrameworkElement;
		}

		/// <summary>
		/// Returns class-specific automation peer for this object.
		/// </summary>
		/// <returns>A class-specific automation peer for this object.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonTabHeaderAutomationPeer(this);

		/// <summary>
		/// Called before the KeyboardFocusChanged event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnGotKeyboardFocus(e);
			var ribbon = Ribbon;
			// Only notifies. Selection on focus, if any, is up to the ribbon.
			ribbon?.NotifyTabHeaderFocused(this);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.UIElement.IsKeyboardFocusWithinChanged" /> routed event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.DependencyPropertyChangedEventArgs" /> that contains the event data.</param>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) {
			base.OnIsKeyboardFocusWithinChanged(e);

			// Requery if the Enabled state should be false if we're in keyboard focus mode so we don't get WPF tooltips
			ScreenTipService.RequestCoerceIsEnabledPropertyValue(this);
		}
		
		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.Keyboard.KeyDown" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs" /> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);

            // Skips selection when the base class or an earlier handler has already handled the
            // key.
            if (!e.Handled) {
                switch (e.Key) {
                    case System.Windows.Input.Key.Enter:
                    case System.Windows.Input.Key.Space:
						// Allow the ribbon to update its visual state appropriately so that this tab header will be selected
						var ribbon = Ribbon;
						// Passes 0 where the mouse path passes the click count and the key tip
						// path passes 1. The event is not marked handled, so Enter and Space keep
						// routing to ancestors.
						ribbon?.NotifyTabHeaderSelected(this, 0);
						break;
                }
            }
		}

		/// <summary>
		/// Occurs when a key tip has been invoked for the <see cref="RibbonTabHeader"/>.
		/// </summary>
		/// <param name="e">A <see cref="KeyTipInvokedEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyTipInvoked(KeyTipInvokedEventArgs e) {
			// Check the OriginalSource to allow for traversal to be easily overridden, which can be done 
			//   by handling KeyTipInvoked event on the intended target.  This is done by KeyTipService.
            if (e.OriginalSource == this) {
                // Focusing first triggers OnGotKeyboardFocus and its ribbon notification before
                // the selection notification. It also forces IsEnabled to false through the
                // keyboard-focus coercion.
                this.Focus();
                // Marking the event handled stops it from traveling further once this header has
                // acted on it.
                e.Handled = true;
                // Key tip navigation moves into this tab's item. It is null when the DataContext
                // is not a RibbonTabItem.
                e.TargetScope = this.TabItem;

				var ribbon = Ribbon;
				if (ribbon != null) {
					// 1 is passed where mouse clicks pass their click count.
					ribbon.NotifyTabHeaderSelected(this, 1);
					// Assigned only when a ribbon is found. Leaving this key tip scope then closes
					// a minimized popup and returns focus to the selected tab header.
					e.PopScopeAction = ribbon.CloseMinimizedPopupAndFocusSelectedTabHeader;
				}
            }
		}

		/// <summary>
		/// Occurs when a key tip is about to show for the <see cref="RibbonTabHeader"/>.
		/// </summary>
		/// <param name="e">A <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
			// Check the OriginalSource to allow for traversal to be easily overridden, which can be done 
			//   by handling KeyTipOpening event on the intended target.  This is done by KeyTipService.
			if (e.OriginalSource == this) {
				// The key tip is hidden when the header is not visible within an overflow
				// presenter, so hidden tabs show no key tip.
				e.IsVisible = OverflowPresenter.IsDescendantVisibleWithin(this);
				e.VerticalOffset = 2;
			}
		}

		/// <summary>
		/// Called when the value of a property changes.
		/// </summary>
		/// <param name="e">Property changed event arguments.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);

			// Only IsMouseOver changes are acted on here. Every other property change goes only to
			// the base class.
			if (e.Property == UIElement.IsMouseOverProperty) OnIsMouseOverChanged();
		}
		
		/// <summary>
		/// Is invoked whenever an unhandled <see cref="Mouse.MouseDownEvent"/> routed event reaches this class in its route.
		/// </summary>
		/// <param name="e">Information about the mouse event.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			base.OnMouseLeftButtonDown(e);

            // A press already handled by the base class or an earlier handler does not select the
            // tab.
            if (!e.Handled) {
                // Marked handled before notifying the ribbon, so ancestors do not also act on this
                // press.
                e.Handled = true;

				var ribbon = Ribbon;
				// The click count is passed through, so a double-click gives 2. Nothing happens
				// outside a ribbon.
				ribbon?.NotifyTabHeaderSelected(this, e.ClickCount);
            }
		}

		/// <summary>
		/// Called when the ToolTip control for this element changes its <see cref="ToolTip.IsOpen"/> property to <c>true</c>.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnToolTipOpening(ToolTipEventArgs e) {
			// The screen tip service is notified before the base handling runs.
			ScreenTipService.Current.NotifyToolTipOpening(this, e);
			base.OnToolTipOpening(e);
		}
		
		/// <summary>
		/// Gets or sets the object to use for the ScreenTip footer.
		/// </summary>
		/// <value>The ScreenTip footer object.</value>
		public object ScreenTipFooter {
			get => base.GetValue(ScreenTipFooterProperty);
			set => base.SetValue(ScreenTipFooterProperty, value);
		}

		/// <summary>
		/// Gets or sets the object to use for the ScreenTip header.
		/// </summary>
		/// <value>The ScreenTip header object.</value>
		public object ScreenTipHeader {
			get => base.GetValue(ScreenTipHeaderProperty);
			set => base.SetValue(ScreenTipHeaderProperty, value);
		}

		/// <summary>
		/// Gets the opacity for the separator that follows the tab.
		/// </summary>
		/// <value>The opacity for the separator that follows the tab.</value>
		public double SeparatorOpacity {
			get => (double)base.GetValue(SeparatorOpacityProperty);
			internal set => base.SetValue(SeparatorOpacityProperty, value);
		}

		/// <summary>
		/// Gets or sets the title of the bar item.
		/// </summary>
		/// <value>The title of the bar item.</value>
		[Localizability(LocalizationCategory.Title)]
		public string Title {
			get => (string)this.GetValue(TitleProperty);
			set => this.SetValue(TitleProperty, value);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString() => $"{this.GetType().FullName}[Label='{this.Label}']";

		/// <summary>
		/// Gets or sets the user interface density which determines element sizing and spacing.
		/// </summary>
		/// <value>A <see cref="UserInterfaceDensity"/> enumeration value.</value>
		public UserInterfaceDensity UserInterfaceDensity {
			get => (UserInterfaceDensity)this.GetValue(UserInterfaceDensityProperty);
			set => this.SetValue(UserInterfaceDensityProperty, value);
		}
	}
}
