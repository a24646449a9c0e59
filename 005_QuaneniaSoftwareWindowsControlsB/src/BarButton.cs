using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// A button of a ribbon or toolbar: it shows its label and large image at the large variant size, its label and
	/// small image at the medium size, and only its small image at the small size.
	/// </summary>
	public class BarButton : Button, IVariantSizeItem, ISupportsCoerceLabel, ISupportsCoerceKeyTipText {

		/// <summary>Identifies the <see cref="Key"/> dependency property.</summary>
		public static readonly DependencyProperty KeyProperty = BarControlService.KeyProperty.AddOwner(typeof(BarButton));

		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(BarButton));

		/// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(BarButton));

		/// <summary>Identifies the <see cref="LargeImageSource"/> dependency property.</summary>
		public static readonly DependencyProperty LargeImageSourceProperty = BarControlService.LargeImageSourceProperty.AddOwner(typeof(BarButton));

		/// <summary>Identifies the <see cref="SmallImageSource"/> dependency property.</summary>
		public static readonly DependencyProperty SmallImageSourceProperty = BarControlService.SmallImageSourceProperty.AddOwner(typeof(BarButton));

		/// <summary>Identifies the <see cref="VariantSize"/> dependency property.</summary>
		public static readonly DependencyProperty VariantSizeProperty = BarControlService.VariantSizeProperty.AddOwner(typeof(BarButton), new FrameworkPropertyMetadata(VariantSize.Large, FrameworkPropertyMetadataOptions.AffectsMeasure, OnVariantSizePropertyValueChanged));

		static BarButton() {
			BarControlService.IsLabelVisibleProperty.OverrideMetadata(typeof(BarButton), new FrameworkPropertyMetadata(true));
			ScreenTipService.ConfigureScreenTipProperties<BarButton>(null, true);
		}

		/// <summary>Initializes a new instance of the <see cref="BarButton"/> class.</summary>
		public BarButton() {
			this.DefaultStyleKey = typeof(BarButton);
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

		/// <summary>Gets or sets the large image.</summary>
		public ImageSource LargeImageSource {
			get => (ImageSource)this.GetValue(LargeImageSourceProperty);
			set => this.SetValue(LargeImageSourceProperty, value);
		}

		/// <summary>Gets or sets the small image.</summary>
		public ImageSource SmallImageSource {
			get => (ImageSource)this.GetValue(SmallImageSourceProperty);
			set => this.SetValue(SmallImageSourceProperty, value);
		}

		/// <summary>Gets or sets the variant size.</summary>
		public VariantSize VariantSize {
			get => (VariantSize)this.GetValue(VariantSizeProperty);
			set => this.SetValue(VariantSizeProperty, value);
		}

		int IVariantSizeItem.VariantStepIndex { get; set; }

		int IVariantSizeItem.GetVariantStepCount(VariantSize variantSize) => 1;

		/// <summary>
		/// A button shows at every size; the small size needs an image to show, and only a toolbar (whose overflow
		/// menu takes it) lets the button collapse.
		/// </summary>
		bool IVariantSizeItem.IsVariantSizeSupported(IVariantSizeItemContainer container, VariantSize variantSize) {
			switch (variantSize) {
				case VariantSize.Collapsed:
					return container?.IsForToolBar ?? false;
				case VariantSize.Small:
					return (this.SmallImageSource ?? this.LargeImageSource) != null;
				default:
					return true;
			}
		}

		Size IVariantSizeItem.MeasureDesiredSize(IVariantSizeItemContainer container, Size availableSize) {
			this.Measure(availableSize);
			return this.DesiredSize;
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new BarButtonAutomationPeer(this);

		/// <inheritdoc/>
		protected override void OnToolTipOpening(ToolTipEventArgs e) {
			ScreenTipService.Current.NotifyToolTipOpening(this, e);
			base.OnToolTipOpening(e);
		}

		private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// The label shows at every size but the small one.
			var button = (BarButton)obj;
			button.SetValue(BarControlService.IsLabelVisibleProperty, (VariantSize)e.NewValue != VariantSize.Small);
			ScreenTipService.RequestCoerceIsEnabledPropertyValue(button);
		}
	}
}
