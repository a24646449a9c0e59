using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// Opens and closes the popups of the ribbon's controls and keeps the stack of the open ones, the root first.
	/// </summary>
	public class PopupControlService {

		private static readonly Thickness PopupShadowThickness = new Thickness(0, 0, 5, 5);

		private readonly List<IPopupAnchor> openAnchors = new List<IPopupAnchor>();
		private PresentationSource menuModeSource;
		private bool isAltKeyDown;
		private bool isClosingThroughService;

		/// <summary>Identifies the PopupClosed routed event.</summary>
		public static readonly RoutedEvent PopupClosedEvent = EventManager.RegisterRoutedEvent("PopupClosed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupControlService));

		/// <summary>Identifies the PopupOpened routed event.</summary>
		public static readonly RoutedEvent PopupOpenedEvent = EventManager.RegisterRoutedEvent("PopupOpened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupControlService));

		/// <summary>Identifies the PopupOpening routed event; cancelling it keeps the popup closed.</summary>
		public static readonly RoutedEvent PopupOpeningEvent = EventManager.RegisterRoutedEvent("PopupOpening", RoutingStrategy.Bubble, typeof(EventHandler<CancelRoutedEventArgs>), typeof(PopupControlService));

		/// <summary>Identifies the HasPopup attached property.</summary>
		public static readonly DependencyProperty HasPopupProperty = DependencyProperty.RegisterAttached("HasPopup", typeof(bool), typeof(PopupControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsPopupOpen attached property; setting it opens or closes the anchor's popup.</summary>
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.RegisterAttached("IsPopupOpen", typeof(bool), typeof(PopupControlService), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenPropertyValueChanged));

		/// <summary>Identifies the PopupContent attached property.</summary>
		public static readonly DependencyProperty PopupContentProperty = DependencyProperty.RegisterAttached("PopupContent", typeof(object), typeof(PopupControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the PopupContentTemplate attached property.</summary>
		public static readonly DependencyProperty PopupContentTemplateProperty = DependencyProperty.RegisterAttached("PopupContentTemplate", typeof(DataTemplate), typeof(PopupControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the PopupContentTemplateSelector attached property.</summary>
		public static readonly DependencyProperty PopupContentTemplateSelectorProperty = DependencyProperty.RegisterAttached("PopupContentTemplateSelector", typeof(DataTemplateSelector), typeof(PopupControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the PopupHasBorder attached property.</summary>
		public static readonly DependencyProperty PopupHasBorderProperty = DependencyProperty.RegisterAttached("PopupHasBorder", typeof(bool), typeof(PopupControlService), new FrameworkPropertyMetadata(true));

		/// <summary>Identifies the PopupPlacement attached property.</summary>
		public static readonly DependencyProperty PopupPlacementProperty = DependencyProperty.RegisterAttached("PopupPlacement", typeof(PlacementMode), typeof(PopupControlService), new FrameworkPropertyMetadata(PlacementMode.Bottom));

		/// <summary>Identifies the PopupResizeMode attached property.</summary>
		public static readonly DependencyProperty PopupResizeModeProperty = DependencyProperty.RegisterAttached("PopupResizeMode", typeof(ControlResizeMode), typeof(PopupControlService), new FrameworkPropertyMetadata(ControlResizeMode.None));

		/// <summary>Identifies the StaysOpenOnClick attached property.</summary>
		public static readonly DependencyProperty StaysOpenOnClickProperty = DependencyProperty.RegisterAttached("StaysOpenOnClick", typeof(bool), typeof(PopupControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Gets the service of the application.</summary>
		public static PopupControlService Current { get; } = new PopupControlService();

		/// <summary>Gets the anchor of the first popup opened, or <c>null</c>.</summary>
		public IPopupAnchor RootPopupAnchor => this.openAnchors.Count > 0 ? this.openAnchors[0] : null;

		/// <summary>Gets the anchor of the last popup opened, or <c>null</c>.</summary>
		public IPopupAnchor TopmostPopupAnchor => this.openAnchors.Count > 0 ? this.openAnchors[this.openAnchors.Count - 1] : null;

		/// <summary>Gets whether the root popup is a minimized ribbon showing a tab.</summary>
		public static bool IsRootPopupAnchorAMinimizedRibbon => Current.RootPopupAnchor is QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon;

		/// <summary>Closes an open popup and the popups opened above it; returns whether it was open.</summary>
		public bool ClosePopup(IPopupAnchor popupAnchor, PopupCloseReason reason) {
			int index = this.openAnchors.IndexOf(popupAnchor);
			if (index < 0)
				return false;
			for (int i = this.openAnchors.Count - 1; i >= index; i--) {
				IPopupAnchor anchor = this.openAnchors[i];
				anchor.LastCloseReason = reason;
				this.isClosingThroughService = true;
				try {
					anchor.IsPopupOpen = false;
				} finally {
					this.isClosingThroughService = false;
				}
				// An anchor whose property is bound elsewhere may not close at once; it leaves the stack anyway.
				this.openAnchors.Remove(anchor);
			}
			this.EndMenuModeIfClosed();
			return true;
		}

		/// <summary>Takes over a menu mode pushed by the ribbon; it ends when the last popup closes.</summary>
		public void TransferMenuModeSource(PresentationSource source) {
			if ((this.menuModeSource != null) && (this.menuModeSource != source) && InputManager.Current.IsInMenuMode)
				InputManager.Current.PopMenuMode(this.menuModeSource);
			this.menuModeSource = source;
			this.EndMenuModeIfClosed();
		}

		private void EndMenuModeIfClosed() {
			if ((this.openAnchors.Count == 0) && (this.menuModeSource != null)) {
				if (InputManager.Current.IsInMenuMode)
					InputManager.Current.PopMenuMode(this.menuModeSource);
				this.menuModeSource = null;
			}
		}

		/// <summary>Closes every open popup.</summary>
		public static void CloseAllPopups(PopupCloseReason reason) {
			IPopupAnchor root = Current.RootPopupAnchor;
			if (root != null)
				Current.ClosePopup(root, reason);
		}

		/// <summary>Closes the popups opened above the root popup.</summary>
		public static void CloseUpToRootPopup(PopupCloseReason reason) {
			if (Current.openAnchors.Count > 1)
				Current.ClosePopup(Current.openAnchors[1], reason);
		}

		/// <summary>Returns the nearest popup anchor above the element, or <c>null</c>.</summary>
		public static IPopupAnchor GetParentPopupAnchor(DependencyObject obj) {
			for (DependencyObject current = GetParent(obj); current != null; current = GetParent(current)) {
				if (current is IPopupAnchor anchor)
					return anchor;
			}
			return null;
		}

		/// <summary>Returns whether an element stands below another, through logical, visual and popup parents.</summary>
		public static bool IsDescendant(DependencyObject ancestor, DependencyObject descendant) {
			if ((ancestor == null) || (descendant == null))
				return false;
			for (DependencyObject current = descendant; current != null; current = GetParent(current)) {
				if (current == ancestor)
					return true;
			}
			return false;
		}

		private static DependencyObject GetParent(DependencyObject obj) {
			if (obj == null)
				return null;
			DependencyObject parent = LogicalTreeHelper.GetParent(obj);
			if (parent == null && (obj is Visual || obj is System.Windows.Media.Media3D.Visual3D))
				parent = VisualTreeHelper.GetParent(obj);
			if (parent == null && obj is FrameworkElement element)
				parent = element.TemplatedParent;
			if (parent is Popup popup && popup.PlacementTarget != null && LogicalTreeHelper.GetParent(popup) == null)
				parent = popup.PlacementTarget;
			return parent;
		}

		/// <summary>Returns the thickness of the shadow around a popup of the element.</summary>
		public static Thickness GetShadowThickness(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (bool)obj.GetValue(PopupHasBorderProperty) ? PopupShadowThickness : new Thickness();
		}

		/// <summary>Returns whether the content of an anchor's popup is enabled.</summary>
		public static bool IsPopupAnchorPopupEnabled(IPopupAnchor popupAnchor) {
			if (!(popupAnchor is DependencyObject obj))
				return false;
			object content = obj.GetValue(PopupContentProperty);
			if (content is UIElement element)
				return element.IsEnabled;
			return true;
		}

		/// <summary>Sets whether the element has a popup.</summary>
		public static void SetHasPopup(DependencyObject obj, bool value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(HasPopupProperty, value);
		}

		/// <summary>Clicks the enabled item of a menu whose key tip is the pressed letter; returns whether one was found.</summary>
		public static bool ProcessPossibleMenuItemAccessKey(ItemsControl menu, Key key) {
			if ((menu == null) || !KeyTipService.IsLetterOrDigit(key))
				return false;
			string text = KeyTipService.GetKeyText(key);
			foreach (object item in menu.Items) {
				if ((item is UIElement element) && element.IsEnabled && (element.Visibility == Visibility.Visible)
					&& string.Equals(KeyTipService.GetKeyTipAccessText(element), text, StringComparison.OrdinalIgnoreCase)) {
					if (element is IKeyTipTarget target)
						target.NotifyKeyTipAccessed(text);
					return true;
				}
			}
			return false;
		}

		/// <summary>Handles a key pressed in the window of the ribbon: Escape closes the topmost popup or leaves key tip mode,
		/// keys typed in key tip mode choose a key tip.</summary>
		public static void ProcessRibbonContainerPreviewKeyDown(QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon ribbon, KeyEventArgs e) {
			if (e == null) throw new ArgumentNullException(nameof(e));
			Key key = (e.Key == Key.System) ? e.SystemKey : e.Key;
			Current.isAltKeyDown = ((key == Key.LeftAlt) || (key == Key.RightAlt)) && !e.IsRepeat;

			if (KeyTipService.Current.IsKeyTipModeActive) {
				if (key == Key.Escape)
					e.Handled = KeyTipService.Current.StepBack();
				else if (KeyTipService.IsLetterOrDigit(key))
					e.Handled = KeyTipService.Current.ProcessKey(key);
				return;
			}
			if ((key == Key.Escape) && (Current.TopmostPopupAnchor != null)) {
				IPopupAnchor anchor = Current.TopmostPopupAnchor;
				Current.ClosePopup(anchor, PopupCloseReason.EscapeKeyPressed);
				anchor.Focus();
				e.Handled = true;
			}
		}

		/// <summary>Handles a key released in the window of the ribbon: a lone Alt turns key tip mode on or off.</summary>
		public static void ProcessRibbonContainerPreviewKeyUp(QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon ribbon, KeyEventArgs e) {
			if (e == null) throw new ArgumentNullException(nameof(e));
			Key key = (e.Key == Key.System) ? e.SystemKey : e.Key;
			if (((key == Key.LeftAlt) || (key == Key.RightAlt)) && Current.isAltKeyDown) {
				Current.isAltKeyDown = false;
				if (KeyTipService.Current.IsKeyTipModeActive)
					KeyTipService.Current.StopKeyTipMode(true);
				else if ((ribbon != null) && (Current.TopmostPopupAnchor == null)) {
					CloseAllPopups(PopupCloseReason.SystemMenuKeyPressed);
					KeyTipService.Current.StartKeyTipMode(ribbon, ribbon);
				}
				e.Handled = true;
			}
		}

		/// <summary>Handles a mouse press in the window of the ribbon: a press outside the open popups and their anchors closes them.</summary>
		public static void ProcessRibbonContainerPreviewMouseDown(MouseButtonEventArgs e) {
			Current.isAltKeyDown = false;
			if (KeyTipService.Current.IsKeyTipModeActive)
				KeyTipService.Current.StopKeyTipMode(false);
			if ((e == null) || (Current.openAnchors.Count == 0))
				return;
			var source = e.OriginalSource as DependencyObject;
			foreach (IPopupAnchor anchor in Current.openAnchors) {
				if (IsDescendant((DependencyObject)anchor, source) || ((anchor.Popup?.Child != null) && IsDescendant(anchor.Popup.Child, source)))
					return;
			}
			CloseAllPopups(PopupCloseReason.ClickThrough);
		}

		/// <summary>Handles the mouse moving in the window of the ribbon: over another anchor beside an open popup that was opened
		/// with the mouse, that anchor's popup takes its place, as menus do.</summary>
		public static void ProcessRibbonContainerPreviewMouseMove(MouseEventArgs e) {
			IPopupAnchor top = Current.TopmostPopupAnchor;
			if ((e == null) || (top == null) || !top.PopupOpenedWithMouse)
				return;
			IPopupAnchor hovered = null;
			for (DependencyObject current = e.OriginalSource as DependencyObject; current != null; current = GetParent(current)) {
				if (current is IPopupAnchor anchor) {
					hovered = anchor;
					break;
				}
			}
			if ((hovered == null) || (hovered == top) || hovered.IsPopupOpen || !(hovered is UIElement element) || !element.IsEnabled)
				return;
			if (GetParentPopupAnchor((DependencyObject)hovered) == GetParentPopupAnchor((DependencyObject)top)) {
				Current.ClosePopup(top, PopupCloseReason.OtherPopupOpened);
				hovered.PopupOpenedWithMouse = true;
				hovered.IsPopupOpen = true;
			}
		}

		/// <summary>Handles a mouse release in the window of the ribbon: the ignore-release marks of the open popups are spent.</summary>
		public static void ProcessRibbonContainerPreviewMouseUp() {
			foreach (IPopupAnchor anchor in Current.openAnchors) {
				anchor.IgnoreNextLeftRelease = false;
				anchor.IgnoreNextRightRelease = false;
			}
		}

		/// <summary>Handles the deactivation of the window of the ribbon: key tip mode ends and popups close.</summary>
		public static void ProcessRibbonContainerWindowDeactivated() {
			Current.isAltKeyDown = false;
			if (KeyTipService.Current.IsKeyTipModeActive)
				KeyTipService.Current.StopKeyTipMode(false);
			CloseAllPopups(PopupCloseReason.LostKeyboardFocusWithin);
		}

		private static void OnIsPopupOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (!(obj is IPopupAnchor anchor))
				return;
			if ((bool)e.NewValue)
				Current.OpenPopup(anchor, obj);
			else
				Current.OnPopupClosedCore(anchor, obj);
		}

		private void OpenPopup(IPopupAnchor anchor, DependencyObject obj) {
			var opening = new CancelRoutedEventArgs(PopupOpeningEvent, obj);
			if (obj is UIElement element)
				element.RaiseEvent(opening);
			if (opening.Cancel || !anchor.OnPopupOpening()) {
				obj.SetCurrentValue(IsPopupOpenProperty, false);
				return;
			}

			// Popups that are not above the new one in its chain of parents close.
			IPopupAnchor parent = GetParentPopupAnchor(obj);
			int keep = (parent != null) ? this.openAnchors.IndexOf(parent) + 1 : 0;
			if (keep < this.openAnchors.Count)
				this.ClosePopup(this.openAnchors[keep], PopupCloseReason.OtherPopupOpened);
			if (!this.openAnchors.Contains(anchor))
				this.openAnchors.Add(anchor);

			Popup popup = anchor.Popup;
			if (popup != null)
				popup.IsOpen = true;
			anchor.OnPopupOpened();
			if (obj is UIElement openedElement)
				openedElement.RaiseEvent(new RoutedEventArgs(PopupOpenedEvent, obj));
		}

		private void OnPopupClosedCore(IPopupAnchor anchor, DependencyObject obj) {
			if (!this.isClosingThroughService)
				anchor.LastCloseReason = PopupCloseReason.IsPopupOpenChanged;
			int index = this.openAnchors.IndexOf(anchor);
			if (index >= 0) {
				// Popups opened above this one close with it.
				for (int i = this.openAnchors.Count - 1; i > index; i--) {
					IPopupAnchor above = this.openAnchors[i];
					above.LastCloseReason = PopupCloseReason.IsPopupOpenChanged;
					above.IsPopupOpen = false;
					this.openAnchors.Remove(above);
				}
				this.openAnchors.Remove(anchor);
			}

			Popup popup = anchor.Popup;
			if (popup != null)
				popup.IsOpen = false;
			anchor.OnPopupClosed();
			if (obj is UIElement element)
				element.RaiseEvent(new RoutedEventArgs(PopupClosedEvent, obj));
			anchor.PopupOpenedWithMouse = false;
			this.EndMenuModeIfClosed();
		}
	}
}
