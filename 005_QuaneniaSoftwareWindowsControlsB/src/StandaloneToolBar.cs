using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// A toolbar placed anywhere in a window: its items show at the medium variant size where they can, and those that
	/// don't fit move into the popup of its overflow button.
	/// </summary>
	[TemplatePart(Name = OverflowPanelPartName, Type = typeof(StandaloneToolBarOverflowPanel))]
	public class StandaloneToolBar : ItemsControl, IOverflowingBarItemsControl, IOverflowingItemsControl, IVariantSizeItemContainer {

		private const string OverflowPanelPartName = "PART_OverflowPanel";

		/// <summary>Identifies the <see cref="IsOverflowed"/> dependency property.</summary>
		public static readonly DependencyProperty IsOverflowedProperty = DependencyProperty.Register(nameof(IsOverflowed), typeof(bool), typeof(StandaloneToolBar), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="ItemSpacing"/> dependency property.</summary>
		public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register(nameof(ItemSpacing), typeof(double), typeof(StandaloneToolBar), new FrameworkPropertyMetadata(2.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(StandaloneToolBar), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

		private VariantSizeItemContainerHelper variantHelper;

		/// <summary>Initializes a new instance of the <see cref="StandaloneToolBar"/> class.</summary>
		public StandaloneToolBar() {
			this.DefaultStyleKey = typeof(StandaloneToolBar);
		}

		/// <summary>Gets whether some items overflowed into the overflow popup.</summary>
		public bool IsOverflowed {
			get => (bool)this.GetValue(IsOverflowedProperty);
			internal set => this.SetValue(IsOverflowedProperty, value);
		}

		/// <summary>Gets or sets the spacing between items.</summary>
		public double ItemSpacing {
			get => (double)this.GetValue(ItemSpacingProperty);
			set => this.SetValue(ItemSpacingProperty, value);
		}

		/// <summary>Gets or sets the direction of the toolbar.</summary>
		public Orientation Orientation {
			get => (Orientation)this.GetValue(OrientationProperty);
			set => this.SetValue(OrientationProperty, value);
		}

		internal Panel ItemsHostPanel { get; set; }

		internal Panel OverflowPanel { get; private set; }

		bool IOverflowingItemsControl.CanOverflow => true;

		Panel IOverflowingItemsControl.ItemsHostPanel {
			get => this.ItemsHostPanel;
			set => this.ItemsHostPanel = value;
		}

		Panel IOverflowingItemsControl.OverflowPanel => this.OverflowPanel;

		bool IVariantSizeItemContainer.HasOverflowedItems {
			get => this.IsOverflowed;
			set => this.IsOverflowed = value;
		}

		bool IVariantSizeItemContainer.IsForToolBar => true;

		IEnumerable<IVariantSizeItem> IVariantSizeItemContainer.Items {
			get {
				for (int index = 0; index < this.Items.Count; index++)
					if (this.ItemContainerGenerator.ContainerFromIndex(index) is IVariantSizeItem item)
						yield return item;
			}
		}

		IEnumerable<IVariant> IVariantSizeItemContainer.Variants => null;

		Size IVariantSizeItemContainer.ApplyVariantSizing(Size availableSize) => (this.variantHelper ??= new VariantSizeItemContainerHelper(this)).ApplyVariantSizing(availableSize);

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			this.OverflowPanel = this.GetTemplateChild(OverflowPanelPartName) as Panel;
		}

		/// <inheritdoc/>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			element.ClearCommonParentElementPropertyBindings();
			base.ClearContainerForItemOverride(element, item);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new StandaloneToolBarAutomationPeer(this);

		/// <inheritdoc/>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			element.ValidateContainerForToolBarContext();
			base.PrepareContainerForItemOverride(element, item);
			element.BindToCommonPropertiesFromParentElement(this);
		}
	}

	/// <summary>A tab control whose tabs are the task tabs of a pane.</summary>
	public class TaskTabControl : TabControl {

		private const string SelectedContentPresenterPartName = "PART_SelectedContentHost";

		/// <summary>Initializes a new instance of the <see cref="TaskTabControl"/> class.</summary>
		public TaskTabControl() {
			this.DefaultStyleKey = typeof(TaskTabControl);
		}

		/// <summary>Gets the presenter of the selected tab's content.</summary>
		internal ContentPresenter SelectedContentPresenter { get; private set; }

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			this.SelectedContentPresenter = this.GetTemplateChild(SelectedContentPresenterPartName) as ContentPresenter;
		}

		/// <inheritdoc/>
		protected override DependencyObject GetContainerForItemOverride() => new TaskTabItem();

		/// <inheritdoc/>
		protected override bool IsItemItsOwnContainerOverride(object item) => item is TabItem;

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new TaskTabControlAutomationPeer(this);
	}
}
