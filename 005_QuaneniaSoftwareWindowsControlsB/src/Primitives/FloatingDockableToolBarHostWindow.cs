namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives;

using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Interop;
using QuaneniaSoftware.Windows.Themes;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

/// <summary>
/// Implements a window for a floating <see cref="DockableToolBar"/>.
/// </summary>
[TemplatePart(Name = OptionsButtonPartName, Type = typeof(PopupButton))]
[TemplatePart(Name = TitleBarPartName, Type = typeof(FrameworkElement))]
internal class FloatingDockableToolBarHostWindow : Window, IVariantLayoutHost {

	/// <summary>
	/// Identifies the <xref:QuaneniaSoftware.Windows.Controls.Bars.Primitives.FloatingDockableToolBarHostWindow.CloseButtonContentTemplate> dependency property.
	/// </summary>
	public static readonly DependencyProperty CloseButtonContentTemplateProperty = DependencyProperty.Register("CloseButtonContentTemplate", typeof(DataTemplate), typeof(FloatingDockableToolBarHostWindow), new PropertyMetadata());
	
	/// <summary>
	/// Identifies the <xref:QuaneniaSoftware.Windows.Controls.Bars.Primitives.FloatingDockableToolBarHostWindow.EmbeddedButtonStyle> dependency property.
	/// </summary>
	public static readonly DependencyProperty EmbeddedButtonStyleProperty = DependencyProperty.Register("EmbeddedButtonStyle", typeof(Style), typeof(FloatingDockableToolBarHostWindow), new PropertyMetadata());
	
	/// <summary>
	/// Identifies the <xref:QuaneniaSoftware.Windows.Controls.Bars.Primitives.FloatingDockableToolBarHostWindow.HasOptionsButton> dependency property.
	/// </summary>
	public static readonly DependencyProperty HasOptionsButtonProperty = DependencyProperty.Register("HasOptionsButton", typeof(bool), typeof(FloatingDockableToolBarHostWindow), new PropertyMetadata(/*default value*/ true));
	
	/// <summary>
	/// Identifies the <xref:QuaneniaSoftware.Windows.Controls.Bars.Primitives.FloatingDockableToolBarHostWindow.IsOverflowed> dependency property.
	/// </summary>
	public static readonly DependencyProperty IsOverflowedProperty = DependencyProperty.Register("IsOverflowed", typeof(bool), typeof(FloatingDockableToolBarHostWindow), new PropertyMetadata(/*default value*/ false));
	
	/// <summary>
	/// Identifies the <xref:QuaneniaSoftware.Windows.Controls.Bars.Primitives.FloatingDockableToolBarHostWindow.OptionsButtonContentTemplate> dependency property.
	/// </summary>
	public static readonly DependencyProperty OptionsButtonContentTemplateProperty = DependencyProperty.Register("OptionsButtonContentTemplate", typeof(DataTemplate), typeof(FloatingDockableToolBarHostWindow), new PropertyMetadata());
	
	/// <summary>
	/// Identifies the <xref:QuaneniaSoftware.Windows.Controls.Bars.Primitives.FloatingDockableToolBarHostWindow.TitleBarBackground> dependency property.
	/// </summary>
	public static readonly DependencyProperty TitleBarBackgroundProperty = DependencyProperty.Register("TitleBarBackground", typeof(Brush), typeof(FloatingDockableToolBarHostWindow), new PropertyMetadata());
	
	/// <summary>
	/// Identifies the <xref:QuaneniaSoftware.Windows.Controls.Bars.Primitives.FloatingDockableToolBarHostWindow.TitleBarForeground> dependency property.
	/// </summary>
	public static readonly DependencyProperty TitleBarForegroundProperty = DependencyProperty.Register("TitleBarForeground", typeof(Brush), typeof(FloatingDockableToolBarHostWindow), new PropertyMetadata());
	
	private const string OptionsButtonPartName = "PART_OptionsButton";
	private const string TitleBarPartName = "PART_TitleBar";

	private DelegateCommand<object>? _closeCommand;
	private DockableToolBarLine? _line;
	private PopupButton? _optionsButton;
	private FrameworkElement? _titleBar;

