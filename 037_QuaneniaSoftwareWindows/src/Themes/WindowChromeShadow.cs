using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shell;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Interop;

namespace QuaneniaSoftware.Windows.Themes
{
    /// <summary>
    /// Provides the drop shadow surrounding a custom window chrome.
    /// </summary>
    internal class WindowChromeShadow : Window
    {
        /// <summary>
        /// Win32 message sent when a window is about to be shown or hidden; wParam is nonzero when
        /// it is being shown. WindowProc handles it to restack the shadow.
        /// </summary>
        private const int WM_SHOWWINDOW = 0x0018;

        /// <summary>
        /// Width of the shadow band on every side of the primary window, kept within 0 to 16 px.
        /// The shadow window is this much larger than the primary window on each side.
        /// </summary>
        private int borderSize;
        private DropShadowChrome dropShadow;
        /// <summary>
        /// Zero until OnSourceInitialized. While zero, Reposition sets the WPF bounds directly and
        /// UpdateZOrder does nothing.
        /// </summary>
        private IntPtr shadowHandle;
        private Window primaryWindow;
        /// <summary>
        /// Fetched lazily by EnsurePrimaryWindowHandle, because the primary window may not have an
        /// HWND yet when it is attached.
        /// </summary>
        private IntPtr primaryWindowHandle;
        /// <summary>
        /// Width of the draggable band just outside the primary window's edge. It is never more
        /// than borderSize.
        /// </summary>
        private int resizeBorderSize;

        /// <summary>
        /// Both colors are semi-transparent black. The active one is slightly more opaque, so focus
        /// shows in the shadow.
        /// </summary>
        private Color defaultActiveDropShadowColor = Color.FromArgb(0x24, 0, 0, 0);
        private Color defaultInactiveDropShadowColor = Color.FromArgb(0x1c, 0, 0, 0);
        
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SetProp(IntPtr hWnd, string lpString, IntPtr hData);

