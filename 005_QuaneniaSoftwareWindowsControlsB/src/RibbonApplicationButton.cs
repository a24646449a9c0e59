using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Media;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Represents an application button within a <see cref="Ribbon"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class RibbonApplicationButton : BarPopupButtonBase, ISupportsCoerceKeyTipText {

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.Content"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(Object), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((Object)null, OnContentPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.ContentFontSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentFontSizeProperty = DependencyProperty.Register("ContentFontSize", typeof(Double), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata(SystemFonts.MessageFontSize));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.ContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((DataTemplate)null, OnContentTemplatePropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.ContentTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateSelectorProperty = DependencyProperty.Register("ContentTemplateSelector", typeof(DataTemplateSelector), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((DataTemplateSelector)null, OnContentTemplateSelectorPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.HasContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasContentProperty = DependencyProperty.Register("HasContent", typeof(Boolean), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.HasMenuAdditionalContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasMenuAdditionalContentProperty = DependencyProperty.Register("HasMenuAdditionalContent", typeof(Boolean), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.HasMenuFooter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasMenuFooterProperty = DependencyProperty.Register("HasMenuFooter", typeof(Boolean), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.MenuAdditionalContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MenuAdditionalContentProperty = DependencyProperty.Register("MenuAdditionalContent", typeof(Object), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((Object)null, OnMenuAdditionalContentPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.MenuAdditionalContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MenuAdditionalContentTemplateProperty = DependencyProperty.Register("MenuAdditionalContentTemplate", typeof(DataTemplate), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((DataTemplate)null, OnMenuAdditionalContentTemplatePropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.MenuAdditionalContentTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MenuAdditionalContentTemplateSelectorProperty = DependencyProperty.Register("MenuAdditionalContentTemplateSelector", typeof(DataTemplateSelector), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((DataTemplateSelector)null, OnMenuAdditionalContentTemplateSelectorPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.MenuFooter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MenuFooterProperty = DependencyProperty.Register("MenuFooter", typeof(Object), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((Object)null, OnMenuFooterPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.MenuFooterTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MenuFooterTemplateProperty = DependencyProperty.Register("MenuFooterTemplate", typeof(DataTemplate), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((DataTemplate)null, OnMenuFooterTemplatePropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RibbonApplicationButton.MenuFooterTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MenuFooterTemplateSelectorProperty = DependencyProperty.Register("MenuFooterTemplateSelector", typeof(DataTemplateSelector), typeof(RibbonApplicationButton), new FrameworkPropertyMetadata((DataTemplateSelector)null, OnMenuFooterTemplateSelectorPropertyValueChanged));

		/// <summary>
		/// Initializes the <see cref="RibbonApplicationButton"/> class.
		/// </summary>
		static RibbonApplicationButton() {
			// Screen tip settings are registered once for this type, when the class is first used,
			// before any instance exists.
			ScreenTipService.ConfigureScreenTipProperties<RibbonApplicationButton>(null, true);

			// The default label comes from the localized resources, read once per process in the
			// static constructor. A later culture change does not update this default.
			var text = QuaneniaSoftware.Products.Bars.SR.GetString(QuaneniaSoftware.Products.Bars.SRName.UIApplicationButtonText);
			LabelProperty.OverrideMetadata(typeof(RibbonApplicationButton), new FrameworkPropertyMetadata(text));
			// The default key tip is derived from that same localized label, so the two stay
			// consistent unless either is set explicitly.
			KeyTipTextProperty.OverrideMetadata(typeof(RibbonApplicationButton), new FrameworkPropertyMetadata(BarControlService.KeyTipTextGenerator.FromLabel(text)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonApplicationButton"/> class.
		/// </summary>
		public RibbonApplicationButton() {
			// This points style lookup at this type rather than the base class, so the theme
			// supplies a dedicated template.
			DefaultStyleKey = typeof(RibbonApplicationButton);
		}

		/// <summary>
		/// Closes the backstage of the containing ribbon.
		/// </summary>
		private void CloseBackstage() {
			// This does nothing when the button has no containing ribbon.
			var ribbon = Ribbon;
			if (ribbon != null) ribbon.IsBackstageOpen = false;
		}

		/// <summary>
		/// This is evaluated on every call, walking up to the ancestor ribbon each time. It is
		/// false when the button is not under a ribbon or the ribbon has no backstage. The result
		/// can change as the button moves in the tree or the backstage is assigned.
		/// </summary>
		internal Boolean HasBackstage => (Ribbon?.Backstage != null);

		/// <summary>
		/// Called when the value of the <see cref="ContentProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnContentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var instance = (RibbonApplicationButton)obj;

			// The flag is updated before the virtual change hook runs, so overrides see a matching
			// HasContent value. An empty string still counts as content, because only null clears
			// the flag.
			instance.HasContent = (e.NewValue != null);
			instance.OnContentChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Called when the value of the <see cref="ContentTemplateProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnContentTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RibbonApplicationButton)obj).OnContentTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
		}

		/// <summary>
		/// Called when the value of the <see cref="ContentTemplateSelectorProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnContentTemplateSelectorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RibbonApplicationButton)obj).OnContentTemplateSelectorChanged((DataTemplateSelector)e.OldValue, (DataTemplateSelector)e.NewValue);
		}

		/// <summary>
		/// Called when the value of the <see cref="MenuAdditionalContentProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnMenuAdditionalContentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var instance = (RibbonApplicationButton)obj;

			// The flag is updated before the virtual hook runs, so overrides see a matching value.
			// Only null clears it.
			instance.HasMenuAdditionalContent = (e.NewValue != null);
			instance.OnMenuAdditionalContentChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Called when the value of the <see cref="MenuAdditionalContentTemplateProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnMenuAdditionalContentTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RibbonApplicationButton)obj).OnMenuAdditionalContentTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
		}

		/// <summary>
		/// Called when the value of the <see cref="MenuAdditionalContentTemplateSelectorProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnMenuAdditionalContentTemplateSelectorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RibbonApplicationButton)obj).OnMenuAdditionalContentTemplateSelectorChanged((DataTemplateSelector)e.OldValue, (DataTemplateSelector)e.NewValue);
		}

		/// <summary>
		/// Called when the value of the <see cref="MenuFooterProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnMenuFooterPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var instance = (RibbonApplicationButton)obj;

			// The flag is updated before the virtual hook runs, so overrides see a matching value.
			// Only null clears it.
			instance.HasMenuFooter = (e.NewValue != null);
			instance.OnMenuFooterChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Called when the value of the <see cref="MenuFooterTemplateProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnMenuFooterTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RibbonApplicationButton)obj).OnMenuFooterTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
		}

		/// <summary>
		/// Called when the value of the <see cref="MenuFooterTemplateSelectorProperty"/> needs changed.
		/// </summary>
		/// <param name="obj">Object that the property value belongs to.</param>
		/// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that contain the changed property value data.</param>
		private static void OnMenuFooterTemplateSelectorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RibbonApplicationButton)obj).OnMenuFooterTemplateSelectorChanged((DataTemplateSelector)e.OldValue, (DataTemplateSelector)e.NewValue);
		}

		/// <summary>
		/// Opens the backstage of the containing ribbon.
		/// </summary>
		private void OpenBackstage() {
			// This does nothing when the button has no containing ribbon.
			var ribbon = Ribbon;
			if (ribbon != null) ribbon.IsBackstageOpen = true;
		}

		/// <summary>
		/// Gets the containing <see cref="Ribbon"/>.
		/// </summary>
		/// <value>The containing <see cref="Ribbon"/>.</value>
		private Ribbon Ribbon => this.GetAncestor<Ribbon>();

		/// <summary>
		/// Gets or sets the logical content of the button.
		/// </summary>
		/// <returns>The logical content of the button. The default value is null.</returns>
		public Object Content {
			get { return GetValue(RibbonApplicationButton.ContentProperty); }
			set { SetValue(RibbonApplicationButton.ContentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font size that applies to a <see cref="Content"/>.
		/// </summary>
		/// <value>A <see cref="Double"/> that represents the content font size.</value>
		public Double ContentFontSize {
			get { return (Double)GetValue(RibbonApplicationButton.ContentFontSizeProperty); }
			set { SetValue(RibbonApplicationButton.ContentFontSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template that's applied to a <see cref="Content"/>.
		/// </summary>
		/// <value>A <see cref="DataTemplate"/> that represents the content template.</value>
		public DataTemplate ContentTemplate {
			get { return (DataTemplate)GetValue(RibbonApplicationButton.ContentTemplateProperty); }
			set { SetValue(RibbonApplicationButton.ContentTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the logic content template selector for the button.
		/// </summary>
		/// <value>A <see cref="DataTemplateSelector"/> that represents the content template.</value>
		public DataTemplateSelector ContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(RibbonApplicationButton.ContentTemplateSelectorProperty); }
			set { SetValue(RibbonApplicationButton.ContentTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Gets whether the button has <see cref="Content"/>.
		/// </summary>
		/// <value><see langword="true"/> if the button has <see cref="Content"/>; otherwise, <see langword="false"/>.</value>
		public Boolean HasContent {
			get { return (Boolean)GetValue(RibbonApplicationButton.HasContentProperty); }
			private set { SetValue(RibbonApplicationButton.HasContentProperty, value); }
		}

		/// <summary>
		/// Gets whether the application menu has additional content.
		/// </summary>
		/// <value><see langword="true"/> if the application menu has additional content; otherwise, <see langword="false"/>.</value>
		public Boolean HasMenuAdditionalContent {
			get { return (Boolean)GetValue(RibbonApplicationButton.HasMenuAdditionalContentProperty); }
			private set { SetValue(RibbonApplicationButton.HasMenuAdditionalContentProperty, value); }
		}
		
		/// <summary>
		/// Gets whether the application menu has a footer.
		/// </summary>
		/// <value><see langword="true"/> if the application menu has a footer; otherwise, <see langword="false"/>.</value>
		public Boolean HasMenuFooter {
			get { return (Boolean)GetValue(RibbonApplicationButton.HasMenuFooterProperty); }
			private set { SetValue(RibbonApplicationButton.HasMenuFooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the additional content of the application menu.
		/// </summary>
		/// <value>The additional content of the application menu.  The default value is <see langword="null"/>.</value>
		public Object MenuAdditionalContent {
			get { return GetValue(RibbonApplicationButton.MenuAdditionalContentProperty); }
			set { SetValue(RibbonApplicationButton.MenuAdditionalContentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template that's applied to the application menu's additional content.
		/// </summary>
		/// <value>A <see cref="DataTemplate"/> that represents the additional content template.</value>
		public DataTemplate MenuAdditionalContentTemplate {
			get { return (DataTemplate)GetValue(RibbonApplicationButton.MenuAdditionalContentTemplateProperty); }
			set { SetValue(RibbonApplicationButton.MenuAdditionalContentTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the logic additional content template selector for the application menu.
		/// </summary>
		/// <value>A <see cref="DataTemplateSelector"/> that represents the additional content template.</value>
		public DataTemplateSelector MenuAdditionalContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(RibbonApplicationButton.MenuAdditionalContentTemplateSelectorProperty); }
			set { SetValue(RibbonApplicationButton.MenuAdditionalContentTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Gets or sets the footer of the application menu.
		/// </summary>
		/// <value>The footer of the application menu.  The default value is <see langword="null"/>.</value>
		public Object MenuFooter {
			get { return GetValue(RibbonApplicationButton.MenuFooterProperty); }
			set { SetValue(RibbonApplicationButton.MenuFooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template that's applied to an application menu's footer.
		/// </summary>
		/// <value>A <see cref="DataTemplate"/> that represents the footer template.</value>
		public DataTemplate MenuFooterTemplate {
			get { return (DataTemplate)GetValue(RibbonApplicationButton.MenuFooterTemplateProperty); }
			set { SetValue(RibbonApplicationButton.MenuFooterTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the logic footer template selector for the application menu.
		/// </summary>
		/// <value>A <see cref="DataTemplateSelector"/> that represents the footer template.</value>
		public DataTemplateSelector MenuFooterTemplateSelector {
			get { return (DataTemplateSelector)GetValue(RibbonApplicationButton.MenuFooterTemplateSelectorProperty); }
			set { SetValue(RibbonApplicationButton.MenuFooterTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Creates an AutomationPeer (<see cref="System.Windows.Automation.Peers"/>) for this control as part of the WPF automation infrastructure.
		/// </summary>
		/// <returns>An automation peer for the control.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new RibbonApplicationButtonAutomationPeer(this);
		}

		/// <summary>
		/// Called when the <see cref="Content"/> has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnContentChanged(Object oldValue, Object newValue) {
			// The old value is always removed as a logical child, even if another parent owned it
			// and it was never added here.
			RemoveLogicalChild(oldValue);

			var newValueAsDependencyObject = (newValue as DependencyObject);
			// The new value is adopted only if it is a DependencyObject with no logical parent
			// yet. Plain data objects and elements already owned elsewhere are left alone, which
			// avoids a second logical parent.
			if ((newValueAsDependencyObject != null) && (LogicalTreeHelper.GetParent(newValueAsDependencyObject) == null)) AddLogicalChild(newValue);
		}

		/// <summary>
		/// Called when the <see cref="ContentTemplate"/> property has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnContentTemplateChanged(DataTemplate oldValue, DataTemplate newValue) { }

		/// <summary>
		/// Called when the <see cref="ContentTemplateSelector"/> property has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnContentTemplateSelectorChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue) { }

		/// <summary>
		/// Called when the indicator area's mouse down.
		/// </summary>
		/// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnIndicatorAreaMouseDown(MouseButtonEventArgs e) {
			// Ignore if we have a backstage
			if (HasBackstage) return;

			// The indicator area only drives the popup when there is no backstage. Otherwise the
			// press is dropped here, and the preview handler opens the backstage.
			base.OnIndicatorAreaMouseDown(e);
		}

		/// <summary>
		/// Called before the <see cref="UIElement.KeyDown"/> event occurs.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			// When a backstage exists, the base keyboard handling is skipped entirely, so no popup
			// or arrow key behavior from the base class applies. Only Enter and Space act, and
			// only while focus is inside this button.
			if (HasBackstage) {
				if (!e.Handled && IsKeyboardFocusWithin) {
					switch (e.Key) {
						case Key.Enter:
						case Key.Space:
							// The event is marked handled before the backstage opens, so handlers
							// further along the route do not also act on the same key.
							e.Handled = true;
							OpenBackstage();
							break;
					}
				}
			}
			else {
				base.OnKeyDown(e);
			}
		}
		
		/// <summary>
		/// Called when the button's KeyTip is invoked.
		/// </summary>
		/// <param name="e"><see cref="KeyTipInvokedEventArgs"/> that contains the event data.</param>
		protected override void OnKeyTipInvoked(KeyTipInvokedEventArgs e) {
			// Only the button's own key tip is handled here. Key tips raised by descendants bubble
			// through this override and are left alone, so they keep their own targets and pop
			// actions.
			if (e.OriginalSource == this) {
				// With a backstage, key tip navigation moves into the backstage. Popping that
				// scope closes the backstage and returns focus here, so the next Escape resumes at
				// this button.
				if (HasBackstage) {
					OpenBackstage();

					// The ribbon is looked up again after opening. If the button has left the
					// ribbon, or the backstage has been removed, no target scope is set, and the
					// key tip system keeps its current scope.
					var backstage = this.Ribbon?.Backstage;
					if (backstage != null) {
						e.TargetScope = backstage;
						e.PopScopeAction = () => {
							CloseBackstage();
							Focus();
						};
					}
				}
				else {
					// This is set before the popup opens, so the opening logic can see that the
					// keyboard opened it.
					WasPopupOpenedWithKeyboard = true;
					IsPopupOpen = true;

					// If no popup template part exists, the target scope is null. The pop action
					// still closes the popup and restores focus.
					e.TargetScope = Popup?.Child;
					e.PopScopeAction = () => {
						IsPopupOpen = false;
						Focus();
					};

				}
			}
		}

		/// <summary>
		/// Called when the button's KeyTip is opening.
		/// </summary>
		/// <param name="e"><see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
		protected override void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
			if (e.OriginalSource == this) {
				// This nudges only this button's own key tip down by 2 units. Tips from
				// descendants keep their default placement.
				e.VerticalOffset = 2;
			}
		}

		/// <summary>
		/// Called when the <see cref="MenuAdditionalContent"/> has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnMenuAdditionalContentChanged(Object oldValue, Object newValue) {
			// This follows the same ownership rule as the content handler: the old value is always
			// removed, and the new one is adopted only if it is an unparented DependencyObject.
			RemoveLogicalChild(oldValue);

			var newValueAsDependencyObject = (newValue as DependencyObject);
			if ((newValueAsDependencyObject != null) && (LogicalTreeHelper.GetParent(newValueAsDependencyObject) == null)) AddLogicalChild(newValue);
		}

		/// <summary>
		/// Called when the <see cref="MenuAdditionalContentTemplate"/> property has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnMenuAdditionalContentTemplateChanged(DataTemplate oldValue, DataTemplate newValue) { }

		/// <summary>
		/// Called when the <see cref="MenuAdditionalContentTemplateSelector"/> property has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnMenuAdditionalContentTemplateSelectorChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue) { }
		
		/// <summary>
		/// Called when the <see cref="MenuFooter"/> has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnMenuFooterChanged(Object oldValue, Object newValue) {
			// This follows the same ownership rule as the content handler: the old value is always
			// removed, and the new one is adopted only if it is an unparented DependencyObject.
			RemoveLogicalChild(oldValue);

			var newValueAsDependencyObject = (newValue as DependencyObject);
			if ((newValueAsDependencyObject != null) && (LogicalTreeHelper.GetParent(newValueAsDependencyObject) == null)) AddLogicalChild(newValue);
		}

		/// <summary>
		/// Called when the <see cref="MenuFooterTemplate"/> property has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnMenuFooterTemplateChanged(DataTemplate oldValue, DataTemplate newValue) { }

		/// <summary>
		/// Called when the <see cref="MenuFooterTemplateSelector"/> property has changed.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		protected virtual void OnMenuFooterTemplateSelectorChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue) { }
		
		/// <summary>
		/// Called when the popup is opening.
		/// </summary>
		/// <param name="e">A <see cref="CancelRoutedEventArgs"/> that contains the event data.</param>
		protected override void OnPopupOpening(CancelRoutedEventArgs e) {
			// This cancels any popup opening while a backstage exists, whatever path asked for it
			// (mouse, keyboard, or code setting the open state). It acts as a backstop to the
			// input overrides above.
			if (HasBackstage) {
				e.Cancel = true;
				return;
			}
			
			base.OnPopupOpening(e);
		}
		
		/// <summary>
		/// Called before the <see cref="UIElement.MouseLeftButtonDown"/> event occurs.
		/// </summary>
		/// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e) {
			// With a backstage, every left press is handled during preview, and the base
			// implementation still runs. The base sees a handled event, which keeps a normal click
			// or popup toggle from also firing.
			if (HasBackstage) {
				e.Handled = true;

				// Checking the button state guards against a preview event arriving after the
				// button was already released. The backstage opens on press, not on release.
				if (e.ButtonState == MouseButtonState.Pressed) OpenBackstage();
			}

			base.OnPreviewMouseLeftButtonDown(e);
		}

	}
}
