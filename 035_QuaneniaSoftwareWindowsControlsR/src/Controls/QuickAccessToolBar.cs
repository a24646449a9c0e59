using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Represents a tool bar on a <see cref="Ribbon"/>.
	/// </summary>
	[System.Windows.Markup.ContentProperty("ItemsSource")]
	[System.ComponentModel.ToolboxItem(false)]
	[TemplatePart(Name = OverflowItemsControlPartName, Type = typeof(ItemsControl))]
	[TemplatePart(Name = VisibleItemsControlPartName, Type = typeof(ItemsControl))]
	public class QuickAccessToolBar : Control, IOverflowableItemsControl {

		/// <summary>
		/// The name of the overflow items control in the template.
		/// </summary>
		private const string OverflowItemsControlPartName = "PART_OverflowItemsControl";
		/// <summary>
		/// The name of the visible items control in the template.
		/// </summary>
		private const string VisibleItemsControlPartName = "PART_VisibleItemsControl";

		/// <summary>
		/// This is the template chrome plus the width of every item, whether visible or overflowed.
		/// </summary>
		private double idealWidth;
		/// <summary>
		/// This is the ceiling of the width measured with infinite space, so it includes all
		/// content.
		/// </summary>
		private double measuredWidth;
		/// <summary>
		/// This is the template's width without the visible items, rounded up.
		/// </summary>
		private double templateMinWidth;
		private readonly QuaneniaSoftware.Windows.DeferrableObservableCollection<System.Windows.UIElement> overflowedItems = new QuaneniaSoftware.Windows.DeferrableObservableCollection<System.Windows.UIElement>();
		private readonly QuaneniaSoftware.Windows.DeferrableObservableCollection<System.Windows.UIElement> visibleItems = new QuaneniaSoftware.Windows.DeferrableObservableCollection<System.Windows.UIElement>();

		private static readonly DependencyPropertyKey HasItemsPropertyKey = DependencyProperty.RegisterReadOnly("HasItems", typeof(bool), typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(false));
		private static readonly DependencyPropertyKey IsOverflowedPropertyKey = DependencyProperty.RegisterReadOnly("IsOverflowed", typeof(bool), typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(false));
		/// <summary>
		/// Identifies the <see cref="HasItems"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty
			HasItemsProperty = HasItemsPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <see cref="IsBelowRibbon"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsBelowRibbonProperty = DependencyProperty.Register("IsBelowRibbon", typeof(bool), typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="IsCustomizeButtonVisible"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCustomizeButtonVisibleProperty = DependencyProperty.Register("IsCustomizeButtonVisible", typeof(bool), typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="IsOverflowed"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty
			IsOverflowedProperty = IsOverflowedPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <see cref="IsTitleBarActive"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsTitleBarActiveProperty = DependencyProperty.Register("IsTitleBarActive", typeof(bool), typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsTitleBarActivePropertyValueChanged)));

		/// <summary>
		/// Identifies the <see cref="ItemsSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IList), typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnItemsSourcePropertyValueChanged)));

		/// <summary>
		/// Identifies the <see cref="Ribbon"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RibbonProperty = DependencyProperty.Register("Ribbon", typeof(Ribbon), typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnRibbonPropertyValueChanged)));

		/// <summary>
		/// Identifies the <see cref="UseAccentStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UseAccentStyleProperty = DependencyProperty.Register("UseAccentStyle", typeof(bool), typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnUseAccentStylePropertyValueChanged)));

		/// <summary>
		/// Initializes the <see cref="QuickAccessToolBar"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is required to specify run-time based default dependency property metadata.")]
		static QuickAccessToolBar() {
			// This gives UI automation a name when no other name is set.
			AutomationProperties.NameProperty.OverrideMetadata(typeof(QuickAccessToolBar), new FrameworkPropertyMetadata("QuickAccessToolBar"));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(typeof(QuickAccessToolBar)));
			// The toolbar is not a focus stop; only its items take focus.
			UIElement.FocusableProperty.OverrideMetadata(typeof(QuickAccessToolBar), new FrameworkPropertyMetadata(false));
			// A class handler fills the customize button's popup from the ribbon just before it
			// opens.
			EventManager.RegisterClassHandler(typeof(QuickAccessToolBar), PopupControlService.PopupOpeningEvent, new EventHandler<CancelRoutedEventArgs>(OnPopupOpeningEvent));
		}

		/// <summary>
		/// Updates the visible and overflowed items for the specified width and returns the desired size.
		/// </summary>
		private Size CheckForPossibleLayoutChange(double width) {
			// The extra two units are added to the template width. For example, a template width
			// of 40 and items of 30, 30 and 30 at a width of 110 give 42 + 30 = 72, then 102, then
			// 132 > 110. That leaves two visible items, one overflowed, and an ideal width of 132.
			this.idealWidth = this.templateMinWidth + 2;
			Size desiredSize = new Size(this.idealWidth, this.DesiredSize.Height);
			int visibleItemCount = 0;

			// How many visible and overflowed items are there
			if (this.ItemsSource != null) {
				bool isVisible = true;
				// Every item adds to idealWidth, even after overflow starts, so IdealWidth always
				// reports the width needed to show everything.
				for (int i = 0; i < this.ItemsSource.Count; i++) {
					UIElement element = this.ItemsSource[i] as UIElement;
					if (element != null)
						this.idealWidth += element.DesiredSize.Width;
					if (isVisible) {
						if (element != null) {
							if (width > 0) {
								if (desiredSize.Width + element.DesiredSize.Width > width) {
									// Once isVisible is false it stays false, so the visible items
									// are always a leading run of ItemsSource.
									isVisible = false;
									continue;
								}
							}
							desiredSize.Width += element.DesiredSize.Width;
						}
						// Entries that are not UIElements count toward visibleItemCount, so
						// indexes stay aligned with ItemsSource, but they are never added to
						// either set.
						visibleItemCount++;
					}
				}
			}

			// Build the item sets
			List<UIElement> visibleItemList = new List<UIElement>();
			List<UIElement> overflowedItemList = new List<UIElement>();
			if (this.ItemsSource != null) {
				bool qatUseAccentStyle = this.UseAccentStyle;
				bool qatIsActive = this.IsTitleBarActive;
				for (int i = 0; i < this.ItemsSource.Count; i++) {
					UIElement item = this.ItemsSource[i] as UIElement;
					if (item != null) {
						// This comparison depends on visibleItemCount counting by source index, as
						// in the first loop.
						bool itemVisible = (i < visibleItemCount);

						// Handle "UseAccentStyle" property
						if ((item is ButtonBase) || (item is Group)) {
							ThemeProperties.SetIsActive(item, qatIsActive);

							bool useAlternateStyle = ThemeProperties.GetUseAlternateStyle(item);
							// The accent style goes only to visible items, so an item that
							// overflows into the popup loses it.
							bool newUseAlternateStyle = qatUseAccentStyle & itemVisible;
							// The value is set only when it changes, which avoids needless
							// property change notifications.
							if (useAlternateStyle != newUseAlternateStyle)
								ThemeProperties.SetUseAlternateStyle(item, newUseAlternateStyle);

						}

						if (itemVisible)
							visibleItemList.Add(item);
						else
							overflowedItemList.Add(item);
					}
				}
			}

			// Use the lists to update the visible and overflowed item collections
			this.visibleItems.BeginUpdate();
			try {
				this.overflowedItems.BeginUpdate();
				try {
					QuickAccessToolBar.MergeChanges(this.visibleItems, visibleItemList);
					QuickAccessToolBar.MergeChanges(this.overflowedItems, overflowedItemList);
				}
				finally {
					this.overflowedItems.EndUpdate();
				}
			}
			finally {
				this.visibleItems.EndUpdate();
			}

			// Update properties that may have changed as a result of automatic overflowing
			this.HasItems = (this.visibleItems.Count + this.overflowedItems.Count) > 0;
			this.IsOverflowed = (this.overflowedItems.Count > 0);

			// Return the desired size
			return desiredSize;
		}

		/// <summary>
		/// The interface exposes the same collection instances that are merged here, so bound
		/// controls receive incremental changes.
		/// </summary>
		INotifyCollectionChanged IOverflowableItemsControl.OverflowedItems {
			get { return OverflowedItems; }
		}

		INotifyCollectionChanged IOverflowableItemsControl.VisibleItems {
			get { return VisibleItems; }
		}

		/// <summary>
		/// Gets the width needed to show all items.
		/// </summary>
		internal double IdealWidth {
			get { return this.idealWidth; }
		}

		/// <summary>
		/// Merges changes from the specified source collection into the specified target collection.
		/// </summary>
		private static void MergeChanges(QuaneniaSoftware.Windows.DeferrableObservableCollection<System.Windows.UIElement> target, List<UIElement> source) {
			// Compare/merge the source and target (current) item lists.
			int targetIndex = 0;
			int sourceIndex = 0;
			while ((targetIndex < target.Count) && (sourceIndex < source.Count)) {
				// Items are compared by reference.
				if (target[targetIndex] != source[sourceIndex]) {
					// Check if the source item is contained later in the target collection
					int index = target.IndexOf(source[sourceIndex]);
					// When the source item sits later in the target, the items in between are
					// removed one by one from the end until it reaches targetIndex.
					if (index > targetIndex) {
						while (index > targetIndex)
							target.RemoveAt(--index);
					}
					else if (index == -1) {
						// Insert new item
						target.Insert(targetIndex, source[sourceIndex]);
					}
					else {
						// When the item is found before targetIndex, it has already been placed,
						// so this source entry is skipped without moving the target position.
						sourceIndex += 1;
						continue;
					}
				}

				targetIndex += 1;
				sourceIndex += 1;
			}

			// Remove remaining target items
			while (targetIndex < target.Count)
				target.RemoveAt(targetIndex);

			// Add remaining source items
			while (sourceIndex < source.Count)
				target.Add(source[sourceIndex++]);

		}

		/// <summary>
		/// Called when the value of the <see cref="IsTitleBarActive"/> property has changed.
		/// </summary>
		private static void OnIsTitleBarActivePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			QuickAccessToolBar quickAccessToolBar = (QuickAccessToolBar)obj;
			// The overflow and active state are recomputed at once with the last arranged width,
			// without waiting for a layout pass.
			quickAccessToolBar.CheckForPossibleLayoutChange(quickAccessToolBar.ActualWidth);
		}

		/// <summary>
		/// Occurs when the collection in the <see cref="ItemsSource"/> property changes.
		/// </summary>
		private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			this.CheckForPossibleLayoutChange(this.ActualWidth);
		}

		/// <summary>
		/// Called when the value of the <see cref="ItemsSource"/> property has changed.
		/// </summary>
		private static void OnItemsSourcePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			QuickAccessToolBar quickAccessToolBar = (QuickAccessToolBar)obj;

			// A plain IList that does not implement INotifyCollectionChanged is laid out once here
			// but is never tracked for changes.
			INotifyCollectionChanged oldValue = e.OldValue as INotifyCollectionChanged;
			INotifyCollectionChanged newValue = e.NewValue as INotifyCollectionChanged;
			// The handler is detached from the old collection so that it cannot keep this toolbar
			// alive or trigger a stale layout update.
			if (oldValue != null)
				oldValue.CollectionChanged -= new NotifyCollectionChangedEventHandler(quickAccessToolBar.OnItemsSourceCollectionChanged);
			if (newValue != null)
				newValue.CollectionChanged += new NotifyCollectionChangedEventHandler(quickAccessToolBar.OnItemsSourceCollectionChanged);

			quickAccessToolBar.CheckForPossibleLayoutChange(quickAccessToolBar.ActualWidth);
		}

		/// <summary>
		/// Called by the class constructor to handle the <see cref="PopupControlService.PopupOpeningEvent"/> routed event.
		/// </summary>
		private static void OnPopupOpeningEvent(object sender, CancelRoutedEventArgs e) {
			QuickAccessToolBar quickAccessToolBar = sender as QuickAccessToolBar;
			if (quickAccessToolBar != null) {
				Ribbon ribbon = quickAccessToolBar.Ribbon;
				if (ribbon != null) {
					PopupButtonBase popupButtonBase = e.OriginalSource as PopupButtonBase;
					// Only the customize button's popup is filled. Other popups opening within the
					// toolbar pass through untouched.
					if ((popupButtonBase != null) && (popupButtonBase is QuickAccessToolBarCustomizeButton)) {
						object[] items = ribbon.GetContextMenuItems(popupButtonBase);
						// When no items are returned, the popup content is left as it was.
						if ((items != null) && (items.Length > 0)) {
							// A single Menu returned by the ribbon is used as is rather than being
							// wrapped in another Menu.
							if ((items.Length == 1) && (items[0] is Menu)) {
								popupButtonBase.PopupContent = items[0];
							}
							else {
								// Add items to the QAT menu
								Menu menu = new Menu();
								foreach (object item in items)
									menu.Items.Add(item);
								popupButtonBase.PopupContent = menu;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Ribbon.IsApplicationMenuOpen"/> property has changed.
		/// </summary>
		private void OnRibbonIsApplicationMenuOpenChanged(object sender, BooleanPropertyChangedRoutedEventArgs e) {
			Ribbon ribbon = sender as Ribbon;
			bool isApplicationMenuOpen = ((ribbon != null) && (ribbon.IsApplicationMenuOpen));
			this.IsEnabled = !isApplicationMenuOpen;
		}

		/// <summary>
		/// Called when the value of the <see cref="Ribbon"/> property has changed.
		/// </summary>
		private static void OnRibbonPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {

			// The old ribbon's handler is detached before the new one is attached, so the toolbar
			// follows only one ribbon's state.
			QuickAccessToolBar newQuickAccessToolBar = obj as QuickAccessToolBar;
			Ribbon oldValue = e.OldValue as Ribbon;
			Ribbon newValue = e.NewValue as Ribbon;

			if (newQuickAccessToolBar != null) {
				if (oldValue != null) {
					oldValue.IsApplicationMenuOpenChanged -= new EventHandler<BooleanPropertyChangedRoutedEventArgs>(newQuickAccessToolBar.OnRibbonIsApplicationMenuOpenChanged);
					// Remove the relationship if it exists
					if (oldValue.ExternalQuickAccessToolBar == newQuickAccessToolBar)
						oldValue.ExternalQuickAccessToolBar = null;
				}
				if (newValue != null) {
					newValue.IsApplicationMenuOpenChanged += new EventHandler<BooleanPropertyChangedRoutedEventArgs>(newQuickAccessToolBar.OnRibbonIsApplicationMenuOpenChanged);
					// Create a relationship
					if (newValue.ExternalQuickAccessToolBar == null)
						newValue.ExternalQuickAccessToolBar = newQuickAccessToolBar;
				}
			}
		}

		/// <summary>
		/// Called when the value of the <see cref="UseAccentStyle"/> property has changed.
		/// </summary>
		private static void OnUseAccentStylePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			QuickAccessToolBar quickAccessToolBar = (QuickAccessToolBar)obj;
			quickAccessToolBar.CheckForPossibleLayoutChange(quickAccessToolBar.ActualWidth);
		}

		/// <summary>
		/// Updates the template minimum width.
		/// </summary>
		private void UpdateTemplateMinWidth() {
			ItemsControl visibleItemsControl = this.VisibleItemsControl;

			// Before the template is applied there is no part, and the previous value is kept.
			if (visibleItemsControl != null) {
				if (visibleItemsControl.Items.Count == 0) {
					// With no visible items, the whole measured width is template chrome.
					this.templateMinWidth = Math.Ceiling(this.measuredWidth);
					return;
				}

				// A zero desired width means the items control has not been measured yet.
				// Subtracting it would count the items as chrome, so the old value is kept.
				if (visibleItemsControl.DesiredSize.Width > 0)
					this.templateMinWidth = Math.Ceiling(Math.Max(0, this.measuredWidth - visibleItemsControl.DesiredSize.Width));
			}
		}

		/// <summary>
		/// Gets the visible items <see cref="ItemsControl"/>.
		/// </summary>
		private ItemsControl VisibleItemsControl {
			get { return (ItemsControl)this.GetTemplateChild(VisibleItemsControlPartName); }
		}

		/// <summary>
		/// Arranges the content, updating the visible and overflowed items for the arranged width.
		/// </summary>
		/// <param name="arrangeBounds">The width (X) and height (Y) available for items on the quick access toolbar.</param>
		protected override Size ArrangeOverride(Size arrangeBounds) {
			// Overflow is resolved again with the final arranged width, which can differ from the
			// available width seen during measure.
			this.CheckForPossibleLayoutChange(arrangeBounds.Width);
			return base.ArrangeOverride(arrangeBounds);
		}

		/// <summary>
		/// Gets or sets whether the control has items.
		/// </summary>
		public bool HasItems {
			get { return (bool)base.GetValue(HasItemsProperty); }
			private set { base.SetValue(HasItemsPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets whether the quick access toolbar is below the ribbon on custom window title bars.
		/// </summary>
		public bool IsBelowRibbon {
			get { return (bool)base.GetValue(IsBelowRibbonProperty); }
			set { base.SetValue(IsBelowRibbonProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the customize button is visible.
		/// </summary>
		public bool IsCustomizeButtonVisible {
			get { return (bool)base.GetValue(IsCustomizeButtonVisibleProperty); }
			set { base.SetValue(IsCustomizeButtonVisibleProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the control is overflowed.
		/// </summary>
		public bool IsOverflowed {
			get { return (bool)base.GetValue(IsOverflowedProperty); }
			private set { base.SetValue(IsOverflowedPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets whether the title bar is active.
		/// </summary>
		public bool IsTitleBarActive {
			get { return (bool)base.GetValue(IsTitleBarActiveProperty); }
			set { base.SetValue(IsTitleBarActiveProperty, value); }
		}

		/// <summary>
		/// Gets or sets a collection to use as the source of items for the control.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "This member must be settable for data binding purposes.")]
		public IList ItemsSource {
			get { return (IList)base.GetValue(ItemsSourceProperty); }
			set { base.SetValue(ItemsSourceProperty, value); }
		}

		/// <summary>
		/// Overrides the measuring of elements on the quick access toolbar.
		/// Within this method, the maximum allowable width (X) of the quick access toolbar is measured.
		/// </summary>
		/// <param name="availableSize">The available size that parent elements can give to child elements.</param>
		protected override Size MeasureOverride(Size availableSize) {

			// The base is measured with unlimited space so that measuredWidth reflects everything.
			// UpdateTemplateMinWidth needs that full value to find the chrome width.
			Size size = base.MeasureOverride(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
			this.measuredWidth = Math.Ceiling(size.Width);

			this.UpdateTemplateMinWidth();

			// The desired width reported is only the chrome plus the items that fit in
			// availableSize, not the full unconstrained width.
			size.Width = Math.Ceiling(this.CheckForPossibleLayoutChange(availableSize.Width).Width);

			return size;
		}

		/// <summary>
		/// Handles TAB and SHIFT+TAB at the edges of the tool bar.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);

			// Check for simple TAB key
			if ((!e.Handled) && (e.Key == Key.Tab)) {
				switch (Keyboard.Modifiers) {
					case ModifierKeys.None:
						// Move focus to the first element of the ribbon if TAB is pressed at the last item in the QAT
						if (this.Ribbon?.IsQuickAccessToolBarVisibleAboveInTitleBar == true) {
							if (VisualTreeHelperExtended.IsAtFocusEdgeWithin(this, FocusNavigationDirection.Next)) {
								e.Handled = this.Ribbon.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
							}
						}
						break;
					case ModifierKeys.Shift:
						// Move focus to the last element of the ribbon if SHIFT+TAB is pressed at the first item in the QAT
						if (this.Ribbon?.IsQuickAccessToolBarVisibleAboveInTitleBar == true) {
							if (VisualTreeHelperExtended.IsAtFocusEdgeWithin(this, FocusNavigationDirection.Previous)) {
								e.Handled = this.Ribbon.MoveFocus(new TraversalRequest(FocusNavigationDirection.Last));
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Gets the overflowed items in the tool bar.
		/// </summary>
		public DeferrableObservableCollection<UIElement> OverflowedItems {
			get { return this.overflowedItems; }
		}

		/// <summary>
		/// Gets or sets the <see cref="Ribbon"/> to which the tool bar belongs.
		/// </summary>
		public Ribbon Ribbon {
			get { return (Ribbon)base.GetValue(RibbonProperty); }
			set { base.SetValue(RibbonProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether to apply the ribbon's accent style to visible items.
		/// </summary>
		public bool UseAccentStyle {
			get { return (bool)base.GetValue(UseAccentStyleProperty); }
			set { base.SetValue(UseAccentStyleProperty, value); }
		}

		/// <summary>
		/// Gets the visible items in the tool bar.
		/// </summary>
		public DeferrableObservableCollection<UIElement> VisibleItems {
			get { return this.visibleItems; }
		}

	}
}
