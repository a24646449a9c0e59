using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
    /// <summary>
    /// Stands in for a ribbon group when it is collapsed. It shows the group's caption, images and
    /// screen tips, and opens the group's contents in a popup whose items expose their own key
    /// tips.
    /// </summary>
    [ToolboxItem(false)]
    [TemplatePart(Name = RibbonGroupCollapsedButton.PopupContentPresenterPartName, Type = typeof(ContentPresenter))]
    public class RibbonGroupCollapsedButton : PopupButton, IHasNestedKeyTipElements {
		/// <summary>Identifies the KeyTipText dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(RibbonGroupCollapsedButton));
		/// <summary>Identifies the Label dependency property.</summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(RibbonGroupCollapsedButton));
		/// <summary>Identifies the LargeImageSource dependency property.</summary>
		public static readonly DependencyProperty LargeImageSourceProperty = BarControlService.LargeImageSourceProperty.AddOwner(typeof(RibbonGroupCollapsedButton));
		/// <summary>Identifies the LayoutMode dependency property.</summary>
		public static readonly DependencyProperty LayoutModeProperty = Ribbon.LayoutModeProperty.AddOwner(typeof(RibbonGroupCollapsedButton));
		/// <summary>Identifies the ScreenTipFooter dependency property.</summary>
		public static readonly DependencyProperty ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(RibbonGroupCollapsedButton));
		/// <summary>Identifies the ScreenTipHeader dependency property.</summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(RibbonGroupCollapsedButton));
		/// <summary>Identifies the SmallImageSource dependency property.</summary>
		public static readonly DependencyProperty SmallImageSourceProperty = BarControlService.SmallImageSourceProperty.AddOwner(typeof(RibbonGroupCollapsedButton));
		/// <summary>Identifies the Title dependency property.</summary>
		public static readonly DependencyProperty TitleProperty = BarControlService.TitleProperty.AddOwner(typeof(RibbonGroupCollapsedButton));
		/// <summary>Identifies the UserInterfaceDensity dependency property.</summary>
		public static readonly DependencyProperty UserInterfaceDensityProperty = ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(RibbonGroupCollapsedButton), new FrameworkPropertyMetadata(UserInterfaceDensity.Normal));
		private const string PopupContentPresenterPartName = "PART_PopupContentPresenter";
        
		static RibbonGroupCollapsedButton() {
			ScreenTipService.ConfigureScreenTipProperties<RibbonGroupCollapsedButton>(null, true);

			// The class handler runs before any instance handlers, for every instance.
			EventManager.RegisterClassHandler(typeof(RibbonGroupCollapsedButton), KeyTipService.KeyTipOpeningEvent, new EventHandler<KeyTipOpeningEventArgs>(RibbonGroupCollapsedButton.OnKeyTipOpeningEvent));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonGroupCollapsedButton"/> class.
		/// </summary>
		public RibbonGroupCollapsedButton() {
			// Makes the theme style for this type apply instead of the PopupButton style.
			this.DefaultStyleKey = typeof(RibbonGroupCollapsedButton);
		}

		/// <inheritdoc />
		UIElement IHasNestedKeyTipElements.GetNestedKeyTipScope() {
			// Forwards to the internal method so callers inside the assembly need no interface
			// cast.
			return this.GetNestedKeyTipScope();
		}

		internal bool FocusWithinInternal() {
			return this.FocusWithin();
		}

		/// <summary>
		/// A popup menu takes precedence as the key tip scope. Otherwise the scope is the content
		/// of the first ContentControl under the presenter's content. The result is null before the
		/// template is applied, when the part is absent, or when no such ContentControl exists.
		/// </summary>
		internal UIElement GetNestedKeyTipScope() {
			if (this.PopupMenu != null)
				return this.PopupMenu;
			else if (this.PopupContentPresenter?.Content is UIElement popupContentElement)
				return (VisualTreeHelperExtended.GetFirstDescendant(popupContentElement, typeof(ContentControl)) as ContentControl)?.Content as UIElement;
			return null;
		}

        private static void OnKeyTipOpeningEvent(object sender, KeyTipOpeningEventArgs e) {
            ((RibbonGroupCollapsedButton)sender).OnKeyTipOpening(e);
        }

        private ContentPresenter PopupContentPresenter { get; set; }

		/// <summary>
		/// Gets or sets a value for the targeted KeyTip.
		/// </summary>
		[Localizability(LocalizationCategory.Label)]
		public string KeyTipText {
			get { return (string)GetValue(KeyTipTextProperty); }
			set { SetValue(KeyTipTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the caption to display.
		/// </summary>
		[Localizability(LocalizationCategory.Label)]
		public string Label {
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the large image source.
		/// </summary>
		public ImageSource LargeImageSource {
			get { return (ImageSource)GetValue(LargeImageSourceProperty); }
			set { SetValue(LargeImageSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the layout mode.
		/// </summary>
		public RibbonLayoutMode LayoutMode {
			get { return (RibbonLayoutMode)GetValue(LayoutModeProperty); }
			set { SetValue(LayoutModeProperty, value); }
		}

		/// <inheritdoc />
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Null when the template has no such part; GetNestedKeyTipScope then finds no popup
			// content.
			this.PopupContentPresenter = this.GetTemplateChild(PopupContentPresenterPartName) as ContentPresenter;
		}

		/// <inheritdoc />
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new RibbonGroupCollapsedButtonAutomationPeer(this);
		}

        /// <summary>Called when a key tip opening event occurs.</summary>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
            // Nested elements raise the same routed event through this button, so only the
            // button's own key tip is handled here; the rest pass on untouched. Its visibility
            // follows whether it shows within an overflow presenter.
            if (e.OriginalSource == this) {
                e.IsVisible = OverflowPresenter.IsDescendantVisibleWithin(this);
                e.Handled = true;
            }
        }

        /// <summary>Called when the control's popup opens.</summary>
        /// <param name="e">A <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data.</param>
        protected override void OnPopupOpened(RoutedEventArgs e) {
            base.OnPopupOpened(e);
            // Deferred to Loaded priority so the popup content is in the tree and laid out before
            // the peer's child cache is reset. Resetting it sooner would rebuild the automation
            // children from the popup's earlier contents.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(this.BeginInvokeOnPopupOpenedDelegate));
        }

		/// <inheritdoc />
		protected override void OnToolTipOpening(ToolTipEventArgs e) {
			// The screen tip service is notified before the base handling runs.
			ScreenTipService.Current.NotifyToolTipOpening(this, e);

			base.OnToolTipOpening(e);
		}

		/// <summary>
		/// Gets or sets the ScreenTip footer.
		/// </summary>
		public object ScreenTipFooter {
			get { return GetValue(ScreenTipFooterProperty); }
			set { SetValue(ScreenTipFooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ScreenTip header.
		/// </summary>
		public object ScreenTipHeader {
			get { return GetValue(ScreenTipHeaderProperty); }
			set { SetValue(ScreenTipHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the small image source.
		/// </summary>
		public ImageSource SmallImageSource {
			get { return (ImageSource)GetValue(SmallImageSourceProperty); }
			set { SetValue(SmallImageSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		[Localizability(LocalizationCategory.Title)]
		public string Title {
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the user interface density.
		/// </summary>
		public UserInterfaceDensity UserInterfaceDensity {
			get { return (UserInterfaceDensity)GetValue(UserInterfaceDensityProperty); }
			set { SetValue(UserInterfaceDensityProperty, value); }
		}

        /// <summary>
        /// FromElement yields no peer until an automation client has asked for one, so the reset is
        /// skipped then.
        /// </summary>
        private void BeginInvokeOnPopupOpenedDelegate() {
            (UIElementAutomationPeer.FromElement(this) as RibbonGroupCollapsedButtonAutomationPeer)?.ResetChildrenCache();
        }
	}
}
