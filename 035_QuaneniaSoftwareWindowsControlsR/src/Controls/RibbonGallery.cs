using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Represents a scrollable, multi-column selection of data that supports mouse selection at the item level.
	/// </summary>
	[System.Windows.TemplatePart(Name = RibbonGallery.ItemsHostPartName, Type = typeof(ItemsPresenter))]
	[System.Windows.TemplatePart(Name = RibbonGallery.PopupButtonPartName, Type = typeof(PopupButton))]
	public class RibbonGallery : GalleryBase {
		#region Event Handling

		/// <summary>
		/// Identifies the <see cref="PopupClosed"/> routed event.
		/// </summary>
		public static readonly RoutedEvent PopupClosedEvent;

		/// <summary>
		/// Identifies the <see cref="PopupOpened"/> routed event.
		/// </summary>
		public static readonly RoutedEvent PopupOpenedEvent;

		/// <summary>
		/// Identifies the <see cref="PopupOpening"/> routed event.
		/// </summary>
		public static readonly RoutedEvent PopupOpeningEvent;

		/// <summary>
		/// Occurs when the value of the IsPopupOpen property changes.
		/// </summary>
		[Description("Occurs when the value of the IsPopupOpen property changes.")]
		public event RoutedEventHandler PopupClosed {
			add { this.AddHandler(RibbonGallery.PopupClosedEvent, value); }
			remove { this.RemoveHandler(RibbonGallery.PopupClosedEvent, value); }
		}

		/// <summary>
		/// Occurs when the value of the IsPopupOpen property changes.
		/// </summary>
		[Description("Occurs when the value of the IsPopupOpen property changes.")]
		public event RoutedEventHandler PopupOpened {
			add { this.AddHandler(RibbonGallery.PopupOpenedEvent, value); }
			remove { this.RemoveHandler(RibbonGallery.PopupOpenedEvent, value); }
		}

		/// <summary>
		/// Occurs before the value of the IsPopupOpen property changes.
		/// </summary>
		[Description("Occurs before the value of the IsPopupOpen property changes.")]
		public event EventHandler<CancelRoutedEventArgs> PopupOpening {
			add { this.AddHandler(RibbonGallery.PopupOpeningEvent, value); }
			remove { this.RemoveHandler(RibbonGallery.PopupOpeningEvent, value); }
		}

		#endregion

		#region Fields

		private static readonly DependencyPropertyKey ColumnCountPropertyKey;
		private static readonly DependencyPropertyKey IsCollapsedPropertyKey;

		/// <summary>
		/// Identifies the <see cref="ColumnCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ColumnCountProperty;

		/// <summary>
		/// Identifies the <see cref="IsCollapsed"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCollapsedProperty;

		/// <summary>
		/// Identifies the <see cref="IsPopupOpen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsPopupOpenProperty;

		/// <summary>
		/// Identifies the <see cref="LargeVariantColumnCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LargeVariantColumnCountProperty;

		/// <summary>
		/// Identifies the <see cref="MediumVariantColumnCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MediumVariantColumnCountProperty;

		/// <summary>
		/// Identifies the <see cref="PopupContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupContentProperty;

		/// <summary>
		/// Identifies the <see cref="PopupContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupContentTemplateProperty;

		/// <summary>
		/// Identifies the <see cref="PopupContentTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupContentTemplateSelectorProperty;

		/// <summary>
		/// Identifies the <see cref="PopupResizeMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupResizeModeProperty;

		/// <summary>
		/// Identifies the <see cref="VariantBehavior"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty VariantBehaviorProperty;

		// Constants
		private const string ItemsHostPartName = "PART_ItemsHost";
		private const string PopupButtonPartName = "PART_PopupButton";

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes the <see cref="RibbonGallery"/> type.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Prevent false alarms.")]
		static RibbonGallery() {
			// Register events
			RibbonGallery.PopupClosedEvent = PopupControlService.PopupClosedEvent.AddOwner(typeof(RibbonGallery));
			RibbonGallery.PopupOpenedEvent = PopupControlService.PopupOpenedEvent.AddOwner(typeof(RibbonGallery));
			RibbonGallery.PopupOpeningEvent = PopupControlService.PopupOpeningEvent.AddOwner(typeof(RibbonGallery));

			// Register dependency properties
			RibbonGallery.ColumnCountPropertyKey = DependencyProperty.RegisterReadOnly("ColumnCount", typeof(int), typeof(RibbonGallery), new FrameworkPropertyMetadata(3, new PropertyChangedCallback(RibbonGallery.OnColumnCountPropertyValueChanged), new CoerceValueCallback(RibbonGallery.CoerceColumnCountPropertyValue)));
			RibbonGallery.IsCollapsedPropertyKey = DependencyProperty.RegisterReadOnly("IsCollapsed", typeof(bool), typeof(RibbonGallery), new FrameworkPropertyMetadata(false));

			RibbonGallery.ColumnCountProperty = RibbonGallery.ColumnCountPropertyKey.DependencyProperty;
			RibbonGallery.IsCollapsedProperty = RibbonGallery.IsCollapsedPropertyKey.DependencyProperty;

			// A change in popup state triggers a re-render so the template can reflect the open
			// state.
			RibbonGallery.IsPopupOpenProperty = PopupControlService.IsPopupOpenProperty.AddOwner(typeof(RibbonGallery), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
			// Column counts below 1 are rejected at set time.
			RibbonGallery.LargeVariantColumnCountProperty = DependencyProperty.Register("LargeVariantColumnCount", typeof(int), typeof(RibbonGallery), new FrameworkPropertyMetadata(5, FrameworkPropertyMetadataOptions.AffectsMeasure), (obj) => ValidationHelper.ValidateDoubleIsGreaterThanOrEqual(obj, 1));
			RibbonGallery.MediumVariantColumnCountProperty = DependencyProperty.Register("MediumVariantColumnCount", typeof(int), typeof(RibbonGallery), new FrameworkPropertyMetadata(3, FrameworkPropertyMetadataOptions.AffectsMeasure), (obj) => ValidationHelper.ValidateDoubleIsGreaterThanOrEqual(obj, 1));
			RibbonGallery.PopupContentProperty = PopupControlService.PopupContentProperty.AddOwner(typeof(RibbonGallery));
			RibbonGallery.PopupContentTemplateProperty = PopupControlService.PopupContentTemplateProperty.AddOwner(typeof(RibbonGallery));
			RibbonGallery.PopupContentTemplateSelectorProperty = PopupControlService.PopupContentTemplateSelectorProperty.AddOwner(typeof(RibbonGallery));
			RibbonGallery.PopupResizeModeProperty = PopupControlService.PopupResizeModeProperty.AddOwner(typeof(RibbonGallery), new FrameworkPropertyMetadata(ControlResizeMode.Both));
			RibbonGallery.VariantBehaviorProperty = DependencyProperty.Register("VariantBehavior", typeof(RibbonGalleryVariantBehavior), typeof(RibbonGallery), new FrameworkPropertyMetadata(RibbonGalleryVariantBehavior.Default, FrameworkPropertyMetadataOptions.AffectsMeasure));

			// Override metadata for inherited properties
			RibbonGallery.DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGallery), new FrameworkPropertyMetadata(typeof(RibbonGallery)));
			// The default items panel is RibbonGalleryPanel. InRibbonPanel, row scrolling, column
			// arrangement and selection scrolling all depend on it, and a different panel type
			// turns them into no-ops.
			RibbonGallery.ItemsPanelProperty.OverrideMetadata(typeof(RibbonGallery), new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(RibbonGalleryPanel)))));
			ItemsControlBase.VariantSizeProperty.OverrideMetadata(typeof(RibbonGallery), new FrameworkPropertyMetadata(VariantSize.Medium, FrameworkPropertyMetadataOptions.AffectsMeasure, new PropertyChangedCallback(RibbonGallery.OnVariantSizePropertyValueChanged)));
			KeyTipService.CustomKeyTipPlacementCallbackProperty.OverrideMetadata(typeof(RibbonGallery), new FrameworkPropertyMetadata(new CustomKeyTipPlacementCallback(RibbonGallery.CustomKeyTipPlacementCallback)));
			// The gallery is its own key tip scope, so key tips of its contents are separate from
			// the group's.
			KeyTipService.IsKeyTipScopeProperty.OverrideMetadata(typeof(RibbonGallery), new FrameworkPropertyMetadata(true));

			// Register for events
			EventManager.RegisterClassHandler(typeof(RibbonGallery), PopupControlService.PopupClosedEvent, new RoutedEventHandler(RibbonGallery.OnPopupClosedEvent));
			EventManager.RegisterClassHandler(typeof(RibbonGallery), PopupControlService.PopupOpenedEvent, new RoutedEventHandler(RibbonGallery.OnPopupOpenedEvent));
			EventManager.RegisterClassHandler(typeof(RibbonGallery), PopupControlService.PopupOpeningEvent, new EventHandler<CancelRoutedEventArgs>(RibbonGallery.OnPopupOpeningEvent));

			// Override events handled
			CommandManager.RegisterClassCommandBinding(typeof(RibbonGallery), new CommandBinding(ScrollBar.LineUpCommand, new ExecutedRoutedEventHandler(RibbonGallery.OnGalleryRowUpExecute), new CanExecuteRoutedEventHandler(RibbonGallery.OnGalleryRowUpCanExecute)));
			CommandManager.RegisterClassCommandBinding(typeof(RibbonGallery), new CommandBinding(ScrollBar.LineDownCommand, new ExecutedRoutedEventHandler(RibbonGallery.OnGalleryRowDownExecute), new CanExecuteRoutedEventHandler(RibbonGallery.OnGalleryRowDownCanExecute)));

			// Add command bindings
			CommandManager.RegisterClassInputBinding(typeof(RibbonGallery), new InputBinding(ScrollBar.LineUpCommand, new KeyGesture(Key.Up)));
			CommandManager.RegisterClassInputBinding(typeof(RibbonGallery), new InputBinding(ScrollBar.LineDownCommand, new KeyGesture(Key.Down)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonGallery"/> type.
		/// </summary>
		public RibbonGallery() {
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// True for Default and ShrinkOnly. It gates the group variant invalidation in
		/// OnItemsChanged.
		/// </summary>
		internal bool CanAutoSize {
			get {
				var variantBehavior = this.VariantBehavior;
				return (variantBehavior == RibbonGalleryVariantBehavior.Default || variantBehavior == RibbonGalleryVariantBehavior.ShrinkOnly);
			}
		}

		/// <summary>
		/// True for Default and NoAutoSize, matching the collapse rule in
		/// OnVariantSizePropertyValueChanged.
		/// </summary>
		internal bool CanCollapse {
			get {
				var variantBehavior = this.VariantBehavior;
				return (variantBehavior == RibbonGalleryVariantBehavior.Default || variantBehavior == RibbonGalleryVariantBehavior.NoAutoSize);
			}
		}

		private static object CoerceColumnCountPropertyValue(DependencyObject obj, object value) {
			var gallery = (RibbonGallery)obj;
			var c = (int)value;
			// Coerces the column count so it never exceeds the number of items. For example, a
			// requested 5 columns with 2 items gives 2, and an empty gallery gives 0. Because this
			// depends on Items.Count, OnItemsChanged must re-run the coercion.
			return Math.Min(gallery.Items.Count, c);
		}

		private RibbonGalleryPanel InRibbonPanel {
			get {
				var itemsHost = this.ItemsHost;
				// The in-ribbon panel is expected as the first visual child of the items
				// presenter. This is null before the template is applied or when the items panel
				// is not a RibbonGalleryPanel.
				if ((itemsHost != null) && (VisualTreeHelper.GetChildrenCount(itemsHost) > 0))
					return VisualTreeHelper.GetChild(itemsHost, 0) as RibbonGalleryPanel;
				return null;
			}
		}

		private static Point CustomKeyTipPlacementCallback(Size keyTipSize, UIElement ownerElement, Point defaultLocation) {
			var gallery = (RibbonGallery)ownerElement;
			Point result = defaultLocation;
			if (!gallery.IsCollapsed)
				result.X = Math.Round(gallery.RenderSize.Width - keyTipSize.Width/2);
			return result;
		}

		/// <summary>
		/// Gets the panel used to host and arrange gallery items.
		/// </summary>
		private ItemsPresenter ItemsHost {
			get { return (ItemsPresenter)this.GetTemplateChild(RibbonGallery.ItemsHostPartName); }
		}

		private static void OnColumnCountPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Invalidate arrange for the panel
			var panel = ((RibbonGallery)obj).InRibbonPanel;
			// Before the template is applied there is no panel to invalidate. The next layout pass
			// picks up the new count anyway.
			if (panel != null)
				panel.InvalidateArrange();
		}

		private static void OnGalleryRowDownCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Cast the source
			var gallery = (RibbonGallery)sender;

			var panel = gallery.InRibbonPanel;
			// With no panel, row scrolling is reported as unavailable. Marking the event handled
			// stops the query from reaching ancestors that bind the same scroll commands.
			e.CanExecute = (panel != null ? panel.CanScrollLineDown : false);
			e.Handled = true;
		}

		private static void OnGalleryRowDownExecute(object sender, ExecutedRoutedEventArgs e) {
			// Cast the source
			var gallery = (RibbonGallery)sender;

			var panel = gallery.InRibbonPanel;
			if (panel != null)
				panel.ScrollLineDown();
			// Handled even when no panel exists, so Up and Down never fall through to a parent's
			// binding while this gallery has focus.
			e.Handled = true;
		}

		private static void OnGalleryRowUpCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Cast the source
			var gallery = (RibbonGallery)sender;

			var panel = gallery.InRibbonPanel;
			e.CanExecute = (panel != null ? panel.CanScrollLineUp : false);
			e.Handled = true;
		}

		private static void OnGalleryRowUpExecute(object sender, ExecutedRoutedEventArgs e) {
			// Cast the source
			var gallery = (RibbonGallery)sender;

			var panel = gallery.InRibbonPanel;
			if (panel != null)
				panel.ScrollLineUp();
			e.Handled = true;
		}

		private static void OnPopupClosedEvent(object sender, RoutedEventArgs e) {
			var gallery = sender as RibbonGallery;
			var popupButton = e.OriginalSource as PopupButtonBase;
			// Only popup events from this gallery's own template popup button are handled and
			// re-raised. Events from other popup buttons, such as ones inside the popup content,
			// keep bubbling untouched.
			if ((gallery != null) && (popupButton != null) && (gallery.PopupButton == popupButton)) {
				e.Handled = true;
				gallery.OnPopupClosed();
			}
		}

		private static void OnPopupOpenedEvent(object sender, RoutedEventArgs e) {
			var gallery = sender as RibbonGallery;
			var popupButton = e.OriginalSource as PopupButtonBase;
			// Marking the original event handled and raising this gallery's own event means
			// listeners see one event with this gallery as the source.
			if ((gallery != null) && (popupButton != null) && (gallery.PopupButton == popupButton)) {
				e.Handled = true;
				gallery.OnPopupOpened();
			}
		}

		private static void OnPopupOpeningEvent(object sender, CancelRoutedEventArgs e) {
			var gallery = sender as RibbonGallery;
			var popupButton = e.OriginalSource as PopupButtonBase;
			if ((gallery != null) && (popupButton != null) && (gallery.PopupButton == popupButton)) {
				e.Handled = true;
				// OnPopupOpening returns true to allow opening, so it is inverted into Cancel. A
				// handler that cancels the re-raised event therefore cancels the button's popup.
				e.Cancel = !gallery.OnPopupOpening();
			}
		}

		private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Cast the source
			var gallery = (RibbonGallery)obj;

			// Cast the value
			VariantSize variantSize = (VariantSize)e.NewValue;

			// Check for a size that is too small to show the gallery in the ribbon
			if ((variantSize == VariantSize.Collapsed) || (variantSize == VariantSize.Small))
				gallery.IsCollapsed = ((gallery.VariantBehavior == RibbonGalleryVariantBehavior.Default) || (gallery.VariantBehavior == RibbonGalleryVariantBehavior.NoAutoSize));
			else
				// Otherwise, clear is collapsed
				gallery.IsCollapsed = false;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the part with a name of <see cref="RibbonGallery.PopupButtonPartName"/>.
		/// </summary>
		internal PopupButton PopupButton {
			get { return (PopupButton)this.GetTemplateChild(RibbonGallery.PopupButtonPartName); }
		}

		/// <summary>
		/// Gets the number of columns in the gallery.
		/// </summary>
		[Description("Indicates the number of columns in the gallery.")]
		public int ColumnCount {
			get { return (int)this.GetValue(RibbonGallery.ColumnCountProperty); }
			internal set { this.SetValue(RibbonGallery.ColumnCountPropertyKey, value); }
		}

		/// <summary>
		/// Gets whether the gallery is currently collapsed.
		/// </summary>
		[Description("Indicates whether the gallery is currently collapsed.")]
		public bool IsCollapsed {
			get { return (bool)this.GetValue(RibbonGallery.IsCollapsedProperty); }
			private set { this.SetValue(RibbonGallery.IsCollapsedPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets whether the popup is open.
		/// </summary>
		[Bindable(true)]
		[Category(CategoryNames.Layout)]
		[DefaultValue(false)]
		[Description("Indicates whether the popup is open.")]
		public bool IsPopupOpen {
			get { return (bool)this.GetValue(RibbonGallery.IsPopupOpenProperty); }
			set { this.SetValue(RibbonGallery.IsPopupOpenProperty, value); }
		}

		/// <summary>
		/// Gets or sets the column count when the gallery is sized in the large variant.
		/// </summary>
		[Category(CategoryNames.Misc)]
		[DefaultValue(5)]
		[Description("Indicates the column count when the gallery is sized in the large variant.")]
		[NotifyParentProperty(true)]
		public int LargeVariantColumnCount {
			get { return (int)this.GetValue(RibbonGallery.LargeVariantColumnCountProperty); }
			set { this.SetValue(RibbonGallery.LargeVariantColumnCountProperty, value); }
		}

		/// <summary>
		/// Gets an enumerator for logical child elements of the element.
		/// </summary>
		/// <value>An enumerator for logical child elements of the element.</value>
		protected override IEnumerator LogicalChildren {
			// Adds the popup content to the logical tree, so it takes part in resource lookup and
			// property inheritance through this gallery even while the popup is closed.
			get { return LogicalTreeHelperExtended.Merge(base.LogicalChildren, this.PopupContent); }
		}

		/// <summary>
		/// Gets or sets the column count when the gallery is sized in the medium variant.
		/// </summary>
		[Category(CategoryNames.Misc)]
		[DefaultValue(3)]
		[Description("Indicates the column count when the gallery is sized in the medium variant.")]
		[NotifyParentProperty(true)]
		public int MediumVariantColumnCount {
			get { return (int)this.GetValue(RibbonGallery.MediumVariantColumnCountProperty); }
			set { this.SetValue(RibbonGallery.MediumVariantColumnCountProperty, value); }
		}

		/// <summary>
		/// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
		/// </summary>
		/// <param name="constraint">The available size that parent elements can give to the element. Infinity can be specified as a value to indicate that the element will size to whatever content is available.</param>
		/// <returns>The element's desired size.</returns>
		protected override Size MeasureOverride(Size constraint) {
			// A collapsed gallery is shown as a button, so the column-based width adjustment does
			// not apply.
			if (this.IsCollapsed) {
				return base.MeasureOverride(constraint);
			}
			else {
				// An empty ItemSize becomes a zero size, so the column adjustment below adds and
				// removes nothing. The gallery then measures at the base size.
				Size standardItemSize = (this.ItemSize.IsEmpty ? new Size() : this.ItemSize);
				Size desiredSize = base.MeasureOverride(constraint);

				RibbonGalleryPanel panel = this.InRibbonPanel;
				// Swaps the panel's current column width for the target width. The base measure
				// already includes the width of the columns the panel holds now, so that width is
				// removed and ColumnCount columns are added back. For example, a base width of
				// 260, an item width of 50, a panel at 3 columns and ColumnCount 5 give 260 - 150
				// + 250 = 360. Math.Max keeps the intermediate width from going negative when the
				// base measure is narrower than the panel's columns. Without a panel, nothing is
				// subtracted.
				desiredSize.Width = Math.Max(0, desiredSize.Width - standardItemSize.Width*(panel != null ? panel.ColumnCount : 0));
				return new Size(desiredSize.Width + standardItemSize.Width*this.ColumnCount, desiredSize.Height);
			}
		}

		/// <summary>
		/// Called when the items of the control change.
		/// </summary>
		/// <param name="e">Event arguments for the items changed event.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			// ColumnCount's coercion reads Items.Count, so it must be re-evaluated after every
			// item change. Otherwise, a column count capped by an earlier smaller item count would
			// stay capped.
			this.CoerceValue(RibbonGallery.ColumnCountProperty);

			// Invalidate variants if we can auto size (value is too high)
			if (this.CanAutoSize)
				if (this.Items.Count > this.LargeVariantColumnCount)
					if (this.IsVisible) // Avoid during XAML load
						if (this.Parent is Group)
							((Group)this.Parent).InvalidateVariants(true);
		}

		/// <summary>
		/// Handles the accelerator key for this key tip.
		/// </summary>
		protected override bool OnKeyTipAccessed(string keyTipAccessText) {
			// Focus comes first so that keyboard input goes to this gallery before the popup
			// opens.
			this.Focus();
			this.IsPopupOpen = true;
			return false;
		}

		/// <summary>
		/// Raises the <see cref="E:PopupClosed" /> event.
		/// </summary>
		protected virtual void OnPopupClosed() {
			this.RaiseEvent(new RoutedEventArgs(RibbonGallery.PopupClosedEvent, this));
		}

		/// <summary>
		/// Raises the <see cref="E:PopupOpened" /> event.
		/// </summary>
		protected virtual void OnPopupOpened() {
			this.RaiseEvent(new RoutedEventArgs(RibbonGallery.PopupOpenedEvent, this));
		}

		/// <summary>
		/// Raises the <see cref="E:PopupOpening" /> event.
		/// </summary>
		protected virtual bool OnPopupOpening() {
			// A handler can set Cancel on the shared arguments. The result is read back after all
			// handlers have run.
			CancelRoutedEventArgs ee = new CancelRoutedEventArgs(RibbonGallery.PopupOpeningEvent, this);
			this.RaiseEvent(ee);
			return !ee.Cancel;
		}

		public bool NoScrollToSelectedItemInRibbon { get; set; } = false;

		/// <summary>
		/// Called when the selected item changes.
		/// </summary>
		/// <param name="oldSelectedItem">The old selected item.</param>
		/// <param name="newSelectedItem">The new selected item.</param>
		protected override void OnSelectedItemChanged(object? oldSelectedItem, object? newSelectedItem) {
			RibbonGalleryPanel panel = this.InRibbonPanel;
			if (panel != null) {
				FrameworkElement? newSelectedItemElement = null;
				// The container can be null, for example when the selection is cleared or the item
				// has no generated container. The panel receives that null unchanged.
				if (newSelectedItem != null)
					newSelectedItemElement = this.ItemContainerGenerator.ContainerFromItem(newSelectedItem) as FrameworkElement;
				// When this flag is set, a selection change leaves the in-ribbon scroll position
				// where it is.
				if (!NoScrollToSelectedItemInRibbon)
					panel.UpdateVerticalOffsetForSelection(newSelectedItemElement);
			}

			// Call base
			base.OnSelectedItemChanged(oldSelectedItem, newSelectedItem);
		}

		/// <summary>
		/// Gets or sets the content of the popup.
		/// </summary>
		[Bindable(true)]
		[Category(CategoryNames.Content)]
		[Description("Indicates the content of the popup.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizability(LocalizationCategory.Label, Modifiability = Modifiability.Unmodifiable, Readability = Readability.Unreadable)]
		[TypeConverter(typeof(StringConverter))]
		public object PopupContent {
			get { return this.GetValue(RibbonGallery.PopupContentProperty); }
			set { this.SetValue(RibbonGallery.PopupContentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template that specifies visualization of the popup.
		/// </summary>
		[Bindable(false)]
		[Category(CategoryNames.Common)]
		[Description("Indicates the template that specifies visualization of the popup.")]
		[TypeConverter(typeof(StringConverter))]
		public DataTemplate PopupContentTemplate {
			get { return (DataTemplate)this.GetValue(RibbonGallery.PopupContentTemplateProperty); }
			set { this.SetValue(RibbonGallery.PopupContentTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the custom logic for choosing a template for the popup.
		/// </summary>
		[Bindable(false)]
		[Category(CategoryNames.Common)]
		[Description("Indicates the custom logic for choosing a template for the popup.")]
		[TypeConverter(typeof(StringConverter))]
		public DataTemplateSelector PopupContentTemplateSelector {
			get { return (DataTemplateSelector)this.GetValue(RibbonGallery.PopupContentTemplateSelectorProperty); }
			set { this.SetValue(RibbonGallery.PopupContentTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Gets or sets the available directions for resizing the popup element.
		/// </summary>
		[Bindable(false)]
		[Category(CategoryNames.Common)]
		[DefaultValue(ControlResizeMode.Both)]
		[Description("Indicates the available directions for resizing the control.")]
		public ControlResizeMode PopupResizeMode {
			get { return (ControlResizeMode)this.GetValue(RibbonGallery.PopupResizeModeProperty); }
			set { this.SetValue(RibbonGallery.PopupResizeModeProperty, value); }
		}

		/// <summary>
		/// Prepares the specified element to display the specified item.
		/// </summary>
		/// <param name="element">Element used to display the specified item.</param>
		/// <param name="item">Specified item.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			// Let the base perform processing
			base.PrepareContainerForItemOverride(element, item);

			// Avoid any focus as it will cause trouble with the hosting structure
			GalleryItem? galleryItem = element as GalleryItem;
			if (galleryItem != null) {
				// Also removed from the tab order, so Tab never stops on individual items.
				galleryItem.Focusable = false;
				galleryItem.IsTabStop = false;
			}
		}

		/// <summary>
		/// Gets or sets the sizing behavior when the Ribbon control collapses.
		/// </summary>
		[Category(CategoryNames.Layout)]
		[DefaultValue(RibbonGalleryVariantBehavior.Default)]
		[Description("Indicates the sizing behavior when the Ribbon control collapses.")]
		[NotifyParentProperty(true)]
		public RibbonGalleryVariantBehavior VariantBehavior {
			get { return (RibbonGalleryVariantBehavior)this.GetValue(RibbonGallery.VariantBehaviorProperty); }
			set { this.SetValue(RibbonGallery.VariantBehaviorProperty, value); }
		}

		#endregion
	}

}
