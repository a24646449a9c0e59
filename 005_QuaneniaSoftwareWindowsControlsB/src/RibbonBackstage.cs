using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// The backstage of a <see cref="Ribbon"/>: a full-window view opened by the application button, whose tabs and
	/// buttons run down its left side.
	/// </summary>
	[TemplatePart(Name = CloseButtonPartName, Type = typeof(RibbonBackstageCloseButton))]
	public class RibbonBackstage : TabControl {

		private const string CloseButtonPartName = "PART_CloseButton";

		/// <summary>Identifies the <see cref="HeaderAlignment"/> dependency property.</summary>
		public static readonly DependencyProperty HeaderAlignmentProperty = DependencyProperty.Register(nameof(HeaderAlignment), typeof(RibbonBackstageHeaderAlignment), typeof(RibbonBackstage), new FrameworkPropertyMetadata(RibbonBackstageHeaderAlignment.Left, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Identifies the <see cref="IsOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(RibbonBackstage), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenPropertyValueChanged));

		/// <summary>Identifies the <see cref="ShouldHideQuickAccessToolBarWhenOpen"/> dependency property.</summary>
		public static readonly DependencyProperty ShouldHideQuickAccessToolBarWhenOpenProperty = DependencyProperty.Register(nameof(ShouldHideQuickAccessToolBarWhenOpen), typeof(bool), typeof(RibbonBackstage), new FrameworkPropertyMetadata(true));

		/// <summary>Identifies the <see cref="IsOpenChanged"/> routed event.</summary>
		public static readonly RoutedEvent IsOpenChangedEvent = EventManager.RegisterRoutedEvent(nameof(IsOpenChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RibbonBackstage));

		/// <summary>Initializes a new instance of the <see cref="RibbonBackstage"/> class.</summary>
		public RibbonBackstage() {
			this.DefaultStyleKey = typeof(RibbonBackstage);
		}

		/// <summary>Occurs when the backstage opens or closes.</summary>
		public event RoutedEventHandler IsOpenChanged {
			add => this.AddHandler(IsOpenChangedEvent, value);
			remove => this.RemoveHandler(IsOpenChangedEvent, value);
		}

		/// <summary>Gets or sets how the tab headers align.</summary>
		public RibbonBackstageHeaderAlignment HeaderAlignment {
			get => (RibbonBackstageHeaderAlignment)this.GetValue(HeaderAlignmentProperty);
			set => this.SetValue(HeaderAlignmentProperty, value);
		}

		/// <summary>Gets or sets whether the backstage is open.</summary>
		public bool IsOpen {
			get => (bool)this.GetValue(IsOpenProperty);
			set => this.SetValue(IsOpenProperty, value);
		}

		/// <summary>Gets or sets whether the Quick Access ToolBar in the title bar hides while the backstage is open.</summary>
		public bool ShouldHideQuickAccessToolBarWhenOpen {
			get => (bool)this.GetValue(ShouldHideQuickAccessToolBarWhenOpenProperty);
			set => this.SetValue(ShouldHideQuickAccessToolBarWhenOpenProperty, value);
		}

		/// <summary>Gets the close button of the template.</summary>
		internal RibbonBackstageCloseButton CloseButton { get; private set; }

		/// <summary>Gets the ribbon the backstage belongs to.</summary>
		public Ribbon Ribbon { get; internal set; }

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			this.CloseButton = this.GetTemplateChild(CloseButtonPartName) as RibbonBackstageCloseButton;
		}

		/// <inheritdoc/>
		protected override DependencyObject GetContainerForItemOverride() => new RibbonBackstageTabItem();

		/// <inheritdoc/>
		protected override bool IsItemItsOwnContainerOverride(object item) => (item is TabItem) || (item is Button) || (item is Separator);

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonBackstageAutomationPeer(this);

		private static void OnIsOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var backstage = (RibbonBackstage)obj;
			if (backstage.Ribbon != null)
				backstage.Ribbon.IsBackstageOpen = (bool)e.NewValue;
			backstage.RaiseEvent(new RoutedEventArgs(IsOpenChangedEvent, backstage));
		}
	}

	/// <summary>A tab of a <see cref="RibbonBackstage"/>.</summary>
	public class RibbonBackstageTabItem : TabItem {

		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(RibbonBackstageTabItem));

		/// <summary>Initializes a new instance of the <see cref="RibbonBackstageTabItem"/> class.</summary>
		public RibbonBackstageTabItem() {
			this.DefaultStyleKey = typeof(RibbonBackstageTabItem);
		}

		/// <summary>Gets or sets the key tip text.</summary>
		public string KeyTipText {
			get => (string)this.GetValue(KeyTipTextProperty);
			set => this.SetValue(KeyTipTextProperty, value);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonBackstageTabItemAutomationPeer(this);
	}

	/// <summary>A button in the header list of a <see cref="RibbonBackstage"/> that runs a command (and closes the backstage) instead of showing a tab.</summary>
	public class RibbonBackstageHeaderButton : Button {

		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(RibbonBackstageHeaderButton));

		/// <summary>Initializes a new instance of the <see cref="RibbonBackstageHeaderButton"/> class.</summary>
		public RibbonBackstageHeaderButton() {
			this.DefaultStyleKey = typeof(RibbonBackstageHeaderButton);
		}

		/// <summary>Gets or sets the key tip text.</summary>
		public string KeyTipText {
			get => (string)this.GetValue(KeyTipTextProperty);
			set => this.SetValue(KeyTipTextProperty, value);
		}

		/// <inheritdoc/>
		protected override void OnClick() {
			base.OnClick();
			var backstage = this.GetAncestor<RibbonBackstage>();
			if (backstage != null)
				backstage.IsOpen = false;
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonBackstageHeaderButtonAutomationPeer(this);
	}
}
