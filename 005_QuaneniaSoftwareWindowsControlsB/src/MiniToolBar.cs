using QuaneniaSoftware.Windows.Controls.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>Represents a control to host a toolbar that appears on the mini toolbar.</summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class MiniToolBar : ItemsControl, IPopupAnchor, IVariantSizeItemContainer, IOrientedElement, IVariantLayoutHost {

		public static readonly DependencyProperty CanUseMultiRowLayoutProperty = DependencyProperty.Register(nameof(CanUseMultiRowLayout), typeof(bool), typeof(MiniToolBar), new FrameworkPropertyMetadata(false, OnCanUseMultiRowLayoutPropertyValueChanged));
		public static readonly DependencyProperty HasDropShadowProperty = DependencyProperty.Register(nameof(HasDropShadow), typeof(bool), typeof(MiniToolBar), new FrameworkPropertyMetadata(false));
		public static readonly DependencyProperty SeparatorBrushProperty = DependencyProperty.Register(nameof(SeparatorBrush), typeof(Brush), typeof(MiniToolBar), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
		public static readonly DependencyProperty UserInterfaceDensityProperty = ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(MiniToolBar), new FrameworkPropertyMetadata(UserInterfaceDensity.Normal));


		private bool isPopupOpen;
		private object? itemBeingGenerated;


		/// <summary>Initializes a new instance of the <see cref="MiniToolBar"/> class.</summary>
		public MiniToolBar() : base() {
			DefaultStyleKey = typeof(MiniToolBar);

			// Enforce the simplified layout mode
			Ribbon.SetLayoutMode(this, RibbonLayoutMode.Simplified);

			// Remove read-only flag status
			SetValue(TextBoxBase.IsReadOnlyProperty, false);

			// Handle events
			Loaded += new RoutedEventHandler(OnLoaded);
		}

		/// <summary>Gets the orientation of the element.</summary>
		Orientation IOrientedElement.Orientation { get { return Orientation.Horizontal; } }

		/// <summary>Gets a value indicating whether focus is currently within the visual tree of the popup child.</summary>
		bool IPopupAnchor.IsKeyboardFocusWithinPopup { get { return IsKeyboardFocusWithin; } }

		/// <summary>Gets or sets a value indicating whether the anchored popup is open.</summary>
		bool IPopupAnchor.IsPopupOpen {
			// The explicit interface maps to the internal IsPopupOpen, so opening or closing
			// through the anchor runs the same popup manager and focus logic.
			get { return this.IsPopupOpen; }
			set { this.IsPopupOpen = value; }
		}

		/// <summary>Gets the child element of the anchored popup.</summary>
		UIElement IPopupAnchor.PopupChild { get { return this; } }

		/// <summary>Gets the specialized context menu anchored popup if one is assigned; otherwise, <see langword="null"/>.</summary>
		ContextMenu? IPopupAnchor.PopupMenu { get { return null; } }

		/// <summary>Gets a value indicating whether the popup to the anchor should stay open unless explicitly closed.</summary>
		bool IPopupAnchor.PopupStaysOpen { get { return false; } }

		/// <summary>Gets a value indicating whether this <see cref="IPopupAnchor"/> supports opening popups when the ALT key is down.</summary>
		bool IPopupAnchor.SupportsAltDownToOpen { get { return false; } }

		/// <summary>Gets or sets a value indicating whether the popup was invoked via an accelerator key or access key associated with the anchor.</summary>
		bool IPopupAnchor.WasPopupOpenedWithKeyboard {
			// Keyboard opening is never tracked here; the setter discards the value so the getter
			// always reports false.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Intentionally empty: the mini toolbar never resizes its items through variants, so there
		/// is no variant layout to invalidate.
		/// </summary>
		void IVariantLayoutHost.InvalidateVariantLayout() {
		}

		/// <summary>Gets or sets a value indicating whether one or more items have overflowed this container.</summary>
		bool IVariantSizeItemContainer.HasOverflowedItems {
			// Overflow is never reported; writes are ignored so callers always read false.
			get { return false; }
			set { }
		}

		/// <summary>Gets a value indicating whether the <see cref="IVariantSizeItemContainer"/> is for a toolbar.</summary>
		bool IVariantSizeItemContainer.IsForToolBar { get { return true; } }

		/// <summary>Gets the <see cref="IVariantSizeItem"/> instances in the <see cref="IVariantSizeItemContainer"/>.</summary>
		IEnumerable<IVariantSizeItem> IVariantSizeItemContainer.Items {
			// Only realized containers that implement IVariantSizeItem are yielded; items whose
			// container is not yet generated or is another type are skipped, so the count can be
			// lower than Items.Count.
			get {
				for (int itemIndex = 0; itemIndex < Items.Count; itemIndex++) {
					IVariantSizeItem? result = ItemContainerGenerator.ContainerFromIndex(itemIndex) as IVariantSizeItem;
					if (result != null)
						yield return result;
				}
			}
		}

		/// <summary>Gets all of the supported <see cref="IVariant"/> instances.</summary>
		IEnumerable<IVariant>? IVariantSizeItemContainer.Variants { get { return null; } }

		/// <summary>Applies variant sizing to the element.</summary>
		/// <param name="availableSize">The area available to the element.</param>
		/// <returns>The desired size of the element.</returns>
		Size IVariantSizeItemContainer.ApplyVariantSizing(Size availableSize) {
			// No variant sizing is applied, so this always returns an empty size regardless of the
			// available area.
			return default(Size);
		}

		/// <summary>Closes any standalone popup.</summary>
		/// <param name="miniToolBar">The <see cref="MiniToolBar"/> that is the child of a popup.</param>
		private void CloseStandalonePopup(MiniToolBar miniToolBar) {
			// Only closes a popup that actually hosts this toolbar; when it still sits inside the
			// context menu there is no ancestor popup and nothing happens.
			Popup? ancestorPopup = miniToolBar.GetAncestorPopup();
			if (ancestorPopup != null)
				ancestorPopup.IsOpen = false;
		}

		/// <summary>Gets the ancestor <see cref="BarContextMenu"/> instance.</summary>
		/// <returns>The ancestor <see cref="BarContextMenu"/> instance if one exists; otherwise <see langword="null"/>.</returns>
		private BarContextMenu? GetAncestorContextMenu() {
			return this.GetAncestor<BarContextMenu>();
		}

		/// <summary>
		/// Invalidates the measure and arrange for the items host panel.
		/// </summary>
		private void InvalidateItemsHostPanelLayout() {
			// Measure is invalidated along the whole visual path up to this toolbar so a change in
			// row layout propagates, then the panel itself is redrawn; both calls tolerate a null
			// panel before the template is applied.
			ItemsHostPanel.InvalidateMeasureForVisualAncestorPath<MiniToolBar>();
			ItemsHostPanel?.InvalidateVisual();
		}

		/// <summary>Gets or sets the panel that hosts the items.</summary>
		internal MiniToolBarPanel? ItemsHostPanel { get; set; }

		/// <summary>Gets or sets whether the anchored popup is open.</summary>
		internal bool IsPopupOpen {
			get { return isPopupOpen; }
			set {
				// The guard makes repeated sets with the same value a no-op, which prevents
				// re-entry when closing the standalone popup raises Closed and sets this to false
				// again.
				if (isPopupOpen != value) {
					isPopupOpen = value;

					if (isPopupOpen) {
						PopupManager.OpenPopup(this);
					}
					else {
						// Order matters: the popup manager is told first, then the hosting
						// standalone popup is closed, and only then is focus handed back.
						PopupManager.ClosePopup(this);

						CloseStandalonePopup(this);

						// Focus is returned to the main focus scope only if it is still inside
						// this toolbar, so closing never steals focus that has already moved
						// elsewhere.
						if ((IsKeyboardFocusWithin) && (!this.IsInMainFocusScope()))
							BarsFocusManager.RestoreFocusToMainFocusScope(false);
					}
				}
			}
		}

		/// <summary>Called when the value of the <see cref="CanUseMultiRowLayoutProperty"/> dependency property changes.</summary>
		/// <param name="obj">The object on which the property value changed.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnCanUseMultiRowLayoutPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((MiniToolBar)obj).InvalidateItemsHostPanelLayout();
		}

		/// <summary>Called after the element is connected to a presentation source and the layout system has finished configuring the element.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="RoutedEventArgs"/> that contains event data.</param>
		private void OnLoaded(object sender, RoutedEventArgs e) {
			// The panel may have measured before the element was attached, so layout is
			// invalidated once it is loaded.
			InvalidateItemsHostPanelLayout();
		}

		/// <summary>Called when the hosting popup is closed.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> that contains the event data.</param>
		private void OnStandaloneMiniToolBarPopupClosed(object sender, System.EventArgs e) {
			// Tag holds the toolbar placed in the popup; clearing its open state first keeps it in
			// sync when the popup closes on its own, such as a click outside with StaysOpen false.
			Popup popup = (Popup)sender;
			if (popup.Tag is MiniToolBar miniToolBar)
				miniToolBar.IsPopupOpen = false;

			// The handler, child and tag are all released so the discarded popup keeps no
			// reference to the toolbar and the toolbar can be parented again later.
			popup.Closed -= OnStandaloneMiniToolBarPopupClosed;
			popup.Child = null;
			popup.Tag = null;
		}

		/// <summary>Splits from the specified <see cref="BarContextMenu"/>.</summary>
		/// <param name="contextMenu">The <see cref="BarContextMenu"/> to split from.</param>
		private void SplitFromContextMenu(BarContextMenu contextMenu) {
			// The screen position and size are captured before the toolbar is moved out of the
			// context menu, because after reparenting they no longer describe where it was drawn.
			Point screenTopLeft = this.PointToScreen(new Point(0, 0));
			Size size = this.RenderSize;

			contextMenu.UseFauxMiniToolBar = true;

			// A zero-size rectangle at the captured screen point with AbsolutePoint placement puts
			// the new popup exactly where the toolbar appeared inside the menu.
			Popup popup = new Popup() {
				AllowsTransparency = true,
				Placement = PlacementMode.AbsolutePoint,
				PlacementTarget = contextMenu.PlacementTarget,
				PlacementRectangle = new Rect(screenTopLeft, new Size(0, 0))
			};
			// The wrapper fixes the width to the measured width so the toolbar keeps the same row
			// layout after it leaves the menu.
			popup.Child = new ContentControl() {
				IsTabStop = false,
				Width = size.Width,
				Content = this,
			};
			// StaysOpen false makes the popup close when the user clicks outside it, which in turn
			// clears IsPopupOpen through the Closed handler.
			popup.StaysOpen = false;
			popup.Tag = this;
			popup.Closed += OnStandaloneMiniToolBarPopupClosed;

			// The toolbar is marked open before the popup is shown, so the popup manager tracks it
			// while the context menu closes.
			IsPopupOpen = true;
			popup.IsOpen = true;

			// The context menu closes last, after the toolbar has been reparented, so the toolbar
			// is not closed along with the menu.
			contextMenu.IsOpen = false;
		}


		/// <summary>Gets or sets a value indicating whether the size can expand beyond the available area such that it switches to a multi-row layout.</summary>
		/// <value>One of the <see cref="bool"/> values. The default is <c>false</c>.</value>
		public bool CanUseMultiRowLayout {
			get { return (bool)GetValue(CanUseMultiRowLayoutProperty); }
			set { SetValue(CanUseMultiRowLayoutProperty, value); }
		}

		/// <summary>When overridden in a derived class, is invoked when a <see cref="DependencyObject"/> is removed from an <see cref="ItemsControl"/>.</summary>
		/// <param name="element">The layout element that was used to display the <see cref="DependencyObject"/> that pertains to <paramref name="item"/>.</param>
		/// <param name="item">The object that is being cleared.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			// Undoes the density binding set up in PrepareContainerForItemOverride so a recycled
			// container does not keep following this toolbar.
			if (element != null)
				element.ClearCommonParentElementPropertyBindings(ThemeProperties.UserInterfaceDensityProperty);

			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>Returns a value indicating whether the container for the item is its own container.</summary>
		/// <returns>A <see cref="DependencyObject"/> that acts as the container for the corresponding item.</returns>
		protected override DependencyObject GetContainerForItemOverride() {
			// KB 238269 - Make sure we keep track of the item being generated
			object? item = itemBeingGenerated;
			// The item is consumed once so a stale value cannot leak into the next container that
			// is created.
			itemBeingGenerated = null;

			// A container template selector can supply a container that matches the item; when
			// none is set or it returns null, the default container is used.
			return BarControlService.GetItemContainerTemplateSelector(this)?.CreateItemsControlContainer(this, item)
				?? base.GetContainerForItemOverride();
		}

		/// <summary>Gets or sets a value indicating whether a drop shadow surrounds the mini toolbar.</summary>
		/// <value>One of the <see cref="bool"/> values. The default is <c>false</c>.</value>
		public bool HasDropShadow {
			get { return (bool)GetValue(HasDropShadowProperty); }
			set { SetValue(HasDropShadowProperty, value); }
		}

		/// <summary>Returns a value indicating whether a specified item is, or is eligible to be, its own container.</summary>
		/// <param name="item">The item to check.</param>
		/// <returns><c>true</c> if the item is its own container; otherwise, <c>false</c>.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			// Containers are created without the item being passed, so the item is remembered here
			// for GetContainerForItemOverride to use next.
			bool result = base.IsItemItsOwnContainerOverride(item);

			// KB 238269 - Make sure we keep track of the item being generated
			if (!result)
				itemBeingGenerated = item;

			return result;
		}

		/// <summary>Called before the ContextMenuOpening event occurs.</summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnContextMenuOpening(ContextMenuEventArgs e) {
			base.OnContextMenuOpening(e);

			if (!e.Handled) {
				// Unhandled context menu requests are routed to the root bar control, which
				// decides whether a menu opens for the clicked element.
				IRootBarControl? rootBarControl = BarControlService.GetRootBarControl(this);
				if (rootBarControl != null)
					e.Handled = rootBarControl.OpenContextMenuForElement(e.OriginalSource as DependencyObject);
			}
		}

		/// <summary>When implemented in a derived class, creates a specialized <see cref="AutomationPeer"/> for use with the Silverlight automation infrastructure.</summary>
		/// <returns>
		/// The specialized <see cref="MiniToolBarAutomationPeer"/> for this <see cref="MiniToolBar"/>.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new MiniToolBarAutomationPeer(this);
		}

		/// <summary>Called when the <see cref="UIElement.IsKeyboardFocusWithinChanged"/> event occurs.</summary>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) {
			base.OnIsKeyboardFocusWithinChanged(e);

			// Close the mini toolbar when the keyboard focus leaves
			if (!IsKeyboardFocusWithin)
				IsPopupOpen = false;
			else {
				// Gaining focus while still hosted in a context menu splits the toolbar off into
				// its own popup so it survives when the menu closes.
				BarContextMenu? contextMenu = GetAncestorContextMenu();
				if (contextMenu != null)
					SplitFromContextMenu(contextMenu);
			}
		}

		/// <summary>Called before the <see cref="UIElement.MouseDown"/> event occurs.</summary>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains event data.</param>
		protected override void OnMouseDown(MouseButtonEventArgs e) {
			base.OnMouseDown(e);

			// Do not allow MiniToolBar which is not actively focused to propagate (#171196).
			if (!e.Handled && VisualTreeHelperExtended.IsMouseOver(this, e)) {
				// Marked handled so the mouse down does not travel to the context menu or other
				// ancestors underneath.
				e.Handled = true;

				// Focus the mini toolbar (#180011)
				if (!IsKeyboardFocusWithin)
					Focus();
			}
		}

		/// <summary>Called before the <see cref="UIElement.PreviewMouseDown"/> event occurs.</summary>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains event data.</param>
		protected override void OnPreviewMouseDown(MouseButtonEventArgs e) {
			base.OnPreviewMouseDown(e);

			if (!e.Handled) {
				BarContextMenu? contextMenu = GetAncestorContextMenu();
				if (contextMenu != null) {
					// The split happens on preview, before the click reaches the menu, so the menu
					// closing cannot take the toolbar with it.
					SplitFromContextMenu(contextMenu);

					// Now that we've split from the context menu, ensure keyboard focus is passed to us (#204590)
					Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => {
						// Focus is deferred until the reparenting finishes; the check skips the
						// call if focus already arrived.
						if (!IsKeyboardFocusWithin)
							Focus();
					}));
				}
			}
		}

		/// <summary>Prepares the specified element to display the specified item.</summary>
		/// <param name="element">The element that's used to display the corresponding item.</param>
		/// <param name="item">The item to display.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			// Validation runs before the null check, so the element is expected to be non-null
			// here.
			element.ValidateContainerForToolBarContext();

			if (element != null)
				element.BindToCommonPropertiesFromParentElement(this, ThemeProperties.UserInterfaceDensityProperty);

			base.PrepareContainerForItemOverride(element!, item);
		}

		/// <summary>Gets or sets the brush to use for the separator.</summary>
		/// <value>The <c>Brush</c> to use for the separator.</value>
		public Brush SeparatorBrush {
			get { return (Brush)GetValue(SeparatorBrushProperty); }
			set { SetValue(SeparatorBrushProperty, value); }
		}

		/// <summary>Returns a <see cref="string"/> that represents the current <see cref="Object"/>.</summary>
		/// <returns>A <see cref="string"/> that represents the current <see cref="Object"/>.</returns>
		public override string ToString() {
			// Shows the type name and item count, as in "MiniToolBar[5 items]" with the full
			// namespace.
			return $"{this.GetType().FullName}[{Items.Count} items]";
		}

		/// <summary>Gets or sets the user interface density.</summary>
		/// <value>The user interface density.</value>
		public UserInterfaceDensity UserInterfaceDensity {
			get { return (UserInterfaceDensity)GetValue(UserInterfaceDensityProperty); }
			set { SetValue(UserInterfaceDensityProperty, value); }
		}

	}
}