	/// <summary>
	/// Initializes a new instance of the <see cref="FloatingDockableToolBarHostWindow"/>.
	/// </summary>
	/// <param name="toolBar">The <see cref="DockableToolBar"/> that will be hosted.</param>
	public FloatingDockableToolBarHostWindow(DockableToolBar toolBar) {
		// Resolves the window's default style from this type's key, so a themed template can
		// supply the title bar and options button parts.
		this.DefaultStyleKey = typeof(FloatingDockableToolBarHostWindow);
		// Seeds the attached overflow count with zero on the window itself, so bindings and
		// templates that read it start from a known value before any tool bar measures.
		this.SetValue(OverflowingItemsControlPanelBase.OverflowedItemCountProperty, 0);
		
		// Custom chrome keeps round corners and no backdrop, and clicking the tool bar area must
		// not activate the floating window.
		var windowChrome = new WindowChrome {
			BackdropKind = WindowChromeBackdropKind.None,
			CanMouseActivateOverToolBar = false,
			CornerKind = WindowChromeCornerKind.Rounded,
			StyleKey = typeof(FloatingDockableToolBarHostWindow),
		};
		WindowChrome.SetChrome(this, windowChrome);
		
		// Only a tool bar that already has a host passes on its flow direction; without a host the
		// window keeps its own default.
		if (toolBar.Host is { } host)
			this.BindToProperty(FlowDirectionProperty, host, FlowDirectionProperty, BindingMode.OneWay);

		// Setting Content goes through OnContentChanged, which creates the line and the bindings
		// to the tool bar.
		this.Content = toolBar;
	}

	/// <inheritdoc/>
	void IVariantLayoutHost.InvalidateVariantLayout() => this.InvalidateVariants();

	/// <summary>
	/// Closes the window if there is nothing hosted within it.
	/// </summary>
	internal void CloseIfEmpty() {
		// Once OnContentChanged has moved the tool bar elsewhere, Content is no longer a
		// DockableToolBar and the empty window closes.
		if (this.ToolBar == null)
			this.Close();
	}

	/// <summary>
	/// Invalidates resolved size variants for children of the tool bar.
	/// </summary>
	internal void InvalidateVariants() {
		// Resolved variants on the line are cleared first, so the next layout pass resolves sizes
		// again.
		_line?.InvalidateVariants();

		// The items panel is invalidated only while the window is shown; a hidden window is
		// measured again when it appears.
		if (this.IsVisible)
			this.ToolBar?.InvalidateItemsHostPanelLayout();

		this.InvalidateMeasure();
	}
	
	private void OnOptionsButtonPopupOpening(object? sender, CancelRoutedEventArgs e) {
		// The existing menu is reused and emptied, so no item from an earlier opening survives
		// into this one.
		var contextMenu = _optionsButton!.PopupMenu ?? new BarContextMenu();
		contextMenu.Items.Clear();

		bool raiseMenuOpeningEvent = true;
		
		if (this.ToolBar is DockableToolBar toolBar) {
			if (toolBar.Host is { } host) {
				host.InitializeDockableToolBarOptionsMenu(contextMenu, toolBar);
				// The host's menu-opening event may veto the menu; the replacement menu it returns
				// is discarded.
				raiseMenuOpeningEvent = host.RaiseMenuOpeningEvent(BarMenuKind.DockableToolBarOptionsButtonMenu, contextMenu, toolBar, out ContextMenu? _);
			}
		}
		
		// An empty or vetoed menu cancels the popup and swaps in a fresh menu, so the cleared one
		// is never shown.
		if ((raiseMenuOpeningEvent) && (contextMenu.Items.Count > 0)) {
			_optionsButton.PopupMenu = contextMenu;
		}
		else {
			e.Cancel = true;
			_optionsButton.PopupMenu = new BarContextMenu();
		}
	}
		
	private void OnTitleBarMouseLeftButtonDown(object? sender, MouseButtonEventArgs e) {
		var windowPosition = e.GetPosition(this);
		// In right-to-left layout the click X is mirrored, so the drag offset is measured from the
		// window's physical left edge.
		if (this.FlowDirection == FlowDirection.RightToLeft) {
			windowPosition.X = this.ActualWidth - windowPosition.X;
		}
		
		// The host runs the drag, so dragging has no effect when the tool bar has no host.
		this.ToolBar?.Host?.StartToolBarDrag(this.ToolBar!, windowPosition);
	}
		
	/// <summary>
	/// Gets or sets the <see cref="PopupButton"/> that is the options button.
	/// </summary>
	private PopupButton? OptionsButton {
		get => _optionsButton;
		set {
			// Unhooks the old part before replacing it, so a re-applied template never leaves two
			// handlers attached.
			if (_optionsButton != null)
				_optionsButton.PopupOpening -= this.OnOptionsButtonPopupOpening;
			
			_optionsButton = value;
			
			if (_optionsButton != null) {
				// A fresh empty menu is assigned so the button has a menu object before the first
				// opening fills it.
				_optionsButton.PopupMenu = new BarContextMenu();
				_optionsButton.PopupOpening += this.OnOptionsButtonPopupOpening;
			}
		}
	}

