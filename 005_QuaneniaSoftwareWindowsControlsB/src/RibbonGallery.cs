using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// A gallery shown in a ribbon group: a few rows of items that scroll a row at a time, a "more" button that opens
	/// all the items in a menu gallery, and, at the collapsed variant size, a single button that opens that menu.
	/// </summary>
	[TemplatePart(Name = CollapsedButtonPartName, Type = typeof(RibbonGalleryCollapsedButton))]
	[TemplatePart(Name = MoreButtonPartName, Type = typeof(RibbonGalleryMoreButton))]
	public class RibbonGallery : BarMenuGalleryHostBase, IVariantSizeItem, ISupportsCoerceLabel, ISupportsCoerceKeyTipText {

		private const string CollapsedButtonPartName = "PART_CollapsedButton";
		private const string MoreButtonPartName = "PART_MoreButton";

		/// <summary>Identifies the <see cref="CollapsedButtonToolTip"/> dependency property.</summary>
		public static readonly DependencyProperty CollapsedButtonToolTipProperty = DependencyProperty.Register(nameof(CollapsedButtonToolTip), typeof(object), typeof(RibbonGallery), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="IsPopupOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(RibbonGallery), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenPropertyValueChanged));

		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(RibbonGallery));

		/// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(RibbonGallery));

		/// <summary>Identifies the <see cref="LargeVariantColumnCount"/> dependency property.</summary>
		public static readonly DependencyProperty LargeVariantColumnCountProperty = DependencyProperty.Register(nameof(LargeVariantColumnCount), typeof(int), typeof(RibbonGallery), new FrameworkPropertyMetadata(5, FrameworkPropertyMetadataOptions.AffectsMeasure), v => v.ValidateInt32IsGreaterThanOrEqual(1));

		/// <summary>Identifies the <see cref="LayoutMode"/> dependency property.</summary>
		public static readonly DependencyProperty LayoutModeProperty = Ribbon.LayoutModeProperty.AddOwner(typeof(RibbonGallery));

		/// <summary>Identifies the <see cref="MediumVariantColumnCount"/> dependency property.</summary>
		public static readonly DependencyProperty MediumVariantColumnCountProperty = DependencyProperty.Register(nameof(MediumVariantColumnCount), typeof(int), typeof(RibbonGallery), new FrameworkPropertyMetadata(3, FrameworkPropertyMetadataOptions.AffectsMeasure), v => v.ValidateInt32IsGreaterThanOrEqual(1));

		/// <summary>Identifies the <see cref="UserInterfaceDensity"/> dependency property.</summary>
		public static readonly DependencyProperty UserInterfaceDensityProperty = ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(RibbonGallery));

		/// <summary>Identifies the <see cref="VariantSize"/> dependency property.</summary>
		public static readonly DependencyProperty VariantSizeProperty = BarControlService.VariantSizeProperty.AddOwner(typeof(RibbonGallery));

		private DelegateCommand<object> scrollDownCommand;
		private DelegateCommand<object> scrollUpCommand;

		static RibbonGallery() {
			EventManager.RegisterClassHandler(typeof(RibbonGallery), BarPopupButtonBase.PopupOpenedEvent, new RoutedEventHandler((s, e) => ((RibbonGallery)s).OnButtonPopupChanged(e, true)));
			EventManager.RegisterClassHandler(typeof(RibbonGallery), BarPopupButtonBase.PopupClosedEvent, new RoutedEventHandler((s, e) => ((RibbonGallery)s).OnButtonPopupChanged(e, false)));
		}

		/// <summary>Initializes a new instance of the <see cref="RibbonGallery"/> class.</summary>
		public RibbonGallery() {
			this.DefaultStyleKey = typeof(RibbonGallery);
		}

		/// <summary>Gets the button shown at the collapsed variant size.</summary>
		public RibbonGalleryCollapsedButton CollapsedButton { get; private set; }

		/// <summary>Gets or sets the tool tip of the collapsed button.</summary>
		public object CollapsedButtonToolTip {
			get => this.GetValue(CollapsedButtonToolTipProperty);
			set => this.SetValue(CollapsedButtonToolTipProperty, value);
		}

		/// <summary>Gets or sets whether the menu of all items is open.</summary>
		public bool IsPopupOpen {
			get => (bool)this.GetValue(IsPopupOpenProperty);
			set => this.SetValue(IsPopupOpenProperty, value);
		}

		/// <summary>Gets or sets the key tip text.</summary>
		public string KeyTipText {
			get => (string)this.GetValue(KeyTipTextProperty);
			set => this.SetValue(KeyTipTextProperty, value);
		}

		/// <summary>Gets or sets the label.</summary>
		public string Label {
			get => (string)this.GetValue(LabelProperty);
			set => this.SetValue(LabelProperty, value);
		}

		/// <summary>Gets or sets the number of columns at the large variant size.</summary>
		public int LargeVariantColumnCount {
			get => (int)this.GetValue(LargeVariantColumnCountProperty);
			set => this.SetValue(LargeVariantColumnCountProperty, value);
		}

		/// <summary>Gets or sets the ribbon's layout mode.</summary>
		public RibbonLayoutMode LayoutMode {
			get => (RibbonLayoutMode)this.GetValue(LayoutModeProperty);
			set => this.SetValue(LayoutModeProperty, value);
		}

		/// <summary>Gets or sets the number of columns at the medium and small variant sizes.</summary>
		public int MediumVariantColumnCount {
			get => (int)this.GetValue(MediumVariantColumnCountProperty);
			set => this.SetValue(MediumVariantColumnCountProperty, value);
		}

		/// <summary>Gets the button that opens the menu of all items.</summary>
		public RibbonGalleryMoreButton MoreButton { get; private set; }

		/// <summary>Gets the command that scrolls the items down a row.</summary>
		public ICommand ScrollDownCommand => this.scrollDownCommand ??= new DelegateCommand<object>(_ => this.ScrollRows(1), _ => this.CanScrollRows(1));

		/// <summary>Gets the command that scrolls the items up a row.</summary>
		public ICommand ScrollUpCommand => this.scrollUpCommand ??= new DelegateCommand<object>(_ => this.ScrollRows(-1), _ => this.CanScrollRows(-1));

		/// <summary>Gets the density of the user interface.</summary>
		public UserInterfaceDensity UserInterfaceDensity {
			get => (UserInterfaceDensity)this.GetValue(UserInterfaceDensityProperty);
			set => this.SetValue(UserInterfaceDensityProperty, value);
		}

		/// <summary>Gets or sets the variant size.</summary>
		public VariantSize VariantSize {
			get => (VariantSize)this.GetValue(VariantSizeProperty);
			set => this.SetValue(VariantSizeProperty, value);
		}

		/// <summary>Gets or sets the panel that lays out the items in the ribbon.</summary>
		internal RibbonGalleryPanel ItemsHostPanel { get; set; }

		string IVariantSizeItem.Key => BarControlService.GetKey(this);

		int IVariantSizeItem.VariantStepIndex { get; set; }

		/// <summary>Returns the number of columns the gallery shows at its variant size.</summary>
		internal int GetCurrentColumnCount() => Math.Max(1, (this.VariantSize == VariantSize.Large) ? this.LargeVariantColumnCount : this.MediumVariantColumnCount);

		int IVariantSizeItem.GetVariantStepCount(VariantSize variantSize) => 1;

		/// <summary>The gallery shows at the large, medium and collapsed sizes; small shows as medium does.</summary>
		bool IVariantSizeItem.IsVariantSizeSupported(IVariantSizeItemContainer container, VariantSize variantSize) => variantSize != VariantSize.Small;

		Size IVariantSizeItem.MeasureDesiredSize(IVariantSizeItemContainer container, Size availableSize) {
			this.Measure(availableSize);
			return this.DesiredSize;
		}

		/// <summary>Refreshes the scroll commands after the first row or the row count changed.</summary>
		internal void UpdateScrollCommands() {
			this.scrollDownCommand?.RaiseCanExecuteChanged();
			this.scrollUpCommand?.RaiseCanExecuteChanged();
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			this.CollapsedButton = this.GetTemplateChild(CollapsedButtonPartName) as RibbonGalleryCollapsedButton;
			this.MoreButton = this.GetTemplateChild(MoreButtonPartName) as RibbonGalleryMoreButton;
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonGalleryAutomationPeer(this);

		private bool CanScrollRows(int rowDelta) {
			var panel = this.ItemsHostPanel;
			return (panel != null) && ((rowDelta < 0) ? panel.FirstRowIndex > 0 : panel.FirstRowIndex < panel.MaxFirstRowIndex);
		}

		private void ScrollRows(int rowDelta) {
			var panel = this.ItemsHostPanel;
			if (panel != null)
				panel.FirstRowIndex = Math.Max(0, panel.FirstRowIndex + rowDelta);
		}

		private void OnButtonPopupChanged(RoutedEventArgs e, bool isOpen) {
			// Only the gallery's own buttons, not menus opened within their popups, tell whether its menu is open.
			if ((e.OriginalSource == this.CollapsedButton) || (e.OriginalSource == this.MoreButton))
				this.SetCurrentValue(IsPopupOpenProperty, isOpen);
		}

		private static void OnIsPopupOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var gallery = (RibbonGallery)obj;
			var isOpen = (bool)e.NewValue;
			BarPopupButtonBase button = (gallery.VariantSize == VariantSize.Collapsed) ? gallery.CollapsedButton : gallery.MoreButton;
			if ((button != null) && (button.IsPopupOpen != isOpen))
				button.IsPopupOpen = isOpen;

			(UIElementAutomationPeer.FromElement(gallery) as RibbonGalleryAutomationPeer)?.RaiseExpandCollapseStatePropertyChangedAutomationEvent(isOpen);
		}
	}
}
