using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Bars;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Win32;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	/// <summary>
	/// Context menu that can reopen shifted so the last command used for its DamlID sits under the
	/// cursor. A left click made before the mouse moves then invokes that item.
	/// </summary>
	internal class ProContextMenu : BarContextMenu, IEuei
	{
		#region Private Fields

		private bool _isAdjusting;
		private Point _contextMenuPoint;
		private ProMenuItem _contextMenuBtn;
		private bool _didMouseMove;
		private double _originalHOffset;
		private double _originalVOffset;
		private PlacementMode _originalPlacement;

		#endregion

		#region Constructor

		public ProContextMenu()
			: base()
		{
		}

		/// <summary>
		/// A null or empty ID leaves DamlID unset, so sticky repositioning never applies.
		/// </summary>
		public ProContextMenu(string ID)
			: base()
		{
			if (string.IsNullOrEmpty(ID))
				return;

			this.DamlID = ID;
			AutomationProperties.SetAutomationId(this, this.DamlID);
		}

		#endregion

		#region Internal Properties
		// if it has QAT buttons.
		internal bool HasQAT { get; set; }
		#endregion

		#region Public Properties
		public string Source { get; set; }

		public string DamlID { get; set; }
		#endregion

		#region Private Methods
		protected override void OnOpened(RoutedEventArgs e)
		{
			base.OnOpened(e);

			_isAdjusting = false;
			Init();

			if (!string.IsNullOrEmpty(this.DamlID)
				&& ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent.ContextMenuHelper.AreStickyContextMenusEnabled())
			{
				var commandID = FrameworkApplication.GetLastCommand(this.DamlID);
				if (!string.IsNullOrEmpty(commandID))
				{
					AdjustMenu(commandID);
				}
			}
		}

		private void Init()
		{
			if (this.Placement != PlacementMode.MousePoint)
			{
				this.Placement = PlacementMode.Relative;
				this.HorizontalOffset = 15; //make it further to the left so it doesn't cover its anchor button
				this.VerticalOffset = 20;
			}

			// connect menu items having damlids with commands
			ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent.ContextMenuHelper.BindContextMenuCmds(this);

			// set the cursor.
			this.Cursor = FrameworkWindow.Current.Cursor;
		}

		private void DisconnectCmds()
		{
			FrameworkApplication.CurrentMenu = string.Empty;
			ArcGIS.Desktop.Framework.FrameworkApplication.ActiveContextMenu = null;
			ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent.SetContextItem(null);
			ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent.SetContextItemVM(null);

			// disconnect menu items having damlids
			ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent.ContextMenuHelper.DisconnectContextMenuCmds(this);
		}
		/// <summary>
		/// Closing while still adjusting restores the original offsets, so the next opening starts
		/// from the default position.
		/// </summary>
		protected override void OnClosed(RoutedEventArgs e)
		{
			// needed if the app loses focus.
			if (_isAdjusting)
				this.Stop(true);

			base.OnClosed(e);

			// it is critical that we clear this values after the event
			var w = FrameworkWindow.Current;
			w.IsContextMenuOpen = false;

			// Removes only a leading QAT item and the separator after it.
			if (this.HasQAT && this.Items.Count > 0)
			{
				this.HasQAT = false;

				var item = this.Items[0] as ProMenuItem;
				if (item != null && item.IsQAT)
				{
					this.Items.RemoveAt(0);
					// remove separator that was previously added.
					if (this.Items[0] is BarSeparator)
						this.Items.RemoveAt(0);
				}
			}

			// Pairs with BindContextMenuCmds in Init and clears the application-wide menu and
			// context item state.
			DisconnectCmds();
		}

		private void Start()
		{
			// Saves the offsets and placement so Stop(true) can restore them. The window hook
			// catches clicks that land outside the popup.
			this._isAdjusting = true;
			this._didMouseMove = false;

			// store these values so we can restore them when we are done.
			this._originalHOffset = this.HorizontalOffset;
			this._originalVOffset = this.VerticalOffset;
			this._originalPlacement = this.Placement;

			// listen to the event that maybe caused the app to lose focus.
			FrameworkWindow.Current.PreviewMouseLeftButtonDown += MainWindow_PreviewMouseLeftButtonDown;
		}

		private void Stop(bool isFullStop)
		{
			// stop listening to this event.
			FrameworkWindow.Current.PreviewMouseLeftButtonDown -= MainWindow_PreviewMouseLeftButtonDown;

			if (isFullStop)
			{
				this.HorizontalOffset = this._originalHOffset;
				this.VerticalOffset = this._originalVOffset;
				this.Placement = this._originalPlacement;

				this._originalHOffset = 0;
				this._originalVOffset = 0;
				this._originalPlacement = PlacementMode.Absolute;
				this._contextMenuBtn = null;
			}
		}

		private void InvokeCommand(MouseButtonEventArgs e)
		{
			Stop(false);

			// Stop(false) detaches the window handler first so one click is handled once. It keeps
			// the shifted offsets. Movement past the threshold, no target, or a disabled target
			// skips the invoke.
			if (this._didMouseMove || this._contextMenuBtn == null || !this._contextMenuBtn.IsEnabled)
				return;

			try
			{
				// Invokes through the UI Automation Invoke pattern, the same path as a click. On
				// any exception e stays unhandled.
				UIElementAutomationPeer peer = UIElementAutomationPeer.CreatePeerForElement(this._contextMenuBtn) as UIElementAutomationPeer;
				IInvokeProvider provider = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
				// Call the method
				provider.Invoke();
				e.Handled = true; // so we do not cause a book menu to show;
			}
			catch
			{
				// ignored
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (this._isAdjusting)
			{
				var newContextMenuPoint = Mouse.GetPosition(FrameworkWindow.Current);
				var deltaX = Math.Abs(this._contextMenuPoint.X - newContextMenuPoint.X);
				var deltaY = Math.Abs(this._contextMenuPoint.Y - newContextMenuPoint.Y);
				// client code will be slow if we see very minor changes in CursorX & CursorY
				if (deltaX > 8 || deltaY > 5)
					this._didMouseMove = true;
			}
		}

		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);

			if (!this._isAdjusting)
				return;

			InvokeCommand(e);
		}

		private void MainWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			InvokeCommand(e);
		}

		/// <summary>
		/// Sums the heights of the items up to and including the matching one. For example, items
		/// of 26, 1 (separator) and 26 ending at the match give scrollDistance 53, so
		/// VerticalOffset becomes -53.
		/// </summary>
		private void AdjustMenu(string defaultCommandID)
		{
			if (string.IsNullOrEmpty(defaultCommandID))
				return;

			// if menu is anchored to control, then scroll is handled through code and will not need further adjustments
			if (this.Placement == PlacementMode.Relative && this.PlacementTarget != null && !(this.PlacementTarget is ItemsControl))
				return;

			double scrollDistance = 0;
			bool foundIt = false;
			FrameworkElement targetMenuItem = null;
			foreach (var item in this.Items)
			{
				// this must be for prior to scrolling and so we need to include the collapsed items.
				var f = item as FrameworkElement;
				if (f != null)
				{
					var actualHeight = f.ActualHeight;
					// Items that are not laid out yet report zero height, so they are estimated at
					// 26, or 1 for a separator.
					if (actualHeight == 0) // if it is not showing anchor the items
					{
						if (item is BarMenuSeparator)
						{
							actualHeight = 1;
						}
						else
						{
							actualHeight = 26;
						}
					}
					scrollDistance += actualHeight;
				}

				// find the scroll distance for the designated default command
				var asMenuItem = item as MenuItem;
				if (asMenuItem != null)
				{
					// An item matches on its own DamlID or on a split item's first element ID. The
					// first match ends the sum.
					if ((asMenuItem as ProMenuItem)?.DamlID != defaultCommandID
						&& (asMenuItem as ProSplitMenuItem)?.FirstElementDamlID != defaultCommandID
						&& (asMenuItem as ProSplitMenuItem)?.DamlID != defaultCommandID)
					{
						continue;
					}

					targetMenuItem = asMenuItem;
					foundIt = true;
					break;
				}
			}

			if (foundIt)
			{
				Start();

				this._contextMenuPoint = Mouse.GetPosition(FrameworkWindow.Current);
				var dpi = EsriHwndHost.GetDpiMultiplier(FrameworkWindow.Current);
				// calculate how far to the left and up we must push the context menu in order to
				// put chosen menu item right on top of the contextMenu's anchor button
				VerticalOffset = scrollDistance * -1;
				HorizontalOffset = -30; //just a little to guarantee that button and menu item are right on top of each other


				if (this.Placement != PlacementMode.MousePoint &&
					this.Placement != PlacementMode.Mouse)
				{
					// Placements not driven by the mouse move to Right when the cursor lies
					// horizontally inside the menu, and they drop the -30 for the original offset.
					var point = Mouse.GetPosition(this);
					if (point.X > 0 && point.X < this.ActualWidth)
						this.Placement = PlacementMode.Right;
					HorizontalOffset = this._originalHOffset;
				}

				// GetCursorPos returns device pixels, which is why the heights below are scaled by
				// dpi.Y.
				UnsafeNativeMethods.Win32Point pt;
				UnsafeNativeMethods.GetCursorPos(out pt);
				var screenHeight = this.GetScreenHeight();
				if (screenHeight == 0)
					screenHeight = SystemParameters.PrimaryScreenHeight * dpi.Y;
				double cursorPointY = pt.Y;
				if (cursorPointY < 0)
					cursorPointY += screenHeight;

				//set the code so the menu doesn't go below the screen
				var menuHeight = (this.ActualHeight + this.VerticalOffset + 12) * dpi.Y;
				var topMenuHeight = (Math.Abs(this.VerticalOffset) + 12) * dpi.Y;
				if (cursorPointY + menuHeight > screenHeight //don't go off the bottom
					|| topMenuHeight > cursorPointY) //don't go off the top of the screen
				{
					this.VerticalOffset = 0;
					this.HorizontalOffset = 0;
				}
				else if (topMenuHeight > pt.Y)
				{
					// Reached only when pt.Y was negative and shifted by the screen height.
					HorizontalOffset = 2;
				}

				if (targetMenuItem != null)
				{
					// we need to write the focus event as a dispatched one since listening for when the menu has closed is not working.
					Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
														new Action(() =>
														{
															// Runs at Background priority, after the reopened
															// popup has processed. A split item opens its
															// submenu only when its own DamlID matched, and
															// _contextMenuBtn stays null for split items, so
															// click-to-invoke applies only to ProMenuItem.
															Keyboard.Focus(targetMenuItem);
															var item = targetMenuItem as ProMenuItem;
															if (item != null)
															{
																if (item.HasItems)
																	item.IsSubmenuOpen = true;
															}
															else
															{
																var splitMenuItem = targetMenuItem as ProSplitMenuItem;
																if (splitMenuItem != null
																	&& splitMenuItem.DamlID == defaultCommandID
																	&& splitMenuItem.HasItems)
																	splitMenuItem.IsSubmenuOpen = true;
															}

															// store it here so we can check if it is enabled and fire it later.
															this._contextMenuBtn = targetMenuItem as ProMenuItem;
														}));
				}
			}
			else // use default position
			{
				this.VerticalOffset = 0;
				this.HorizontalOffset = 0;
			}
		}


		/// <summary>
		/// Work-area height, in device pixels, of the monitor nearest the active window. Returns 0
		/// on any failure, and the caller then falls back to the primary screen.
		/// </summary>
		private double GetScreenHeight()
		{
			try
			{
				var w = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
				var h = new WindowInteropHelper(w);
				const int MONITOR_DEFAULTTONEAREST = 2;
				var monitor = UnsafeNativeMethods.MonitorFromWindow(h.Handle, MONITOR_DEFAULTTONEAREST);
				if (monitor != IntPtr.Zero)
				{
					var monitorInfo = new MONITORINFOEX();
					monitorInfo.cbSize = Marshal.SizeOf(typeof(MONITORINFOEX));
					if (UnsafeNativeMethods.GetMonitorInfo(new HandleRef(Application.Current, monitor), monitorInfo))
					{
						return Convert.ToDouble(monitorInfo.rcWork.Height);
					}
				}
			}
			catch
			{
			}
			return 0;
		}

		#endregion
	}
}