	/// <summary>
	/// Gets or sets the inner title bar <see cref="FrameworkElement"/>.
	/// </summary>
	internal FrameworkElement? TitleBar {
		get => _titleBar;
		private set {
			// Skipping an unchanged value avoids detaching and re-adding the same handler.
			if (_titleBar != value) {
				if (_titleBar != null)
					_titleBar.MouseLeftButtonDown -= this.OnTitleBarMouseLeftButtonDown;
				
				_titleBar = value;
				
				if (_titleBar != null)
					_titleBar.MouseLeftButtonDown += this.OnTitleBarMouseLeftButtonDown;
			}
		}
	}
		
	/// <summary>
	/// Gets the tool bar hosted in the window, if one is hosted; otherwise, <c>null</c>.
	/// </summary>
	private DockableToolBar? ToolBar => this.Content as DockableToolBar;
	
	/// <inheritdoc/>
	protected override Size ArrangeOverride(Size finalSize) {
		// The line arranges the tool bar across the whole client rect before the base window
		// arranges its content.
		_line?.Arrange(
			new Rect(finalSize),
			(e, r, i) => e.Arrange(r),
			true,
			false,
			false
		);
		
		return base.ArrangeOverride(finalSize);
	}
	
	/// <summary>
	/// Gets or sets the data template to use for the close button inside the tool bar.
	/// </summary>
	/// <remarks>This is only used for tight layouts.</remarks>
	public DataTemplate? CloseButtonContentTemplate {
		get => (DataTemplate?)this.GetValue(CloseButtonContentTemplateProperty);
		set => this.SetValue(CloseButtonContentTemplateProperty, value);
	}

	/// <summary>
	/// Gets the close command that is bubbled to the owning tool bar.
	/// </summary>
	/// <returns>An <see cref="ICommand"/> instance.</returns>
	public ICommand CloseCommand => _closeCommand ??= new DelegateCommand<object>(_ => this.Close());
	
	/// <summary>
	/// Gets or sets the style of buttons embedded inside the tool bar.
	/// </summary>
	/// <remarks>This is only used for tight layouts.</remarks>
	public Style? EmbeddedButtonStyle {
		get => (Style?)this.GetValue(EmbeddedButtonStyleProperty);
		set => this.SetValue(EmbeddedButtonStyleProperty, value);
	}

	/// <summary>
	/// Gets or sets whether a visible options button is available to activate a popup for some additional display-related settings.
	/// </summary>
	/// <remarks>The options button is disabled when the tool bar is being dragged or is docked.  This is only used for tight layouts.</remarks>
	public bool HasOptionsButton {
		get => (bool)this.GetValue(HasOptionsButtonProperty)!;
		set => this.SetValue(HasOptionsButtonProperty, value);
	}

	/// <summary>
	/// Gets or sets whether the tool bar is overflowed.
	/// </summary>
	/// <remarks>This is only used for tight layouts.</remarks>
	public bool IsOverflowed {
		get => (bool)this.GetValue(IsOverflowedProperty)!;
		set => this.SetValue(IsOverflowedProperty, value);
	}

	/// <inheritdoc/>
	protected override Size MeasureOverride(Size constraint) {
		// The line is measured before base measuring, so its variant sizes are resolved when the
		// content measures.
		_line?.Measure(constraint);
		return base.MeasureOverride(constraint);
	}

	/// <inheritdoc/>
	public override void OnApplyTemplate() {
		base.OnApplyTemplate();
		this.OptionsButton = this.GetTemplateChild(OptionsButtonPartName) as PopupButton;
		this.TitleBar = this.GetTemplateChild(TitleBarPartName) as FrameworkElement;
	}

	/// <inheritdoc/>
	protected override void OnClosed(EventArgs e) {
		base.OnClosed(e);
		// Clearing Content runs OnContentChanged, which unbinds the tool bar, clears its line and
		// collapses it.
		this.Content = null;
		BindingOperations.ClearBinding(this, FlowDirectionProperty);
	}

