using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Collections;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Customization;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Products.Ribbon;
using System.Windows.Media.Animation;
using System.Windows.Threading;

#pragma warning disable IDE0107 // Use 'new' expression
namespace QuaneniaSoftware.Windows.Controls.Ribbon {
	using Primitives = QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;

	/// <summary>
	/// Represents the ribbon control.
	/// </summary>
	[ContentProperty("Tabs")]
	[TemplatePart(Name = "PART_ApplicationButton", Type = typeof(Primitives.ApplicationButton))]
	[TemplatePart(Name = "PART_MinimizedPopup", Type = typeof(System.Windows.Controls.Primitives.Popup))]
	[TemplatePart(Name = "PART_TabStrip", Type = typeof(Primitives.TabStrip))]
	public class Ribbon : ContentControl, ILogicalParent, Primitives.IPopupAnchor {

		private const string ApplicationButtonPartName = "PART_ApplicationButton";
		private const string MinimizedPopupPartName = "PART_MinimizedPopup";
		private const string TabStripPartName = "PART_TabStrip";

		internal static Size DoubleClickSize = new Size(4, 4);
		internal const int DoubleClickTime = 500;

		/// <devdoc>
		/// Identifies the ApplicationButtonMouseDoubleClick routed event.
		/// </devdoc>
		public static readonly RoutedEvent ApplicationButtonMouseDoubleClickEvent = EventManager.RegisterRoutedEvent("ApplicationButtonMouseDoubleClick", RoutingStrategy.Bubble, typeof(EventHandler<CancelRoutedEventArgs>), typeof(Ribbon));

		/// <summary>
		/// Occurs when the the application button is double-clicked, allowing for the default behavior of closing the parent <see cref="Window"/> to be cancelled.
		/// </summary>
		[Description("Occurs when the the application button is double-clicked, allowing for the default behavior of closing the parent Window to be cancelled.")]
		public event EventHandler<CancelRoutedEventArgs> ApplicationButtonMouseDoubleClick {
			add { AddHandler(ApplicationButtonMouseDoubleClickEvent, value); }
			remove { RemoveHandler(ApplicationButtonMouseDoubleClickEvent, value); }
		}

		/// <devdoc>
		/// Identifies the IsApplicationMenuOpenChanged routed event.
		/// </devdoc>
		public static readonly RoutedEvent IsApplicationMenuOpenChangedEvent = EventManager.RegisterRoutedEvent("IsApplicationMenuOpenChanged", RoutingStrategy.Bubble, typeof(EventHandler<BooleanPropertyChangedRoutedEventArgs>), typeof(Ribbon));

		/// <summary>
		/// Occurs after the <see cref="Ribbon"/>'s <see cref="IsApplicationMenuOpen"/> property has changed.
		/// </summary>
		[Description("Occurs after the Ribbon's IsApplicationMenuOpen property has changed.")]
		public event EventHandler<BooleanPropertyChangedRoutedEventArgs> IsApplicationMenuOpenChanged {
			add { AddHandler(IsApplicationMenuOpenChangedEvent, value); }
			remove { RemoveHandler(IsApplicationMenuOpenChangedEvent, value); }
		}

		/// <devdoc>
		/// Identifies the IsCollapsedChanged routed event.
		/// </devdoc>
		public static readonly RoutedEvent IsCollapsedChangedEvent = EventManager.RegisterRoutedEvent("IsCollapsedChanged", RoutingStrategy.Bubble, typeof(EventHandler<BooleanPropertyChangedRoutedEventArgs>), typeof(Ribbon));

		/// <summary>
		/// Occurs after the <see cref="Ribbon"/>'s <see cref="IsCollapsed"/> property has changed.
		/// </summary>
		[Description("Occurs after the Ribbon's IsCollapsed property has changed.")]
		public event EventHandler<BooleanPropertyChangedRoutedEventArgs> IsCollapsedChanged {
			add { AddHandler(IsCollapsedChangedEvent, value); }
			remove { RemoveHandler(IsCollapsedChangedEvent, value); }
		}

		/// <devdoc>
		/// Identifies the IsMinimizedChanged routed event.
		/// </devdoc>
		public static readonly RoutedEvent IsMinimizedChangedEvent = EventManager.RegisterRoutedEvent("IsMinimizedChanged", RoutingStrategy.Bubble, typeof(EventHandler<BooleanPropertyChangedRoutedEventArgs>), typeof(Ribbon));

		/// <summary>
		/// Occurs after the <see cref="Ribbon"/>'s <see cref="IsMinimized"/> property has changed.
		/// </summary>
		[Description("Occurs after the Ribbon's IsMinimized property has changed.")]
		public event EventHandler<BooleanPropertyChangedRoutedEventArgs> IsMinimizedChanged {
			add { AddHandler(IsMinimizedChangedEvent, value); }
			remove { RemoveHandler(IsMinimizedChangedEvent, value); }
		}

		/// <devdoc>
		/// Identifies the QuickAccessToolBarChanged routed event.
		/// </devdoc>
		internal static readonly RoutedEvent QuickAccessToolBarChangedEvent = EventManager.RegisterRoutedEvent("QuickAccessToolBarChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Ribbon));

		/// <summary>
		/// Occurs when a title bar arrange is requested.
		/// </summary>
		[Description("Occurs when a title bar arrange is requested.")]
		internal event RoutedEventHandler QuickAccessToolBarChanged {
			add { AddHandler(QuickAccessToolBarChangedEvent, value); }
			remove { RemoveHandler(QuickAccessToolBarChangedEvent, value); }
		}

		/// <devdoc>
		/// Identifies the QuickAccessToolBarLocationChanged routed event.
		/// </devdoc>
		public static readonly RoutedEvent QuickAccessToolBarLocationChangedEvent = EventManager.RegisterRoutedEvent("QuickAccessToolBarLocationChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Ribbon));

		/// <summary>
		/// Occurs after the <see cref="Ribbon"/>'s <see cref="QuickAccessToolBarLocation"/> property has changed.
		/// </summary>
		[Description("Occurs after the Ribbon's QuickAccessToolBarLocation property has changed.")]
		public event RoutedEventHandler QuickAccessToolBarLocationChanged {
			add { AddHandler(QuickAccessToolBarLocationChangedEvent, value); }
			remove { RemoveHandler(QuickAccessToolBarLocationChangedEvent, value); }
		}

		/// <devdoc>
		/// Identifies the SelectedTabChanged routed event.
		/// </devdoc>
		public static readonly RoutedEvent SelectedTabChangedEvent = EventManager.RegisterRoutedEvent("SelectedTabChanged", RoutingStrategy.Bubble, typeof(EventHandler<TabPropertyChangedRoutedEventArgs>), typeof(Ribbon));

		/// <summary>
		/// Occurs after the <see cref="Ribbon"/>'s <see cref="SelectedTab"/> property has changed.
		/// </summary>
		[Description("Occurs after the Ribbon's SelectedTab property has changed.")]
		public event EventHandler<TabPropertyChangedRoutedEventArgs> SelectedTabChanged {
			add { AddHandler(SelectedTabChangedEvent, value); }
			remove { RemoveHandler(SelectedTabChangedEvent, value); }
		}

		/// <devdoc>
		/// Identifies the SelectedTabChanging routed event.
		/// </devdoc>
		public static readonly RoutedEvent SelectedTabChangingEvent = EventManager.RegisterRoutedEvent("SelectedTabChanging", RoutingStrategy.Bubble, typeof(EventHandler<TabPropertyChangingRoutedEventArgs>), typeof(Ribbon));

		/// <summary>
		/// Occurs before the <see cref="Ribbon"/>'s <see cref="SelectedTab"/> property has changed.
		/// </summary>
		[Description("Occurs before the Ribbon's SelectedTab property has changed.")]
		public event EventHandler<TabPropertyChangingRoutedEventArgs> SelectedTabChanging {
			add { AddHandler(SelectedTabChangingEvent, value); }
			remove { RemoveHandler(SelectedTabChangingEvent, value); }
		}

		private FlagManager flags = new FlagManager();
		private DateTime lastMouseDownDateTime = DateTime.MinValue;
#pragma warning disable IDE0090 // Use 'new(...)'
		private ReadOnlyObservableCollection<Tab> activeTabs = null;
		private RibbonControlCollection<Tab> activeTabsCore = null;
		private Adorner collapseWarningAdorner = null;
		private ContextualTabGroupCollection contextualTabGroups = null;
		private WeakReference? hostContainer = null;
		private Point minimizeFromDoubleClickLocation = new Point();
		private Tab? minimizedSelectedTab = null;
		private PopupCloseReason popupLastCloseReason;
		private RibbonControlCollection<UIElement>? quickAccessToolBarCommonItems = null;
		private RibbonControlCollection<UIElement>? quickAccessToolBarItems = null;
		private RibbonControlCollection<UIElement>? tabPanelItems = null;
		private RibbonControlCollection<Tab>? tabs = null;
		private Primitives.TabStrip? tabStrip = null;
#pragma warning restore IDE0090 // Use 'new(...)'

		// Used for PreviewGotKeyboardFocus & PreviewLostKeyboardFocus handling when an HwndSource child is focused
        private bool isMenuModeSetup = false;
		private PresentationSource? menuModeSource = null;

		/// <devdoc>
		/// Identifies the <see cref="IsHostedInRibbonWindow"/> dependency property key.
		/// </devdoc>
		private static readonly DependencyPropertyKey IsHostedInRibbonWindowPropertyKey = DependencyProperty.RegisterReadOnly(
			"IsHostedInRibbonWindow",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(false)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsRibbonWindowMaximized"/> dependency property key.
		/// </devdoc>
		private static readonly DependencyPropertyKey IsRibbonWindowMaximizedPropertyKey = DependencyProperty.RegisterReadOnly(
			"IsRibbonWindowMaximized",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(false)
		);

		/// <devdoc>
		/// Identifies the <see cref="ApplicationButtonImageSource"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty ApplicationButtonImageSourceProperty = DependencyProperty.Register(
			"ApplicationButtonImageSource",
			typeof(ImageSource),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(null)
		);

		/// <devdoc>
		/// Identifies the <see cref="ApplicationButtonLabel"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty ApplicationButtonLabelProperty = DependencyProperty.Register(
			"ApplicationButtonLabel",
			typeof(string),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(SR.GetString(SRName.UIApplicationButtonLabelText))
		);

		/// <devdoc>
		/// Identifies the <see cref="ApplicationButtonScreenTipDescription"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty ApplicationButtonScreenTipDescriptionProperty = DependencyProperty.Register(
			"ApplicationButtonScreenTipDescription",
			typeof(object),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(null)
		);

		/// <devdoc>
		/// Identifies the <see cref="ApplicationButtonScreenTipFooter"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty ApplicationButtonScreenTipFooterProperty = DependencyProperty.Register(
			"ApplicationButtonScreenTipFooter",
			typeof(object),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(null)
		);

