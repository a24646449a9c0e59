namespace QuaneniaSoftware.Windows.Controls.Bars {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Interop;
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Controls;
	using QuaneniaSoftware.Windows.Controls.Bars;
	using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
	using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
	using QuaneniaSoftware.Windows.Controls.Primitives;
	using QuaneniaSoftware.Windows.Data;
	using QuaneniaSoftware.Windows.Extensions;
	using QuaneniaSoftware.Windows.Input;
	using QuaneniaSoftware.Windows.Media;
	using QuaneniaSoftware.Windows.Interop;
	using QuaneniaSoftware.Windows.Themes;
	
	/// <summary>
	/// Represents a dockable toolbar.
	/// </summary>
	/// <remarks>By default, this class must be templated within the context of a <see cref="DockableToolBarHost"/> in order to function properly.</remarks>
	[TemplatePart(Name = DockableToolBar.GripperPartName, Type = typeof(DockableToolBarGripper))]
	[TemplatePart(Name = DockableToolBar.PresenterPartName, Type = typeof(ItemsPresenter))]
	public class DockableToolBar : ItemsControl, IOrientedElement, ISubContainerVariantSizeItem, IVariantSizeItem {
		private const string GripperPartName = "PART_Gripper";
		private const string PresenterPartName = "PART_Presenter";
		private DockableToolBarGripper gripper;
		/// <summary>
		/// This flag is set while SetVisibility runs, so the visibility callback ignores changes
		/// the toolbar makes itself.
		/// </summary>
		private bool isSettingVisibility;
		/// <summary>
		/// This holds the item between IsItemItsOwnContainerOverride and
		/// GetContainerForItemOverride. It is null outside that pair of calls.
		/// </summary>
		private object itemBeingGenerated;
		/// <summary>
		/// This is held weakly so a discarded line can be collected while the toolbar is still
		/// alive.
		/// </summary>
		private WeakReference lineRef;
		private DelegateCommand<object> toggleVisibilityCommand;
		
		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty = ThemeProperties.CornerRadiusProperty.AddOwner(typeof(DockableToolBar), new FrameworkPropertyMetadata(new CornerRadius(), null, CoerceCornerRadiusPropertyValue));

		/// <summary>
		/// Identifies the <see cref="HasGripper"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasGripperProperty = DependencyProperty.Register("HasGripper", typeof(bool?), typeof(DockableToolBar), new FrameworkPropertyMetadata(null, OnHasGripperPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="HasGripperResolved"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasGripperResolvedProperty = DependencyProperty.Register("HasGripperResolved", typeof(bool), typeof(DockableToolBar), new FrameworkPropertyMetadata(true, null, CoerceHasGripperResolvedPropertyValue));

		/// <summary>
		/// Identifies the <see cref="HasOptionsButton"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasOptionsButtonProperty = DependencyProperty.Register("HasOptionsButton", typeof(bool?), typeof(DockableToolBar), new FrameworkPropertyMetadata(null, OnHasOptionsButtonPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="HasOptionsButtonResolved"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasOptionsButtonResolvedProperty = DependencyProperty.Register("HasOptionsButtonResolved", typeof(bool), typeof(DockableToolBar), new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="IsOverflowed"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsOverflowedProperty = DependencyProperty.Register("IsOverflowed", typeof(bool), typeof(DockableToolBar), new FrameworkPropertyMetadata(false, OnOrientationPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="ItemSpacing"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register("ItemSpacing", typeof(double), typeof(DockableToolBar), new FrameworkPropertyMetadata(1.0, OnItemSpacingPropertyValueChanged), ValidationHelper.ValidateDoubleIsPositive);

		/// <summary>
		/// Identifies the <see cref="Key"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyProperty = BarControlService.KeyProperty.AddOwner(typeof(DockableToolBar));

		/// <summary>
		/// Identifies the <see cref="LineIndex"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LineIndexProperty = DependencyProperty.Register("LineIndex", typeof(int), typeof(DockableToolBar), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>
		/// Identifies the <see cref="Offset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(double), typeof(DockableToolBar), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(DockableToolBar), new FrameworkPropertyMetadata(Orientation.Horizontal, OnOrientationPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="Placement"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register("Placement", typeof(Dock), typeof(DockableToolBar), new FrameworkPropertyMetadata(System.Windows.Controls.Dock.Top, FrameworkPropertyMetadataOptions.AffectsParentMeasure, OnPlacementPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="SortOrder"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SortOrderProperty = DependencyProperty.Register("SortOrder", typeof(int), typeof(DockableToolBar), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>
		/// Identifies the <see cref="Title"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = BarControlService.TitleProperty.AddOwner(typeof(DockableToolBar));

		/// <summary>
		/// Identifies the <see cref="UserInterfaceDensity"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UserInterfaceDensityProperty = ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(DockableToolBar), new FrameworkPropertyMetadata(UserInterfaceDensity.Normal));

		/// <summary>
		/// Initializes the <see cref="DockableToolBar"/> type.
		/// </summary>
		static DockableToolBar() {
			// Visibility changes are routed to the callback that floats, closes or re-measures.
			// Without it, hiding a floating toolbar would leave its window open.
			VisibilityProperty.AddOwner(typeof(DockableToolBar), new FrameworkPropertyMetadata(Visibility.Visible, OnVisibilityPropertyValueChanged));

			// The items panel reports its overflow count on this element, and any count above zero
			// sets IsOverflowed.
			OverflowingItemsControlPanelBase.OverflowedItemCountProperty.AddOwner(typeof(DockableToolBar), new FrameworkPropertyMetadata(0, OnOverflowedItemCountPropertyValueChanged));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DockableToolBar"/> class.
		/// </summary>
		public DockableToolBar() : base() {
			// Styles are looked up by this type, not by ItemsControl.
			this.DefaultStyleKey = typeof(DockableToolBar);
		}

		bool ISubContainerVariantSizeItem.HasOverflowedItems {
			get { return this.IsOverflowed; }
			set { this.IsOverflowed = value; }
		}

		/// <summary>
		/// The toolbar is a sub-container whose items overflow into the toolbar itself, and that
		/// state is reported through IsOverflowed.
		/// </summary>
		bool ISubContainerVariantSizeItem.IsSubContainer {
			get { return true; }
		}

		/// <summary>
		/// This returns null for variant sizing whatever the public Key property holds.
		/// </summary>
		string IVariantSizeItem.Key {
			get { return null; }
		}

		bool ISubContainerVariantSizeItem.OverflowsToSelf {
			get { return true; }
		}

		/// <summary>
		/// There is always a single variant step, whatever the size.
		/// </summary>
		int IVariantSizeItem.GetVariantStepCount(VariantSize variantSize) {
			return 1;
		}

		bool IVariantSizeItem.IsVariantSizeSupported(IVariantSizeItemContainer container, VariantSize variantSize) {
			// Small and Large variants are not supported
			if (variantSize == VariantSize.Small || variantSize == VariantSize.Large)
				return false;

			// The variant size is supported if any child item supports it
			bool result = false;
			if (this.Items.Count > 0) {
				// The loop stops at the first item that supports the size.
				for (int index = this.Items.Count - 1; index >= 0; index--) {
					// ContainerFromIndex returns null for items without a generated container. In
					// that case the item itself is used if it is a UIElement.
					IVariantSizeItem variantSizeItem = (this.ItemContainerGenerator.ContainerFromIndex(index) ?? this.Items[index] as UIElement) as IVariantSizeItem;
					if (variantSizeItem != null) {
						result |= variantSizeItem.IsVariantSizeSupported(container, variantSize);
					} else {
						// Items that do not take part in variant sizing count as supporting every
						// remaining size, so one such item makes the toolbar support it.
						result = true;
					}
					if (result)
						break;
				}
			} else {
				// An empty toolbar supports every size except Small and Large.
				result = true;
			}

			return result;
		}
						
		Size IVariantSizeItem.MeasureDesiredSize(IVariantSizeItemContainer container, Size availableSize) {
			// Validate the parameters
			if (container == null)
				throw new ArgumentNullException("container");

			// Constrain the size along the main direction, but measure along the second direction
			Size constrainedSize = container.CreateSize(double.PositiveInfinity, container.GetSizeAscent(availableSize));

			// Measure self
			this.Measure(constrainedSize);
			// This is the extent of the whole toolbar, chrome plus items. Each child's extent is
			// subtracted from it below.
			double measuredExtent = container.GetSizeExtent(this.DesiredSize);
			double availableExtent = 0;

			// Measure children
			foreach (IVariantSizeItem childVariantSizeItem in this.GetContainedVariantSizeItems()) {
				double childDesiredExtent = container.GetSizeExtent(childVariantSizeItem.MeasureDesiredSize(container, constrainedSize));
				availableExtent += childDesiredExtent;
			}
			// What remains is the chrome extent. For example, a toolbar 200 wide whose children
			// measure 60 and 80 gives 60. It is clamped at 0 for when the children report more
			// than the toolbar.
			measuredExtent = Math.Max(0, measuredExtent - availableExtent);

			// The ascent is taken from the toolbar's own desired size and not from the children.
			return container.CreateSize(measuredExtent, container.GetSizeAscent(this.DesiredSize));
		}

		/// <summary>
		/// These are plain storage for the variant sizing engine, and the toolbar itself never
		/// reads them.
		/// </summary>
		VariantSize IVariantSizeItem.VariantSize { get; set; }

		int IVariantSizeItem.VariantStepIndex { get; set; }

		/// <summary>
		/// Invoked when the <see cref="CornerRadius"/> property value needs coerced.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value needs coerced.</param>
		/// <param name="value">The new property value.</param>
		/// <returns>The coerced value.</returns>
		private static object CoerceCornerRadiusPropertyValue(DependencyObject obj, object value) {
			// A floating toolbar always has square corners. The value is coerced again whenever
			// IsFloating changes.
			return (((DockableToolBar)obj).IsFloating) ? new CornerRadius() : value;
		}

		/// <summary>
		/// Invoked when the <see cref="HasGripperResolved"/> property value needs coerced.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value needs coerced.</param>
		/// <param name="value">The new property value.</param>
		/// <returns>The coerced value.</returns>
		private static object CoerceHasGripperResolvedPropertyValue(DependencyObject obj, object value) {
			// A floating toolbar never shows a gripper, whatever HasGripper resolves to.
			return (((DockableToolBar)obj).IsFloating) ? false : value;
		}

		/// <summary>
		/// Docks the tool bar at the specified placement.
		/// </summary>
		internal void Dock(bool closeFloatingHostWindow = true, Dock? newPlacement = null, int? newLineIndex = null, int? newOffset = null) {
			// Remove from the floating host window
			this.RemoveFromFloatingHostWindow(closeFloatingHostWindow);
			// This goes through SetIsFloating, so the IsFloating change callback does not call
			// Dock again.
			this.SetIsFloating(false);

			// Update properties
			if (newPlacement != null)
				this.Placement = newPlacement.Value;
			if (newLineIndex != null)
				this.LineIndex = newLineIndex.Value;
			if (newOffset != null)
				this.Offset = newOffset.Value;

			// Invalidate the ItemsHostPanel
			this.Host?.ItemsHostPanel?.InvalidateMeasure();

			// Clear the Visibility property
			this.SetVisibility(Visibility.Visible);
		}

		/// <summary>
		/// Returns the size of the parts of the control that consume space but don't display items.
		/// </summary>
		/// <returns>The size of the parts of the control that consume space but don't display items.</returns>
		internal Size GetChromeDesiredSize() {
			// Chrome is the toolbar's desired size minus that of the items presenter. It is zero
			// when the template has no presenter part, and each dimension is clamped at 0.
			Size? itemsPresenterDesiredSize = this.ItemsPresenter?.DesiredSize;
			if (itemsPresenterDesiredSize != null)
				return new Size(
					Math.Max(0, this.DesiredSize.Width - itemsPresenterDesiredSize.Value.Width),
					Math.Max(0, this.DesiredSize.Height - itemsPresenterDesiredSize.Value.Height)
				);
			return new Size();
		}

		/// <summary>
		/// Returns an enumerator of the <see cref="IVariantSizeItem"/> elements contained by this item.
		/// </summary>
		/// <returns>An enumerator of the <see cref="IVariantSizeItem"/> elements contained by this item.</returns>
		internal IEnumerable<IVariantSizeItem> GetContainedVariantSizeItems() {
			for (int index = 0; index < this.Items.Count; index++) {
				// Items whose container has not been generated yet are skipped. UIElements that
				// ControlWrapperVariantSizeItem does not support are skipped too, so the result
				// can have fewer entries than Items.
				DependencyObject item = this.ItemContainerGenerator.ContainerFromIndex(index);
				IVariantSizeItem variantSizeItem = item as IVariantSizeItem;
				if (variantSizeItem != null) {
					yield return variantSizeItem;
				} else {
					UIElement uiElement = item as UIElement;
					if ((uiElement != null) && (ControlWrapperVariantSizeItem.IsSupported(uiElement)))
						yield return new ControlWrapperVariantSizeItem(uiElement);
				}
			}
		}

		/// <summary>
		/// Gets or sets the associated <see cref="DockableToolBarGripper"/> element.
		/// </summary>
		/// <value>The associated <see cref="DockableToolBarGripper"/> element.</value>
		internal DockableToolBarGripper Gripper {
			get { return this.gripper; }
			private set {
				// The handler is moved from the old gripper to the new one, so re-applying the
				// template never leaves two subscriptions or a handler on a discarded gripper.
				if (this.gripper == value)
					return;

				if (this.gripper != null)
					this.gripper.MouseLeftButtonDown -= this.OnGripperMouseLeftButtonDown;

				this.gripper = value;

				if (this.gripper != null)
					this.gripper.MouseLeftButtonDown += this.OnGripperMouseLeftButtonDown;
			}
		}

		/// <summary>
		/// Gets the host.
		/// </summary>
		internal DockableToolBarHost Host {
			// This is null whenever the root bar control is missing or is not a
			// DockableToolBarHost. Callers must check for that.
			get { return BarControlService.GetRootBarControl(this) as DockableToolBarHost; }
		}

		/// <summary>
		/// Invalidates the measure of the associated items host panel.
		/// </summary>
		internal void InvalidateItemsHostPanelLayout() {
			// Invalidate the measure because the engine will figure out the best fit based on the available space.
			VisualTreeHelperExtended.InvalidateMeasureForVisualAncestorPath<DockableToolBar>(this.ItemsHostPanel);
		}

		/// <summary>
		/// Gets or sets the associated items host <see cref="Panel"/>.
		/// </summary>
		/// <value>The associated items host panel.</value>
		internal Panel ItemsHostPanel { get; set; }

		/// <summary>
		/// Gets or sets the items presenter.
		/// </summary>
		/// <value>The items presenter.</value>
		private ItemsPresenter ItemsPresenter { get; set; }

		/// <summary>
		/// Gets the compensation offset to account for space taken up by the gripper and other chrome.
		/// </summary>
		internal double LayoutOffset { get; set; }

		/// <summary>
		/// Gets or sets the associated <see cref="DockableToolBarLine"/>.
		/// </summary>
		/// <value>The associated <see cref="DockableToolBarLine"/>.</value>
		internal DockableToolBarLine Line {
			get {
				// The line is held weakly, so the toolbar never keeps a removed line alive. A
				// collected target clears the reference.
				if (this.lineRef != null) {
					if (this.lineRef.IsAlive) {
						return this.lineRef.Target as DockableToolBarLine;
					}
					else {
						this.lineRef = null;
					}
				}
				return null;
			}
			set {
				if (value != null) {
					this.lineRef = new WeakReference(value);
					// Assigning a line keeps LineIndex in sync. Assigning null leaves LineIndex
					// unchanged.
					this.LineIndex = value.Index;
				} else {
					this.lineRef = null;
				}
			}
		}

		/// <summary>
		/// Called when the user clicks the left mouse button on the gripper.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">The event data.</param>
		private void OnGripperMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			// The grab point is relative to the toolbar, so the host can keep that offset under
			// the cursor while dragging.
			var point = e.GetPosition(this);
			this.Host?.StartToolBarDrag(this, point);
		}

		/// <summary>
		/// Invoked when the <see cref="HasGripper"/> property value changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value changed.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnHasGripperPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((DockableToolBar)obj).UpdateHasGripperResolved();
		}

		/// <summary>
		/// Invoked when the <see cref="HasOptionsButton"/> property value changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value changed.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnHasOptionsButtonPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((DockableToolBar)obj).UpdateHasOptionsButtonResolved();
		}

		/// <summary>
		/// Invoked when the <see cref="ItemSpacing"/> property value changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value changed.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnItemSpacingPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((DockableToolBar)obj).InvalidateItemsHostPanelLayout();
		}

		/// <summary>
		/// Invoked when the <see cref="Orientation"/> or <see cref="IsOverflowed"/> property value changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value changed.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnOrientationPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((DockableToolBar)obj).InvalidateItemsHostPanelLayout();
		}

		/// <summary>
		/// Invoked when the <see cref="OverflowingItemsControlPanelBase.OverflowedItemCountProperty"/> property value changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value changed.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnOverflowedItemCountPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((DockableToolBar)obj).IsOverflowed = ((int)e.NewValue > 0);
		}

		/// <summary>
		/// Invoked when the <see cref="Placement"/> property value changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value changed.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnPlacementPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((DockableToolBar)obj).UpdateOrientation();
		}

		/// <summary>
		/// Invoked when the <see cref="UIElement.VisibilityProperty"/> property value changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value changed.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnVisibilityPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var dockableToolBar = (DockableToolBar)obj;

			// Changes made through SetVisibility, such as the Visible reset in Float and Dock,
			// must not trigger another Float or close the window.
			if (!dockableToolBar.isSettingVisibility) {
				if (dockableToolBar.IsFloating) {
					// When floating, Visible re-floats the toolbar in its existing window, and any
					// other value closes the floating window. When docked, only becoming visible
					// re-measures the host panel.
					if (Visibility.Visible.Equals(e.NewValue)) {
						dockableToolBar.Float();
					} else {
						dockableToolBar.GetFloatingHostWindow()?.Close();
					}
				} else if (dockableToolBar.Visibility == Visibility.Visible) {
					dockableToolBar.Host?.ItemsHostPanel?.InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Sets the value of the <see cref="UIElement.Visibility"/> property.
		/// </summary>
		/// <param name="value">The value to set.</param>
		internal void SetVisibility(Visibility value) {
			// This is a re-entrancy guard, so a nested call is ignored. The finally block clears
			// the flag even if the setter throws, so later visibility changes are still handled.
			if (this.isSettingVisibility)
				return;

			try {
				this.isSettingVisibility = true;
				this.Visibility = value;
			} finally {
				this.isSettingVisibility = false;
			}
		}

		/// <summary>
		/// Updates the <see cref="HasGripperResolved"/> property value.
		/// </summary>
		internal void UpdateHasGripperResolved() {
			// An explicit HasGripper wins. Otherwise the host's setting applies, and the default
			// is true when there is no host.
			var hasGripper = this.HasGripper;
			if (hasGripper != null) {
				hasGripper = this.HasGripper;
				this.HasGripperResolved = hasGripper.Value;
			} else {
				var host = this.Host;
				if (host != null)
					this.HasGripperResolved = host.ToolBarsHaveGrippers;
				else
					this.HasGripperResolved = true;
			}
		}

		/// <summary>
		/// Updates the <see cref="HasOptionsButtonResolved"/> property value.
		/// </summary>
		internal void UpdateHasOptionsButtonResolved() {
			// The resolution order matches the gripper: the explicit value, then the host setting,
			// then true.
			var hasOptionsButton = this.HasOptionsButton;
			if (hasOptionsButton != null) {
				hasOptionsButton = this.HasOptionsButton;
				this.HasOptionsButtonResolved = hasOptionsButton.Value;
			} else {
				var host = this.Host;
				if (host != null)
					this.HasOptionsButtonResolved = host.ToolBarsHaveOptionsButtons;
				else
					this.HasOptionsButtonResolved = true;
			}
		}

		/// <summary>
		/// Updates the <see cref="Orientation"/> property.
		/// </summary>
		private void UpdateOrientation() {
			// A floating toolbar is always horizontal, whatever its Placement.
			if (this.IsFloating) {
				this.Orientation = Orientation.Horizontal;
				return;
			}

			switch (this.Placement) {
				// Left and Right docking stack items vertically. Top and Bottom do so
				// horizontally.
				case System.Windows.Controls.Dock.Left:
				case System.Windows.Controls.Dock.Right:
					this.Orientation = Orientation.Vertical;
					break;
				default:
					this.Orientation = Orientation.Horizontal;
					break;
			}
		}

		/// <summary>
		/// When implemented in a derived class, undoes the effects of the <see cref="M:System.Windows.Controls.ItemsControl.PrepareContainerForItemOverride(System.Windows.DependencyObject,System.Object)"></see> method.
		/// </summary>
		/// <param name="element">The container element.</param>
		/// <param name="item">The item.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			// This removes the density binding added in PrepareContainerForItemOverride, so
			// recycled containers do not keep a link to this toolbar.
			if (element != null)
				BarsHelper.ClearCommonParentElementPropertyBindings(element, new DependencyProperty[] { UserInterfaceDensityProperty });
			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Gets or sets a value indicating the radius of the control's corners as an explicit property value.
		/// </summary>
		/// <value>The corner radius.</value>
		/// <remarks>This property does not support data binding.</remarks>
		public CornerRadius CornerRadius {
			get { return (CornerRadius)this.GetValue(CornerRadiusProperty); }
			set { this.SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// Creates or identifies the element that is used to display the given item.
		/// </summary>
		/// <returns>The element that is used to display the given item.</returns>
		protected override DependencyObject GetContainerForItemOverride() {
			// Internals needed here because ItemContainerTemplateSelector doesn't separate selecting a template versus select and instantiating the template in one action.
			var item = this.itemBeingGenerated;
			this.itemBeingGenerated = null;

			// If an ItemContainerTemplateSelector exists, invoke it
			var selector = BarControlService.GetItemContainerTemplateSelector(this);
			// The base container is used when no selector is set or when the selector yields no
			// container.
			return (selector != null ? BarsHelper.CreateItemsControlContainer(selector, this, item) : null) ?? base.GetContainerForItemOverride();
		}

		/// <summary>
		/// Determines if the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>True if the item is (or is eligible to be) its own container; otherwise, False.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			bool result = base.IsItemItsOwnContainerOverride(item);
			// Only items that need a generated container are recorded for
			// GetContainerForItemOverride to pick up. Items that are their own container leave the
			// field untouched.
			if (!result) 
				this.itemBeingGenerated = item;
			return result;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the gripper is explicitly enabled.
		/// </summary>
		/// <value>A value indicating whether the gripper is explicitly enabled.</value>
		public bool? HasGripper {
			get { return (bool?)this.GetValue(DockableToolBar.HasGripperProperty); }
			set { this.SetValue(DockableToolBar.HasGripperProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether the gripper is enabled.
		/// </summary>
		/// <value>True if the control has a gripper; otherwise, False.</value>
		public bool HasGripperResolved {
			get { return (bool)this.GetValue(DockableToolBar.HasGripperResolvedProperty); }
			private set { this.SetValue(DockableToolBar.HasGripperResolvedProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the options button is explicitly enabled.
		/// </summary>
		/// <value>A value indicating whether the options button is enabled.</value>
		public bool? HasOptionsButton {
			get { return (bool?)this.GetValue(DockableToolBar.HasOptionsButtonProperty); }
			set { this.SetValue(DockableToolBar.HasOptionsButtonProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether the options button is enabled.
		/// </summary>
		/// <value>True if the control has an options button; otherwise, False.</value>
		public bool HasOptionsButtonResolved {
			get { return (bool)this.GetValue(DockableToolBar.HasOptionsButtonResolvedProperty); }
			private set { this.SetValue(DockableToolBar.HasOptionsButtonResolvedProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating if the tool bar contains overflowed items.
		/// </summary>
		/// <value>
		/// True if the tool bar contains overflowed items; otherwise, False.
		/// </value>
		public bool IsOverflowed {
			get { return (bool)this.GetValue(IsOverflowedProperty); }
			private set { this.SetValue(IsOverflowedProperty, value); }
		}

		/// <summary>
		/// Gets the amount of space in between items.
		/// </summary>
		/// <value>The amount of space in between items.</value>
		public double ItemSpacing {
			get { return (double)this.GetValue(DockableToolBar.ItemSpacingProperty); }
			internal set { this.SetValue(DockableToolBar.ItemSpacingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		[Localizability(LocalizationCategory.NeverLocalize)]
		public string Key {
			get { return (string)this.GetValue(KeyProperty); }
			set { this.SetValue(KeyProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="DockableToolBarLine"/> index.
		/// </summary>
		public int LineIndex {
			get { return (int)this.GetValue(LineIndexProperty); }
			set { this.SetValue(LineIndexProperty, value); }
		}

		/// <summary>
		/// Gets or sets the location's offset in relation to the host.
		/// </summary>
		public double Offset {
			get { return (double)this.GetValue(OffsetProperty); }
			set { this.SetValue(OffsetProperty, value); }
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"></see>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			// The base call comes first so the template children exist. A missing part leaves the
			// matching property null.
			base.OnApplyTemplate();

			// Extract parts
			this.Gripper = this.GetTemplateChild(GripperPartName) as DockableToolBarGripper;
			// GetChromeDesiredSize needs this presenter, and it reports zero chrome without it.
			this.ItemsPresenter = this.GetTemplateChild(PresenterPartName) as ItemsPresenter;
		}

		/// <summary>
		/// Returns an automation peer for use by the automation infrastructure.
		/// </summary>
		/// <returns>A class derived from <see cref="T:System.Windows.Automation.Peers.AutomationPeer"></see>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new DockableToolBarAutomationPeer(this);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.Keyboard.PreviewGotKeyboardFocus"></see> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.KeyboardFocusChangedEventArgs"></see> that contains the event data.</param>
		protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			// The focus manager sees the event before the base class handles it.
			BarsFocusManager.ProcessPreviewGotKeyboardFocus(e);
			base.OnPreviewGotKeyboardFocus(e);
		}

		/// <summary>
		/// Called when a <see cref="DependencyProperty" /> value changes on this element.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);

			// When a visibility changes, this may affect BestFit decisions
			if (e.Property == UIElement.VisibilityProperty) 
				this.Line?.InvalidateVariants();
		}

		/// <summary>
		/// Gets the orientation.
		/// </summary>
		/// <value>The orientation.</value>
		/// <remarks>This dependency property's value is controlled by using the <see cref="P:Placement" /> dependency property.</remarks>
		public Orientation Orientation {
			get { return (Orientation)GetValue(OrientationProperty); }
			private set { base.SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Gets or sets the docking placement.
		/// </summary>
		/// <value>The placement.</value>
		public Dock Placement {
			get { return (Dock)this.GetValue(PlacementProperty); }
			set { this.SetValue(PlacementProperty, value); }
		}

		/// <summary>
		/// Prepares the specified element to display the specified item.
		/// </summary>
		/// <param name="element">The <see cref="DependencyObject"/> that is used to display the given item.</param>
		/// <param name="item">The item to display.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			// The container is validated for a toolbar context before it is bound to this
			// toolbar's density.
			BarsHelper.ValidateContainerForToolBarContext(element);
			if (element != null)
				BarsHelper.BindToCommonPropertiesFromParentElement(element, this, new DependencyProperty[] { UserInterfaceDensityProperty });
			base.PrepareContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Gets or sets the sort order.
		/// </summary>
		/// <value>The sort order.</value>
		public int SortOrder {
			get { return (int)this.GetValue(SortOrderProperty); }
			set { this.SetValue(SortOrderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title {
			get { return (string)this.GetValue(TitleProperty); }
			set { this.SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Gets the command that toggles visibility.
		/// </summary>
		/// <value>The toggle visibility command.</value>
		public ICommand ToggleVisibilityCommand {
			get {
				if (this.toggleVisibilityCommand == null) {
					this.toggleVisibilityCommand = new DelegateCommand<object>(p => {
						// Anything other than Visible, including Collapsed, becomes Visible, and
						// Visible becomes Hidden. This set is not made through SetVisibility, so
						// the visibility callback reacts and closes or re-floats a floating
						// window.
						this.Visibility = (this.Visibility == Visibility.Visible) ? Visibility.Hidden : Visibility.Visible;
					});
				}
				return this.toggleVisibilityCommand;
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this instance.</returns>
		public override string ToString() {
			return string.Format("{0}[Title='{1}', {2} items, LineIndex={3}]", this.GetType().FullName, this.Title, this.Items.Count, this.LineIndex);
		}

		/// <summary>
		/// Gets the user interface density.
		/// </summary>
		/// <value>The user interface density.</value>
		public UserInterfaceDensity UserInterfaceDensity {
			get { return (UserInterfaceDensity)GetValue(UserInterfaceDensityProperty); }
			internal set { base.SetValue(UserInterfaceDensityProperty, value); }
		}
		
		#region Floating
		/// <summary>
		/// Identifies the <see cref="FloatingLocation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FloatingLocationProperty = DependencyProperty.Register("FloatingLocation", typeof(Point), typeof(DockableToolBar), new FrameworkPropertyMetadata(new Point()));

		/// <summary>
		/// Identifies the <see cref="IsFloating"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFloatingProperty = DependencyProperty.Register("IsFloating", typeof(bool), typeof(DockableToolBar), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure, OnIsFloatingPropertyValueChanged));

		/// <summary>
		/// Floats the tool bar at the specified location.
		/// </summary>
		/// <param name="hostLocation">The screen location.</param>
		/// <param name="dragOffset">The drag offset that should be maintained with the mouse cursor.</param>
		/// <param name="windowToReuse">The window to reuse for floating.</param>
		/// <returns>True if a floating tool bar host window &amp; tool bar host were created; otherwise, False.</returns>
		internal bool Float(Point? hostLocation = null, Point? dragOffset = null, FloatingDockableToolBarHostWindow windowToReuse = null) {
			// Validate the host
			var host = this.Host; if (host == null)
				throw new InvalidOperationException("The DockableToolBar must be associated with a DockableToolBarHost to be floated.");

			// Update the host
			this.SetIsFloating(true);

			// Remove from items host panel if necessary
			host.ItemsHostPanel?.RemoveToolBarFromThisPanel(this);

			// Clear the Visibility property
			this.SetVisibility(Visibility.Visible);
	
			// Determine the floating location
			Point location = (hostLocation != null) ? host.PointToScreen(hostLocation.Value) : this.FloatingLocation;

			// Determine whether a floating host window already exists...
			FloatingDockableToolBarHostWindow floatingHostWindow = windowToReuse ?? this.GetFloatingHostWindow();
			bool hostWindowCreated = false;
			if (floatingHostWindow == null) {
				floatingHostWindow = new FloatingDockableToolBarHostWindow(this) {
					Owner = (Window)host.GetAncestorWindow(),
					Left = location.X,
					Top = location.Y,
				};
				// The window handle is created here, before Show, so MoveWindowTo below can
				// position the native window before it first appears.
				_ = new WindowInteropHelper(floatingHostWindow).EnsureHandle();
				hostWindowCreated = true;
			} else if (floatingHostWindow.Content != this) {
				floatingHostWindow.Content = this;
				this.UpdateLayout();
				floatingHostWindow.Visibility = Visibility.Visible;
			}

			// ...if it does, adjust the location based on the old device's dpi
			if (!hostWindowCreated) {
				// An existing window already sits on a monitor, so the drag offset is scaled by
				// that window's own DPI (a null scale means use the window's).
				location = CompensateForDragOffset(location, dragOffset, null, floatingHostWindow);
			}

			NativeMethodsHelper.MoveWindowTo(floatingHostWindow, location);

			// Display the tool bar host if a new window was created
			if (hostWindowCreated) {
				// The new floating window is shown without taking activation from the owner
				// window.
				floatingHostWindow.ShowActivated = false;
				floatingHostWindow.Show();

				// If the FlowDirection is RTL, the window is located incorrectly; there seems to be a bug in Window.Show that is doing some measure/arrange processing that is accounting for the most recently measured size (and updating the bounds) after the Loaded event is raised...so call MoveTo again here so it's already where it needs to be
				if (this.FlowDirection == FlowDirection.RightToLeft)
					NativeMethodsHelper.MoveWindowTo(floatingHostWindow, location);

				// Update the location again based on the updated device's dpi
				var dpiMultiplier = NativeMethodsHelper.GetWindowDpiMultiplier(floatingHostWindow).X;
				// After Show the window may sit on a monitor with a different DPI, so the offset
				// is compensated again using that monitor's multiplier.
				location = CompensateForDragOffset(location, dragOffset, dpiMultiplier, floatingHostWindow);		
				var offScreenLocation = location;

				// If the floating toolbar window is off-screen (usually when floating and pinning an auto-hide window)...
				var desiredSize = NativeMethodsHelper.LogicalUnitsToScreenUnits(floatingHostWindow.DesiredSize, dpiMultiplier);
				Rect boundedLocation = NativeMethodsHelper.EnsureBoundsOnScreen(
					new Rect(offScreenLocation, desiredSize),
					70
				);
				// The window is moved to the bounded location when EnsureBoundsOnScreen returned a
				// different location, and to the compensated location otherwise.
				if (boundedLocation.Location != offScreenLocation)
					NativeMethodsHelper.MoveWindowTo(floatingHostWindow, boundedLocation.Location);
				else
					NativeMethodsHelper.MoveWindowTo(floatingHostWindow, location);
			}

			// This is true only when a new floating window was created here. It is false when an
			// existing or reused window was used.
			return hostWindowCreated;
		}

		/// <summary>
		/// Gets the floating title bar.
		/// </summary>
		/// <value>The floating title bar.</value>
		internal FrameworkElement FloatingTitleBar {
			get {
				var window = this.GetFloatingHostWindow();
				return window?.TitleBar;
			}
		}

		/// <summary>
		/// Gets the floating toolbar host window, null if the toolbar is docked.
		/// </summary>
		/// <returns>The floating toolbar host window.</returns>
		internal FloatingDockableToolBarHostWindow GetFloatingHostWindow() {
			// This is null when the toolbar is in no window or in a window of another type.
			return Window.GetWindow(this) as FloatingDockableToolBarHostWindow;
			
		}

		/// <summary>
		/// Invoked when the <see cref="IsFloating"/> property value changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property value changed.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnIsFloatingPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var dockableToolBar = (DockableToolBar)obj;
			// The coercions run first, so the corner radius and gripper already match the new
			// floating state before Float or Dock lays anything out.
			dockableToolBar.CoerceValue(CornerRadiusProperty);
			dockableToolBar.CoerceValue(HasGripperResolvedProperty);
			dockableToolBar.UpdateOrientation();

			// Changes made through SetIsFloating are skipped here, because Float and Dock already
			// do the work and would otherwise recurse. Only a direct set of IsFloating on a
			// visible toolbar floats or docks it.
			if (!dockableToolBar._isSettingIsFloating) {
				if (dockableToolBar.Visibility == Visibility.Visible) {
					if (dockableToolBar.IsFloating) {
						dockableToolBar.Float();
					} else {
						dockableToolBar.Dock();
					}
				}
			}
		}

		/// <summary>
		/// This flag is set while SetIsFloating runs, so the IsFloating callback does not float or
		/// dock again.
		/// </summary>
		private bool _isSettingIsFloating;

		/// <summary>
		/// Extracts this toolbar from its floating host window and adds this tool bar to it's host.
		/// </summary>
		internal void RemoveFromFloatingHostWindow(bool closeWindow) {
			var window = this.GetFloatingHostWindow();
			if (window != null) {
				// When the window is kept, its content is detached and it is collapsed instead of
				// closed.
				if (closeWindow) {
					window?.Close();   
				} else {
					window.Content = null;
					window.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Sets the value of the <see cref="IsFloating"/> property.
		/// </summary>
		/// <param name="value">The value to set.</param>
		internal void SetIsFloating(bool value) {
			// This guard matches SetVisibility. While the flag is set,
			// OnIsFloatingPropertyValueChanged only re-coerces and reorients, and never calls
			// Float or Dock.
			if (this._isSettingIsFloating)
				return;

			try {
				this._isSettingIsFloating = true;
				this.IsFloating = value;
			} finally {
				this._isSettingIsFloating = false;
			}
		}

		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		/// <value>The location.</value>
		public Point FloatingLocation {
			get { return (Point)GetValue(FloatingLocationProperty); }
			internal set { SetValue(FloatingLocationProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is floating.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is floating; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// This works independently from <see cref="Placement"/>.
		/// </remarks>
		public bool IsFloating {
			get { return (bool)GetValue(IsFloatingProperty); }
			set { SetValue(IsFloatingProperty, value); }
		}
		#endregion

		/// <summary>
		/// Compensates for the drag offset.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="dragOffset">The drag offset.</param>
		/// <param name="deviceScale">The device scale, or null to use the scale of the floating host window.</param>
		/// <param name="floatingHostWindow">The floating host window.</param>
		private static Point CompensateForDragOffset(Point location, Point? dragOffset, double? deviceScale, FloatingDockableToolBarHostWindow floatingHostWindow) {
			// With no drag offset the location is returned unchanged, whatever the DPI.
			if (!dragOffset.HasValue) {
				return location;
			}

			// Since the floating window will be moved then measured, we need to 
			// account for the difference in DPI between the current screen and 
			// the host uiElement's screen.
			deviceScale = deviceScale ?? NativeMethodsHelper.GetWindowDpiMultiplier(floatingHostWindow).X;
			// The drag offset is in logical units and the location is in screen units. For
			// example, with an offset of (10, 5) and a multiplier of 1.5, the screen offset is
			// (15, 7.5), so a location of (400, 300) becomes (385, 292.5).
			var screenDragOffset = NativeMethodsHelper.LogicalUnitsToScreenUnits(dragOffset.Value, deviceScale.Value);
			
			location.X -= screenDragOffset.X;
			location.Y -= screenDragOffset.Y;
				
			return location;
		}
	}
}
