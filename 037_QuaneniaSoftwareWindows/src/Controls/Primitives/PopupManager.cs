namespace QuaneniaSoftware.Windows.Controls.Primitives;

using QuaneniaSoftware.Products.Logging;
using QuaneniaSoftware.Windows.Media;
using System;
using System.Collections.Generic;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

/// <summary>
/// Provides service methods for the management of <see cref="IPopupAnchor"/> objects to perform automatic closing when the mouse is down outside the popup.
/// </summary>
public static class PopupManager
{
	// Members
	private static readonly Logger? logger = LoggerFactory.DefaultInstance.CreateLogger(typeof(PopupManager));
	/// <summary>
	/// The stack of open popups, topmost at index 0 and root at the last index; OpenPopup inserts
	/// at the front and ClosePopup removes from the front.
	/// </summary>
	private static List<IPopupAnchor> popupAnchors = new List<IPopupAnchor>();

	/// <summary>
	/// Initializes the <see cref="PopupManager"/> class.
	/// </summary>
	static PopupManager()
	{
		// Prepare context menu tracking
		EventManager.RegisterClassHandler(typeof(ContextMenu), ContextMenuService.ContextMenuOpeningEvent, new ContextMenuEventHandler(OnContextMenuOpening), true);
	}

	/// <summary>
	/// Attaches or detaches an <see cref="System.Windows.Controls.ContextMenu"/> for mouse click tracking.
	/// </summary>
	/// <param name="contextMenu">The <see cref="System.Windows.Controls.ContextMenu"/> whose context menu to attach or detach</param>
	/// <param name="attach">A value indicating whether to attach the context menu</param>
	private static void AttachDetachContextMenu(ContextMenu? contextMenu, bool attach)
	{
		if (contextMenu != null)
		{
			if (attach)
			{
				contextMenu.Closed += OnContextMenuClosed;
				contextMenu.AddHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(OnContextMenuClickThrough));
			}
			else
			{
				contextMenu.Closed -= OnContextMenuClosed;
				contextMenu.RemoveHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(OnContextMenuClickThrough));
			}
		}
	}

	/// <summary>
	/// Attaches or detaches from the specified popup host.
	/// </summary>
	/// <param name="popupHost">The popup host</param>
	/// <param name="attach">A value indicating whether to attach</param>
	private static void AttachDetachPopupHost(FrameworkElement? popupHost, bool attach)
	{
		if (popupHost != null)
		{
			if (attach)
			{
				popupHost.KeyDown += OnPopupHostKeyDown;
				popupHost.LostMouseCapture += OnPopupHostLostMouseCapture;
				popupHost.PreviewKeyUp += OnPopupHostPreviewKeyUp;
				popupHost.AddHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(OnPopupHostClickThrough));
			}
			else
			{
				popupHost.KeyDown -= OnPopupHostKeyDown;
				popupHost.LostMouseCapture -= OnPopupHostLostMouseCapture;
				popupHost.PreviewKeyUp -= OnPopupHostPreviewKeyUp;
				popupHost.RemoveHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(OnPopupHostClickThrough));
			}
		}
	}

	/// <summary>
	/// Closes and detaches from the specified <see cref="IPopupAnchor"/>.
	/// </summary>
	/// <param name="popupAnchor">The <see cref="IPopupAnchor"/></param>
	private static void DetachFromPopupAnchor(IPopupAnchor popupAnchor)
	{
		using var scope = logger?.BeginScope();

		var popupHost = GetPopupHost(popupAnchor);
		if (popupHost != null)
		{
			// Handlers are only attached for popups that do not stay open, so only those are
			// detached here.
			if (!popupAnchor.PopupStaysOpen)
				AttachDetachPopupHost(popupHost, false);

			// Release mouse capture
			var releaseMouseCapture = Mouse.Captured == popupHost;
			// A context menu opened from inside the popup holds capture instead of the host, and
			// it still counts as this popup's capture.
			if (!releaseMouseCapture && Mouse.Captured is ContextMenu contextMenu && popupAnchor.PopupMenu == contextMenu)
				releaseMouseCapture = true;

			// The popup has already left the stack, so a non-empty stack means a parent popup is
			// still open and capture and focus go back to it.
			if (releaseMouseCapture && popupAnchors.Count > 0)
			{
				var focusedElement = Keyboard.FocusedElement;

				var focusPopupAnchorWithin = false;
				if (popupHost == focusedElement)
				{
					// A button host outside the main focus scope keeps focus only while its popup
					// is open, so focus is moved before capture changes.
					if (popupHost is ButtonBase popupControl && !popupControl.IsInMainFocusScope())
					{
						focusPopupAnchorWithin = popupAnchor.WasPopupOpenedWithKeyboard;
						FocusPopupAnchor(popupAnchor, true);
					}
				}
				else
				{
					if (popupHost.IsDescendant(focusedElement as DependencyObject))
					{
						using var nestedScope = logger?.BeginScope();
						// Focus stays with this anchor only when its host sits inside the now
						// topmost popup; otherwise focus moves up to that popup's anchor.
						if (!popupHost.IsInMainFocusScope() && GetPopupHost(TopmostPopupAnchor!)!.IsDescendant(popupHost))
						{
							focusPopupAnchorWithin = popupAnchor.WasPopupOpenedWithKeyboard;
							FocusPopupAnchor(popupAnchor, true);
						}
						else
							FocusPopupAnchor(TopmostPopupAnchor!, false);
					}
				}

				// Hands subtree capture to the popup that is now on top so that clicks outside it
				// still close it.
				if (!popupAnchor.PopupStaysOpen)
					Mouse.Capture(GetPopupHost(TopmostPopupAnchor!), CaptureMode.SubTree);

				// Focusing within has to wait until capture has moved, or the new capture would
				// take focus away again.
				if (focusPopupAnchorWithin)
					FocusPopupAnchor(popupAnchor, false);

			}
			else if (Mouse.Captured is ContextMenu)
				return;
			else if (releaseMouseCapture && !popupAnchor.PopupStaysOpen)
				Mouse.Capture(null);
		}
	}

	/// <summary>
	/// Gets a value indicating whether the original MouseLeftButton button was released.
	/// </summary>
	/// <returns></returns>
	[SecuritySafeCritical]
	private static bool GetMouseLeftButtonReleased()
	{
		return InputManager.Current.PrimaryMouseDevice.LeftButton == MouseButtonState.Released;
	}

	private static DependencyObject? GetParent(DependencyObject? node)
	{
		if (node == null)
			return null;

		// PopupRoot is internal to WPF, so it can only be matched by type name; its visual parent
		// does not lead back to the tree that owns the popup.
		if (node.GetType().Name == "PopupRoot")
		{
			// If the popup is in another tree, we can break into that tree by using the popup's parent.  Otherwise, we use the known placement target.
			if (((FrameworkElement)node).Parent is Popup popup)
				return popup.Parent ?? popup.TemplatedParent ?? popup.PlacementTarget;
		}

		// Visual parents come first; the logical parent covers content elements and nodes whose
		// visual parent is null.
		if (node.IsVisual())
		{
			var parent = VisualTreeHelper.GetParent(node);
			if (parent != null)
				return parent;
		}

		return LogicalTreeHelper.GetParent(node);
	}

	private static IPopupAnchor? GetParentPopupAnchor(DependencyObject? node)
	{
		while (node != null)
		{
			node = GetParent(node);
			// Starts at the parent, so a node is never returned as its own parent anchor.
			if (node is IPopupAnchor popupAnchor)
				return popupAnchor;
		}
		return null;
	}

	private static IPopupAnchor? GetPopupAnchor(FrameworkElement? popupHost)
	{
		var popupAnchor = popupHost as IPopupAnchor;
		// Covers hosts that sit in an anchor's control template rather than being the anchor
		// itself.
		if (popupAnchor == null && popupHost != null)
			popupAnchor = popupHost.TemplatedParent as IPopupAnchor;
		return popupAnchor;
	}

	private static FrameworkElement? GetPopupHost(IPopupAnchor popupAnchor)
	{
		return popupAnchor as FrameworkElement;
	}

	/// <summary>
	/// For the specified ancestor node, returns if it is an ancestor of the specified node.
	/// </summary>
	/// <param name="ancestorNode">The node for which the descendant is to be determined.</param>
	/// <param name="node">The node to test if it is a descendant.</param>
	/// <returns></returns>
	private static bool IsDescendant(DependencyObject ancestorNode, DependencyObject? node)
	{
		while (node != null)
		{
			// Starts at the parent, so a node is never its own descendant.
			node = GetParent(node);
			if (ancestorNode == node)
				return true;
		}
		return false;
	}

	private static bool IsPointerOverPopupAnchorOrItsPopup(IPopupAnchor popupAnchor, MouseEventArgs e)
	{
		if (popupAnchor != null && e != null)
		{
			var popupHost = GetPopupHost(popupAnchor);
			if (popupHost != null && popupHost.IsMouseOverElement(e))
				return true;

			// The popup child is only checked while open, since a closed popup takes no space on
			// screen.
			if (popupAnchor.IsPopupOpen)
			{
				var popupChild = popupAnchor.PopupChild;
				if (popupChild != null && popupChild.IsMouseOverElement(e))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Occurs when the mouse is clicked outside of the context menu.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached</param>
	/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains the event data</param>
	private static void OnContextMenuClickThrough(object sender, MouseButtonEventArgs e)
	{
		if (sender is ContextMenu contextMenu)
			ProcessContextMenuClickThrough(contextMenu, e);
	}

	/// <summary>
	/// Occurs when a context menu is closed.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached</param>
	/// <param name="e">The <see cref="RoutedEventArgs"/> that contains the event data</param>
	private static void OnContextMenuClosed(object sender, RoutedEventArgs e)
	{
		if (sender is ContextMenu contextMenu)
			AttachDetachContextMenu(contextMenu, false);
	}

	/// <summary>
	/// Occurs when a context menu is opening.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached</param>
	/// <param name="e">The <see cref="ContextMenuEventArgs"/> that contains the event data</param>
	private static void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
	{
		if (sender is DispatcherObject senderObject)
		{
			// Must delay until after context menu has first had a chance to open
			senderObject.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
			{
				if (popupAnchors.Count > 0)
				{
					var contextMenu = Keyboard.FocusedElement as ContextMenu;
					// The menu that raised the event is skipped; only a different menu that has
					// taken focus gets attached.
					if (contextMenu != null && contextMenu.IsOpen && contextMenu != senderObject)
						AttachDetachContextMenu(contextMenu, true);
				}
			}));
		}
	}

	/// <summary>
	/// Occurs when the mouse is clicked outside of the popup host.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached</param>
	/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains the event data</param>
	private static void OnPopupHostClickThrough(object sender, MouseButtonEventArgs e)
	{
		// Documentation says:
		// The PreviewMouseDownOutsideCapturedElement routed event can fire multiple times on different elements for a single mouse press as 
		// part of its event route. If you need to make sure that this specific event fires once, check the value of e.Handled.

		var popupAnchor = GetPopupAnchor(sender as FrameworkElement);
		if (popupAnchor != null)
		{
			var popupHost = GetPopupHost(popupAnchor);
			// This event can arrive on several elements for one press; only the host that holds
			// capture acts on it.
			if (popupHost != null && Mouse.Captured == popupHost)
				ProcessMouseCapturedElementClickThrough(popupAnchor, e);
		}
	}

	/// <summary>
	/// Occurs when a key is pressed inside a popup host.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached</param>
	/// <param name="e">The <see cref="KeyEventArgs"/> that contains the event data</param>
	private static void OnPopupHostKeyDown(object sender, KeyEventArgs e)
	{
		if (e != null && !e.Handled)
		{
			var popupAnchor = GetPopupAnchor(sender as FrameworkElement);
			if (popupAnchor != null)
				ProcessKeyDown(popupAnchor, e);
		}
	}

	/// <summary>
	/// Occurs when the popup host has lost mouse capture.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached</param>
	/// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data</param>
	private static void OnPopupHostLostMouseCapture(object sender, MouseEventArgs e)
	{
		// Restore mouse capture if it's lost but was from within the control
		//   (i.e. happens with brainless children that steal capture when clicked intentionally or not)
		if (e != null && sender is FrameworkElement popupHost && Mouse.Captured != popupHost)
		{
			var popupAnchor = GetPopupAnchor(popupHost);
			if (popupAnchor != null)
			{
				using var scope = logger?.BeginScope();

				var capturedElement = Mouse.Captured;
				// Capture left the host itself, not one of its children.
				if (e.OriginalSource == popupHost)
				{
					if (capturedElement == null)
					{
						// With no new capture owner, keyboard focus inside the host means the
						// popup is still in use, so capture is taken back.
						if (popupHost.IsKeyboardFocusWithin)
							Mouse.Capture(popupHost, CaptureMode.SubTree);
						else
							ClosePopup(popupAnchor);
					}
					else if (capturedElement != popupAnchor && !IsDescendant(popupHost, capturedElement as DependencyObject))
					{
						ClosePopup(popupAnchor);
					}
					else if (capturedElement == popupAnchor)
					{
						// We want in this case to recapture mouse
						Mouse.Capture(popupHost, CaptureMode.SubTree);
					}
				}
				else if (IsDescendant(popupHost, e.OriginalSource as DependencyObject))
				{
					// A child took capture and then dropped it; capture goes back to the host only
					// if no other element now holds it.
					if (popupAnchor.IsPopupOpen && capturedElement == null)
					{
						Mouse.Capture(popupHost, CaptureMode.SubTree);
						e.Handled = true;
					}
				}
				else
					ClosePopup(popupAnchor);
			}
		}
	}

	/// <summary>
	/// Occurs when a key has been released inside a popup host.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached</param>
	/// <param name="e">The <see cref="KeyEventArgs"/> that contains the event data</param>
	private static void OnPopupHostPreviewKeyUp(object sender, KeyEventArgs e)
	{
		// Documentation says:
		// Do Not Handle (and stop routing of) either the key up or key down events to avoid a commonly-seen bug. 
		// Otherwise, the containing Window may fail to receive ALT+F4 and other shortcuts. 
		// The parent window should be handling the key events so that it ensures shortcut behavior is as expected. 
		// In this sample, MenuHost shouldn't handle key up events so that the containing Window's InputBinding can fire on ALT+F4

		if (e != null && !e.Handled)
		{
			switch (e.Key)
			{
				case Key.System:
					switch (e.SystemKey)
					{
						case Key.F10:
						case Key.LeftAlt:
						case Key.RightAlt:
							using (logger?.BeginScope())
							{
								// Focus returns to the root anchor before the stack is emptied,
								// because CloseAllPopups clears RootPopupAnchor.
								FocusPopupAnchor(RootPopupAnchor!, false);
								CloseAllPopups();
							}
							break;
					}
					break;
			}
		}
	}

	/// <summary>
	/// Processes a click-through for the specified context menu.
	/// </summary>
	/// <param name="contextMenu">The <see cref="ContextMenu"/> to process</param>
	/// <param name="e">The <see cref="MouseEventArgs"/>, or derivative, that contains the event data</param>
	private static void ProcessContextMenuClickThrough(ContextMenu contextMenu, MouseEventArgs e)
	{
		// Walks up through nested context menus and menu item popups; a click over any of them is
		// not a click outside.
		var currentElement = contextMenu.PlacementTarget;
		while (currentElement != null)
		{
			var currentContextMenu = currentElement.GetAncestor<ContextMenu>();
			if (currentContextMenu != null)
			{
				if (currentContextMenu.IsMouseOverElement(e))
					return;
				currentElement = currentContextMenu.PlacementTarget;
			}
			else
			{
				var currentPopup = currentElement.GetAncestorPopup();
				if (currentPopup != null && currentPopup.Child.IsMouseOverElement(e))
					return;

				if (currentPopup?.TemplatedParent is not MenuItem parentMenuItem)
					break;

				currentElement = parentMenuItem;
			}
		}

		IPopupAnchor? closePopupAnchor = null;

		// Finds the highest popup that is not under the pointer, from the top down; closing it
		// also closes every popup above it.
		for (var index = 0; index < popupAnchors.Count; index++)
		{
			var popupAnchor = popupAnchors[index];
			var popupAnchorIsUnderMouse = IsPointerOverPopupAnchorOrItsPopup(popupAnchor, e);
			if (popupAnchorIsUnderMouse)
				break;
			closePopupAnchor = popupAnchor;
		}

		if (closePopupAnchor != null)
			ClosePopup(closePopupAnchor);
	}

	/// <summary>
	/// Closes all visible popups contained by the current popup host.
	/// </summary>
	public static void CloseAllPopups()
	{
		if (popupAnchors.Count > 0)
		{
			using var scope = logger?.BeginScope();

			// Each pass removes the top entry; the loop ends when the stack is empty.
			while (CloseTopmostPopup())
			{ }
		}
	}

	/// <summary>
	/// Closes and detaches from the specified <see cref="IPopupAnchor"/>.
	/// </summary>
	/// <param name="popupAnchor">The <see cref="IPopupAnchor"/></param>
	public static void ClosePopup(IPopupAnchor popupAnchor)
	{
		if (popupAnchor == null)
			throw new ArgumentNullException(nameof(popupAnchor));

		using var scope = logger?.BeginScope();

		// Close popup which will eventually get us into ProcessClosedPopup
		if (popupAnchor.IsPopupOpen)
		{
			// Clearing IsPopupOpen returns here later once the popup has closed, so the stack is
			// left alone for now.
			popupAnchor.IsPopupOpen = false;
			return;
		}
		else if (popupAnchors.IndexOf(popupAnchor) != -1)
		{
			// Popups above the target are closed one at a time until the target is on top, so the
			// stack stays in order.
			while (popupAnchors.Count > 0)
			{
				if (TopmostPopupAnchor == popupAnchor)
				{
					// Remove from stack and detach
					popupAnchors.RemoveAt(0);
					DetachFromPopupAnchor(popupAnchor);
					// Escape plus focus inside a popup opened from the keyboard can lose focus to
					// the window, so focus is set again.
					if (popupAnchor.WasPopupOpenedWithKeyboard && popupAnchor.IsKeyboardFocusWithinPopup && Keyboard.IsKeyDown(Key.Escape) && GetMouseLeftButtonReleased())
					{
						// Support for bug where a popup gets to where it should close, but even with Mouse.Capture being called in FocusPopupAnchor, the OS seems to switch focus back to the window
						FocusPopupAnchor(popupAnchor, false);
					}
					break;
				}
				else
				{
					// Stops when nothing is left to close, so a target that is no longer in the
					// stack cannot loop forever.
					if (!CloseTopmostPopup())
						break;
				}
			}
		}
		else
			DetachFromPopupAnchor(popupAnchor);

		// Restore before we opened
		popupAnchor.WasPopupOpenedWithKeyboard = false;
	}

	/// <summary>
	/// Closes the topmost popup.
	/// </summary>
	/// <returns></returns>
	public static bool CloseTopmostPopup()
	{
		var top = TopmostPopupAnchor;
		if (top != null)
		{
			using var scope = logger?.BeginScope();
			ClosePopup(top);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Attempts to focus the specified <see cref="IPopupAnchor"/>.
	/// </summary>
	/// <param name="popupAnchor">The popup anchor</param>
	/// <param name="focusWithin">A value indicating whether to move focus within the popup, if any element is focusable.</param>
	/// <returns>
	/// <c>true</c> if successful; otherwise, <c>false</c>.
	/// </returns>
	public static bool FocusPopupAnchor(IPopupAnchor popupAnchor, bool focusWithin)
	{
		using var scope = logger?.BeginScope();

		// Try to focus element
		var closedHost = GetPopupHost(popupAnchor);
		if (closedHost != null && closedHost.IsVisible)
		{
			if (focusWithin)
			{
				// Tries the first focusable child, then the host, then its templated parent.
				var focusableElement = closedHost.GetFirstFocusableDescendant();
				if (focusableElement?.Focus() == true)
					return true;
			}

			if (closedHost.Focusable)
				return closedHost.Focus();

			var templatedParent = closedHost.TemplatedParent as UIElement;
			if (templatedParent != null)
				return templatedParent.Focus();
		}
		return false;
	}

	/// <summary>
	/// Opens and attaches to the specified <see cref="IPopupAnchor"/>.
	/// </summary>
	/// <param name="popupAnchor">The <see cref="IPopupAnchor"/></param>
	public static void OpenPopup(IPopupAnchor popupAnchor)
	{
		if (popupAnchor == null)
			throw new ArgumentNullException(nameof(popupAnchor));

		using var scope = logger?.BeginScope();

		// Open popup which will eventually get us into ProcessOpenedPopup
		if (!popupAnchor.IsPopupOpen)
		{
			popupAnchor.IsPopupOpen = true;
		}
		else
		{
			var success = false;

			var popupHost = GetPopupHost(popupAnchor);
			if (popupHost != null)
			{
				var popupAnchorIndex = popupAnchors.IndexOf(popupAnchor);
				if (popupAnchorIndex != -1)
				{
					// It's already in the stack, so close everything above it in the stack
					if (popupAnchorIndex > 0)
						ClosePopup(popupAnchors[popupAnchorIndex - 1]);
				}
				else
				{
					// Make sure that we handle nested popups
					var parentPopupAnchor = GetParentPopupAnchor(popupAnchor as DependencyObject);
					// Skips closed ancestor anchors to find the nearest open one that this popup
					// should stack on.
					while (parentPopupAnchor != null && !parentPopupAnchor.IsPopupOpen)
						parentPopupAnchor = GetParentPopupAnchor(parentPopupAnchor as DependencyObject);

					// Remove any nested popups
					if (parentPopupAnchor != null)
					{
						// Closes popups above the open parent so that the new popup goes directly
						// on top of it.
						while (popupAnchors.Count > 0)
						{
							if (TopmostPopupAnchor == parentPopupAnchor)
								break;

							CloseTopmostPopup();
						}
					}
					else
						CloseAllPopups();

					// Subtree capture is taken before the anchor is added to the stack, so outside
					// clicks reach PreviewMouseDownOutsideCapturedElement.
					if (!popupAnchor.PopupStaysOpen)
						Mouse.Capture(popupHost, CaptureMode.SubTree);
					popupAnchors.Insert(0, popupAnchor);
					if (!popupAnchor.PopupStaysOpen)
						AttachDetachPopupHost(popupHost, true);
				}

				success = true;
			}

			// Without a FrameworkElement host the popup cannot be tracked, so it is closed again.
			if (!success)
				popupAnchor.IsPopupOpen = false;
		}
	}

	/// <summary>
	/// Processes a key down for the specified popup anchor.
	/// </summary>
	/// <param name="popupAnchor">The popup anchor</param>
	/// <param name="e">The <see cref="KeyEventArgs"/> that contains the event data</param>
	public static void ProcessKeyDown(IPopupAnchor popupAnchor, KeyEventArgs e)
	{
		if (popupAnchor == null)
			throw new ArgumentNullException(nameof(popupAnchor));

		if (e != null && !e.Handled)
		{
			bool? open = null;
			switch (e.Key)
			{
				case Key.Escape:
					if (popupAnchor.IsPopupOpen)
						open = false;
					break;

				case Key.System:
					switch (e.SystemKey)
					{
						case Key.Up:
							// Alt+Up only counts when Alt is the only modifier held.
							if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Alt && popupAnchor.IsPopupOpen)
								open = false;
							break;

						case Key.Down:
							if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Alt && popupAnchor.SupportsAltDownToOpen)
								open = true;
							break;
					}
					break;
			}

			if (open.HasValue)
			{
				e.Handled = true;

				using var scope = logger?.BeginScope();

				var popupHost = GetPopupHost(popupAnchor);
				if (open.Value == true)
				{
					// When activating with ALT+Down on a button, need to set focus back as requested
					if (popupHost is ButtonBase popupControl && !popupControl.IsInMainFocusScope() && System.Windows.Input.Keyboard.FocusedElement == popupControl)
						FocusPopupAnchor(popupAnchor, true);

					// Set before opening so that handlers running while the popup opens can see
					// it.
					popupAnchor.WasPopupOpenedWithKeyboard = true;
					popupAnchor.IsPopupOpen = true;
				}
				else
				{
					// If pressing Escape within a control, we need to move the focus back to the main scope
					//   If the control no longer has focus (maybe because command or focus moved elsewhere), we do not reset focus
					if (popupHost is ButtonBase popupControl && !popupControl.IsInMainFocusScope())
					{
						// Focus first moves inside the popup, then back to the anchor after
						// closing, so keyboard focus returns to the main scope.
						FocusPopupAnchor(popupAnchor, true);
						popupAnchor.IsPopupOpen = false;
						FocusPopupAnchor(popupAnchor, false);
					}
					else if (popupHost is Menu popupMenu && popupAnchor.WasPopupOpenedWithKeyboard && !popupMenu.IsInMainFocusScope())
					{
						popupAnchor.IsPopupOpen = false;
						FocusPopupAnchor(popupAnchor, false);
					}
					else
					{
						// Focus is moved before closing so that it does not go back to the window.
						FocusPopupAnchor(popupAnchor, false);

						popupAnchor.IsPopupOpen = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Processes a menu item's click within a popup host to manually focus the main focus scope when appropriate (fixes keyboard focus WPF issue).
	/// </summary>
	/// <param name="parentPopupAnchor">The <see cref="IPopupAnchor"/> for the popup host that contains the menu item</param>
	public static void ProcessMenuItemClickWithin(IPopupAnchor parentPopupAnchor)
	{
		using var scope = logger?.BeginScope();

		// Only matters when the parent host is outside the main focus scope.
		if (!GetPopupHost(parentPopupAnchor)!.IsInMainFocusScope())
		{
			// Reset any keyboard focus that was still existing on the main focus since we're within a popup
			if (Keyboard.FocusedElement is DependencyObject focusedElement && !focusedElement.IsInMainFocusScope())
				Keyboard.Focus(null);
		}
	}

	/// <summary>
	/// Processes a mouse-up on a mouse-captured element to enable click-through.
	/// </summary>
	/// <param name="popupAnchor">The <see cref="IPopupAnchor"/> for the popup host that contains the menu item</param>
	/// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data</param>
	public static void ProcessMouseCapturedElementClickThrough(IPopupAnchor popupAnchor, MouseEventArgs e)
	{
		if (popupAnchor != null)
		{
			using var scope = logger?.BeginScope();

			var closePopupAnchor = popupAnchor;
			// A closed anchor starts the scan at the top, index 0.
			var index = closePopupAnchor.IsPopupOpen ? popupAnchors.IndexOf(closePopupAnchor) : 0;
			if (index != -1)
			{
				for (; index < popupAnchors.Count; index++)
				{
					// Scans from the clicked anchor towards the root; everything above the first
					// popup under the pointer is closed.
					if (IsPointerOverPopupAnchorOrItsPopup(popupAnchors[index], e))
						break;
					closePopupAnchor = popupAnchors[index];
				}
			}

			ClosePopup(closePopupAnchor);
		}
	}

	/// <summary>
	/// Registers click-through tracking for context menus within a specified class.
	/// </summary>
	/// <typeparam name="T">The type of the class within which to register context menu click-through tracking</typeparam>
	public static void RegisterContextMenuClickThroughTracking<T>() where T : class
	{
		EventManager.RegisterClassHandler(typeof(T), ContextMenuService.ContextMenuOpeningEvent, new ContextMenuEventHandler(OnContextMenuOpening), true);
	}

	/// <summary>
	/// Gets the root popup anchor.
	/// </summary>
	/// <value>The root popup anchor.</value>
	public static IPopupAnchor? RootPopupAnchor
	{
		get
		{
			// The root is the first popup opened, kept at the last index.
			return popupAnchors.Count > 0 ? popupAnchors[^1] : null;
		}
	}

	/// <summary>
	/// Gets the topmost popup anchor.
	/// </summary>
	/// <value>The topmost popup anchor.</value>
	public static IPopupAnchor? TopmostPopupAnchor
	{
		get
		{
			return popupAnchors.Count > 0 ? popupAnchors[0] : null;
		}
	}
}
