using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// A tab of a <see cref="Ribbon"/>: its items are the <see cref="RibbonGroup"/> controls shown while it is selected.
	/// When they don't fit, the tab reduces the groups' variant sizes, last group first, down to collapsed groups.
	/// </summary>
	[TemplatePart(Name = OverflowButtonPartName, Type = typeof(RibbonTabItemOverflowButton))]
	[TemplatePart(Name = OverflowPresenterPartName, Type = typeof(OverflowPresenter))]
	public class RibbonTabItem : ItemsControl, IVariantSizeItemContainer, ISupportsCoerceLabel, ISupportsCoerceKeyTipText {

		private const string OverflowButtonPartName = "PART_OverflowButton";
		private const string OverflowPresenterPartName = "PART_OverflowPresenter";

		/// <summary>Identifies the <see cref="ContextualTabGroup"/> dependency property.</summary>
		public static readonly DependencyProperty ContextualTabGroupProperty = DependencyProperty.Register(nameof(ContextualTabGroup), typeof(RibbonContextualTabGroup), typeof(RibbonTabItem), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="IsOverflowButtonVisible"/> dependency property.</summary>
		public static readonly DependencyProperty IsOverflowButtonVisibleProperty = DependencyProperty.Register(nameof(IsOverflowButtonVisible), typeof(bool), typeof(RibbonTabItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the <see cref="IsSelected"/> dependency property.</summary>
		public static readonly DependencyProperty IsSelectedProperty = Selector.IsSelectedProperty.AddOwner(typeof(RibbonTabItem), new FrameworkPropertyMetadata(false, OnIsSelectedPropertyValueChanged));

		/// <summary>Identifies the <see cref="Key"/> dependency property.</summary>
		public static readonly DependencyProperty KeyProperty = BarControlService.KeyProperty.AddOwner(typeof(RibbonTabItem));

		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(RibbonTabItem));

		/// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(RibbonTabItem));

		private VariantSizeItemContainerHelper variantHelper;

		/// <summary>Initializes a new instance of the <see cref="RibbonTabItem"/> class.</summary>
		public RibbonTabItem() {
			this.DefaultStyleKey = typeof(RibbonTabItem);
		}

		/// <summary>Gets or sets the contextual tab group the tab belongs to, if any.</summary>
		public RibbonContextualTabGroup ContextualTabGroup {
			get => (RibbonContextualTabGroup)this.GetValue(ContextualTabGroupProperty);
			set => this.SetValue(ContextualTabGroupProperty, value);
		}

		/// <summary>Gets whether the overflow button shows, because some of the tab's controls overflowed.</summary>
		public bool IsOverflowButtonVisible {
			get => (bool)this.GetValue(IsOverflowButtonVisibleProperty);
			private set => this.SetValue(IsOverflowButtonVisibleProperty, value);
		}

		/// <summary>Gets or sets whether the tab is the selected tab of its ribbon.</summary>
		public bool IsSelected {
			get => (bool)this.GetValue(IsSelectedProperty);
			set => this.SetValue(IsSelectedProperty, value);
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

		/// <summary>Gets or sets the label shown on the tab's header.</summary>
		public string Label {
			get => (string)this.GetValue(LabelProperty);
			set => this.SetValue(LabelProperty, value);
		}

		/// <summary>Gets or sets the panel that lays out the groups.</summary>
		internal Panel ItemsHostPanel { get; set; }

		/// <summary>Gets the overflow button of the template.</summary>
		internal RibbonTabItemOverflowButton OverflowButton { get; private set; }

		/// <summary>Gets the overflow presenter of the template, which scrolls the groups that don't fit.</summary>
		internal OverflowPresenter OverflowPresenter { get; private set; }

		Orientation IOrientedElement.Orientation => Orientation.Horizontal;

		bool IVariantSizeItemContainer.HasOverflowedItems {
			get => this.IsOverflowButtonVisible;
			set => this.IsOverflowButtonVisible = value;
		}

		bool IVariantSizeItemContainer.IsForToolBar => false;

		IEnumerable<IVariantSizeItem> IVariantSizeItemContainer.Items {
			get {
				for (int index = 0; index < this.Items.Count; index++)
					if ((this.ItemContainerGenerator.ContainerFromIndex(index) ?? this.Items[index]) is IVariantSizeItem item)
						yield return item;
			}
		}

		IEnumerable<IVariant> IVariantSizeItemContainer.Variants => null;

		Size IVariantSizeItemContainer.ApplyVariantSizing(Size availableSize) {
			this.variantHelper ??= new VariantSizeItemContainerHelper(this);
			// Groups may have changed since the last pass, so they are measured afresh.
			this.variantHelper.InvalidateCache();
			return this.variantHelper.ApplyVariantSizing(availableSize);
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			this.OverflowButton = this.GetTemplateChild(OverflowButtonPartName) as RibbonTabItemOverflowButton;
			this.OverflowPresenter = this.GetTemplateChild(OverflowPresenterPartName) as OverflowPresenter;
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonTabItemAutomationPeer(this);

		private static void OnIsSelectedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// A ribbon shows one selected tab: selecting one clears the others.
			var tab = (RibbonTabItem)obj;
			if ((bool)e.NewValue && (ItemsControl.ItemsControlFromItemContainer(tab) is Ribbon ribbon))
				ribbon.SelectedTabItem = tab;
		}
	}

	/// <summary>The row of tab headers of a <see cref="Ribbon"/>, with the element that marks the selected tab.</summary>
	[TemplatePart(Name = OverflowPresenterPartName, Type = typeof(OverflowPresenter))]
	[TemplatePart(Name = SelectionElementPartName, Type = typeof(FrameworkElement))]
	public class RibbonTabHeaderItemsControl : ItemsControl {

		private const string OverflowPresenterPartName = "PART_OverflowPresenter";
		private const string SelectionElementPartName = "PART_SelectionElement";

		/// <summary>Identifies the IsTabContentVisible attached property: whether the selected tab's content shows under the headers.</summary>
		public static readonly DependencyProperty IsTabContentVisibleProperty = DependencyProperty.RegisterAttached("IsTabContentVisible", typeof(bool), typeof(RibbonTabHeaderItemsControl), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Initializes a new instance of the <see cref="RibbonTabHeaderItemsControl"/> class.</summary>
		public RibbonTabHeaderItemsControl() {
			this.DefaultStyleKey = typeof(RibbonTabHeaderItemsControl);
		}

		/// <summary>Gets the overflow presenter of the template, which scrolls the headers that don't fit.</summary>
		internal OverflowPresenter OverflowPresenter { get; private set; }

		private FrameworkElement SelectionElement { get; set; }

		/// <summary>Places the selection element under the selected tab's header.</summary>
		/// <param name="animate">Whether the element glides to its place.</param>
		internal void ArrangeSelectionElement(bool animate) {
			var element = this.SelectionElement;
			if (element == null)
				return;

			var header = Enumerable.Range(0, this.Items.Count).Select(i => this.ItemContainerGenerator.ContainerFromIndex(i) as RibbonTabHeader).FirstOrDefault(h => (h != null) && h.IsSelected && h.IsVisible);
			if ((header == null) || !(element.Parent is UIElement || System.Windows.Media.VisualTreeHelper.GetParent(element) is UIElement)) {
				element.Visibility = Visibility.Hidden;
				return;
			}

			var parent = (UIElement)System.Windows.Media.VisualTreeHelper.GetParent(element);
			var bounds = header.TransformToVisual(parent).TransformBounds(new Rect(header.RenderSize));
			element.Visibility = Visibility.Visible;
			element.HorizontalAlignment = HorizontalAlignment.Left;
			element.Width = bounds.Width;
			// The element moves along the headers through a translation, which glides when animated.
			if (!(element.RenderTransform is System.Windows.Media.TranslateTransform translate) || translate.IsFrozen)
				element.RenderTransform = translate = new System.Windows.Media.TranslateTransform();
			if (animate)
				element.AnimateDoubleProperty("(UIElement.RenderTransform).(TranslateTransform.X)", bounds.Left, 0.15);
			else {
				translate.BeginAnimation(System.Windows.Media.TranslateTransform.XProperty, null);
				translate.X = bounds.Left;
			}
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			this.OverflowPresenter = this.GetTemplateChild(OverflowPresenterPartName) as OverflowPresenter;
			this.SelectionElement = this.GetTemplateChild(SelectionElementPartName) as FrameworkElement;
		}

		/// <inheritdoc/>
		protected override DependencyObject GetContainerForItemOverride() => new RibbonTabHeader();

		/// <inheritdoc/>
		protected override bool IsItemItsOwnContainerOverride(object item) => item is RibbonTabHeader;

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonTabHeaderItemsControlAutomationPeer(this);

		/// <inheritdoc/>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);
			if ((element is RibbonTabHeader header) && (item is RibbonTabItem tab)) {
				// The header shows the tab it stands for, and follows its label, key, key tip and selection.
				header.DataContext = tab;
				header.BindToProperty(RibbonTabHeader.LabelProperty, tab, RibbonTabItem.LabelProperty);
				header.BindToProperty(RibbonTabHeader.KeyProperty, tab, RibbonTabItem.KeyProperty);
				header.BindToProperty(RibbonTabHeader.KeyTipTextProperty, tab, RibbonTabItem.KeyTipTextProperty);
				header.BindToProperty(RibbonTabHeader.IsSelectedProperty, tab, RibbonTabItem.IsSelectedProperty);
				header.BindToProperty(RibbonTabHeader.ContextualTabGroupProperty, tab, RibbonTabItem.ContextualTabGroupProperty);
				header.BindToProperty(UIElement.VisibilityProperty, tab, UIElement.VisibilityProperty);
			}
		}
	}

	/// <summary>A group of contextual tabs of a <see cref="Ribbon"/>: tabs shown only while their context applies, under a shared caption.</summary>
	public class RibbonContextualTabGroup : Control {

		/// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(RibbonContextualTabGroup));

		/// <summary>Initializes a new instance of the <see cref="RibbonContextualTabGroup"/> class.</summary>
		public RibbonContextualTabGroup() {
			this.DefaultStyleKey = typeof(RibbonContextualTabGroup);
		}

		/// <summary>Gets or sets the caption of the group.</summary>
		public string Label {
			get => (string)this.GetValue(LabelProperty);
			set => this.SetValue(LabelProperty, value);
		}
	}
}