	/// <inheritdoc/>
	protected override void OnContentChanged(object? oldContent, object? newContent) {
		base.OnContentChanged(oldContent, newContent);

		if (oldContent is DockableToolBar oldToolBar) {
			// These bindings target the old tool bar and must go before the new one binds, or
			// stale values would remain.
			BindingOperations.ClearBinding(this, HasOptionsButtonProperty);
			BindingOperations.ClearBinding(this, IsOverflowedProperty);
			BindingOperations.ClearBinding(this, TitleProperty);

			if (_line != null) {
				// The tool bar's Line is cleared only if it still points at this window's line, so
				// a line set on it elsewhere stays in place.
				if (oldToolBar.Line == _line)
					oldToolBar.Line = null;
				_line = null;
			}

			// The tool bar leaving the window is collapsed, so it does not show before a new
			// parent places it.
			oldToolBar.SetVisibility(Visibility.Collapsed);
		}

		if (newContent is DockableToolBar newToolBar) {
			this.BindToProperty(HasOptionsButtonProperty, newToolBar, DockableToolBar.HasOptionsButtonResolvedProperty, BindingMode.OneWay);
			this.BindToProperty(IsOverflowedProperty, newToolBar, DockableToolBar.IsOverflowedProperty, BindingMode.OneWay);
			this.BindToProperty(TitleProperty, newToolBar, DockableToolBar.TitleProperty, BindingMode.OneWay);

			// Needs a tool bar that already has a host; the line holds just this tool bar.
			_line = new DockableToolBarLine(newToolBar.Host!, Dock.Top, new[] { newToolBar });
			newToolBar.Line = _line;
		}
	}

	/// <inheritdoc/>
	protected override void OnContextMenuOpening(ContextMenuEventArgs e) {
		base.OnContextMenuOpening(e);

		// The host gets the context menu only when nothing else has handled the event.
		if (!e.Handled)
			e.Handled = _line?.Host?.OpenContextMenuForElement(e.OriginalSource as DependencyObject) ?? false;
	}

	/// <inheritdoc/>
	protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi) {
		base.OnDpiChanged(oldDpi, newDpi);
		var host = this.ToolBar?.Host;
		// While dragging across monitors with a different DPI, the host's window is reactivated
		// after data binding runs, so it keeps focus for the drag.
		if (host is { IsDragging: true }) {
			if (host.GetAncestorWindow() is { } window) {
				window.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, () => {
					if (!window.IsActive)
						window.Activate();
				});
			}
		}
	}
	
	/// <inheritdoc/>
	protected override void OnLocationChanged(EventArgs e) {
		base.OnLocationChanged(e);

		if (this.ToolBar is DockableToolBar t) {
			// Ensure the window has a handle so its DPI can be determined
			new WindowInteropHelper(this).EnsureHandle();

			// Left and Top are logical units; the X multiplier turns them into screen pixels, e.g.
			// 100,50 at a multiplier of 1.5 gives 150,75.
			double screenDpiMultiplier = NativeMethodsHelper.GetWindowDpiMultiplier(this).X;
			var screenPoint = new Point(this.Left, this.Top);
			t.FloatingLocation = NativeMethodsHelper.LogicalUnitsToScreenUnits(screenPoint, screenDpiMultiplier);
		}
	}

	/// <inheritdoc/>
	protected override void OnPreviewMouseDown(MouseButtonEventArgs e) {
		base.OnPreviewMouseDown(e);

		// Any unhandled click raises the floating window above the others.
		if (!e.Handled)
			NativeMethodsHelper.MoveWindowToFront(this);
	}
	
	/// <summary>
	/// Gets or sets the data template to use for the options button inside the tool bar.
	/// </summary>
	/// <remarks>This is only used for tight layouts.</remarks>
	public DataTemplate? OptionsButtonContentTemplate {
		get => (DataTemplate?)this.GetValue(OptionsButtonContentTemplateProperty);
		set => this.SetValue(OptionsButtonContentTemplateProperty, value);
	}
	
	/// <summary>
	/// Gets or sets the background of the tool bar's title bar.
	/// </summary>
	/// <remarks>This is only used for tight layouts.</remarks>
	public Brush? TitleBarBackground {
		get => (Brush?)this.GetValue(TitleBarBackgroundProperty);
		set => this.SetValue(TitleBarBackgroundProperty, value);
	}

	/// <summary>
	/// Gets or sets the foreground of the tool bar's title bar.
	/// </summary>
	/// <remarks>This is only used for tight layouts.</remarks>
	public Brush? TitleBarForeground {
		get => (Brush?)this.GetValue(TitleBarForegroundProperty);
		set => this.SetValue(TitleBarForegroundProperty, value);
	}
}
