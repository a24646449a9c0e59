using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using QuaneniaSoftware;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Interop;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;


namespace QuaneniaSoftware.Windows.Controls.Ribbon
{
	/// <summary>
	/// Represents a window that has a ribbon on it.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling"), ToolboxItem(false)]
	[global::System.Windows.TemplatePart(Name = ApplicationIconPartName, Type = typeof(UIElement))]
	[global::System.Windows.TemplatePart(Name = TitleBarPartName, Type = typeof(Panel))]
	[global::System.Windows.TemplatePart(Name = TitleBarTextPartName, Type = typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.RibbonWindowTitleBarText))]
	public class RibbonWindow : Window
	{
		private const string ApplicationIconPartName = "PART_ApplicationIcon";
		private const string TitleBarPartName = "PART_TitleBar";
		private const string TitleBarButtonPanelPartName = "PART_TitleBarButtonPanel";
		private const string TitleBarTextPartName = "PART_TitleBarText";

		private UIElement ApplicationIcon => (UIElement)GetTemplateChild(ApplicationIconPartName);

		private Ribbon ribbon;

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static RibbonWindow() {
			// Read-only keys are kept private so only this class can set HasRibbon,
			// IsRibbonBackstageOpen and TitleBarViewModel. Callers see the public
			// DependencyProperty fields taken from these keys below.
			IsRibbonBackstageOpenPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsRibbonBackstageOpen), typeof(bool), typeof(RibbonWindow), new FrameworkPropertyMetadata(false));
			HasRibbonPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasRibbon), typeof(bool), typeof(RibbonWindow), new FrameworkPropertyMetadata(false));
			TitleBarViewModelPropertyKey = DependencyProperty.RegisterReadOnly(nameof(TitleBarViewModel), typeof(RibbonWindowTitleBarViewModel), typeof(RibbonWindow), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

			ApplicationNameProperty = DependencyProperty.Register(nameof(ApplicationName), typeof(string), typeof(RibbonWindow), new FrameworkPropertyMetadata(null, OnApplicationNamePropertyChanged));
			DocumentNameProperty = DependencyProperty.Register(nameof(DocumentName), typeof(string), typeof(RibbonWindow), new FrameworkPropertyMetadata(null, OnDocumentNamePropertyChanged));
			HasRibbonProperty = HasRibbonPropertyKey.DependencyProperty;
			IsMaximizeButtonVisibleProperty = DependencyProperty.Register(nameof(IsMaximizeButtonVisible), typeof(bool), typeof(RibbonWindow), new FrameworkPropertyMetadata(true, OnIsMaximizeButtonVisiblePropertyChanged));
			IsMinimizeButtonVisibleProperty = DependencyProperty.Register(nameof(IsMinimizeButtonVisible), typeof(bool), typeof(RibbonWindow), new FrameworkPropertyMetadata(true, OnIsMinimizeButtonVisiblePropertyChanged));
			IsRibbonBackstageOpenProperty = IsRibbonBackstageOpenPropertyKey.DependencyProperty;
			IsRibbonVisibleWithBackstageProperty = DependencyProperty.Register(nameof(IsRibbonVisibleWithBackstage), typeof(bool), typeof(RibbonWindow), new FrameworkPropertyMetadata(false, OnIsRibbonVisibleWithBackstagePropertyChanged));
			IsTitleBarVisibleProperty = DependencyProperty.Register(nameof(IsTitleBarVisible), typeof(bool), typeof(RibbonWindow), new FrameworkPropertyMetadata(true, OnIsTitleBarVisiblePropertyChanged));
			TitleBarHeaderTemplateProperty = DependencyProperty.Register(nameof(TitleBarHeaderTemplate), typeof(DataTemplate), typeof(RibbonWindow), new FrameworkPropertyMetadata(null, OnTitleBarHeaderTemplatePropertyChanged));
			TitleBarLeftContentTemplateProperty = DependencyProperty.Register(nameof(TitleBarLeftContentTemplate), typeof(DataTemplate), typeof(RibbonWindow), new FrameworkPropertyMetadata(null, OnTitleBarLeftContentTemplatePropertyChanged));
			TitleBarViewModelProperty = TitleBarViewModelPropertyKey.DependencyProperty;

			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonWindow), new FrameworkPropertyMetadata(typeof(RibbonWindow)));
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonWindow"/> class.
		/// </summary>
		public RibbonWindow() {
			// The view model is created before the chrome and the command binding, because the
			// name property-changed handlers write into it and would skip the update if it were
			// null.
			this.TitleBarViewModel = new RibbonWindowTitleBarViewModel();
			// These chrome settings center the title bar header and let the left content take up
			// to half of the overflow width (0.5). The Title-related properties below forward
			// their values to this chrome instance.
			var windowChrome = new WindowChrome {
				StyleKey = null,
				TitleBarHeaderAlignment = HorizontalAlignment.Center,
				TitleBarLeftContentMaxWidthOverflowPercentage = 0.5d,
			};
			WindowChrome.SetChrome(this, windowChrome);

			this.CommandBindings.Add(new CommandBinding(RibbonCommands.ToggleApplicationMenu, (System.Windows.Input.ExecutedRoutedEventHandler)this.OnToggleApplicationMenuExecute, (System.Windows.Input.CanExecuteRoutedEventHandler)this.OnToggleApplicationMenuCanExecute));
		}

		/// <summary>
		/// Identifies the <see cref="ApplicationName"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ApplicationNameProperty;
		/// <summary>
		/// Identifies the <see cref="DocumentName"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DocumentNameProperty;

		/// <summary>
		/// Identifies the <see cref="HasRibbon"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasRibbonProperty;
		private static readonly DependencyPropertyKey HasRibbonPropertyKey;
		/// <summary>
		/// Identifies the <see cref="IsMaximizeButtonVisible"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMaximizeButtonVisibleProperty;
		/// <summary>
		/// Identifies the <see cref="IsMinimizeButtonVisible"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMinimizeButtonVisibleProperty;
		/// <summary>
		/// Identifies the <see cref="IsRibbonBackstageOpen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsRibbonBackstageOpenProperty;
		private static readonly DependencyPropertyKey IsRibbonBackstageOpenPropertyKey;
		/// <summary>
		/// Identifies the <see cref="IsRibbonVisibleWithBackstage"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsRibbonVisibleWithBackstageProperty;
		/// <summary>
		/// Identifies the <see cref="IsTitleBarVisible"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsTitleBarVisibleProperty;
		/// <summary>
		/// Identifies the <see cref="TitleBarHeaderTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleBarHeaderTemplateProperty;
		/// <summary>
		/// Identifies the <see cref="TitleBarLeftContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleBarLeftContentTemplateProperty;
		/// <summary>
		/// Identifies the <see cref="TitleBarViewModel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleBarViewModelProperty;
		private static readonly DependencyPropertyKey TitleBarViewModelPropertyKey;

		/// <summary>
		/// Gets or sets the ribbon.
		/// </summary>
		internal Ribbon Ribbon {
			get => this.ribbon;
			set {
				if (this.ribbon == value)
					return;
				// Unhooking the old ribbon before replacing it stops a detached ribbon from still
				// driving this window's title bar and visibility. UpdateRibbonContainer is called
				// after the handlers are removed, so the old ribbon sees itself leave this window.
				if (this.ribbon != null) {
					this.ribbon.IsApplicationMenuOpenChanged -= this.OnRibbonIsApplicationMenuOpenChanged;
					this.ribbon.IsCollapsedChanged -= this.OnRibbonIsCollapsedChanged;
					this.ribbon.QuickAccessToolBarChanged -= this.OnRibbonQuickAccessToolBarChanged;
					this.ribbon.UpdateRibbonContainer();
				}
				this.ribbon = value;
				if (this.ribbon != null) {
					// Seeds the maximized state right away, because OnStateChanged only pushes it
					// when the window state later changes.
					this.ribbon.IsRibbonWindowMaximized = this.WindowState == WindowState.Maximized;
					this.ribbon.IsApplicationMenuOpenChanged += this.OnRibbonIsApplicationMenuOpenChanged;
					this.ribbon.IsCollapsedChanged += this.OnRibbonIsCollapsedChanged;
					this.ribbon.QuickAccessToolBarChanged += this.OnRibbonQuickAccessToolBarChanged;
				}

				// HasRibbon, the backstage flag and the view model's ribbon are refreshed both
				// when a ribbon is attached and when it is cleared. With a null ribbon they become
				// false, false and null.
				this.HasRibbon = (this.ribbon != null);
				this.IsRibbonBackstageOpen = this.ribbon?.IsBackstageOpen ?? false;
				this.TitleBarViewModel.Ribbon = this.ribbon;
				// The quick access toolbar state is read at Input priority, after the ribbon has
				// had a chance to finish its own setup, so the title bar reflects the ribbon's
				// final toolbar location and items rather than values read while it is still being
				// attached.
				this.Dispatcher.BeginInvoke(() => {
					this.UpdateTitleBarViewModelForQuickAccessToolBar();
				}, DispatcherPriority.Input);
			}
		}

		/// <summary>
		/// Gets the title bar.
		/// </summary>
		internal Panel TitleBar { get; private set; }

		private Panel TitleBarButtonPanel => (Panel)GetTemplateChild(TitleBarButtonPanelPartName);

		private RibbonWindowTitleBarText TitleBarText => (RibbonWindowTitleBarText)GetTemplateChild(TitleBarTextPartName);

		private void UpdateRibbonVisibility(bool force) {
			this.IsRibbonBackstageOpen = this.ribbon?.IsBackstageOpen ?? false;
			// When force is false and the ribbon is allowed to stay visible with the backstage,
			// nothing is touched, so any hidden binding from an earlier pass stays in place. The
			// property-changed handler passes true so that turning the option on clears that
			// binding.
			if (force || !this.IsRibbonVisibleWithBackstage) {
				// This branch only runs when the backstage is open, and the line above sets that
				// flag to false whenever there is no ribbon, so the ribbon is never null here. The
				// Visibility binding to a constant Hidden source keeps the ribbon's layout space
				// while hiding it. Clearing that binding lets the ribbon's own Visibility take
				// effect again.
				if (this.IsRibbonBackstageOpen && !this.IsRibbonVisibleWithBackstage) {
					this.ribbon.SetBinding(UIElement.VisibilityProperty, new global::System.Windows.Data.Binding() { Source = Visibility.Hidden });
				} else if (this.ribbon != null)
					BindingOperations.ClearBinding(this.ribbon, UIElement.VisibilityProperty);
			}
		}

		private void UpdateTitleBarViewModelForQuickAccessToolBar() {
			RibbonWindowTitleBarViewModel viewModel = this.TitleBarViewModel;
			// The quick access toolbar is drawn in the title bar only while all of these hold:
			// there is a ribbon, the toolbar is placed above it, the ribbon is not collapsed, and
			// the ribbon is showing, meaning the backstage is closed or the ribbon stays visible
			// with it. Otherwise the items are set to null so the title bar no longer holds the
			// ribbon's collection.
			if ((this.ribbon != null) && (this.ribbon.QuickAccessToolBarLocation == QuickAccessToolBarLocation.Above) && !(this.ribbon.IsCollapsed) && (!(this.IsRibbonBackstageOpen) || this.IsRibbonVisibleWithBackstage)) {
				viewModel.IsQuickAccessToolBarCustomizeButtonVisible = this.ribbon.IsQuickAccessToolBarCustomizeButtonVisible;
				viewModel.IsQuickAccessToolBarVisible = true;
				viewModel.QuickAccessToolBarItems = this.ribbon.QuickAccessToolBarItems;
			} else {
				viewModel.IsQuickAccessToolBarCustomizeButtonVisible = false;
				viewModel.IsQuickAccessToolBarVisible = false;
				viewModel.QuickAccessToolBarItems = null;
			}
		}

		private void UpdateTitleBarVisibility() {
			var windowChrome = WindowChrome.GetChrome(this);
			// The value is compared before writing so the chrome is only changed when the
			// visibility actually differs. If no chrome is attached, the call does nothing.
			if ((windowChrome != null) && (windowChrome.HasTitleBar != this.IsTitleBarVisible))
				windowChrome.HasTitleBar = this.IsTitleBarVisible;
		}

		private void UpdateWindowButtonVisibility() {
			var windowChrome = WindowChrome.GetChrome(this);
			if (windowChrome != null) {
				// Each button is synced separately, so changing one visibility property never
				// resets the other.
				if (windowChrome.HasMaximizeButton != this.IsMaximizeButtonVisible)
					windowChrome.HasMaximizeButton = this.IsMaximizeButtonVisible;
				if (windowChrome.HasMinimizeButton != this.IsMinimizeButtonVisible)
					windowChrome.HasMinimizeButton = this.IsMinimizeButtonVisible;
			}
		}

		private void UpdateWindowTitle() {
			// Builds "Document - Application", and adds the separator only when both parts are
			// non-empty. For example, "Report" and "Editor" give "Report - Editor". "Report" with
			// an empty name gives "Report", and an empty document name gives just "Editor". Null
			// is treated the same as empty.
			this.Title = ((!string.IsNullOrEmpty(this.DocumentName)) ? (this.DocumentName + (!string.IsNullOrEmpty(this.ApplicationName) ? " - " : string.Empty)) : string.Empty) + this.ApplicationName;
		}

		/// <summary>
		/// Gets or sets the name of the application.
		/// </summary>
		/// <value>The name of the application.</value>
		/// <remarks>
		/// <para>This value affects the title bar text.</para>
		/// <para>
		/// An empty string will be displayed without a leading space between this text and
		/// the <see cref="DocumentName"/>.
		/// </para>
		/// </remarks>
		[Localizability(LocalizationCategory.Title)]
		public string ApplicationName {
			get => (string)GetValue(RibbonWindow.ApplicationNameProperty);
			set => SetValue(RibbonWindow.ApplicationNameProperty, value);
		}

		/// <summary>
		/// Gets or sets the name of the current document.
		/// </summary>
		/// <value>The document name.</value>
		/// <remarks>
		/// <para>This value affects the title bar text.</para>
		/// <para>
		/// An empty string will be displayed without a leading space between this text and
		/// the <see cref="ApplicationName"/>.
		/// </para>
		/// </remarks>
		[Localizability(LocalizationCategory.Title)]
		public string DocumentName {
			get => (string)GetValue(RibbonWindow.DocumentNameProperty);
			set => SetValue(RibbonWindow.DocumentNameProperty, value);
		}

		/// <summary>
		/// Gets a value indicating whether there is a ribbon.
		/// </summary>
		/// <value>
		/// <c>true</c> if there is a ribbon; otherwise, <c>false</c>.
		/// </value>
		public bool HasRibbon {
			get => (bool)GetValue(RibbonWindow.HasRibbonProperty);
			private set => SetValue(RibbonWindow.HasRibbonPropertyKey, value);
		}

		/// <summary>
		/// Gets or sets whether the maximize button is visible.
		/// </summary>
		/// <value><c>true</c> if the maximize button is visible; otherwise, <c>false</c>.</value>
		public bool IsMaximizeButtonVisible {
			get => (bool)GetValue(RibbonWindow.IsMaximizeButtonVisibleProperty);
			set => SetValue(RibbonWindow.IsMaximizeButtonVisibleProperty, value);
		}

		/// <summary>
		/// Gets or sets whether the minimize button is visible.
		/// </summary>
		/// <value><c>true</c> if the minimize button is visible; otherwise, <c>false</c>.</value>
		public bool IsMinimizeButtonVisible {
			get => (bool)GetValue(RibbonWindow.IsMinimizeButtonVisibleProperty);
			set => SetValue(RibbonWindow.IsMinimizeButtonVisibleProperty, value);
		}

		/// <summary>
		/// Gets a value indicating whether the ribbon backstage is open.
		/// </summary>
		/// <value>
		/// <c>true</c> if the ribbon backstage is open; otherwise, <c>false</c>.
		/// </value>
		public bool IsRibbonBackstageOpen {
			get => (bool)GetValue(RibbonWindow.IsRibbonBackstageOpenProperty);
			private set => SetValue(RibbonWindow.IsRibbonBackstageOpenPropertyKey, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ribbon is visible when the backstage is open.
		/// </summary>
		/// <value>
		/// <c>true</c> if the ribbon is visible when the backstage is open; otherwise, <c>false</c>.
		/// </value>
		public bool IsRibbonVisibleWithBackstage {
			get => (bool)GetValue(RibbonWindow.IsRibbonVisibleWithBackstageProperty);
			set => SetValue(RibbonWindow.IsRibbonVisibleWithBackstageProperty, value);
		}

		/// <summary>
		/// Gets or sets whether the title bar is visible.
		/// </summary>
		/// <value>
		/// <c>true</c> if the title bar is visible; otherwise, <c>false</c>.
		/// </value>
		public bool IsTitleBarVisible {
			get => (bool)GetValue(RibbonWindow.IsTitleBarVisibleProperty);
			set => SetValue(RibbonWindow.IsTitleBarVisibleProperty, value);
		}

		/// <summary>
		/// Occurs when the window is activated.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
		protected override void OnActivated(EventArgs e) {
			// The ribbon tracks window activation so it can style itself for an active or inactive
			// window. OnDeactivated clears the same flag.
			base.OnActivated(e);
			if (this.ribbon != null) {
				this.ribbon.IsWindowActive = true;

				// Wait for rendering to be done to avoid focus loss
				Dispatcher.BeginInvoke(DispatcherPriority.Background, (DispatcherOperationCallback)delegate (object arg) {
					// Every condition is checked again inside the callback, because the ribbon,
					// the backstage or the menu may have changed by the time the
					// Background-priority work runs. Focus is moved only when it is not already
					// inside the application menu, so it does not jump away from an item the user
					// has focused.
					if ((this.ribbon != null) && this.ribbon.IsBackstageOpen && (this.ribbon.ApplicationMenu != null) && !this.ribbon.ApplicationMenu.IsKeyboardFocusWithin)
						this.ribbon.ApplicationMenu.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
					return null;
				}, null);
			}
		}

		/// <summary>
		/// Called when the <see cref="M:System.Windows.FrameworkElement.OnApplyTemplate"/> method is called.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// TitleBar stays null when the template has no Panel named PART_TitleBar. The title is
			// recomputed because name changes made before the template was applied were only
			// queued.
			this.TitleBar = this.GetTemplateChild(RibbonWindow.TitleBarPartName) as Panel;
			this.UpdateWindowTitle();
		}

		/// <summary>
		/// Occurs when the window is deactivated.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
		protected override void OnDeactivated(EventArgs e) {
			base.OnDeactivated(e);
			if (this.ribbon != null)
				this.ribbon.IsWindowActive = false;
		}

		/// <summary>
		/// Occurs when the <see cref="P:System.Windows.Window.WindowState"/> property changes.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
		protected override void OnStateChanged(EventArgs e) {
			base.OnStateChanged(e);
			if (this.ribbon != null)
				this.ribbon.IsRibbonWindowMaximized = this.WindowState == WindowState.Maximized;
		}

		/// <summary>
		/// Called when the <see cref="P:System.Windows.Controls.Control.Template"/> property changes.
		/// </summary>
		/// <param name="oldTemplate">Old value of the Template property.</param>
		/// <param name="newTemplate">New value of the Template property.</param>
		protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate) {
			base.OnTemplateChanged(oldTemplate, newTemplate);

			// If the backstage is open, we need to toggle it off and then on again since quite a bit of work is done
			// in OnTemplateChanged (particularly setting an implicit style) and we need that to be done first
			Ribbon currentRibbon = this.ribbon;
			if (currentRibbon != null) {
				// The flag is captured before the menu is closed. Closing the menu changes
				// IsRibbonBackstageOpen through the ribbon's change event, so reading the property
				// afterwards would no longer tell whether to reopen it.
				bool requiresBackstageToggle = this.IsRibbonBackstageOpen;
				if (requiresBackstageToggle)
					currentRibbon.IsApplicationMenuOpen = false;

				// Run after layout finishes to avoid bogus frames or jitter on the screen
				if (requiresBackstageToggle) {
					// Reopening at Loaded priority waits until the new template has been applied
					// and laid out, so the backstage is built against the new template's styles.
					this.Dispatcher.BeginInvoke(() => {
						if (requiresBackstageToggle)
							currentRibbon.IsApplicationMenuOpen = true;
					}, DispatcherPriority.Loaded);
				}
			}
		}

		/// <summary>
		/// Sets the specified renderable size to the current window.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <returns><c>true</c> if it changes reported size; otherwise, <c>false</c>.</returns>
		public bool SetSize(double width, double height) => NativeMethods.SetSize(this, width, height);

		/// <summary>
		/// Gets or sets the header content template used for the title bar in the <see cref="RibbonWindow"/>.
		/// </summary>
		/// <value>The header content template used for the title bar in the <see cref="RibbonWindow"/>.</value>
		public DataTemplate TitleBarHeaderTemplate {
			get => (DataTemplate)GetValue(TitleBarHeaderTemplateProperty);
			set => SetValue(TitleBarHeaderTemplateProperty, value);
		}

		/// <summary>
		/// Gets or sets the left-aligned, top-level content template used for the title bar in the <see cref="RibbonWindow"/>
		/// when the ribbon is collapsed.
		/// </summary>
		/// <value>
		/// <c>null</c> to use the default content template defined in the control template, which will shrink its content
		/// and add a context menu when the available width is insufficient; otherwise, a <see cref="DataTemplate"/> with the
		/// content to display.
		/// </value>
		public DataTemplate TitleBarLeftContentTemplate {
			get => (DataTemplate)GetValue(TitleBarLeftContentTemplateProperty);
			set => SetValue(TitleBarLeftContentTemplateProperty, value);
		}

		/// <summary>
		/// Gets a view model that provides title bar data.
		/// </summary>
		/// <value>A view model that provides title bar data.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RibbonWindowTitleBarViewModel TitleBarViewModel {
			get => (RibbonWindowTitleBarViewModel)GetValue(TitleBarViewModelProperty);
			private set => SetValue(TitleBarViewModelPropertyKey, value);
		}

		private static void OnApplicationNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Update the view model and title bar
			var window = (RibbonWindow)obj;
			var viewModel = window.TitleBarViewModel;
			if (viewModel != null)
				viewModel.ApplicationName = e.NewValue as string;
			// The title is updated through the dispatcher at Send priority rather than inline, so
			// it runs ahead of any pending work but outside the property-change callback. Both
			// name handlers do the same, so they stay consistent.
			window.Dispatcher.BeginInvoke(DispatcherPriority.Send, (DispatcherOperationCallback)delegate (object d) {
				window.UpdateWindowTitle();
				return null;
			}, null);
		}

		private static void OnDocumentNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Update the view model and title bar
			var window = (RibbonWindow)obj;
			if (window == null)
				return;
			var viewModel = window.TitleBarViewModel;
			if (viewModel != null)
				viewModel.DocumentName = e.NewValue as string;
			window.Dispatcher.BeginInvoke(DispatcherPriority.Send, (DispatcherOperationCallback)delegate (object d) {
				window.UpdateWindowTitle();
				return null;
			}, null);
		}

		private static void OnIsMaximizeButtonVisiblePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => ((RibbonWindow)obj)?.UpdateWindowButtonVisibility();

		private static void OnIsMinimizeButtonVisiblePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => ((RibbonWindow)obj)?.UpdateWindowButtonVisibility();

		private static void OnIsRibbonVisibleWithBackstagePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var window = (RibbonWindow)obj;
			// The visibility only needs reapplying while the backstage is open. When it is closed,
			// the next menu-open change will evaluate the option.
			if (window.IsRibbonBackstageOpen)
				window.UpdateRibbonVisibility(true);
		}

		private static void OnIsTitleBarVisiblePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => ((RibbonWindow)obj).UpdateTitleBarVisibility();

		private void OnRibbonIsApplicationMenuOpenChanged(object sender, BooleanPropertyChangedRoutedEventArgs e) {
			// Visibility is updated before the title bar model, because the model reads
			// IsRibbonBackstageOpen, which UpdateRibbonVisibility refreshes.
			this.UpdateRibbonVisibility(false);
			this.UpdateTitleBarViewModelForQuickAccessToolBar();
		}

		private void OnRibbonIsCollapsedChanged(object sender, BooleanPropertyChangedRoutedEventArgs e) {
			this.UpdateTitleBarViewModelForQuickAccessToolBar();
		}

		private void OnRibbonQuickAccessToolBarChanged(object sender, RoutedEventArgs e) {
			this.UpdateTitleBarViewModelForQuickAccessToolBar();
		}

		private static void OnTitleBarHeaderTemplatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// A template change is only forwarded when chrome is attached. Templates set while no
			// chrome is present are not applied later.
			var windowChrome = WindowChrome.GetChrome((RibbonWindow)obj);
			if (windowChrome != null)
				windowChrome.TitleBarHeaderTemplate = e.NewValue as DataTemplate;
		}

		private static void OnTitleBarLeftContentTemplatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var windowChrome = WindowChrome.GetChrome((RibbonWindow)obj);
			if (windowChrome != null)
				windowChrome.TitleBarLeftContentTemplate = e.NewValue as DataTemplate;
		}

		private void OnToggleApplicationMenuCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			var menu = this.ribbon?.ApplicationMenu;
			Backstage menuAsBackstage = menu as Backstage;
			// The command is always marked handled here, so it does not bubble further. It is
			// disabled when there is no application menu. When the menu is open and is a
			// Backstage, it can only be toggled closed if the Backstage allows closing.
			e.CanExecute = (menu != null) && (!this.ribbon.IsApplicationMenuOpen || (menuAsBackstage == null) || (menuAsBackstage.CanClose));
		}

		private void OnToggleApplicationMenuExecute(object sender, ExecutedRoutedEventArgs e) {
			if (this.ribbon != null) {
				// Handled is set only when a ribbon exists, so without one the command can
				// continue routing to other handlers.
				e.Handled = true;
				this.ribbon.IsApplicationMenuOpen = !this.ribbon.IsApplicationMenuOpen;
			}
		}
	}
}