		/// <devdoc>
		/// Identifies the <see cref="ApplicationButtonScreenTipHeader"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty ApplicationButtonScreenTipHeaderProperty = DependencyProperty.Register(
			"ApplicationButtonScreenTipHeader",
			typeof(object),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(SR.GetString(SRName.UIApplicationButtonScreenTipHeaderText))
		);

		/// <devdoc>
		/// Identifies the <see cref="ApplicationButtonScreenTipHelpUri"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty ApplicationButtonScreenTipHelpUriProperty = DependencyProperty.Register(
			"ApplicationButtonScreenTipHelpUri",
			typeof(Uri),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(null)
		);

		/// <devdoc>
		/// Identifies the <see cref="ApplicationButtonScreenTipImageSource"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty ApplicationButtonScreenTipImageSourceProperty = DependencyProperty.Register(
			"ApplicationButtonScreenTipImageSource",
			typeof(ImageSource),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(null)
		);

		/// <devdoc>
		/// Identifies the <see cref="ApplicationMenu"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty ApplicationMenuProperty = DependencyProperty.Register(
			"ApplicationMenu",
			typeof(FrameworkElement),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(
				null,
				OnApplicationMenuPropertyValueChanged
			)
		);

		/// <devdoc>
		/// Identifies the <see cref="CollapseThresholdSize"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty CollapseThresholdSizeProperty = DependencyProperty.Register(
			"CollapseThresholdSize",
			typeof(Size),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(new Size(300, 250))
		);

		/// <devdoc>
		/// Identifies the <see cref="IsApplicationButtonVisible"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsApplicationButtonVisibleProperty = DependencyProperty.Register(
			"IsApplicationButtonVisible",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(true)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsApplicationMenuOpen"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsApplicationMenuOpenProperty = DependencyProperty.Register(
			"IsApplicationMenuOpen",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(
				false,
				OnIsApplicationMenuOpenPropertyChanged
			)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsCollapsed"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register(
			"IsCollapsed",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(
				false,
				OnIsCollapsedPropertyChanged
			)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsCollapsible"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsCollapsibleProperty = DependencyProperty.Register(
			"IsCollapsible",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(true)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsCustomizeQuickAccessToolBarMenuItemVisible"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsCustomizeQuickAccessToolBarMenuItemVisibleProperty = DependencyProperty.Register(
			"IsCustomizeQuickAccessToolBarMenuItemVisible",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(false)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsHostedInRibbonWindow"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsHostedInRibbonWindowProperty = IsHostedInRibbonWindowPropertyKey.DependencyProperty;

		/// <devdoc>
		/// Identifies the <see cref="IsKeyboardFocusBlurredOnWindowDeactivation"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsKeyboardFocusBlurredOnWindowDeactivationProperty = DependencyProperty.Register(
			"IsKeyboardFocusBlurredOnWindowDeactivation",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(true)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsKeyTipModeActive"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsKeyTipModeActiveProperty = UI.KeyTipService.IsKeyTipModeActiveProperty.AddOwner(typeof(Ribbon));

		/// <devdoc>
		/// Identifies the <see cref="IsMinimizable"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsMinimizableProperty = DependencyProperty.Register(
			"IsMinimizable",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(true)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsMinimized"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register(
			"IsMinimized",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(
				false,
				FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
				OnIsMinimizedPropertyChanged
			)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsMinimizedPopupOpen"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsMinimizedPopupOpenProperty = DependencyProperty.Register(
			"IsMinimizedPopupOpen",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(
				false,
				OnIsMinimizedPopupOpenPropertyChanged
			)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsQuickAccessToolBarCustomizationEnabled"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsQuickAccessToolBarCustomizationEnabledProperty = DependencyProperty.Register(
			"IsQuickAccessToolBarCustomizationEnabled",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(true)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsQuickAccessToolBarCustomizeButtonVisible"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsQuickAccessToolBarCustomizeButtonVisibleProperty = DependencyProperty.Register(
			"IsQuickAccessToolBarCustomizeButtonVisible",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(
				true,
				OnIsQuickAccessToolBarCustomizeButtonVisiblePropertyChanged
			)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsRibbonWindowMaximized"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsRibbonWindowMaximizedProperty = IsRibbonWindowMaximizedPropertyKey.DependencyProperty;

		/// <devdoc>
		/// Identifies the <see cref="IsTabGroupVariantPreloadingEnabled"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsTabGroupVariantPreloadingEnabledProperty = DependencyProperty.Register(
			"IsTabGroupVariantPreloadingEnabled",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(true)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsToggleMinimizationButtonVisible"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsToggleMinimizationButtonVisibleProperty = DependencyProperty.Register(
			"IsToggleMinimizationButtonVisible",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(true)
		);

		/// <devdoc>
		/// Identifies the <see cref="IsWindowActive"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty IsWindowActiveProperty = DependencyProperty.Register(
			"IsWindowActive",
			typeof(bool),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(true)
		);

		/// <devdoc>
		/// Identifies the <see cref="KeyTipModeShortcuts"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty KeyTipModeShortcutsProperty = DependencyProperty.Register(
			"KeyTipModeShortcuts",
			typeof(KeyTipModeShortcuts),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(KeyTipModeShortcuts.All)
		);

		/// <devdoc>
		/// Identifies the <see cref="QuickAccessToolBarLocation"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty QuickAccessToolBarLocationProperty = DependencyProperty.Register(
			"QuickAccessToolBarLocation",
			typeof(QuickAccessToolBarLocation),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(
				QuickAccessToolBarLocation.Above,
				OnQuickAccessToolBarLocationPropertyValueChanged
			)
		);

		/// <devdoc>
		/// Identifies the <see cref="SelectedTab"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty SelectedTabProperty = DependencyProperty.Register(
			"SelectedTab",
			typeof(Tab),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(
				null,
				OnSelectedTabPropertyValueChanged,
				CoerceSelectedTabPropertyValue
			)
		);

		/// <devdoc>
		/// Identifies the <see cref="TargetContentContainer"/> dependency property.
		/// </devdoc>
		public static readonly DependencyProperty TargetContentContainerProperty = DependencyProperty.Register(
			"TargetContentContainer",
			typeof(FrameworkElement),
			typeof(Ribbon),
			new FrameworkPropertyMetadata(null)
		);

		private string? _activeProduct;

		/// <summary>
		/// Initializes static members of the <see cref="Ribbon"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static Ribbon() {
			// Static metadata overrides apply to every Ribbon instance. The ribbon is a focus
			// scope and a key tip scope, is never a tab stop itself, and cycles Tab, Ctrl+Tab and
			// arrow navigation inside itself instead of leaving at the edges.
			AutomationProperties.NameProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata((object)"Ribbon"));
			Control.IsTabStopProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(false));
			System.Windows.Input.FocusManager.IsFocusScopeProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(true));
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(typeof(Ribbon)));
			KeyboardNavigation.ControlTabNavigationProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
			KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
			KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
			KeyTipService.IsKeyTipScopeProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(true));
			// A high Z-index keeps the ribbon and its popups drawn above sibling content in panels
			// that honour ZIndex.
			Panel.ZIndexProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(999));
			UIElement.FocusableProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(false));
			// Class handlers forward each routed event to the matching protected virtual On...
			// method, so derived classes see the event before instance handlers on outer elements.
			EventManager.RegisterClassHandler(typeof(Ribbon), ApplicationButtonMouseDoubleClickEvent, new EventHandler<CancelRoutedEventArgs>(OnApplicationButtonMouseDoubleClickEvent));
			EventManager.RegisterClassHandler(typeof(Ribbon), IsApplicationMenuOpenChangedEvent, new EventHandler<BooleanPropertyChangedRoutedEventArgs>(OnIsApplicationMenuOpenChangedEvent));
			EventManager.RegisterClassHandler(typeof(Ribbon), IsCollapsedChangedEvent, new EventHandler<BooleanPropertyChangedRoutedEventArgs>(OnIsCollapsedChangedEvent));
			EventManager.RegisterClassHandler(typeof(Ribbon), IsMinimizedChangedEvent, new EventHandler<BooleanPropertyChangedRoutedEventArgs>(OnIsMinimizedChangedEvent));
			EventManager.RegisterClassHandler(typeof(Ribbon), QuickAccessToolBarLocationChangedEvent, new RoutedEventHandler(OnQuickAccessToolBarLocationChangedEvent));
			EventManager.RegisterClassHandler(typeof(Ribbon), SelectedTabChangedEvent, new EventHandler<TabPropertyChangedRoutedEventArgs>(OnSelectedTabChangedEvent));
			EventManager.RegisterClassHandler(typeof(Ribbon), SelectedTabChangingEvent, new EventHandler<TabPropertyChangingRoutedEventArgs>(OnSelectedTabChangingEvent));
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Ribbon"/> class.
		/// </summary>
		public Ribbon() {
			// The active tab list is the only collection the tab strip shows. Callers only get it
			// through the read-only wrapper, and BindTabs is the one place that rebuilds it.
			activeTabsCore = new RibbonControlCollection<Tab>();
			activeTabs = new ReadOnlyObservableCollection<Tab>(activeTabsCore);

			// Loaded triggers variant preloading and menu mode setup; both need the element to be
			// in a live tree.
			AddHandler(Ribbon.LoadedEvent, new RoutedEventHandler(OnLoaded));

			// These command bindings make the ribbon the command target for the context menu
			// buttons built in GetContextMenuItems, which all set CommandTarget to this ribbon.
			CommandBindings.Add(new CommandBinding(
				RibbonCommands.AddToQuickAccessToolBar,
				addToQuickAccessToolBarCommand_Execute,
				addToQuickAccessToolBarCommand_CanExecute
			));
			CommandBindings.Add(new CommandBinding(
				RibbonCommands.RemoveFromQuickAccessToolBar,
				removeFromQuickAccessToolBarCommand_Execute
			));
			CommandBindings.Add(new CommandBinding(
				RibbonCommands.ToggleMinimization,
				toggleMinimizationCommand_Execute,
				toggleMinimizationCommand_CanExecute
			));
			CommandBindings.Add(new CommandBinding(
				RibbonCommands.ToggleQuickAccessToolBarLocation,
				toggleQuickAccessToolBarLocationCommand_Execute
			));

			// Handle the AccessKeyPressed routed event for this instance
			AccessKeyManager.AddAccessKeyPressedHandler(this, OnAccessKeyPressed);
		}

		/// <devdoc>
		/// Called when a <see cref="RibbonCommands.AddToQuickAccessToolBar"/> command is being evaluated.
		/// </devdoc>
		private void addToQuickAccessToolBarCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// A parameter that is not a UIElement leaves the event unhandled, so CanExecute keeps
			// its default of false and the routing goes on.
			if (!(e.Parameter is UIElement control)) {
				return;
			}

			// Allow common items without clones yet
			e.CanExecute =
				QuickAccessToolBarCommonItems.Contains(control) ||
				(UI.CloneService.GetExistingQuickAccessToolBarItem(this, control) is null);

			e.Handled = true;
		}

		/// <devdoc>
		/// Called when a <see cref="RibbonCommands.AddToQuickAccessToolBar"/> command is being executed.
		/// </devdoc>
		private void addToQuickAccessToolBarCommand_Execute(object sender, ExecutedRoutedEventArgs e) {
			// The control is never added itself: a clone is made and the clone goes on the
			// toolbar. When cloning yields nothing, the command does nothing.
			if (!(e.Parameter is UIElement control)) {
				return;
			}

			control = UI.CloneService.CreateClone(control) as UIElement;

			if (control is not null) {
				QuickAccessToolBarItems.Add(control);
			}
		}

		/// <summary>
		/// Called when the specified window is deactivated.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
		private void hostContainer_Deactivated(object? sender, EventArgs e) => NotifyContainerWindowDeactivated();

		/// <summary>
		/// Called just before a key is pressed down.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="KeyEventArgs"/> that contains the event data.</param>
		private void hostContainer_PreviewKeyDown(object? sender, KeyEventArgs e) {
			// Ctrl + F1 minimize or restore the Ribbon
			if (IsMinimizable) {
				var toggleMinimizationKeyGesture = RibbonCommands.ToggleMinimization.InputGestures.OfType<KeyGesture>().FirstOrDefault();
				if (toggleMinimizationKeyGesture is not null) {
					// A matched gesture is handled and returns early, so the popup service never
					// sees that key.
					if (toggleMinimizationKeyGesture.Matches(this, e)) {
						IsMinimized = !IsMinimized;
						e.Handled = true;
						return;
					}
				}
			}

			// Every key that is not the minimize gesture is forwarded to the popup service, which
			// drives key tips and popups.
			NotifyContainerPreviewKeyDown(e);
		}

		/// <summary>
		/// Called just before the key is released.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
		private void hostContainer_PreviewKeyUp(object? sender, KeyEventArgs e) => NotifyContainerPreviewKeyUp(e);

		/// <summary>
		/// Called just before a mouse button is pressed down.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		private void hostContainer_PreviewMouseDown(object? sender, MouseButtonEventArgs e) => NotifyContainerPreviewMouseDown(e);

		/// <summary>
		/// Called just before the mouse pointer moves
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data.</param>
		private void hostContainer_PreviewMouseMove(object? sender, MouseEventArgs e) => NotifyContainerPreviewMouseMove(e);

		/// <summary>
		/// Called just before a mouse button is released.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		private void hostContainer_PreviewMouseUp(object? sender, MouseButtonEventArgs e) => NotifyContainerPreviewMouseUp();

		/// <devdoc>
		/// Called when a <see cref="RibbonCommands.RemoveFromQuickAccessToolBar"/> command is being executed.
		/// </devdoc>
		private void removeFromQuickAccessToolBarCommand_Execute(object sender, ExecutedRoutedEventArgs e) {
			// Only items actually present in QuickAccessToolBarItems are removed. An unknown
			// control is ignored without error.
			if (!(e.Parameter is UIElement control)) {
				return;
			}

			int index = QuickAccessToolBarItems.IndexOf(control);
			if (index != -1) {
				// The clone is released before it leaves the collection, so its link to the source
				// control is dropped while it is still known to be a toolbar item.
				UI.CloneService.DisposeClone(control);
				QuickAccessToolBarItems.RemoveAt(index);
			}
		}

		/// <devdoc>
		/// Called when a <see cref="RibbonCommands.ToggleMinimization"/> command is being evaluated.
		/// </devdoc>
		private void toggleMinimizationCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// CanExecute always handles the query. When the parameter is checkable, it also
			// reports the current minimized state, so toggle buttons show as checked while the
			// ribbon is minimized.
			e.CanExecute = IsMinimizable;
			e.Handled = true;
			if (e.Parameter is ICheckableCommandParameter commandParameter) {
				commandParameter.Handled = true;
				commandParameter.IsChecked = IsMinimized;
			}
		}

		/// <devdoc>
		/// Called when a <see cref="RibbonCommands.ToggleMinimization"/> command is being executed.
		/// </devdoc>
		private void toggleMinimizationCommand_Execute(object sender, ExecutedRoutedEventArgs e) => IsMinimized = !IsMinimized;

		/// <devdoc>
		/// Called when a <see cref="RibbonCommands.ToggleQuickAccessToolBarLocation"/> command is being executed.
		/// </devdoc>
		private void toggleQuickAccessToolBarLocationCommand_Execute(object sender, ExecutedRoutedEventArgs e) {
			// Only Above and Below swap. Any other location, such as Hidden, is left unchanged.
			switch (QuickAccessToolBarLocation) {
				case QuickAccessToolBarLocation.Above:
					QuickAccessToolBarLocation = QuickAccessToolBarLocation.Below;
					break;
				case QuickAccessToolBarLocation.Below:
					QuickAccessToolBarLocation = QuickAccessToolBarLocation.Above;
					break;
			}
		}

		/// <summary>
		/// Adds the specified child object.
		/// </summary>
		/// <param name="child">Child element to be added.</param>
		void ILogicalParent.AddLogicalChild(object child) => AddLogicalChild(child);

		/// <summary>
		/// Removes the specified child object.
		/// </summary>
		/// <param name="child">Child element to be removed.</param>
		void ILogicalParent.RemoveLogicalChild(object child) => RemoveLogicalChild(child);

		/// <summary>
		/// Gets or sets a value indicating whether the left button's next up event should be ignored.
		/// </summary>
		bool Primitives.IPopupAnchor.IgnoreNextLeftRelease {
			// Both ignore-release flags share one bit field with the other ribbon state. See the
			// Flags enum for their bits.
			get => flags.GetFlag(Flags.PopupIgnoreNextLeftRelease);
			set => flags.SetFlag(Flags.PopupIgnoreNextLeftRelease, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the right button's next up event should be ignored.
		/// </summary>
		bool Primitives.IPopupAnchor.IgnoreNextRightRelease {
			get => flags.GetFlag(Flags.PopupIgnoreNextRightRelease);
			set => flags.SetFlag(Flags.PopupIgnoreNextRightRelease, value);
		}

		/// <summary>
		/// Gets a value indicating whether the popup is anchored to the backstage.
		/// </summary>
		bool Primitives.IPopupAnchor.IsBackstageAnchor => false;

		/// <summary>
		/// Gets or sets a value indicating whether the popup is open.
		/// </summary>
		bool Primitives.IPopupAnchor.IsPopupOpen {
			// For the popup service, "the popup is open" means the minimized ribbon's tab popup.
			get => IsMinimizedPopupOpen;
			set => IsMinimizedPopupOpen = value;
		}

		/// <summary>
		/// Gets or sets the reason the popup was last closed.
		/// </summary>
		PopupCloseReason Primitives.IPopupAnchor.LastCloseReason {
			get => popupLastCloseReason;
			set => popupLastCloseReason = value;
		}

		/// <summary>
		/// Called after the controlled popup is closed.
		/// </summary>
		void Primitives.IPopupAnchor.OnPopupClosed() { }

		/// <summary>
		/// Called after the controlled popup is opened.
		/// </summary>
		void Primitives.IPopupAnchor.OnPopupOpened() { }

		/// <summary>
		/// Called when the popup associated with the anchor is attempting to open.
		/// </summary>
		/// <returns>
		/// true to allow opening for the popup; otherwise, false.
		/// </returns>
		bool Primitives.IPopupAnchor.OnPopupOpening() => true;

		/// <summary>
		/// Gets the popup controlled by the anchor.
		/// </summary>
		System.Windows.Controls.Primitives.Popup? Primitives.IPopupAnchor.Popup {
			// Resolved from the template on each access, so it is null before the template is
			// applied.
			get => (System.Windows.Controls.Primitives.Popup?)GetTemplateChild(Ribbon.MinimizedPopupPartName);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the popup was opened as a result of with left or right mouse button.
		/// </summary>
		bool Primitives.IPopupAnchor.PopupOpenedWithMouse {
			// The ribbon always reports its popup as opened with the mouse, and it ignores writes.
			get => true;
			set { }
		}

		/// <summary>
		/// Gets the element representing the resize grip area.
		/// </summary>
		Thumb? Primitives.IPopupAnchor.ResizeGrip => null;

		/// <summary>
		/// Gets the Ribbon's ApplicationButton.
		/// </summary>
		internal Primitives.ApplicationButton? ApplicationButton {
			get => (Primitives.ApplicationButton?)GetTemplateChild(Ribbon.ApplicationButtonPartName);
		}

		/// <summary>
		/// Iterates the RibbonTabs and ContextualTabGroups binding to the appropriate child tabs
		/// </summary>
		internal void BindTabs() {
			// The selection is read before the active list is cleared. Clearing could otherwise
			// let the selection be coerced or lost before the comparison at the end.
			Tab? selectedTab = SelectedTab;

			// IsBindingTabs stays set for the whole rebuild, including when an exception escapes,
			// because the finally clears it.
			IsBindingTabs = true;
			try {
				// BeginUpdate and EndUpdate batch the clear and all adds into one change, so the
				// tab strip does not react to each intermediate state.
				activeTabsCore.BeginUpdate();
				try {
					activeTabsCore.Clear();

					// Regular tabs are added first and contextual tabs after them. Active tab
					// order is therefore: all visible regular tabs, then each active group's tabs
					// in group order.
					foreach (Tab tab in Tabs) {
						// Contextual markers are reset on every regular tab, so a tab that was
						// moved out of a group loses its contextual look.
						tab.IsContextualTab = false;
						tab.IsFirstTabInContextualTabGroup = false;
						tab.IsLastTabInContextualTabGroup = false;
						// Only add visible tabs, or all tabs at design time
						if ((tab.Visibility != Visibility.Collapsed) || DesignerProperties.GetIsInDesignMode(this)) {
							activeTabsCore.Add(tab);
						}
					}

					foreach (ContextualTabGroup contextualTabGroup in ContextualTabGroups) {
						// The index counts every tab in the group, including collapsed ones. For a
						// group of three tabs, index 0 is first and index 2 is last, even if the
						// tab at index 2 is collapsed. A group with one tab marks it as both first
						// and last.
						int index = 0;
						foreach (Tab tab in contextualTabGroup.Items) {
							tab.IsContextualTab = true;
							tab.IsFirstTabInContextualTabGroup = (index == 0);
							tab.IsLastTabInContextualTabGroup = (index == (contextualTabGroup.Items.Count - 1));
							// Each rebuild gives every contextual tab a fresh brush in its group's
							// colour, replacing any Background set on the tab.
							tab.Background = new SolidColorBrush(contextualTabGroup.Color);
							index++;

							// Only add visible tabs of active groups, or all tabs at design time
							if ((contextualTabGroup.IsActive) && (tab.Visibility != Visibility.Collapsed) || DesignerProperties.GetIsInDesignMode(this)) {
								activeTabsCore.Add(tab);
							}
						}
					}
				}
				finally {
					activeTabsCore.EndUpdate();
				}
			}
			finally {
				IsBindingTabs = false;
			}

			// The tab strip field is set in OnApplyTemplate. Before that, only the collection is
			// rebuilt.
			if (tabStrip is not null) {
				tabStrip.ItemsSource = activeTabsCore;
			}

			// Force selection to not be null
			if ((selectedTab is null) || (!activeTabsCore.Contains(selectedTab))) {
				if (activeTabsCore.Count > 0) {
					SelectedTab = activeTabsCore[0];
				} else {
					SelectedTab = null;
				}
			} else if (tabStrip is not null) {
				tabStrip.SelectedItem = selectedTab;
			}
		}

		/// <summary>
		/// Binds a dependency property to a value.
		/// </summary>
		/// <param name="obj">The dependency object.</param>
		/// <param name="property">The dependency property.</param>
		/// <param name="value">The value.</param>
		internal static void BindToValue(DependencyObject obj, DependencyProperty property, object value) {
			// BindsDirectlyToSource makes the binding yield the given object itself, with no path
			// evaluation against it.
			var binding = new Binding();
			binding.BindsDirectlyToSource = true;
			binding.Source = value;
			BindingOperations.SetBinding(obj, property, binding);
		}

		/// <summary>
		/// Blurs focus on the specified element.
		/// </summary>
		/// <param name="element">The target element.</param>
		/// <param name="invoke">true to call the element via the dispatcher with a Send priority; otherwise, false.</param>
		internal static void BlurFocus(UIElement element, bool invoke) {

			// Mini toolbar elements should only blur focus if they're inline
			if (MiniToolBarService.IsOnMiniToolBar(element, true)) {
				if ((element is Primitives.TextBoxBase) || (element is Primitives.ComboBoxBase)) {
					return;
				}
			}

			// The deferred branch runs at Send priority and checks focus again when it runs. If
			// focus has already moved elsewhere by then, nothing is blurred.
			if (invoke) {
				element.Dispatcher.BeginInvoke(
					DispatcherPriority.Send,
					(DispatcherOperationCallback)delegate (object d) {
						if (element.IsKeyboardFocusWithin) {
							RibbonFocusManager.BlurFocus();
						}
						return null;
					},
					null
				);
			} else {
				RibbonFocusManager.BlurFocus();
			}
		}

		/// <summary>
		/// Locks the value of the <see cref="Ribbon.SelectedTab"/> property.
		/// </summary>
		/// <param name="obj">The dependency object.</param>
		/// <param name="value">The value.</param>
		/// <returns>The coerced value.</returns>
		private static object CoerceSelectedTabPropertyValue(DependencyObject obj, object? value) {
			// Coercion runs on every SelectedTab assignment, even ones that are later rejected. It
			// therefore also serves as the hook that stores the outgoing tab's scroll position.
			var ribbon = (Ribbon)obj;
			var newSelectedTab = (Tab?)value;

			// Remember the group scroll offset of the current tab
			if (ribbon.SelectedTab is not null) {
				// The scroll offset is saved on the tab being left.
				// OnSelectedTabPropertyValueChanged restores it asynchronously when that tab is
				// selected again.
				if (ribbon.SelectedTab.Items.Count > 0) {
					if (ItemsControl.ItemsControlFromItemContainer(ribbon.SelectedTab.Items[0]) is Primitives.GroupPresenter oldSelectedGroupPresenter) {
						ribbon.SelectedTab.GroupScrollOffset = oldSelectedGroupPresenter.TargetScrollOffset;
					}
				}
			}

			// A tab that is not in the active list cannot be selected; the current value is kept.
			// Null is always allowed, which is how BindTabs clears selection when no tab is
			// active.
			if ((newSelectedTab is not null) && !ribbon.activeTabsCore.Contains(newSelectedTab)) {
				return ribbon.SelectedTab!;
			}

			// IsSelectingTab is true only while SelectedTabChanging handlers run. The finally
			// clears it even if a handler throws.
			ribbon.flags.SetFlag(Flags.IsSelectingTab, true);
			var eventArgs = new TabPropertyChangingRoutedEventArgs(
				SelectedTabChangingEvent,
				ribbon.SelectedTab,
				newSelectedTab
			);
			try {
				ribbon.RaiseEvent(eventArgs);
			}
			finally {
				ribbon.flags.SetFlag(Flags.IsSelectingTab, false);
			}

			// A handler that sets Cancel keeps the current tab. SelectedTabChanged is then not
			// raised, because the value does not change.
			if (eventArgs.Cancel) {
				return ribbon.SelectedTab!;
			}

			return newSelectedTab!;
		}

		internal QuickAccessToolBar? ExternalQuickAccessToolBar { get; set; }

		/// <summary>
		/// Returns the ancestor <see cref="RibbonWindow"/> for the current context.
		/// </summary>
		/// <returns>The ancestor <see cref="RibbonWindow"/> for the current context.</returns>
		internal RibbonWindow? GetContainingRibbonWindow() {
			// The visual ancestor is tried first. Window.GetWindow is the fallback for cases where
			// the visual chain does not reach the window, such as content in a separate root.
			var returnValue = (RibbonWindow?)VisualTreeHelperExtended.GetAncestor(this, typeof(RibbonWindow));

			if (returnValue is null) {
				returnValue = Window.GetWindow(this) as RibbonWindow;
			}

			return returnValue;
		}

		/// <devdoc>
		/// Gets the active product.
		/// </devdoc>
		internal string ActiveProduct {
			get {
				// The value is read from the environment once and cached. The empty string stored
				// first means a failed read leaves an empty product instead of retrying on every
				// call.
				if (_activeProduct is null) {
					_activeProduct = string.Empty;

					try {
						_activeProduct = Environment.GetEnvironmentVariable("ESRIActiveProduct");
					} catch { }
				}

				return _activeProduct;
			}
		}

		/// <devdoc>
		/// Returns context menu items for the element that is right click on.
		/// </devdoc>
		internal object[]? GetContextMenuItems(UIElement owner) {
			// For this one active product value, no ribbon context menu is offered at all.
			if ("Drone2Map".Equals(ActiveProduct)) {
				return null;
			}
			var menuItems = new List<object>();
			Controls.Button? button;
			// A Hidden quick access toolbar suppresses every toolbar-related entry. Only the
			// ribbon customization and minimize entries stay.
			var showCustomizeQuickAccessToolBarMenuItem = IsCustomizeQuickAccessToolBarMenuItemVisible && this.QuickAccessToolBarLocation != QuickAccessToolBarLocation.None;
			var showQuickAccessToolBarLocationMenuItem = this.QuickAccessToolBarLocation != QuickAccessToolBarLocation.None;
			var showMinimizeRibbonMenuItem = IsMinimizable;
			var showQuickAccessToolBarItemMenuItem = IsQuickAccessToolBarCustomizationEnabled && this.QuickAccessToolBarLocation != QuickAccessToolBarLocation.None;

			if (owner is QuickAccessToolBarCustomizeButton) {
				// The header separator is added only when at least one section follows it. The
				// header is item 0, which is why the next checks compare against 1 and not 0.
				if (QuickAccessToolBarCommonItems.Count > 0 || showCustomizeQuickAccessToolBarMenuItem || showQuickAccessToolBarLocationMenuItem) {
					menuItems.Add(new Controls.Separator(SR.GetString(SRName.UICustomizeQatMenuHeaderText)));
				}

				if (QuickAccessToolBarCommonItems.Count > 0) {
					if (menuItems.Count > 1) {
						menuItems.Add(new Controls.Separator());
					}

					foreach (UIElement commonItem in QuickAccessToolBarCommonItems) {
						// Each common item appears as a check button. Checked means a clone is
						// already on the toolbar, and pressing it removes that clone. Unchecked
						// means pressing it adds a new clone.
						UIElement? cloneSource = UI.CloneService.GetExistingQuickAccessToolBarItem(this, commonItem);
						RibbonCommand command = (cloneSource is not null) ? RibbonCommands.RemoveFromQuickAccessToolBar : RibbonCommands.AddToQuickAccessToolBar;
						button = new Controls.Button(command);
						button.IsChecked = (cloneSource is not null);
						// Remove commands get the clone on the toolbar as parameter and add
						// commands get the source item. This matches what the two command handlers
						// look up.
						button.CommandParameter = (cloneSource is not null) ? cloneSource : commonItem;
						button.CommandTarget = this;
						var commonItemLabel = UI.RibbonControlService.GetLabel(commonItem);
						button.Label = commonItemLabel ?? commonItem.ToString();
						// An empty key tip text keeps these generated entries out of key tip
						// assignment.
						button.KeyTipAccessText = string.Empty;
						button.ScreenTipHeader = SR.GetString((cloneSource is not null) ? SRName.UIRemoveFromQATTooltip : SRName.UIAddToQatTooltip);

						// The automation id falls back to the label. Example: a label "Save" with
						// the add command gives the id "Save_" plus the command name. With neither
						// an id nor a label, no id is set.
						var automationId = System.Windows.Automation.AutomationProperties.GetAutomationId(commonItem);
						if (string.IsNullOrEmpty(automationId)) {
							automationId = commonItemLabel;
						}

						if (!string.IsNullOrEmpty(automationId)) {
							System.Windows.Automation.AutomationProperties.SetAutomationId(button, $"{automationId}_{command.Name}");
						}

						menuItems.Add(button);
					}
				}

				var customizeMenuItemAdded = showCustomizeQuickAccessToolBarMenuItem;
				if (showCustomizeQuickAccessToolBarMenuItem) {
					if (menuItems.Count > 1) {
						menuItems.Add(new Controls.Separator());
					}

					button = new Controls.Button(RibbonCommands.CustomizeQuickAccessToolBar);
					button.CommandTarget = this;
					button.Label = SR.GetString(SRName.UICustomizeMenuItemMoreCommandsText);
					menuItems.Add(button);
					// Clearing the flag after use stops the shared trailing block below from
					// adding the same entry a second time.
					showCustomizeQuickAccessToolBarMenuItem = false;
				}

				if (showQuickAccessToolBarLocationMenuItem) {
					// When the customize entry was just added, no separator is put between it and
					// the location entry, so the two stay grouped.
					if (!customizeMenuItemAdded && menuItems.Count > 1) {
						menuItems.Add(new Controls.Separator());
					}

					button = new Controls.Button(RibbonCommands.ToggleQuickAccessToolBarLocation);
					button.CommandTarget = this;
					button.Label = (this.QuickAccessToolBarLocation == QuickAccessToolBarLocation.Below) ? SR.GetString(SRName.UICustomizeMenuItemShowAboveRibbonText) : SR.GetString(SRName.UICustomizeMenuItemShowBelowRibbonText);
					menuItems.Add(button);
					// Cleared for the same reason as above: the trailing location block must not
					// repeat this entry.
					showQuickAccessToolBarLocationMenuItem = false;
				}
			} else if (showQuickAccessToolBarItemMenuItem) {
				// Right-clicking an item that sits on the toolbar offers removal. Right-clicking a
				// cloneable ribbon control offers adding. Anything else gets no toolbar entry.
				if ((ControlContext)owner.GetValue(RibbonControlService.ContextProperty) == ControlContext.QuickAccessToolBarItem) {
					if (menuItems.Count > 0) {
						menuItems.Add(new Controls.Separator());
					}

					button = new Controls.Button(RibbonCommands.RemoveFromQuickAccessToolBar);
					button.CommandParameter = owner;
					button.CommandTarget = this;
					button.Label = SR.GetString(SRName.UICustomizeMenuItemRemoveFromQatText);
					menuItems.Add(button);
				} else if (UI.CloneService.CanCloneToQuickAccessToolBar(owner)) {
					if (menuItems.Count > 0) {
						menuItems.Add(new Controls.Separator());
					}

					button = new Controls.Button(RibbonCommands.AddToQuickAccessToolBar);
					button.CommandParameter = owner;
					button.CommandTarget = this;
					button.Label = SR.GetString(SRName.UICustomizeMenuItemAddToQatText);
					menuItems.Add(button);
				}
			}

			if (showCustomizeQuickAccessToolBarMenuItem) {
				if (menuItems.Count > 0) {
					menuItems.Add(new Controls.Separator());
				}

				button = new Controls.Button(RibbonCommands.CustomizeQuickAccessToolBar);
				button.CommandTarget = this;
				button.Label = SR.GetString(SRName.UICustomizeMenuItemCustomizeQatText);
				menuItems.Add(button);
			}

			if (showQuickAccessToolBarLocationMenuItem) {
				// When a customize entry was just added in this block, the location entry follows
				// it without a separator.
				if (!showCustomizeQuickAccessToolBarMenuItem && menuItems.Count > 0) {
					menuItems.Add(new Controls.Separator());
				}

				button = new Controls.Button(RibbonCommands.ToggleQuickAccessToolBarLocation);
				button.CommandTarget = this;
				button.Label = (this.QuickAccessToolBarLocation == QuickAccessToolBarLocation.Below) ? SR.GetString(SRName.UICustomizeMenuItemShowQatAboveRibbonText) : SR.GetString(SRName.UICustomizeMenuItemShowQatBelowRibbonText);
				menuItems.Add(button);
			}

			// IsMinimizable also controls the Customize Ribbon and Copy Command ID entries, not
			// only the minimize entry.
			if (showMinimizeRibbonMenuItem) {
				if (menuItems.Count > 0) {
					menuItems.Add(new Controls.Separator());
				}

				button = new Controls.Button(RibbonCommands.CustomizeRibbon);
				button.CommandTarget = this;
				button.Label = SR.GetString(SRName.UICustomizeRibbonText);
				menuItems.Add(button);

				// Gallery-type owners get Copy Command ID only when their DataContext is a
				// command. All other owners always get it.
				if (owner is not (GalleryItem or PopupGallery or RibbonGallery or Primitives.RibbonGalleryPopupButton) || ((owner as FrameworkElement)!).DataContext is ICommand) {
					button = new Controls.Button(RibbonCommands.CopyCommandID);
					button.CommandTarget = this;
					button.CommandParameter = owner;
					button.Label = SR.GetString(SRName.UICopyCommandIDText);
					button.ScreenTipHeader = button.Label;
					button.ScreenTipDescription = SR.GetString(SRName.UICopyCommandIDTooltip);
					menuItems.Add(button);
				}

				button = new Controls.Button(RibbonCommands.ToggleMinimization);
				button.CommandTarget = this;
				button.Label = SR.GetString(SRName.UICustomizeMenuItemMinimizeRibbonText);
				menuItems.Add(button);
			}

			if (menuItems is not null && menuItems.Count > 0) {
				var menu = new Controls.Menu();
				menu.ItemVariantSize = VariantSize.Medium;
				// The menu is scaled by the same factor as screen tips, so its entries stay sized
				// like the tooltips. A factor of 1 adds no transform.
				var scaleFactor = ScreenTip.ScaleFactor;
				if (scaleFactor != 1) {
					menu.LayoutTransform = new ScaleTransform(scaleFactor, scaleFactor);
				}
				foreach (var menuItem in menuItems) {
					menu.Items.Add(menuItem);
				}
				// All entries go inside one Menu, and that Menu is returned as the single item the
				// caller places in the context menu.
				return new object[] { menu };
			}

			return null;
		}

		/// <summary>
		/// Returns the double click bounds for a Ribbon positioned at a certain location.
		/// </summary>
		/// <param name="centerPoint">The point where the Ribbon is being positioned (top center).</param>
		/// <returns>A <see cref="Rect"/> representing the double click bounds.</returns>
		internal static Rect GetDoubleClickBounds(Point centerPoint) {
			// The bounds are centred on the given point. With DoubleClickSize 4 x 4 and a centre
			// of (100, 0), the rect is (98, -2) to (102, 2).
			return new Rect(
				centerPoint.X - (DoubleClickSize.Width / 2),
				centerPoint.Y - (DoubleClickSize.Height / 2),
				DoubleClickSize.Width,
				DoubleClickSize.Height
			);
		}

		/// <summary>
		/// Gets the border of the window containing the ribbon.
		/// </summary>
		/// <returns>The border of the window containing the ribbon.</returns>
		private Thickness GetWindowBorderThickness() {
			var containerWindow = Window.GetWindow(this);
			if (containerWindow is not null) {
				return containerWindow.BorderThickness;
			} else {
				return new Thickness(0);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the backstage is open.
		/// </summary>
		/// <returns><see langword="true"/> if the backstage is open; otherwise, <see langword="false"/>.</returns>
		internal bool IsBackstageOpen => IsApplicationMenuOpen && (ApplicationMenu is not null) && (ApplicationMenu is Backstage);

		/// <summary>
		/// Gets a value indicating whether the tabs are being bound.  Tab selection is cleared when this is true.
		/// </summary>
		internal bool IsBindingTabs {
			// Set only by BindTabs, which clears it in a finally block.
			get => flags.GetFlag(Flags.IsBindingTabs);
			private set => flags.SetFlag(Flags.IsBindingTabs, value);
		}

		/// <summary>
		/// Gets a value indicating whether the quick access toolbar is visible immediately above the ribbon within the title bar.
		/// </summary>
		internal bool IsQuickAccessToolBarVisibleAboveInTitleBar {
			get {
				// Focus handoff to the title bar toolbar applies only when it sits Above and the
				// external toolbar is actually visible.
				if (QuickAccessToolBarLocation != QuickAccessToolBarLocation.Above) {
					return false;
				}

				return ExternalQuickAccessToolBar?.IsVisible ?? false;
			}
		}
		
		/// <devdoc>
		/// Gets whether a tab is being selected.
		/// </devdoc>
		internal bool IsSelectingTab => flags.GetFlag(Flags.IsSelectingTab);
		
		private bool IsWindowMinimized {
			get {
				var window = Window.GetWindow(this);
				return ((window is not null) && (window.WindowState == WindowState.Minimized));
			}
		}

		/// <summary>
		/// Attempts to transfer focus to the external quick access tool bar.
		/// </summary>
		/// <param name="first">true to give focus to the first element; otherwise, false to give focus to the last element.</param>
		private bool MoveFocusToExternalQuickAccessToolBar(bool first) {
			// First traverses into the toolbar from its start and Last from its end. Without an
			// external toolbar, false leaves the key unhandled.
			return ExternalQuickAccessToolBar?.MoveFocus(new TraversalRequest(first ? FocusNavigationDirection.First : FocusNavigationDirection.Last)) ?? false;
		}

		/// <devdoc>
		/// Raises the <see cref="ApplicationButtonMouseDoubleClick"/> event.
		/// </devdoc>
		internal bool NotifyApplicationButtonMouseDoubleClick() {
			var eventArgs = new CancelRoutedEventArgs(true, Ribbon.ApplicationButtonMouseDoubleClickEvent, this);
			RaiseEvent(eventArgs);

			return eventArgs.Cancel;
		}

		/// <summary>
		/// Called just before a key is pressed down.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
		public void NotifyContainerPreviewKeyDown(KeyEventArgs e) =>
			PopupControlService.ProcessRibbonContainerPreviewKeyDown(this, e);

		/// <summary>
		/// Called just before the key is released.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
		public void NotifyContainerPreviewKeyUp(KeyEventArgs e) => PopupControlService.ProcessRibbonContainerPreviewKeyUp(this, e);

		/// <summary>
		/// Called just before a mouse button is pressed down.
		/// </summary>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		private static void NotifyContainerPreviewMouseDown(MouseButtonEventArgs e) => PopupControlService.ProcessRibbonContainerPreviewMouseDown(e);

		/// <summary>
		/// Called just before the mouse pointer moves
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data.</param>
		private static void NotifyContainerPreviewMouseMove(MouseEventArgs e) => PopupControlService.ProcessRibbonContainerPreviewMouseMove(e);

		/// <summary>
		/// Called just before a mouse button is released.
		/// </summary>
		private static void NotifyContainerPreviewMouseUp() => PopupControlService.ProcessRibbonContainerPreviewMouseUp();

		/// <summary>
		/// Notifies the ribbon's container that the window has been deactivated.
		/// </summary>
		private void NotifyContainerWindowDeactivated() {
			PopupControlService.ProcessRibbonContainerWindowDeactivated();

			// Focus is cleared only when it is inside the ribbon and the option is on. Focus
			// elsewhere in the window is not touched.
			if (IsKeyboardFocusBlurredOnWindowDeactivation && IsKeyboardFocusWithin) {
				Keyboard.Focus(null);
			}
		}

		/// <summary>
		/// Called when a tab has been clicked
		/// </summary>
		/// <param name="clickedTab">The clicked tab.</param>
		internal void NotifyTabClick(Tab clickedTab) {
			// See if a double click
			var isDoubleClick = (DateTime.Now.Subtract(lastMouseDownDateTime).TotalMilliseconds < DoubleClickTime);
			// The tab origin from the previous click is kept, because the double-click test
			// compares the new click against it.
			var lastX = minimizeFromDoubleClickLocation;
			var transform = clickedTab.TransformToAncestor(this);
			// The click position is taken as the tab's top-left corner relative to the ribbon, not
			// the mouse point. A second click counts as a double click only on the same tab, or a
			// tab whose origin lies within 2 units of the first.
			minimizeFromDoubleClickLocation = transform.Transform(new Point(0, 0));
			if (isDoubleClick) {
				// See if this is outside of the double click zone
				if (!GetDoubleClickBounds(lastX).Contains(minimizeFromDoubleClickLocation)) {
					// Example: clicks 300 ms apart on tabs with origins at (100, 0) and then (160,
					// 0) fall outside (98, -2, 4, 4). They are treated as two single clicks.
					isDoubleClick = false;
				}
			}

			// Check for double click
			if (isDoubleClick && IsMinimizable) {
				// A double click toggles minimization and leaves the popup state to
				// OnIsMinimizedPropertyChanged, which closes the popup.
				IsMinimized = !IsMinimized;
			} else if (IsMinimized) {
				// While minimized, clicking a different tab always opens the popup, and clicking
				// the same tab toggles it.
				IsMinimizedPopupOpen = ((minimizedSelectedTab != clickedTab) || !IsMinimizedPopupOpen);

				if (IsMinimizedPopupOpen) {
					minimizedSelectedTab = clickedTab;
					// The layout update runs at once so the popup is measured with the newly
					// selected tab's content.
					UpdateLayout();
				}
			}
			// The time is recorded after the check. The first click ever compares against
			// DateTime.MinValue and so is never a double click.
			lastMouseDownDateTime = DateTime.Now;
		}

		/// <summary>
		/// Called when the assigned access key for an element is pressed.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="AccessKeyPressedEventArgs"/> that contains the event data.</param>
		private void OnAccessKeyPressed(object sender, AccessKeyPressedEventArgs e) {
			// Scope application button and tab access keys to the ribbon unless an Alt key is down
			if (!Keyboard.IsKeyDown(Key.LeftAlt) && !Keyboard.IsKeyDown(Key.RightAlt)) {
				// e.Scope = this makes access key lookup stay inside the ribbon, so matching
				// access keys elsewhere in the window do not compete with tabs and the application
				// button.
				if (e.Target is Primitives.ApplicationButton || e.Target is Tab) {
					e.Scope = this;
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Called when the Ribbon's ApplicationButtonMouseDoubleClick routed event occurs.
		/// </summary>
		private static void OnApplicationButtonMouseDoubleClickEvent(object sender, CancelRoutedEventArgs e) => ((Ribbon)sender).OnApplicationButtonMouseDoubleClick(e);

		/// <summary>
		/// Called when the <see cref="ApplicationMenu"/> property value has changed.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnApplicationMenuPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is not Ribbon ribbon) {
				return;
			}

			// The old menu leaves the logical tree and, when it is a Backstage, loses its
			// back-reference. This keeps a replaced menu from pointing at this ribbon.
			if (e.OldValue is not null) {
				ribbon.RemoveLogicalChild(e.OldValue);

				if (e.OldValue is Backstage oldBackstage) {
					oldBackstage.Ribbon = null;
				}
			}

			if (e.NewValue is not null) {
				ribbon.AddLogicalChild(e.NewValue);

				if (e.NewValue is Backstage newBackstage) {
					newBackstage.Ribbon = ribbon;
				}
			}
		}

		/// <summary>
		/// Occurs when the contextual tab group collection has changed.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
		private void OnContextualTabGroupsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => BindTabs();

		/// <devdoc>
		/// Called when the Ribbon's IsApplicationMenuOpenChanged routed event occurs.
		/// </devdoc>
		private static void OnIsApplicationMenuOpenChangedEvent(object sender, BooleanPropertyChangedRoutedEventArgs e) => ((Ribbon)sender).OnIsApplicationMenuOpenChanged(e);

		/// <summary>
		/// Called when the value of the <see cref="Ribbon.IsApplicationMenuOpen"/> dependency property has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnIsApplicationMenuOpenPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;

			// Raise the event
			var eventArgs = new BooleanPropertyChangedRoutedEventArgs(Ribbon.IsApplicationMenuOpenChangedEvent, (bool)e.OldValue, (bool)e.NewValue);
			ribbon.RaiseEvent(eventArgs);
		}

		/// <summary>
		/// Called when the Ribbon's IsCollapsedChanged routed event occurs.
		/// </summary>
		private static void OnIsCollapsedChangedEvent(object sender, BooleanPropertyChangedRoutedEventArgs e) => ((Ribbon)sender).OnIsCollapsedChanged(e);

		/// <summary>
		/// Called when the value of the <see cref="Ribbon.IsCollapsed"/> dependency property has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnIsCollapsedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;

			// Raise the event
			var eventArgs = new BooleanPropertyChangedRoutedEventArgs(Ribbon.IsCollapsedChangedEvent, (bool)e.OldValue, (bool)e.NewValue);
			ribbon.RaiseEvent(eventArgs);
		}

		/// <devdoc>
		/// Called when the Ribbon's IsMinimizedChanged routed event occurs.
		/// </devdoc>
		private static void OnIsMinimizedChangedEvent(object sender, BooleanPropertyChangedRoutedEventArgs e) {
			var ribbon = (Ribbon)sender;

			// Minimizing or restoring always closes an open backstage first, before the virtual
			// handler runs.
			if (ribbon.IsBackstageOpen) {
				ribbon.IsApplicationMenuOpen = false;
			}

			ribbon.OnIsMinimizedChanged(e);
		}

		private static void OnIsMinimizedPopupOpenPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;

			// Update selected tab
			ribbon.UpdateTabIsMinimized(ribbon.SelectedTab);
		}

		/// <summary>
		/// Called when the value of the <see cref="Ribbon.IsMinimized"/> dependency property has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnIsMinimizedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;

			// Update selected tab
			ribbon.UpdateTabIsMinimized(ribbon.SelectedTab);
			ribbon.IsMinimizedPopupOpen = false;

			// Raise the event
			var eventArgs = new BooleanPropertyChangedRoutedEventArgs(Ribbon.IsMinimizedChangedEvent, (bool)e.OldValue, (bool)e.NewValue);
			ribbon.RaiseEvent(eventArgs);
		}

		/// <summary>
		/// Called when the value of the <see cref="Ribbon.IsQuickAccessToolBarCustomizeButtonVisible"/> dependency property has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnIsQuickAccessToolBarCustomizeButtonVisiblePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			((Ribbon)obj).RaiseQuickAccessToolBarChangedEvent();

		/// <summary>
		/// Occurs when the element is laid out, rendered, and ready for interaction.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> that contains the event data.</param>
		private void OnLoaded(object sender, RoutedEventArgs e) {
			// Preload tab group variants, if requested
			if (IsTabGroupVariantPreloadingEnabled) {
				// ToArray takes a snapshot, because measuring variants could change the active tab
				// list while it is being iterated.
				foreach (var tab in activeTabs.ToArray()) {
					// If any group on the tab already has variants, they are all measured fully.
					// If none have variants, measurement is asked to create them lazily.
					var lazyVariantsNeeded = true;
					foreach (var group in tab.Items) {
						if (group.Variants.Count > 0) {
							lazyVariantsNeeded = false;
							break;
						}
					}

					foreach (var group in tab.Items) {
						group.MeasureVariants(lazyVariantsNeeded);
					}
				}
			}

			// Setup MenuMode, if trusted
			if (SecurityHelper.IsFullTrust) {
				SetupMenuMode();
			}
		}

		/// <summary>
		/// Handles the PreviewGotKeyboardFocus event for the containing window when an HwndSource child is focused.  This allows for .NET 3.5 SP1 KeyTips to work with
		/// Host for Child/HwndHost scenarios (ex: Dockable Panels)
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="KeyboardFocusChangedEventArgs"/> that contains the event data.</param>
		private void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
			// While any ribbon popup is open, focus changes are left to the popup service.
			if (PopupControlService.Current.TopmostPopupAnchor is not null) {
				return;
			}

			// With no remembered element, focus arriving from a secondary window clears the focus
			// scope of the new target, so the ribbon does not restore stale focus there.
			if ((RibbonFocusManager.LastFocusedElement is null) && RibbonFocusManager.IsOnSecondaryWindow(this, e.OldFocus)) {
				RibbonFocusManager.ClearFocusScope(e.NewFocus as DependencyObject);
			}

			var oldFocus = e.OldFocus as DependencyObject;
			if (oldFocus is not null) {
				// Focus that came from outside this ribbon's focus scope is remembered as the
				// place to return to. Popup roots are skipped because that focus disappears when
				// the popup closes. The check uses the type name, as that root type is not public.
				if (System.Windows.Input.FocusManager.GetFocusScope(oldFocus) != this) {
					var root = VisualTreeHelperExtended.GetRoot(oldFocus);
					if ((root is not null) && (root.GetType().Name != "PopupRoot")) {
						RibbonFocusManager.LastFocusedElement = e.OldFocus;
					}
				}
			}

			// Menu mode is pushed at most once per focus entry. menuModeSource marks that the push
			// was done, and OnPreviewLostKeyboardFocus pops it.
			if (menuModeSource is null) {
				menuModeSource = PresentationSource.FromVisual(this);
				if (menuModeSource is not null) {
					InputManager.Current.PushMenuMode(menuModeSource);
				}
			}
		}

		/// <summary>
		/// Handles the PreviewLostKeyboardFocus event for the containing window.  This allows for .NET 3.5 SP1 KeyTips to work with
		/// Host for Child/HwndHost scenarios (ex: Dockable Panels)
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="KeyboardFocusChangedEventArgs"/> that contains the event data.</param>
		private void OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
			if (menuModeSource is not null) {
				// When focus leaves into an open popup, ownership of the pushed menu mode passes
				// to the popup service instead of being popped. The popup service must then pop
				// it.
				if (PopupControlService.Current.TopmostPopupAnchor is UIElement popup && popup.IsKeyboardFocusWithin) {
					// Transfer the menu mode source to the popup
					PopupControlService.Current.TransferMenuModeSource(menuModeSource);

					menuModeSource = null;
					return;
				} else {
					// Menu mode is popped only while the input manager still reports it, so an
					// already-ended menu mode is not popped again.
					if (menuModeSource is not null && InputManager.Current.IsInMenuMode) {
						InputManager.Current.PopMenuMode(menuModeSource);
					}

					menuModeSource = null;
				}
			}

			// Leaving the ribbon forgets the return-focus element, both after a handoff and after
			// a pop.
			RibbonFocusManager.LastFocusedElement = null;
		}

		/// <summary>
		/// Occurs when the quick access toolbar items collection has changed.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
		private void OnQuickAccessToolBarItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
			// Only a toolbar drawn Above inside a ribbon window affects the title bar layout, so
			// other locations raise nothing.
			if (QuickAccessToolBarLocation == QuickAccessToolBarLocation.Above && IsHostedInRibbonWindow) {
				// The notice is deferred to DataBind priority, so several quick changes such as a
				// full deserialize settle before the title bar rearranges.
				Dispatcher.BeginInvoke(
					DispatcherPriority.DataBind,
					(DispatcherOperationCallback)delegate (object d) {
						RaiseQuickAccessToolBarChangedEvent();
						return null;
					},
					null
				);
			}
		}
		
		/// <summary>
		/// Called when the Ribbon's QuickAccessToolBarLocationChanged routed event occurs.
		/// </summary>
		private static void OnQuickAccessToolBarLocationChangedEvent(object sender, RoutedEventArgs e) => ((Ribbon)sender).OnQuickAccessToolBarLocationChanged(e);

		/// <summary>
		/// Called when the value of the <see cref="Ribbon.QuickAccessToolBarLocation"/> dependency property has changed.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnQuickAccessToolBarLocationPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)d;

			// Raise the event
			ribbon.RaiseQuickAccessToolBarChangedEvent();
			ribbon.RaiseEvent(new RoutedEventArgs(Ribbon.QuickAccessToolBarLocationChangedEvent, ribbon));
		}

		/// <summary>
		/// Called when the Ribbon's SelectedTabChanged routed event occurs.
		/// </summary>
		private static void OnSelectedTabChangedEvent(object sender, TabPropertyChangedRoutedEventArgs e) => ((Ribbon)sender).OnSelectedTabChanged(e);

		/// <summary>
		/// Called when the Ribbon's SelectedTabChanging routed event occurs.
		/// </summary>
		private static void OnSelectedTabChangingEvent(object sender, TabPropertyChangingRoutedEventArgs e) => ((Ribbon)sender).OnSelectedTabChanging(e);

		/// <summary>
		/// Called when the value of the <see cref="Ribbon.SelectedTab"/> dependency property has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnSelectedTabPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;

			// Without a template tab strip, only the change event is raised. Tab minimized state
			// and scrolling wait until a template exists.
			if (ribbon.TabStrip is not null) {
				var oldSelectedTab = (Tab?)e.OldValue;
				var newSelectedTab = (Tab?)e.NewValue;

				// Both tabs are updated: the old one gets its minimized state back and the new one
				// gets the current one.
				ribbon.UpdateTabIsMinimized(oldSelectedTab);
				ribbon.UpdateTabIsMinimized(newSelectedTab);

				ribbon.TabStrip.SelectedItem = newSelectedTab;

				if (newSelectedTab is not null) {
					newSelectedTab.BringIntoView();
				}

				// Scroll the groupPresenter into view on the new selected tab asynchronously because some things need to be done and layout updated before the SelectedTab.GroupScrollOffset is set.
				if (newSelectedTab is not null) {
					// The restore waits until after data binding. The presenter may not exist, or
					// may not have its layout yet, when the selection changes.
					ribbon.Dispatcher.BeginInvoke(
						DispatcherPriority.DataBind,
						(DispatcherOperationCallback)delegate (object d) {
							// The tab may have lost all its groups by the time this runs, so the
							// count is checked again.
							if (newSelectedTab is not null && newSelectedTab.Items.Count > 0) {
								if (ItemsControl.ItemsControlFromItemContainer(newSelectedTab.Items[0]) is Primitives.GroupPresenter selectedGroupPresenter) {
									selectedGroupPresenter.UpdateLayout();
									selectedGroupPresenter.ScrollTo(newSelectedTab.GroupScrollOffset);
								}
							}
							return null;
						},
						null
					);
				}
			}

			// Raise the event
			var eventArgs = new TabPropertyChangedRoutedEventArgs(Ribbon.SelectedTabChangedEvent, e.OldValue as Tab, e.NewValue as Tab);
			ribbon.RaiseEvent(eventArgs);
		}

		/// <summary>
		/// Occurs when the ribbon tabs collection has changed.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
		private void OnTabsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => BindTabs();

		/// <summary>
		/// Raises the QuickAccessToolBarChanged event.
		/// </summary>
		private void RaiseQuickAccessToolBarChangedEvent() => RaiseEvent(new RoutedEventArgs(Ribbon.QuickAccessToolBarChangedEvent, this));

		/// <summary>
		/// Sets up menu mode so keyboard focus works and AutomationFocus is maintained when a HwndSource child has focus/is focused.
		/// </summary>
		private void SetupMenuMode() {
			// Guards against subscribing the focus handlers twice when Loaded fires more than
			// once.
			if (isMenuModeSetup) {
				return;
			}
			isMenuModeSetup = true;

			// Acquire focus for the Active Accessibility thread for MenuMode support for both HwndSource AutomationFocus retention (F6) and keyboard focus retention
			// https://msdn.microsoft.com/en-us/library/hh108300.aspx
			if (!RibbonFocusManager.AcquireHwndFocusInMenuMode) {
				// Handle PreviewGotKeyboardFocus and PreviewLostKeyboardFocus for .NET 3.5 SP1 KeyTips
				// This is required to handle Host for Child/HwndHost scenarios.
				this.PreviewGotKeyboardFocus += this.OnPreviewGotKeyboardFocus;
				this.PreviewLostKeyboardFocus += this.OnPreviewLostKeyboardFocus;
			}
		}

		/// <summary>
		/// Gets the Ribbon's TabStrip.
		/// </summary>
		internal Primitives.TabStrip? TabStrip {
			// Resolved from the template on each access, unlike the cached tabStrip field set in
			// OnApplyTemplate.
			get => (Primitives.TabStrip?)GetTemplateChild(Ribbon.TabStripPartName);
		}

		/// <summary>
		/// Updates the ribbon for hosted or non-hosted environments
		/// </summary>
		internal void UpdateRibbonContainer() {
			// Outside full trust, the ribbon never claims a ribbon window.
			if (SecurityHelper.IsFullTrust) {
				UpdateRibbonWindowForNonHostedEnvironment();
			} else {
				IsHostedInRibbonWindow = false;
			}

			// Get ancestor window
			FrameworkElement? oldHostContainer = ((hostContainer is not null) && hostContainer.IsAlive) ? (FrameworkElement)hostContainer.Target : null;
			if (oldHostContainer is null) {
				hostContainer = null;
			}

			DependencyObject? currentObject = this;
			FrameworkElement? topMostFrameworkElement = null;
			// Walks to the top of the visual chain and keeps the last FrameworkElement seen. This
			// is usually the Window, or the root of a hosted tree.
			while (VisualTreeHelperExtended.IsVisual(currentObject)) {
				if (currentObject is FrameworkElement frameworkElement) {
					topMostFrameworkElement = frameworkElement;
				}

				currentObject = VisualTreeHelper.GetParent(currentObject);
			}
			// Handlers are rewired only when the root actually changed. Repeated calls, from both
			// template application and parent changes, do not stack subscriptions.
			if (oldHostContainer != topMostFrameworkElement) {
				if (oldHostContainer is not null) {
					if (oldHostContainer is Window window) {
						window.Deactivated -= this.hostContainer_Deactivated;
					}
					// The old root is detached before the new one is attached, so keys and mouse
					// input are never forwarded twice.
					oldHostContainer.PreviewKeyDown -= this.hostContainer_PreviewKeyDown;
					oldHostContainer.PreviewKeyUp -= this.hostContainer_PreviewKeyUp;
					oldHostContainer.PreviewMouseDown -= this.hostContainer_PreviewMouseDown;
					oldHostContainer.PreviewMouseMove -= this.hostContainer_PreviewMouseMove;
					oldHostContainer.PreviewMouseUp -= this.hostContainer_PreviewMouseUp;

					hostContainer = null;
				}

				if (topMostFrameworkElement is not null) {
					// The host is held weakly, so this ribbon does not keep a closed window alive.
					// Its handlers do keep the ribbon reachable from the host.
					hostContainer = new WeakReference(topMostFrameworkElement);

					if (topMostFrameworkElement is Window window) {
						window.Deactivated += this.hostContainer_Deactivated;
					}
					topMostFrameworkElement.PreviewKeyDown += this.hostContainer_PreviewKeyDown;
					topMostFrameworkElement.PreviewKeyUp += this.hostContainer_PreviewKeyUp;
					topMostFrameworkElement.PreviewMouseDown += this.hostContainer_PreviewMouseDown;
					topMostFrameworkElement.PreviewMouseMove += this.hostContainer_PreviewMouseMove;
					topMostFrameworkElement.PreviewMouseUp += this.hostContainer_PreviewMouseUp;
				}
			}
		}

		/// <summary>
		/// Update window property for non-hosted environments case.
		/// </summary>
		private void UpdateRibbonWindowForNonHostedEnvironment() {
			var ribbonWindow = GetContainingRibbonWindow();
			if (ribbonWindow is not null) {
				// The window is told which ribbon it hosts, and the read-only hosted flag is set
				// to match.
				ribbonWindow.Ribbon = this;
				IsHostedInRibbonWindow = true;
			} else {
				IsHostedInRibbonWindow = false;
			}
		}

		/// <summary>
		/// Update the tab's minimized property value.
		/// </summary>
		/// <param name="tab">The child tab with which to update IsMinimized.</param>
		private void UpdateTabIsMinimized(Tab? tab) {
			if (tab is not null) {
				// The tab shows as minimized only while the ribbon is minimized and its popup is
				// closed. An open popup shows the tab's full content.
				tab.IsMinimized = IsMinimized && !IsMinimizedPopupOpen;
			}
		}

		/// <summary>
		/// Gets the collection of active ribbon tabs.
		/// </summary>
		public ReadOnlyObservableCollection<Tab> ActiveTabs => activeTabs;

		/// <summary>
		/// Gets or sets the application button image source.
		/// </summary>
		public ImageSource? ApplicationButtonImageSource {
			get => (ImageSource?)GetValue(Ribbon.ApplicationButtonImageSourceProperty);
			set => SetValue(Ribbon.ApplicationButtonImageSourceProperty, value);
		}

		/// <summary>
		/// Gets or sets the application button label (used if image source is not set).
		/// </summary>
		[Localizability(LocalizationCategory.Label)]
		public string ApplicationButtonLabel {
			get => (string)(GetValue(Ribbon.ApplicationButtonLabelProperty))!;
			set => SetValue(Ribbon.ApplicationButtonLabelProperty, value);
		}

		/// <devdoc>
		/// Gets or sets the application button screen tip description.
		/// </devdoc>
		public object? ApplicationButtonScreenTipDescription {
			get => GetValue(Ribbon.ApplicationButtonScreenTipDescriptionProperty);
			set => SetValue(Ribbon.ApplicationButtonScreenTipDescriptionProperty, value);
		}

		/// <devdoc>
		/// Gets or sets the application button screen tip footer.
		/// </devdoc>
		public object? ApplicationButtonScreenTipFooter {
			get => GetValue(Ribbon.ApplicationButtonScreenTipFooterProperty);
			set => SetValue(Ribbon.ApplicationButtonScreenTipFooterProperty, value);
		}

		/// <devdoc>
		/// Gets or sets the application button screen tip help Uri.
		/// </devdoc>
		public Uri? ApplicationButtonScreenTipHelpUri {
			get => (Uri?)GetValue(Ribbon.ApplicationButtonScreenTipHelpUriProperty);
			set => SetValue(Ribbon.ApplicationButtonScreenTipHelpUriProperty, value);
		}

		/// <devdoc>
		/// Gets or sets the application button screen tip header.
		/// </devdoc>
		public object? ApplicationButtonScreenTipHeader {
			get => GetValue(Ribbon.ApplicationButtonScreenTipHeaderProperty);
			set => SetValue(Ribbon.ApplicationButtonScreenTipHeaderProperty, value);
		}

		/// <devdoc>
		/// Gets or sets the application button screen tip image source.
		/// </devdoc>
		public ImageSource? ApplicationButtonScreenTipImageSource {
			get => (ImageSource?)GetValue(Ribbon.ApplicationButtonScreenTipImageSourceProperty);
			set => SetValue(Ribbon.ApplicationButtonScreenTipImageSourceProperty, value);
		}

		/// <devdoc>
		/// Gets or sets the ribbon's root <see cref="Backstage"/>.
		/// </devdoc>
		public FrameworkElement? ApplicationMenu {
			get => (FrameworkElement?)GetValue(Ribbon.ApplicationMenuProperty);
			set => SetValue(Ribbon.ApplicationMenuProperty, value);
		}

		/// <summary>
		/// When overridden in a derived class, implements the actual arrangement.
		/// </summary>
		/// <param name="arrangeBounds">The final area within the parent that the object should use to arrange itself and its children.</param>
		/// <returns>The size that is actually used after the arrange is complete.</returns>
		protected override Size ArrangeOverride(Size arrangeBounds) =>
			base.ArrangeOverride(arrangeBounds);

		/// <summary>
		/// Gets or sets the collapse threshold size.
		/// </summary>
		public Size CollapseThresholdSize {
			get => (Size)GetValue(Ribbon.CollapseThresholdSizeProperty);
			set => SetValue(Ribbon.CollapseThresholdSizeProperty, value);
		}

		/// <summary>
		/// Gets the collection of available contextual tab groups.
		/// </summary>
		public ContextualTabGroupCollection ContextualTabGroups {
			get {
				if (contextualTabGroups is null) {
					// Created on first access, and each change rebinds the active tabs. Adding or
					// removing a group immediately updates what the tab strip shows.
					contextualTabGroups = new ContextualTabGroupCollection(this);
					contextualTabGroups.CollectionChanged += this.OnContextualTabGroupsCollectionChanged;
				}
				return contextualTabGroups;
			}
		}

		/// <summary>
		/// Creates a new context menu.
		/// </summary>
		/// <param name="element">The element requesting a context menu.</param>
		/// <returns>A new <see cref="System.Windows.Controls.ContextMenu"/>.</returns>
		protected internal virtual System.Windows.Controls.ContextMenu? CreateContextMenu(FrameworkElement? element) {
			if (element != null) {
				// Returns null when there are no entries, so the element shows no empty context
				// menu.
				object?[]? menuItems = this.GetContextMenuItems(element);
				if ((menuItems != null) && (menuItems.Length > 0)) {
					var contextMenu = new Controls.ContextMenu();

					// Input gesture text is hidden on every item of ribbon context menus.
					Controls.Menu.SetIsMenuItemInputGestureTextVisible(contextMenu, false);
					foreach (object? menuItem in menuItems) {
						contextMenu.Items.Add(menuItem);
					}

					return contextMenu;
				}
			}

			return null;
		}

		/// <summary>
		/// Deserializes the items in the QuickAccessToolBarItems
		/// </summary>
		/// <param name="xml">The xml with quick access toolbar settings to deserialize.</param>
		/// <returns>An array of exceptions representing errors.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public ICollection<Exception> DeserializeQuickAccessToolBarItems(string xml) {
			var errorList = new List<Exception>();

			var paths = new RibbonControlPathList();
			// The whole XML is parsed before the toolbar is touched. A parse failure throws out of
			// this method and leaves the current items in place.
			paths.Deserialize(xml);

			// Create missing Ribbon control instances
			this.QuickAccessToolBarItems.BeginUpdate();
			try {
				// Reset the QAT
				for (int i = this.QuickAccessToolBarItems.Count - 1; i >= 0; i--) {
					UI.CloneService.DisposeClone(this.QuickAccessToolBarItems[i]);
					this.QuickAccessToolBarItems.RemoveAt(i);
				}

				foreach (RibbonControlPath path in paths) {
					// A path with one separator item restores a new separator. Separators are not
					// looked up in the ribbon.
					if ((path.Count == 1) && (path[0].Type == typeof(Controls.Separator))) {
						// Handle separator
						this.QuickAccessToolBarItems.Add(new Controls.Separator() as UIElement);
					} else {
						// Each path fails on its own. Its exception is collected and the remaining
						// paths are still restored, so the result is a partial toolbar plus a list
						// of errors.
						try {
							// Get the specified element and clone it, if necessary, and add it to the QAT
							var control = path.GetControl(this) as UIElement;
							if (control != null) {
								// Paths that lead to a clone source are cloned again, and only if
								// cloning is allowed. Other paths add the found control itself.
								if (path.IsPathToCloneSource) {
									if (UI.CloneService.CanCloneToQuickAccessToolBar(control)) {
										var cloneControl = UI.CloneService.CreateClone(control) as UIElement;
										if (cloneControl != null) {
											this.QuickAccessToolBarItems.Add(cloneControl);
										}
									}
								} else {
									this.QuickAccessToolBarItems.Add(control);
								}
							}
						} catch (Exception ex) {
							errorList.Add(ex);
						}
					}
				}
			} finally {
				this.QuickAccessToolBarItems.EndUpdate();
			}

			return errorList;
		}

		/// <summary>
		/// Returns the ancestor <see cref="Ribbon"/> for the current context.
		/// </summary>
		/// <param name="element">The element for which to find the ancestor.</param>
		/// <returns>The ancestor <see cref="Ribbon"/> for the current context.</returns>
		public static Ribbon? GetAncestorRibbon(UIElement? element) {
			DependencyObject? current = element;
			while (current is not null) {
				// Checks, in order, the element itself, its templated parent, and a quick access
				// toolbar's owning ribbon, at each step up.
				var ribbon = current as Ribbon;
				if (ribbon is not null) {
					return ribbon;
				}

				var fe = current as FrameworkElement;
				if (fe is not null) {
					ribbon = fe.TemplatedParent as Ribbon;
					if (ribbon is not null) {
						return ribbon;
					}

					var toolBar = fe as QuickAccessToolBar;
					if (toolBar is not null) {
						return toolBar.Ribbon;
					}
				}

				// Walk up the logical tree
				current = LogicalTreeHelper.GetParent(current);

				// Additionally, check visuals if not found in logical tree
				if ((current is null) && (fe is not null)) {
					current = VisualTreeHelper.GetParent(fe);
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a clip path for the layout system.
		/// </summary>
		/// <param name="layoutSlotSize">The size of the part of the element that does visual presentation.</param>
		/// <returns>Returns a Geometry value, or null if no clipping region is set.</returns>
		protected override Geometry? GetLayoutClip(Size layoutSlotSize) {
			// Clipping applies only when ClipToBounds is set, so popups and overhang can draw
			// outside the ribbon otherwise.
			if (this.ClipToBounds) {
				return base.GetLayoutClip(layoutSlotSize);
			}
			return null;
		}

		/// <devdoc>
		/// Gets or sets whether the ApplicationButton is visible.
		/// </devdoc>
		public bool IsApplicationButtonVisible {
			get => (bool)GetValue(Ribbon.IsApplicationButtonVisibleProperty);
			set => SetValue(Ribbon.IsApplicationButtonVisibleProperty, value);
		}

		/// <summary>
		/// Gets or sets whether the application menu is open.
		/// </summary>
		public bool IsApplicationMenuOpen {
			get => (bool)this.GetValue(Ribbon.IsApplicationMenuOpenProperty);
			set => this.SetValue(Ribbon.IsApplicationMenuOpenProperty, value);
		}

		/// <devdoc>
		/// Gets or sets whether the ribbon is collapsed.
		/// </devdoc>
		public bool IsCollapsed {
			get => (bool)GetValue(Ribbon.IsCollapsedProperty);
			set => SetValue(Ribbon.IsCollapsedProperty, value);
		}

		/// <summary>
		/// Gets or sets whether the ribbon can collapse.
		/// </summary>
		public bool IsCollapsible {
			get => (bool)GetValue(Ribbon.IsCollapsibleProperty);
			set => SetValue(Ribbon.IsCollapsibleProperty, value);
		}

		/// <summary>
		/// Gets or sets whether the Customize QuickAccessToolBar menu item is visible on the QAT's drop-down menu.
		/// </summary>
		public bool IsCustomizeQuickAccessToolBarMenuItemVisible {
			get => (bool)this.GetValue(Ribbon.IsCustomizeQuickAccessToolBarMenuItemVisibleProperty);
			set => this.SetValue(Ribbon.IsCustomizeQuickAccessToolBarMenuItemVisibleProperty, value);
		}

		/// <summary>
		/// Gets whether the ribbon is hosted in a RibbonWindow.
		/// </summary>
		public bool IsHostedInRibbonWindow {
			get => (bool)GetValue(Ribbon.IsHostedInRibbonWindowProperty);
			private set => SetValue(Ribbon.IsHostedInRibbonWindowPropertyKey, value);
		}

		/// <devdoc>
		/// Gets or sets whether the ribbon should blur the keyboard focus the when the containing window is deactivated.
		/// </devdoc>
		public bool IsKeyboardFocusBlurredOnWindowDeactivation {
			get => (bool)GetValue(Ribbon.IsKeyboardFocusBlurredOnWindowDeactivationProperty);
			set => SetValue(Ribbon.IsKeyboardFocusBlurredOnWindowDeactivationProperty, value);
		}

		/// <summary>
		/// Gets or sets whether KeyTip mode is active.
		/// </summary>
		public bool IsKeyTipModeActive {
			get => (bool)GetValue(Ribbon.IsKeyTipModeActiveProperty);
			internal set => SetValue(Ribbon.IsKeyTipModeActiveProperty, value);
		}

		/// <devdoc>
		/// Gets or sets whether the ribbon can be minimized.
		/// </devdoc>
		public bool IsMinimizable {
			get => (bool)GetValue(Ribbon.IsMinimizableProperty);
			set => SetValue(Ribbon.IsMinimizableProperty, value);
		}
		
		/// <summary>
		/// Gets or sets whether the ribbon is minimized.
		/// </summary>
		public bool IsMinimized {
			get => (bool)GetValue(Ribbon.IsMinimizedProperty);
			set => SetValue(Ribbon.IsMinimizedProperty, value);
		}

		/// <summary>
		/// Gets or sets whether the selected tab popup is open.
		/// </summary>
		public bool IsMinimizedPopupOpen {
			get => (bool)GetValue(Ribbon.IsMinimizedPopupOpenProperty);
			internal set => SetValue(Ribbon.IsMinimizedPopupOpenProperty, value);
		}

		/// <devdoc>
		/// Gets or sets whether the user can customize the QuickAccessToolBar.
		/// </devdoc>
		public bool IsQuickAccessToolBarCustomizationEnabled {
			get => (bool)GetValue(Ribbon.IsQuickAccessToolBarCustomizationEnabledProperty);
			set => SetValue(Ribbon.IsQuickAccessToolBarCustomizationEnabledProperty, value);
		}

		/// <devdoc>
		/// Gets or sets whether the QuickAccessToolBar's customize button is visible.
		/// </devdoc>
		public bool IsQuickAccessToolBarCustomizeButtonVisible {
			get => (bool)GetValue(Ribbon.IsQuickAccessToolBarCustomizeButtonVisibleProperty);
			set => SetValue(Ribbon.IsQuickAccessToolBarCustomizeButtonVisibleProperty, value);
		}

		/// <devdoc>
		/// Gets whether the ribbon's containing RibbonWindow is maximized.  If the ribbon is not hosted in a RibbonWindow, this is always false.
		/// </devdoc>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsRibbonWindowMaximized {
			get => (bool)GetValue(Ribbon.IsRibbonWindowMaximizedProperty);
			internal set => SetValue(Ribbon.IsRibbonWindowMaximizedPropertyKey, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether preloading is enabled for tab group variants.
		/// </summary>
		public bool IsTabGroupVariantPreloadingEnabled {
			get => (bool)GetValue(Ribbon.IsTabGroupVariantPreloadingEnabledProperty);
			set => SetValue(Ribbon.IsTabGroupVariantPreloadingEnabledProperty, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the toggle minimization button is visible.
		/// </summary>
		public bool IsToggleMinimizationButtonVisible {
			get => (bool)GetValue(Ribbon.IsToggleMinimizationButtonVisibleProperty);
			set => SetValue(Ribbon.IsToggleMinimizationButtonVisibleProperty, value);
		}

		/// <devdoc>
		/// Gets or sets whether the ribbon is active.
		/// </devdoc>
		public bool IsWindowActive {
			get => (bool)GetValue(Ribbon.IsWindowActiveProperty);
			set => SetValue(Ribbon.IsWindowActiveProperty, value);
		}

		/// <summary>
		/// Gets or sets the KeyTip modes that are valid.
		/// </summary>
		public KeyTipModeShortcuts KeyTipModeShortcuts {
			get => (KeyTipModeShortcuts)GetValue(Ribbon.KeyTipModeShortcutsProperty);
			set => SetValue(Ribbon.KeyTipModeShortcutsProperty, value);
		}

		/// <summary>
		/// Gets an enumerator for the logical child elements of the element.
		/// </summary>
		protected override IEnumerator? LogicalChildren {
			get {
				// The list is rebuilt on every enumeration from all child collections plus the
				// application menu. An empty set gives null instead of an empty enumerator.
				var arrayList = new ArrayList();
				arrayList.AddRange(this.ContextualTabGroups);
				arrayList.AddRange(this.QuickAccessToolBarCommonItems);
				arrayList.AddRange(this.QuickAccessToolBarItems);
				arrayList.AddRange(this.TabPanelItems);
				arrayList.AddRange(this.Tabs);
				if (this.ApplicationMenu != null) {
					arrayList.Add(this.ApplicationMenu);
				}
				return arrayList.Count > 0 ? arrayList.GetEnumerator() : null;
			}
		}

		/// <summary>
		/// Measures the ribbon and updates its collapsed state against the collapse threshold size.
		/// </summary>
		/// <param name="availableSize">The available size that this element can give to child elements.</param>
		/// <returns>The size that this element determines it needs during layout.</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Controls.TextBlock.set_Text(System.String)")]
		protected override Size MeasureOverride(Size availableSize) {
			// Check for collapsing
			var willCollapseAtRunTime = false;
			// No collapse decision is made while the application menu is open or the window is
			// minimized, because the small size then does not reflect the real layout. Browser
			// hosting has no window state, so it skips the minimized check.
			if (IsCollapsible && !IsApplicationMenuOpen && (BrowserInteropHelper.IsBrowserHosted || !IsWindowMinimized)) {
				// Either dimension below its threshold collapses. With the default 300 x 250, a
				// size of 280 x 400 collapses and 320 x 240 also collapses.
				willCollapseAtRunTime = (availableSize.Width < CollapseThresholdSize.Width) || (availableSize.Height < CollapseThresholdSize.Height);

				if (DesignerProperties.GetIsInDesignMode(this)) {
					// At design time, the warning adorner is rebuilt only when the predicted state
					// flips, not on every measure. IsCollapsed is never set at design time.
					if (flags.GetFlag(Flags.WillCollapseAtRunTime) != willCollapseAtRunTime) {
						var adornerLayer = AdornerLayer.GetAdornerLayer(this);
						if (adornerLayer is not null) {
							if (collapseWarningAdorner is not null) {
								adornerLayer.Remove(collapseWarningAdorner);
								collapseWarningAdorner = null;
							}

							if (willCollapseAtRunTime) {
								var adorner = new Border();
								adorner.Background = new SolidColorBrush(Color.FromArgb(224, 255, 252, 213));
								adorner.BorderBrush = Brushes.Black;
								adorner.BorderThickness = new Thickness(1);
								adorner.CornerRadius = new CornerRadius(2);
								adorner.HorizontalAlignment = HorizontalAlignment.Stretch;
								adorner.Margin = new Thickness(30, 5, 30, 0);
								adorner.Padding = new Thickness(3);
								adorner.VerticalAlignment = VerticalAlignment.Top;

								var textBlock = new TextBlock() {
									Foreground = Brushes.Black,
									Text = "Warning: The Ribbon is currently sized smaller than its collapse threshold and will collapse at run-time unless its size is changed.  Please see the Ribbon's Troubleshooting documentation topic for more info.",
									TextWrapping = TextWrapping.Wrap,
								};

								adorner.Child = textBlock;

								collapseWarningAdorner = new WarningAdorner(this, adorner);
								adornerLayer.Add(collapseWarningAdorner);
							}
						}
					}
				} else {
					// IsCollapsed is reassigned on every qualifying measure. The dependency
					// property raises IsCollapsedChanged only on an actual change.
					IsCollapsed = willCollapseAtRunTime;
				}
			}

			// The flag is stored even when the checks above were skipped. In that case it is
			// false, so the next qualifying measure sees a flip.
			flags.SetFlag(Flags.WillCollapseAtRunTime, willCollapseAtRunTime);
			return base.MeasureOverride(availableSize);
		}

		/// <summary>
		/// Called when the Ribbon's ApplicationButtonMouseDoubleClick routed event occurs.
		/// </summary>
		protected virtual void OnApplicationButtonMouseDoubleClick(CancelRoutedEventArgs e) { }

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Clear the minimized popup child's margin when browser hosted
			if (BrowserInteropHelper.IsBrowserHosted && (this as Primitives.IPopupAnchor).Popup is not null && (this as Primitives.IPopupAnchor).Popup.Child is FrameworkElement frameworkElement) {
				frameworkElement.Margin = new Thickness(0);
			}

			// The selection is captured before the template parts are read, so it can be restored
			// if template application changed it.
			Tab? selectedTab = SelectedTab;

			// Get references to template parts
			if (TabStrip is not null) {
				tabStrip = TabStrip;
				tabStrip.ItemsSource = activeTabsCore;
			}

			// Force selection to not be null
			if ((activeTabsCore is not null) && (activeTabsCore.Count > 0)) {
				// At design time the first tab is always shown. At run time the earlier selection
				// is put back, or only pushed to the tab strip if the property already holds it.
				if (DesignerProperties.GetIsInDesignMode(this)) {
					SelectedTab = activeTabsCore[0];
				} else if (SelectedTab != selectedTab) {
					SelectedTab = selectedTab;
				} else if ((tabStrip is not null) && (tabStrip.SelectedItem != selectedTab) && activeTabsCore.Contains(selectedTab!)) {
					tabStrip.SelectedItem = selectedTab;
				}
			}

			// Called here as well as on visual parent changes, because template application can be
			// the first point at which the window ancestry is known.
			UpdateRibbonContainer();
		}

		/// <summary>
		/// Returns a System.Windows.Automation.Peers.AutomationPeer for use by the Silverlight automation infrastructure.
		/// </summary>
		/// <returns>A System.Windows.Automation.Peers.AutomationPeer for the Ribbon object.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonAutomationPeer(this);

		/// <summary>
		/// Called when the Ribbon's IsApplicationMenuOpenChanged routed event occurs.
		/// </summary>
		protected virtual void OnIsApplicationMenuOpenChanged(BooleanPropertyChangedRoutedEventArgs e) { }

		/// <summary>
		/// Called when the Ribbon's IsCollapsedChanged routed event occurs.
		/// </summary>
		protected virtual void OnIsCollapsedChanged(BooleanPropertyChangedRoutedEventArgs e) { }

		/// <summary>
		/// Called before the IsKeyboardFocusWithinChanged event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) {
			base.OnIsKeyboardFocusWithinChanged(e);

			// Key tip mode stops when focus leaves the ribbon, unless focus moved into the open
			// backstage, which continues key tip navigation.
			if (e.NewValue.Equals(false)) {
				if (!IsBackstageOpen || !((UIElement?)ApplicationMenu).IsKeyboardFocusWithin) {
					KeyTipService.Current.StopKeyTipMode(false);
				}
			}
		}

		/// <summary>
		/// Called when the Ribbon's IsMinimizedChanged routed event occurs.
		/// </summary>
		protected virtual void OnIsMinimizedChanged(BooleanPropertyChangedRoutedEventArgs e) { }

		/// <summary>
		/// Invoked when an unhandled <see cref="ButtonBase.KeyDown"/> attached event reaches an element in its route that is derived from this class. 
		/// Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (e is null) {
				throw new ArgumentNullException(nameof(e));
			}

			base.OnKeyDown(e);

			if (!e.Handled) {
				switch (e.Key) {
					case Key.Tab:
						switch (Keyboard.Modifiers) {
							case ModifierKeys.None:
								// Tab and Shift+Tab at the ribbon's focus edge move into the title
								// bar toolbar, forming one loop with it. With no toolbar visible
								// there, focus cycles inside the ribbon.
								if (IsQuickAccessToolBarVisibleAboveInTitleBar && VisualTreeHelperExtended.IsAtFocusEdgeWithin(this, FocusNavigationDirection.Next)) {
									e.Handled = MoveFocusToExternalQuickAccessToolBar(true);
								}
								break;

							case ModifierKeys.Shift:
								if (IsQuickAccessToolBarVisibleAboveInTitleBar && VisualTreeHelperExtended.IsAtFocusEdgeWithin(this, FocusNavigationDirection.Previous)) {
									e.Handled = MoveFocusToExternalQuickAccessToolBar(false);
								}
								break;
						}
						break;

					case Key.Escape:
						// Escape outside key tip mode drops keyboard focus from the ribbon. In key
						// tip mode, Escape is left to the key tip service.
						if (!IsKeyTipModeActive && IsKeyboardFocusWithin) {
							Keyboard.Focus(null);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="ButtonBase.MouseWheel"/> attached event reaches an element in its route that is derived from this class. 
		/// Implement this method to add class handling for this event. 
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Input.MouseWheelEventArgs"/> that contains the event data.</param>
		protected override void OnMouseWheel(MouseWheelEventArgs e) {
			if (e is null) {
				throw new ArgumentNullException(nameof(e));
			}

			base.OnMouseWheel(e);

			// Wheel tab switching works only while the ribbon has no keyboard focus and the
			// application menu is closed, so scrolling inside focused controls is not hijacked.
			if (!e.Handled && (activeTabsCore is not null) && !IsKeyboardFocusWithin && !IsApplicationMenuOpen) {
				if (tabStrip is not null) {
					var tabIndex = tabStrip.SelectedIndex;
					// Wheel down moves to the next enabled tab to the right, and wheel up to the
					// previous one. Disabled tabs are skipped, and at either end nothing happens.
					// Selection goes through the tab's click, so minimized popup handling still
					// applies.
					if (e.Delta < 0) {
						while (++tabIndex < activeTabsCore.Count) {
							if (activeTabsCore[tabIndex].IsEnabled) {
								activeTabsCore[tabIndex].RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Unknown));
								break;
							}
						}
					} else if (e.Delta > 0) {
						while (--tabIndex >= 0) {
							if (activeTabsCore[tabIndex].IsEnabled) {
								activeTabsCore[tabIndex].RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Unknown));
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called when the Ribbon's QuickAccessToolBarLocationChanged routed event occurs.
		/// </summary>
		protected virtual void OnQuickAccessToolBarLocationChanged(RoutedEventArgs e) { }

		/// <summary>
		/// Called when the value of the <see cref="FrameworkElement.RenderSize"/> dependency property has changed.
		/// </summary>
		/// <param name="sizeInfo">A <see cref="SizeChangedInfo"/> that contains the old and new sizes of the element.</param>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
			base.OnRenderSizeChanged(sizeInfo);

			if (sizeInfo is not null) {
				// Size changes under 3 units in both dimensions keep key tips shown. A change of 3
				// or more in width or height ends key tip mode, because tip positions would be
				// stale.
				if ((Math.Abs(sizeInfo.NewSize.Width - sizeInfo.PreviousSize.Width) >= 3) || (Math.Abs(sizeInfo.NewSize.Height - sizeInfo.PreviousSize.Height) >= 3)) {
					KeyTipService.Current.StopKeyTipMode(true);
				}
			}
		}

		/// <summary>
		/// Called when the Ribbon's SelectedTabChanged routed event occurs.
		/// </summary>
		protected virtual void OnSelectedTabChanged(TabPropertyChangedRoutedEventArgs e) { }

		/// <summary>
		/// Called when the Ribbon's SelectedTabChanging routed event occurs.
		/// </summary>
		protected virtual void OnSelectedTabChanging(TabPropertyChangingRoutedEventArgs e) { }

		/// <summary>
		/// Invoked just before the parent of this element in the element tree is changed. 
		/// Multiple properties that relate to tree state change when a new parent is assigned or removed, including <see cref="UIElement.IsEnabled"/>, inheritance context and the forwarding of certain events. 
		/// Overrides of this method can override tree-related state and provide additional control over how changes to the tree are determined to be valid or not. 
		/// </summary>
		/// <param name="oldParent">
		/// A reference to the old parent element, which is about to be replaced with a new parent. 
		/// This value is obtained by clients either from this callback or as a result of using <see cref="VisualTreeHelper.GetParent"/>.
		/// </param>
		protected override void OnVisualParentChanged(DependencyObject? oldParent) {
			base.OnVisualParentChanged(oldParent);
			UpdateRibbonContainer();
		}
		/// <summary>
		/// Gets the collection of "common" commands that should appear in the QuickAccessToolBar's drop-down menu.  You may add items to this collection either from Xaml or using business logic.
		/// </summary>
		/// <remarks>These items will also share the same data context as the Ribbon.</remarks>
		public RibbonControlCollection<UIElement> QuickAccessToolBarCommonItems {
			get {
				if (quickAccessToolBarCommonItems is null) {
					// Common items get a menu item context, while toolbar items get a toolbar item
					// context. The same control type can therefore render differently in each.
					quickAccessToolBarCommonItems = new RibbonControlCollection<UIElement>(this, ControlContext.MenuItem, VariantSize.Small);
				}
				return quickAccessToolBarCommonItems;
			}
		}

		/// <summary>
		/// Gets the collection of items in the QuickAccessToolBar.
		/// </summary>
		/// <remarks>These items will also share the same data context as the Ribbon.</remarks>
		public RibbonControlCollection<UIElement> QuickAccessToolBarItems {
			get {
				if (quickAccessToolBarItems is null) {
					quickAccessToolBarItems = new RibbonControlCollection<UIElement>(this, ControlContext.QuickAccessToolBarItem, VariantSize.Small);
					// Only the toolbar items collection notifies the title bar. Changes to common
					// items do not change the toolbar's layout.
					quickAccessToolBarItems.CollectionChanged += this.OnQuickAccessToolBarItemsCollectionChanged;
				}
				return quickAccessToolBarItems;
			}
		}

		/// <summary>
		/// Gets or sets the QuickAccessToolBar location.
		/// </summary>
		public QuickAccessToolBarLocation QuickAccessToolBarLocation {
			get => (QuickAccessToolBarLocation)GetValue(Ribbon.QuickAccessToolBarLocationProperty);
			set => SetValue(Ribbon.QuickAccessToolBarLocationProperty, value);
		}

		/// <summary>
		/// Gets or sets the selected <see cref="Tab"/>.
		/// </summary>
		public Tab? SelectedTab {
			get => (Tab?)GetValue(Ribbon.SelectedTabProperty);
			set => SetValue(Ribbon.SelectedTabProperty, value);
		}

		/// <summary>
		/// Serializes the items in the QuickAccessToolBar.
		/// </summary>
		/// <returns>The serialized xml.</returns>
		public string SerializeQuickAccessToolBarItems() {
			var paths = new RibbonControlPathList();
			foreach (UIElement control in this.QuickAccessToolBarItems) {
				// Separators are saved as a one-item path, which
				// DeserializeQuickAccessToolBarItems recognises.
				if (control is Controls.Separator) {
					var path = new RibbonControlPath();
					path.Add(new RibbonControlPathItem(control));
					paths.Add(path);
				} else {
					// Clones are saved as the path to their source, so restoring clones the source
					// again. A clone whose source has no path is dropped from the output.
					DependencyObject? cloneSource = UI.CloneService.GetCloneSource(control);
					if (cloneSource != null) {
						RibbonControlPath? path = RibbonControlPath.GetPath(cloneSource);
						if (path != null) {
							paths.Add(path);
						}
					} else {
						var path = new RibbonControlPath();
						var item = new RibbonControlPathItem();
						// A non-clone is stored as an instance path item, which points at the
						// control itself.
						item.Instance = control;
						path.Add(item);
						paths.Add(path);
					}
				}
			}

			return paths.Serialize();
		}

		/// <summary>
		/// Gets the collection of items for the ribbon's tab panel.
		/// </summary>
		public RibbonControlCollection<UIElement> TabPanelItems {
			get {
				if (tabPanelItems is null) {
					tabPanelItems = new RibbonControlCollection<UIElement>(this, ControlContext.RibbonTabPanelItem, VariantSize.Small);
				}
				return tabPanelItems;
			}
		}

		/// <summary>
		/// Gets the collection of available ribbon tabs.
		/// </summary>
		public RibbonControlCollection<Tab> Tabs {
			get {
				if (tabs is null) {
					// Tabs are created on first access. Every change rebuilds the active tab list
					// through BindTabs.
					tabs = new RibbonControlCollection<Tab>(this, ControlContext.RibbonTab);
					tabs.CollectionChanged += this.OnTabsCollectionChanged;
				}
				return tabs;
			}
		}

		/// <summary>
		/// Gets or sets the frameworkElement which will contain the ribbon's content. If no value is provided, everything is contained within the application menu.
		/// </summary>
		public FrameworkElement? TargetContentContainer {
			get => (FrameworkElement?)GetValue(Ribbon.TargetContentContainerProperty);
			set => SetValue(Ribbon.TargetContentContainerProperty, value);
		}
		
		/// <summary>
		/// Encapsulates flags used to store boolean states against defined bits.
		/// </summary>
		private class FlagManager {

			private Flags flags;

			/// <summary>
			/// Gets whether the specified flag is set.
			/// </summary>
			/// <param name="flag">The flag.</param>
			/// <returns>Whether the specified flag is set.</returns>
			internal bool GetFlag(Flags flag) => ((flags & flag) == flag);

			/// <summary>
			/// Sets the specified flag to either <c>true</c> or <c>false</c>.
			/// </summary>
			/// <param name="flag">The flag.</param>
			/// <param name="set">True to set; otherwise, false if not set.</param>
			internal void SetFlag(Flags flag, bool set) {
				if (set) {
					flags |= flag;
				} else {
					flags &= ~flag;
				}
			}
		}

		/// <summary>
		/// Represents an adorner for the Ribbon indicating that it is too small to render at runtime.
		/// </summary>
		private class WarningAdorner : Adorner {

			private FrameworkElement childElement;

			/// <summary>
			/// Initializes a new instance of the <see cref="WarningAdorner"/> class.
			/// </summary>
			/// <param name="adornedElement">The element being adorned.</param>
			/// <param name="childElement">The element displayed by the adorner.</param>
			public WarningAdorner(UIElement adornedElement, FrameworkElement childElement) : base(adornedElement) {
				// The child is attached as a visual child directly, and the adorner ignores hit
				// testing so the designer can still click the ribbon beneath it.
				this.childElement = childElement;
				AddVisualChild(childElement);
				IsHitTestVisible = false;
			}

			/// <summary>
			/// When overridden in a derived class, returns the child at the specified index. 
			/// </summary>
			/// <param name="index">The zero-based index of the requested child element in the collection.</param>
			/// <returns>The requested child.</returns>
			protected override Visual GetVisualChild(int index) => this.childElement;

			/// <summary>
			/// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
			/// </summary>
			/// <param name="constraint">An upper limit <see cref="T:System.Windows.Size"/> that should not be exceeded.</param>
			/// <returns>The <see cref="T:System.Windows.Size"/> that represents the desired size of the element.</returns> 
			protected override Size MeasureOverride(Size constraint) {
				if (this.childElement != null) {
					this.childElement.Measure(constraint);
					return this.childElement.DesiredSize;
				}
				return new Size();
			}

			/// <summary>
			/// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class. 
			/// </summary>
			/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
			/// <returns>The actual size that is used after the element is arranged in layout.</returns> 
			protected override Size ArrangeOverride(Size finalSize) {
				if (this.childElement != null) {
					// The child fills the whole arranged area, starting at the adorner's origin.
					this.childElement.Arrange(new Rect(new Point(), finalSize));
				}

				return finalSize;
			}

			/// <summary>
			/// Gets the number of visual child elements within this element. 
			/// </summary>
			protected override int VisualChildrenCount {
				get {
					if (this.childElement == null)
						return 0;
					return 1;
				}
			}
		}

		/// <summary>
		/// Represents a collection of flags.
		/// </summary>
		[Flags]
		private enum Flags {

			/// <summary>
			/// A tab is in the process of being selected.
			/// </summary>
			IsSelectingTab = 0x0001,

			/// <summary>
			/// The ribbon will collapse at runtime.
			/// </summary>
			WillCollapseAtRunTime = 0x0004,

			/// <summary>
			/// The popup's left button's next up event should be ignored.
			/// </summary>
			PopupIgnoreNextLeftRelease = 0x0020,

			/// <summary>
			/// The popup's right button's next up event should be ignored.
			/// </summary>
			PopupIgnoreNextRightRelease = 0x0040,

			/// <summary>
			/// Tabs are being bound to the ribbon instance; selection is not assumed cleared during this time.
			/// </summary>
			IsBindingTabs = 0x0080,
		}
	}
}
#pragma warning restore IDE0107 // Use 'new' expression
