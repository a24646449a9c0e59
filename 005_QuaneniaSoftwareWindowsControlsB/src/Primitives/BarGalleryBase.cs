using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// The base of the galleries: an items control whose items show as <see cref="BarGalleryItem"/> tiles; a click on a
	/// tile selects its item (where selection is supported) and executes the gallery's command with the item.
	/// </summary>
	public abstract class BarGalleryBase : ItemsControl {

		/// <summary>Identifies the <see cref="BetweenPreviewDelay"/> dependency property.</summary>
		public static readonly DependencyProperty BetweenPreviewDelayProperty = DependencyProperty.Register(nameof(BetweenPreviewDelay), typeof(int), typeof(BarGalleryBase), new FrameworkPropertyMetadata(100));

		/// <summary>Identifies the <see cref="Command"/> dependency property.</summary>
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarGalleryBase), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="InitialPreviewDelay"/> dependency property.</summary>
		public static readonly DependencyProperty InitialPreviewDelayProperty = DependencyProperty.Register(nameof(InitialPreviewDelay), typeof(int), typeof(BarGalleryBase), new FrameworkPropertyMetadata(500));

		/// <summary>Identifies the <see cref="IsSelectionSupported"/> dependency property.</summary>
		public static readonly DependencyProperty IsSelectionSupportedProperty = DependencyProperty.Register(nameof(IsSelectionSupported), typeof(bool), typeof(BarGalleryBase), new FrameworkPropertyMetadata(true, OnSelectionPropertyValueChanged));

		/// <summary>Identifies the <see cref="ItemSpacing"/> dependency property.</summary>
		public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register(nameof(ItemSpacing), typeof(double), typeof(BarGalleryBase), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the <see cref="MinItemHeight"/> dependency property.</summary>
		public static readonly DependencyProperty MinItemHeightProperty = DependencyProperty.Register(nameof(MinItemHeight), typeof(double), typeof(BarGalleryBase), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the <see cref="MinItemWidth"/> dependency property.</summary>
		public static readonly DependencyProperty MinItemWidthProperty = DependencyProperty.Register(nameof(MinItemWidth), typeof(double), typeof(BarGalleryBase), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the <see cref="SelectedItem"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(BarGalleryBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemPropertyValueChanged));

		/// <summary>Identifies the <see cref="SelectedValue"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(nameof(SelectedValue), typeof(object), typeof(BarGalleryBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValuePropertyValueChanged));

		/// <summary>Identifies the <see cref="SelectedValuePath"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedValuePathProperty = DependencyProperty.Register(nameof(SelectedValuePath), typeof(string), typeof(BarGalleryBase), new FrameworkPropertyMetadata(null, OnSelectionPropertyValueChanged));

		/// <summary>Identifies the <see cref="StaysOpenOnClick"/> dependency property.</summary>
		public static readonly DependencyProperty StaysOpenOnClickProperty = DependencyProperty.Register(nameof(StaysOpenOnClick), typeof(bool), typeof(BarGalleryBase), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="UseAccentedItemBorder"/> dependency property.</summary>
		public static readonly DependencyProperty UseAccentedItemBorderProperty = DependencyProperty.Register(nameof(UseAccentedItemBorder), typeof(bool), typeof(BarGalleryBase), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="SelectionChanged"/> routed event.</summary>
		public static readonly RoutedEvent SelectionChangedEvent = Selector.SelectionChangedEvent.AddOwner(typeof(BarGalleryBase));

		private bool isSyncingSelection;

		/// <summary>Occurs when the selected item changes.</summary>
		public event SelectionChangedEventHandler SelectionChanged {
			add => this.AddHandler(SelectionChangedEvent, value);
			remove => this.RemoveHandler(SelectionChangedEvent, value);
		}

		/// <summary>Gets or sets the delay, in milliseconds, between previews of the items the pointer moves over.</summary>
		public int BetweenPreviewDelay {
			get => (int)this.GetValue(BetweenPreviewDelayProperty);
			set => this.SetValue(BetweenPreviewDelayProperty, value);
		}

		/// <summary>Gets or sets the command executed, with the item as parameter, when an item is clicked.</summary>
		public ICommand Command {
			get => (ICommand)this.GetValue(CommandProperty);
			set => this.SetValue(CommandProperty, value);
		}

		/// <summary>Gets the item the pointer or keyboard highlights, if any.</summary>
		public BarGalleryItem HighlightedItem { get; private set; }

		/// <summary>Gets or sets the delay, in milliseconds, before the first preview of an item the pointer moves over.</summary>
		public int InitialPreviewDelay {
			get => (int)this.GetValue(InitialPreviewDelayProperty);
			set => this.SetValue(InitialPreviewDelayProperty, value);
		}

		/// <summary>Gets or sets whether a clicked item becomes the selected item.</summary>
		public bool IsSelectionSupported {
			get => (bool)this.GetValue(IsSelectionSupportedProperty);
			set => this.SetValue(IsSelectionSupportedProperty, value);
		}

		/// <summary>Gets or sets the spacing between items.</summary>
		public double ItemSpacing {
			get => (double)this.GetValue(ItemSpacingProperty);
			set => this.SetValue(ItemSpacingProperty, value);
		}

		/// <summary>Gets or sets the least height of an item.</summary>
		public double MinItemHeight {
			get => (double)this.GetValue(MinItemHeightProperty);
			set => this.SetValue(MinItemHeightProperty, value);
		}

		/// <summary>Gets or sets the least width of an item.</summary>
		public double MinItemWidth {
			get => (double)this.GetValue(MinItemWidthProperty);
			set => this.SetValue(MinItemWidthProperty, value);
		}

		/// <summary>Gets or sets the selected item.</summary>
		public object SelectedItem {
			get => this.GetValue(SelectedItemProperty);
			set => this.SetValue(SelectedItemProperty, value);
		}

		/// <summary>Gets or sets the value, at <see cref="SelectedValuePath"/>, of the selected item.</summary>
		public object SelectedValue {
			get => this.GetValue(SelectedValueProperty);
			set => this.SetValue(SelectedValueProperty, value);
		}

		/// <summary>Gets or sets the path of the value of an item, or <see langword="null"/> for the item itself.</summary>
		public string SelectedValuePath {
			get => (string)this.GetValue(SelectedValuePathProperty);
			set => this.SetValue(SelectedValuePathProperty, value);
		}

		/// <summary>Gets or sets whether the popup holding the gallery stays open when an item is clicked.</summary>
		public bool StaysOpenOnClick {
			get => (bool)this.GetValue(StaysOpenOnClickProperty);
			set => this.SetValue(StaysOpenOnClickProperty, value);
		}

		/// <summary>Gets or sets whether the items draw an accented border.</summary>
		public bool UseAccentedItemBorder {
			get => (bool)this.GetValue(UseAccentedItemBorderProperty);
			set => this.SetValue(UseAccentedItemBorderProperty, value);
		}

		/// <summary>Returns the value at <see cref="SelectedValuePath"/> of the item; each dotted part names a property.</summary>
		protected object GetItemValue(object item) {
			var path = this.SelectedValuePath;
			if (string.IsNullOrEmpty(path) || (item == null))
				return item;
			object value = item;
			foreach (var name in path.Split('.')) {
				var property = (value != null) ? TypeDescriptor.GetProperties(value)[name] : null;
				if (property == null)
					return null;
				value = property.GetValue(value);
			}
			return value;
		}

		/// <summary>Called by an item that was clicked: selects its item and executes the command with it.</summary>
		internal void NotifyItemClick(BarGalleryItem item) {
			if (item == null)
				throw new ArgumentNullException(nameof(item));

			var data = this.ItemContainerGenerator.ItemFromContainer(item);
			if (data == DependencyProperty.UnsetValue)
				data = item;
			if (this.IsSelectionSupported)
				this.SelectedItem = data;
			CommandHelper.Invoke(item, this.Command, data, CommandOperation.Execute);
		}

		/// <summary>Called by an item whose highlight changed.</summary>
		internal void UpdateHighlightedItem(BarGalleryItem item, bool isHighlighted) {
			if (isHighlighted)
				this.HighlightedItem = item;
			else if (this.HighlightedItem == item)
				this.HighlightedItem = null;
		}

		/// <inheritdoc/>
		protected override DependencyObject GetContainerForItemOverride() => new BarGalleryItem();

		/// <inheritdoc/>
		protected override bool IsItemItsOwnContainerOverride(object item) => item is BarGalleryItem;

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new BarGalleryBaseAutomationPeer(this);

		/// <inheritdoc/>
		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			// A selected item that was removed is no longer selected.
			if ((this.SelectedItem != null) && !this.Items.Contains(this.SelectedItem))
				this.SetCurrentValue(SelectedItemProperty, null);
		}

		/// <summary>Called when the selected item changed, before <see cref="SelectionChanged"/> is raised.</summary>
		protected virtual void OnSelectionChanged() {
		}

		/// <inheritdoc/>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);
			if (element is BarGalleryItem galleryItem)
				galleryItem.IsSelected = this.IsSelectionSupported && Equals(item, this.SelectedItem);
		}

		private static void OnSelectedItemPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var gallery = (BarGalleryBase)obj;
			gallery.UpdateSelection();
			gallery.OnSelectionChanged();
			gallery.RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent,
				(e.OldValue != null) ? new[] { e.OldValue } : Array.Empty<object>(),
				(e.NewValue != null) ? new[] { e.NewValue } : Array.Empty<object>()));
		}

		private static void OnSelectedValuePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var gallery = (BarGalleryBase)obj;
			if (gallery.isSyncingSelection)
				return;

			// The first item whose value equals the new value becomes the selected item.
			object match = null;
			foreach (var item in gallery.Items) {
				if (Equals(gallery.GetItemValue(item), e.NewValue)) {
					match = item;
					break;
				}
			}
			gallery.isSyncingSelection = true;
			try {
				gallery.SetCurrentValue(SelectedItemProperty, match);
			}
			finally {
				gallery.isSyncingSelection = false;
			}
		}

		private static void OnSelectionPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => ((BarGalleryBase)obj).UpdateSelection();

		private void UpdateSelection() {
			var selectedItem = this.IsSelectionSupported ? this.SelectedItem : null;
			for (int index = 0; index < this.Items.Count; index++) {
				if (this.ItemContainerGenerator.ContainerFromIndex(index) is BarGalleryItem galleryItem)
					galleryItem.IsSelected = (selectedItem != null) && Equals(this.Items[index], selectedItem);
			}

			if (!this.isSyncingSelection) {
				this.isSyncingSelection = true;
				try {
					this.SetCurrentValue(SelectedValueProperty, this.GetItemValue(selectedItem));
				}
				finally {
					this.isSyncingSelection = false;
				}
			}
		}
	}
}
