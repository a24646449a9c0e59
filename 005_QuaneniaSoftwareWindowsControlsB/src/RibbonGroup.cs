using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// A group of controls on a ribbon tab, with its label below them. When the tab runs out of room the group hands
	/// smaller variant sizes to its controls and, at last, collapses into a button whose popup shows them.
	/// </summary>
	public class RibbonGroup : ItemsControl, IVariantSizeItem, ISupportsCoerceLabel, ISupportsCoerceKeyTipText {

		/// <summary>Identifies the <see cref="ChildOverflowTarget"/> dependency property.</summary>
		public static readonly DependencyProperty ChildOverflowTargetProperty = DependencyProperty.Register(nameof(ChildOverflowTarget), typeof(RibbonGroupChildOverflowTarget), typeof(RibbonGroup), new FrameworkPropertyMetadata(RibbonGroupChildOverflowTarget.None));

		/// <summary>Identifies the <see cref="CollapsedButtonToolTip"/> dependency property.</summary>
		public static readonly DependencyProperty CollapsedButtonToolTipProperty = DependencyProperty.Register(nameof(CollapsedButtonToolTip), typeof(object), typeof(RibbonGroup), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="Key"/> dependency property.</summary>
		public static readonly DependencyProperty KeyProperty = BarControlService.KeyProperty.AddOwner(typeof(RibbonGroup));

		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(RibbonGroup));

		/// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(RibbonGroup));

		/// <summary>Identifies the <see cref="LayoutOrientation"/> dependency property.</summary>
		public static readonly DependencyProperty LayoutOrientationProperty = DependencyProperty.Register(nameof(LayoutOrientation), typeof(Orientation), typeof(RibbonGroup), new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the <see cref="SeparatorBrush"/> dependency property.</summary>
		public static readonly DependencyProperty SeparatorBrushProperty = DependencyProperty.Register(nameof(SeparatorBrush), typeof(Brush), typeof(RibbonGroup), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the <see cref="SmallImageSource"/> dependency property.</summary>
		public static readonly DependencyProperty SmallImageSourceProperty = BarControlService.SmallImageSourceProperty.AddOwner(typeof(RibbonGroup));

		/// <summary>Identifies the <see cref="VariantSize"/> dependency property.</summary>
		public static readonly DependencyProperty VariantSizeProperty = BarControlService.VariantSizeProperty.AddOwner(typeof(RibbonGroup), new FrameworkPropertyMetadata(VariantSize.Large, FrameworkPropertyMetadataOptions.AffectsMeasure, OnVariantSizePropertyValueChanged));

		/// <summary>Initializes a new instance of the <see cref="RibbonGroup"/> class.</summary>
		public RibbonGroup() {
			this.DefaultStyleKey = typeof(RibbonGroup);
		}

		/// <summary>Gets or sets where the controls of the group go when they overflow.</summary>
		public RibbonGroupChildOverflowTarget ChildOverflowTarget {
			get => (RibbonGroupChildOverflowTarget)this.GetValue(ChildOverflowTargetProperty);
			set => this.SetValue(ChildOverflowTargetProperty, value);
		}

		/// <summary>Gets or sets the tool tip of the button the collapsed group shows.</summary>
		public object CollapsedButtonToolTip {
			get => this.GetValue(CollapsedButtonToolTipProperty);
			set => this.SetValue(CollapsedButtonToolTipProperty, value);
		}

		/// <summary>Gets or sets the key.</summary>
		public string Key {
			get => (string)this.GetValue(KeyProperty);
			set => this.SetValue(KeyProperty, value);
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

		/// <summary>Gets or sets the direction in which the controls are stacked.</summary>
		public Orientation LayoutOrientation {
			get => (Orientation)this.GetValue(LayoutOrientationProperty);
			set => this.SetValue(LayoutOrientationProperty, value);
		}

		/// <summary>Gets or sets the brush of the separators between stacked controls.</summary>
		public Brush SeparatorBrush {
			get => (Brush)this.GetValue(SeparatorBrushProperty);
			set => this.SetValue(SeparatorBrushProperty, value);
		}

		/// <summary>Gets or sets the image of the collapsed group's button.</summary>
		public ImageSource SmallImageSource {
			get => (ImageSource)this.GetValue(SmallImageSourceProperty);
			set => this.SetValue(SmallImageSourceProperty, value);
		}

		/// <summary>Gets or sets the variant size.</summary>
		public VariantSize VariantSize {
			get => (VariantSize)this.GetValue(VariantSizeProperty);
			set => this.SetValue(VariantSizeProperty, value);
		}

		/// <summary>Gets or sets the panel that lays out the controls.</summary>
		internal RibbonGroupPanel ItemsHostPanel { get; set; }

		string IVariantSizeItem.Key => this.Key;

		int IVariantSizeItem.VariantStepIndex { get; set; }

		int IVariantSizeItem.GetVariantStepCount(VariantSize variantSize) => 1;

		/// <summary>A group shows at every size; at the collapsed size its button stands for it.</summary>
		bool IVariantSizeItem.IsVariantSizeSupported(IVariantSizeItemContainer container, VariantSize variantSize) => true;

		Size IVariantSizeItem.MeasureDesiredSize(IVariantSizeItemContainer container, Size availableSize) {
			this.Measure(availableSize);
			return this.DesiredSize;
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonGroupAutomationPeer(this);

		/// <inheritdoc/>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);
			element.TransferPropertyValueToControlChild(BarControlService.VariantSizeProperty, this.GetChildVariantSize(element));
		}

		/// <summary>Returns the size a control takes in the group: the group's size, else the next smaller one the control supports.</summary>
		private object GetChildVariantSize(DependencyObject element) {
			var size = (this.VariantSize == VariantSize.Collapsed) ? VariantSize.Large : this.VariantSize;
			if (element is IVariantSizeItem item) {
				for (var candidate = size; candidate > VariantSize.Collapsed; candidate--)
					if (item.IsVariantSizeSupported(null, candidate))
						return candidate;
			}
			return size;
		}

		private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var group = (RibbonGroup)obj;
			group.TransferPropertyValueToItemsControlChildren(BarControlService.VariantSizeProperty, group.GetChildVariantSize);
		}
	}

	/// <summary>The dialog launcher button in the label row of a <see cref="RibbonGroup"/>.</summary>
	public class RibbonGroupLauncherButton : Button {

		/// <summary>Initializes a new instance of the <see cref="RibbonGroupLauncherButton"/> class.</summary>
		public RibbonGroupLauncherButton() {
			this.DefaultStyleKey = typeof(RibbonGroupLauncherButton);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonGroupLauncherButtonAutomationPeer(this);
	}

	/// <summary>A row of controls within a ribbon group that are laid out as one, with optional separators between neighbours.</summary>
	public class RibbonControlGroup : ItemsControl {

		/// <summary>Identifies the <see cref="SeparatorMode"/> dependency property.</summary>
		public static readonly DependencyProperty SeparatorModeProperty = DependencyProperty.Register(nameof(SeparatorMode), typeof(RibbonControlGroupSeparatorMode), typeof(RibbonControlGroup), new FrameworkPropertyMetadata(RibbonControlGroupSeparatorMode.Never, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>Initializes a new instance of the <see cref="RibbonControlGroup"/> class.</summary>
		public RibbonControlGroup() {
			this.DefaultStyleKey = typeof(RibbonControlGroup);
		}

		/// <summary>Gets or sets when separators are drawn beside the group.</summary>
		public RibbonControlGroupSeparatorMode SeparatorMode {
			get => (RibbonControlGroupSeparatorMode)this.GetValue(SeparatorModeProperty);
			set => this.SetValue(SeparatorModeProperty, value);
		}

		/// <summary>Invalidates the measure of the external headers of the controls in the group.</summary>
		internal void InvalidateAllExternalHeaderMeasure() {
			foreach (var presenter in this.GetAllDescendants<ExternalHeaderPresenter>())
				presenter.InvalidateMeasure();
		}

		/// <summary>Invalidates the layout of the panel holding the controls, up to the group.</summary>
		internal void InvalidateItemsHostPanelLayout() {
			var panel = this.GetAllDescendants<Panel>();
			foreach (var item in panel)
				if (item.IsItemsHost && (ItemsControl.GetItemsOwner(item) == this)) {
					item.InvalidateMeasureForVisualAncestorPath<RibbonControlGroup>();
					return;
				}
			this.InvalidateMeasure();
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonControlGroupAutomationPeer(this);
	}

	/// <summary>A group of controls within a ribbon group laid out in two or three rows, or stacked.</summary>
	public class RibbonMultiRowControlGroup : ItemsControl {

		/// <summary>Identifies the <see cref="PanelLayoutMode"/> dependency property.</summary>
		public static readonly DependencyProperty PanelLayoutModeProperty = DependencyProperty.Register(nameof(PanelLayoutMode), typeof(RibbonGroupPanelLayoutMode), typeof(RibbonMultiRowControlGroup), new FrameworkPropertyMetadata(RibbonGroupPanelLayoutMode.Stacking, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the <see cref="SeparatorBrush"/> dependency property.</summary>
		public static readonly DependencyProperty SeparatorBrushProperty = DependencyProperty.Register(nameof(SeparatorBrush), typeof(Brush), typeof(RibbonMultiRowControlGroup), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the <see cref="ThreeRowItemSortOrder"/> dependency property.</summary>
		public static readonly DependencyProperty ThreeRowItemSortOrderProperty = DependencyProperty.Register(nameof(ThreeRowItemSortOrder), typeof(Int32Collection), typeof(RibbonMultiRowControlGroup), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Initializes a new instance of the <see cref="RibbonMultiRowControlGroup"/> class.</summary>
		public RibbonMultiRowControlGroup() {
			this.DefaultStyleKey = typeof(RibbonMultiRowControlGroup);
		}

		/// <summary>Gets or sets how the controls are laid out.</summary>
		public RibbonGroupPanelLayoutMode PanelLayoutMode {
			get => (RibbonGroupPanelLayoutMode)this.GetValue(PanelLayoutModeProperty);
			set => this.SetValue(PanelLayoutModeProperty, value);
		}

		/// <summary>Gets or sets the brush of the separators.</summary>
		public Brush SeparatorBrush {
			get => (Brush)this.GetValue(SeparatorBrushProperty);
			set => this.SetValue(SeparatorBrushProperty, value);
		}

		/// <summary>Gets or sets the order, by index, in which the controls fill the three rows.</summary>
		public Int32Collection ThreeRowItemSortOrder {
			get => (Int32Collection)this.GetValue(ThreeRowItemSortOrderProperty);
			set => this.SetValue(ThreeRowItemSortOrderProperty, value);
		}

		/// <summary>Gets or sets the panel that lays out the controls.</summary>
		internal RibbonMultiRowControlGroupPanel ItemsHostPanel { get; set; }

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonMultiRowControlGroupAutomationPeer(this);
	}

	/// <summary>The footer of a ribbon, below the tab content.</summary>
	public class RibbonFooterControl : ContentControl {

		/// <summary>Initializes a new instance of the <see cref="RibbonFooterControl"/> class.</summary>
		public RibbonFooterControl() {
			this.DefaultStyleKey = typeof(RibbonFooterControl);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonFooterControlAutomationPeer(this);
	}
}