        [DllImport("user32.dll")]
        static extern IntPtr GetProp(IntPtr hWnd, string lpString);

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Is", Justification = "This name mirrors the user32.dll method name and is the most prudent to use.")]
        [DllImport("user32", EntryPoint = "IsWindow", SetLastError = false, CallingConvention = CallingConvention.Winapi, ExactSpelling = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsWindow(IntPtr hWnd);

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowChromeShadow"/> class.
        /// </summary>
        /// <param name="primaryWindow">The primary <see cref="Window"/>.</param>
        public WindowChromeShadow(Window primaryWindow)
        {
            if (primaryWindow == null) throw new ArgumentNullException(nameof(primaryWindow));

            // The primary window's own resize border, clamped to 1..8 px. It falls back to 1 if
            // the resource is not a Thickness.
            var tmpResizeBorderSize = 1;
            var tmpObj = primaryWindow.TryFindResource(AssetResourceKeys.WindowResizeBorderNormalThicknessKey);
            if (tmpObj is Thickness) tmpResizeBorderSize = Math.Max(1, Math.Min(8, (int)((Thickness)tmpObj).Left));
            // The shadow band defaults to 13 px, and a theme value is clamped to 0..16.
            this.borderSize = 13;
            tmpObj = primaryWindow.TryFindResource(AssetResourceKeys.WindowBorderOuterGlowNormalThicknessKey);
            if (tmpObj is Thickness) this.borderSize = Math.Max(0, Math.Min(16, (int)((Thickness)tmpObj).Left));
            // The resize band is what the system resize border leaves after the window's own
            // border, clamped to 0..borderSize. Example: system 8, own 1 and borderSize 13 give 7
            // px.
            this.resizeBorderSize = Math.Max(0, Math.Min(this.borderSize, (int)WindowChrome.SystemResizeBorderThickness.Left - tmpResizeBorderSize));
            
            // Attach before the update calls below, which return early or do nothing while
            // primaryWindow is null.
            this.AttachToPrimaryWindow(primaryWindow);

            // Set up the shadow
            this.dropShadow = this.CreateDropShadow();

            // Transparency is required so that only the shadow pixels show around the primary
            // window.
            this.AllowsTransparency = true;
            this.Background = Brushes.Transparent;
            this.Content = this.dropShadow;
            this.Focusable = false;
            this.ForceCursor = true;
            this.IsTabStop = false;
            // The shadow must never take focus or activation from the primary window. WindowProc
            // also refuses activation by mouse click.
            this.ShowActivated = false;
            this.ShowInTaskbar = false;
            this.Title = "QuaneniaWindowChromeShadow";
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.WindowStyle = WindowStyle.None;

            // Must come after dropShadow is created, since the appearance update returns early
            // while it is null. No HWND exists yet, so Reposition takes the manual path and
            // UpdateZOrder does nothing.
            this.UpdateDropShadowAppearance();
            this.Reposition();
            this.UpdateVisibility();
            this.UpdateZOrder();
            
            // Passing false avoids repeating the reposition just done above. Only the
            // SizeToContent case queues another one.
            this.RepositionWithDispatchIfSizeToContentActive(false);
        }

        /// <summary>
        /// Attaches this <see cref="WindowChromeShadow"/> to a specified primary <see cref="Window"/>.
        /// </summary>
        /// <param name="newPrimaryWindow">The new primary <see cref="Window"/>.</param>
        private void AttachToPrimaryWindow(Window newPrimaryWindow)
        {
            this.primaryWindow = newPrimaryWindow;
            this.primaryWindowHandle = IntPtr.Zero;

            // These subscriptions let the primary window keep the shadow alive.
            // DetachFromPrimaryWindow removes each one.
            this.primaryWindow.Activated += this.OnPrimaryWindowIsActiveChanged;
            this.primaryWindow.Closed += this.OnPrimaryWindowClosed;
            this.primaryWindow.Deactivated += this.OnPrimaryWindowIsActiveChanged;
            this.primaryWindow.IsVisibleChanged += this.OnPrimaryWindowIsVisibleChanged;
            this.primaryWindow.LocationChanged += this.OnPrimaryWindowLocationChanged;
            this.primaryWindow.SizeChanged += this.OnPrimaryWindowSizeChanged;
            this.primaryWindow.StateChanged += this.OnPrimaryWindowStateChanged;

            try
            {
                // As an owned window, the shadow is hidden and closed together with the primary
                // window.
                if (!WindowChromeManager.GetIsClosed(this.primaryWindow))
                    this.Owner = this.primaryWindow;
            }
            catch (InvalidOperationException)
            {
                // Occurs if the window was closed prior to initializing
            }

            // Bind to the primary window's BorderBrush
            var bindingBorderBrush = new Binding()
            {
                Source = this.primaryWindow,
                Path = new PropertyPath(Control.BorderBrushProperty),
                Mode = BindingMode.OneWay,
            };
            // BorderBrush follows the primary window so that OnPropertyChanged can retint the
            // shadow.
            this.SetBinding(Control.BorderBrushProperty, bindingBorderBrush);
        }

        /// <summary>
        /// Creates and returns the <see cref="DropShadowChrome"/> used to render this window's drop shadow.
        /// </summary>
        /// <returns>The <see cref="DropShadowChrome"/> used to render this window's drop shadow.</returns>
        private DropShadowChrome CreateDropShadow()
        {
            // The chrome is inset by borderSize so the shadow fills the band around the primary
            // window. It ignores hit testing, so the window itself receives the mouse input.
            var result = new DropShadowChrome
            {
                BorderThickness = new Thickness(this.borderSize),
                Color = this.defaultInactiveDropShadowColor,  // Set to semi-transparent black initially; will be updated based on parent's IsActive value
                CornerRadius = new CornerRadius(6),
                IsHitTestVisible = false,
                Margin = new Thickness(this.borderSize),
                XOffset = 0,
                YOffset = 0,
                ZOffset = borderSize,
            };

            return result;
        }

        /// <summary>
        /// Detaches this <see cref="WindowChromeShadow"/> from its primary <see cref="Window"/>.
        /// </summary>
        private void DetachFromPrimaryWindow()
        {
            this.Owner = null;

            if (this.primaryWindow != null)
            {
                BindingOperations.ClearBinding(this, Control.BorderBrushProperty);

                this.primaryWindow.Activated -= this.OnPrimaryWindowIsActiveChanged;
                this.primaryWindow.Closed -= this.OnPrimaryWindowClosed;
                this.primaryWindow.Deactivated -= this.OnPrimaryWindowIsActiveChanged;
                this.primaryWindow.IsVisibleChanged -= this.OnPrimaryWindowIsVisibleChanged;
                this.primaryWindow.LocationChanged -= this.OnPrimaryWindowLocationChanged;
                this.primaryWindow.SizeChanged -= this.OnPrimaryWindowSizeChanged;
                this.primaryWindow.StateChanged -= this.OnPrimaryWindowStateChanged;

                // The cached handle is cleared as well, so UpdateZOrder stops touching the old
                // HWND.
                this.primaryWindow = null;
                this.primaryWindowHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Ensures the primary window handle value has been fetched.
        /// </summary>
        private void EnsurePrimaryWindowHandle()
        {
            // Stays zero until the primary window's HWND exists, and is retried on every call
            // until then.
            if (this.primaryWindowHandle == IntPtr.Zero && this.primaryWindow != null)
                this.primaryWindowHandle = new WindowInteropHelper(this.primaryWindow).Handle;
        }

        /// <summary>
        /// Returns a <see cref="ResizeOperation"/> at a specified location.
        /// </summary>
        /// <param name="location">The location to hit test.</param>
        /// <returns>A <see cref="ResizeOperation"/> at a specified location.</returns>
        private ResizeOperation HitTest(Point location)
        {
            // Resizing is offered only for resizable windows in the Normal state. Maximized or
            // minimized windows get no size cursors.
            var showSizeCursors = false;
            if (this.primaryWindow != null)
            {
                var resizeMode = this.primaryWindow.ResizeMode;
                if (resizeMode == ResizeMode.CanResize || resizeMode == ResizeMode.CanResizeWithGrip)
                    showSizeCursors = this.primaryWindow.WindowState == WindowState.Normal;
            }

            if (showSizeCursors)
            {
                var contentRect = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
                // Inflating by a negative amount shrinks the shadow bounds to the primary window
                // plus resizeBorderSize on each side. Example: an 826x626 shadow with borderSize
                // 13 and resizeBorderSize 7 gives Rect(6,6,814,614). Its outer 7 px ring is the
                // resize zone, and the outermost 6 px of shadow is not.
                contentRect.Inflate(resizeBorderSize - borderSize, resizeBorderSize - borderSize);
                if (contentRect.Contains(location))
                {
                    var resizeBorderThickness = new Thickness(resizeBorderSize);
                    return NativeMethodsHelper.HitTest(contentRect, resizeBorderThickness, location);
                }
            }

            return ResizeOperation.None;
        }

        /// <summary>
        /// Called when the primary window is closed.
        /// </summary>
        /// <param name="sender">The object that sent the notification.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        private void OnPrimaryWindowClosed(object sender, EventArgs e)
        {
            // Closing the shadow leads to OnClosed, which detaches it from the primary window.
            this.Close();
        }

        /// <summary>
        /// Called when the primary window's IsActive property changes.
        /// </summary>
        /// <param name="sender">The object that sent the notification.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        private void OnPrimaryWindowIsActiveChanged(object sender, EventArgs e)
        {
            this.UpdateDropShadowAppearance();
            // Activation can restack windows, so the shadow is put back behind the primary window.
            this.UpdateZOrder();
        }

        /// <summary>
        /// Called when the primary window's IsVisible property changes.
        /// </summary>
        /// <param name="sender">The object that sent the notification.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        private void OnPrimaryWindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.UpdateVisibility();
        }

        /// <summary>
        /// Called when the primary window's location changes.
        /// </summary>
        /// <param name="sender">The object that sent the notification.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        private void OnPrimaryWindowLocationChanged(object sender, EventArgs e)
        {
            this.Reposition();
        }

        /// <summary>
        /// Called when the primary window's size changes.
        /// </summary>
        /// <param name="sender">The object that sent the notification.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        private void OnPrimaryWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Passes true: without SizeToContent, a size change repositions the shadow at once.
            this.RepositionWithDispatchIfSizeToContentActive(true);
        }

        /// <summary>
        /// Called when the primary window's WindowState changes.
        /// </summary>
        /// <param name="sender">The object that sent the notification.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        private void OnPrimaryWindowStateChanged(object sender, EventArgs e)
        {
            this.UpdateVisibility();

            // Force the z-order to update since the primary window attempts to focus itself after being restored from minimized state and brings the shadow to the foreground
            if (this.primaryWindow != null && this.primaryWindow.OwnedWindows.Count > 0 && this.primaryWindow.WindowState == WindowState.Normal)
                this.UpdateZOrder();
        }

        /// <summary>
        /// Repositions this object to sync with the primary window's position.
        /// </summary>
        private void Reposition()
        {
            if (this.primaryWindow != null)
            {
                // Restacks on every move so the shadow stays directly behind the primary window.
                UpdateZOrder();

                // Before the shadow has an HWND, its bounds are set through WPF properties.
                // Example: an 800x600 primary at (100,50) with borderSize 13 gives a shadow at
                // (87,37) sized 826x626.
                if (this.shadowHandle == IntPtr.Zero)
                {
                    // Manual sync
                    var width = this.primaryWindow.ActualWidth > 0 ? this.primaryWindow.ActualWidth : this.primaryWindow.Width;
                    // ActualWidth and ActualHeight are 0 before the first layout, so the requested
                    // size is used until then.
                    var height = this.primaryWindow.ActualHeight > 0 ? this.primaryWindow.ActualHeight : this.primaryWindow.Height;
                    this.Left = this.primaryWindow.Left - this.borderSize;
                    this.Top = this.primaryWindow.Top - this.borderSize;
                    this.Width = width + 2 * this.borderSize;
                    this.Height = height + 2 * this.borderSize;
                }
                else
                {
                    // Native sync
                    NativeMethodsHelper.MoveWindowToInflatedBoundsBehind(this, this.primaryWindow, this.borderSize);
                }

                // The clip is recomputed from the new Width and Height.
                this.UpdateClip();
            }
        }

        /// <summary>
        /// Repositions this object to sync with the primary window's position and dispatches the operation if the primary window's <see cref="Window.SizeToContent"/> value is active.
        /// </summary>
        /// <param name="allowNonDispatchedReposition">Whether to allow non-dispatched operation if the control is not in <see cref="Window.SizeToContent"/> mode.</param>
        private void RepositionWithDispatchIfSizeToContentActive(bool allowNonDispatchedReposition)
        {
            // With SizeToContent active, the reposition is queued at Send priority instead of
            // running inside the current handler. It then runs after the handler returns, ahead of
            // other queued work.
            if (this.primaryWindow != null && this.primaryWindow.WindowState == WindowState.Normal && this.primaryWindow.SizeToContent != SizeToContent.Manual)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    this.Reposition();
                }));
            }
            else if (allowNonDispatchedReposition)
            {
                this.Reposition();
            }
        }

        /// <summary>
        /// Updates the clip geometry.
        /// </summary>
        private void UpdateClip()
        {
            // Cuts out the area under the primary window so the shadow never paints over it,
            // leaving only the band. Example: Width 826 with borderSize 13 leaves a hole 799 wide
            // starting at x 13. Math.Max stops the hole size from going negative for tiny windows.
            var clip = new CombinedGeometry(GeometryCombineMode.Exclude,
                new RectangleGeometry(new Rect(0, 0, this.Width, this.Height)),
                new RectangleGeometry(new Rect(this.borderSize, this.borderSize,
                    Math.Max(0, this.Width - 2 * this.borderSize - 1),  // 1-px allow for partial clipping on right side
                    Math.Max(0, this.Height - 2 * this.borderSize - 1))));  // 1-px allow for partial clipping on bottom
            this.Clip = clip;
        }

        /// <summary>
        /// Updates the drop shadow appearance.
        /// </summary>
        private void UpdateDropShadowAppearance()
        {
            if (this.dropShadow == null)
                return;

            // Near-transparent black instead of the normal shadow. It applies when the system
            // already draws corners or a shadow for the primary window.
            var color = Color.FromArgb(0x03, 0, 0, 0);  // Hide shadow by default
            if (this.primaryWindow == null || !NativeMethodsHelper.HasWindowRoundedCornerOrDropShadow(this.primaryWindow))  // Windows 11 has built-in shadows + rounded corners
            {
                var primaryWindowIsActive = this.primaryWindow != null && this.primaryWindow.IsActive;
                color = this.defaultInactiveDropShadowColor;
                if (primaryWindowIsActive)
                {
                    color = this.defaultActiveDropShadowColor;

                    // Before Windows 8, use the BorderBrush's color for the tint of the drop shadow
                    if (!EnvironmentHelper.IsWindowsMinimumRelease(WindowsRelease.Windows8))
                    {
                        var borderBrush = this.BorderBrush as SolidColorBrush;
                        if (borderBrush != null)
                            color = Color.FromArgb(defaultActiveDropShadowColor.A, borderBrush.Color.R, borderBrush.Color.G, borderBrush.Color.B);
                    }
                }
            }

            if (this.dropShadow.Color != color)
                this.dropShadow.Color = color;
        }

        /// <summary>
        /// Updates the shadow and primary window's visibility.
        /// </summary>
        private void UpdateVisibility()
        {
            if (this.primaryWindow != null)
            {
                if (this.primaryWindow.IsVisible)
                {
                    if (this.primaryWindow.WindowState == WindowState.Normal)
                    {
                        // Show is queued at Input priority, and the state is checked again when it
                        // runs, because the primary window may have been hidden or changed state
                        // in between. Hiding happens immediately.
                        if (!this.IsVisible)
                        {
                            this.primaryWindow.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                            {
                                if (this.primaryWindow != null && this.primaryWindow.IsVisible && this.primaryWindow.WindowState == WindowState.Normal)
                                {
                                    if (!this.IsVisible)
                                        this.Show();
                                }
                            }));
                        }
                    }
                    else if (this.IsVisible)
                        this.Hide();
                }
                else
                {
                    if (this.IsVisible)
                        this.Hide();
                }
            }
        }

        /// <summary>
        /// Updates the shadow's z-order.
        /// </summary>
        private void UpdateZOrder()
        {
            // Needs both HWNDs. Until they exist this does nothing, and it is called again from
            // Reposition and on WM_SHOWWINDOW.
            this.EnsurePrimaryWindowHandle();
            if (this.primaryWindowHandle != IntPtr.Zero && this.shadowHandle != IntPtr.Zero)
                NativeMethodsHelper.UpdateZOrderBehind(this.primaryWindowHandle, this.shadowHandle);
        }

        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // lParam carries the window on the other side of the activation change. That
                // window is reactivated so the shadow never keeps activation.
                case NativeMethods.WM_ACTIVATE:
                    // Activate the primary window when the shadow window is activated
                    if (wParam.ToInt32() != NativeMethods.WA_INACTIVE)
                    {
                        // Attempt activate by handle (fastest), fallback to primary window (for .NET 5, which doesn't allow window deactivation by HWND change)
                        if (!NativeMethodsHelper.ActivateWindowByHandle(lParam) && this.primaryWindow != null && this.primaryWindow.IsVisible)
                            this.primaryWindow.Activate();
                    }
                    break;

                // Refuses activation on click, so grabbing the shadow to resize leaves focus with
                // the primary window.
                case NativeMethods.WM_MOUSEACTIVATE:
                    return NativeMethodsHelper.WmMouseActivate_NoActivate(ref handled);

                case WM_SHOWWINDOW:
                    // Place the shadow behind the primary window when the shadow is shown
                    if (wParam.ToInt32() == 1)
                        this.UpdateZOrder();
                    break;
            }

            // This hook never sets handled for these cases itself, so WPF still processes the
            // messages.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Called when this <see cref="WindowChromeShadow"/> closes.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Runs after the base call and unhooks the primary window's events, so the closed
            // shadow is no longer updated or referenced.
            this.DetachFromPrimaryWindow();
        }

        /// <summary>
        /// Returns automation peer for the <see cref="WindowChromeShadow"/> control.
        /// </summary>
        /// <returns>The automation peer for the <see cref="WindowChromeShadow"/> control.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new WindowChromeShadowAutomationPeer(this);
        }

        /// <summary>
        /// Called when the left mouse button is pressed.
        /// </summary>
        /// <param name="e">An <see cref="MouseButtonEventArgs"/> that contains event data.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Mouse clicks do nothing until the primary HWND has been fetched.
            if (e != null && this.primaryWindowHandle != IntPtr.Zero)
            {
                switch (e.ClickCount)
                {
                    case 1:
                        // Use normalized point in this window...
                        var downLocation = e.GetPosition(this);
                        var downOperation = this.HitTest(downLocation);
                        if (downOperation != ResizeOperation.None)
                        {
                            this.Cursor = NativeMethodsHelper.GetCursor(downOperation);

                            // Set the native cursor for the window, then start the operation.
                            // When resizing, the native calls won't allow the mouse events to proceed for the primary window.
                            var primaryWindowCursor = this.primaryWindow.Cursor;
                            // The primary window is forced to show the resize cursor while
                            // StartResizeOperation runs. Both windows' cursors are restored only
                            // after that call.
                            this.primaryWindow.Cursor = this.Cursor;
                            this.primaryWindow.ForceCursor = true;
                            NativeMethodsHelper.StartResizeOperation(this.primaryWindowHandle, downOperation);
                            this.Cursor = null;
                            this.primaryWindow.ForceCursor = false;
                            this.primaryWindow.Cursor = primaryWindowCursor;
                        }
                        break;

                    case 2:
                        // Use normalized point in this window...
                        var dblClickLocation = e.GetPosition(this);
                        var dblClickOperation = this.HitTest(dblClickLocation);
                        // A double-click on a resize edge is forwarded to the primary window as a
                        // non-client double-click.
                        if (dblClickOperation != ResizeOperation.None)
                            NativeMethodsHelper.NotifyNonClientDoubleClick(this.primaryWindowHandle, dblClickOperation);
                        break;
                }
            }
        }

        /// <summary>
        /// Called when the mouse is moved.
        /// </summary>
        /// <param name="e">An <see cref="MouseEventArgs"/> that contains event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e != null)
            {
                // Use normalized point in this window...
                var location = e.GetPosition(this);
                var operation = this.HitTest(location);
                // Updated on every move. Outside the resize band, the operation is None.
                this.Cursor = NativeMethodsHelper.GetCursor(operation);
            }
        }

        /// <summary>
        /// Called when the value of any property in this object changes.
        /// </summary>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains event data.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // BorderBrush is bound to the primary window's brush, and before Windows 8 it tints
            // the active shadow.
            if (e.Property == Control.BorderBrushProperty)
            {
                this.UpdateDropShadowAppearance();
            }
        }

        /// <summary>
        /// Called after the source of a window is initialized, but before the window is displayed.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // From here on, Reposition and UpdateZOrder use the native path.
            this.shadowHandle = new WindowInteropHelper(this).Handle;
            if (this.shadowHandle != IntPtr.Zero)
            {
                WindowHelper.HideFromScreenCapture(this.shadowHandle);
                NativeMethodsHelper.ApplyToolWindowExStyle(this.shadowHandle);  // Ensures shadow window appears on task switch pop-up overlays

                // The hook handles activation, mouse activation and show messages; see WindowProc.
                HwndSource.FromHwnd(this.shadowHandle).AddHook(this.WindowProc);

                // Repeated now that the HWND exists, so the native path places the shadow behind
                // the primary window.
                this.Reposition();

                // Mark the shadow window when the primary window is a framework window
                if (primaryWindowHandle != IntPtr.Zero 
                    && WindowChromeShadow.IsWindow(primaryWindowHandle) 
                    && GetProp(primaryWindowHandle, "ESRI_FrameworkWindow") != IntPtr.Zero)
                {
                    // Set only when the primary handle was already fetched, still names a valid
                    // window and carries the framework-window property.
                    SetProp(this.shadowHandle, "ESRI_Shadow", new IntPtr(1));
                }
            }
        }
    }
}
