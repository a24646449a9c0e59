using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>A separator between the items of a ribbon group or toolbar; in a toolbar whose items overflow it collapses into a hidden separator.</summary>
	public class BarSeparator : Separator, IVariantSizeItem {

		/// <summary>Identifies the <see cref="VariantSize"/> dependency property.</summary>
		public static readonly DependencyProperty VariantSizeProperty = BarControlService.VariantSizeProperty.AddOwner(typeof(BarSeparator));

		static BarSeparator() {
			BarControlService.IsMenuControlProperty.OverrideMetadata(typeof(BarSeparator), new FrameworkPropertyMetadata(true));
		}

		/// <summary>Initializes a new instance of the <see cref="BarSeparator"/> class.</summary>
		public BarSeparator() {
			this.DefaultStyleKey = typeof(BarSeparator);
		}

		/// <summary>Gets or sets the variant size.</summary>
		public VariantSize VariantSize {
			get => (VariantSize)this.GetValue(VariantSizeProperty);
			set => this.SetValue(VariantSizeProperty, value);
		}

		string IVariantSizeItem.Key => BarControlService.GetKey(this);

		int IVariantSizeItem.VariantStepIndex { get; set; }

		int IVariantSizeItem.GetVariantStepCount(VariantSize variantSize) => 1;

		bool IVariantSizeItem.IsVariantSizeSupported(IVariantSizeItemContainer container, VariantSize variantSize) => true;

		Size IVariantSizeItem.MeasureDesiredSize(IVariantSizeItemContainer container, Size availableSize) {
			this.Measure(availableSize);
			return this.DesiredSize;
		}
	}

	/// <summary>A separator between the items of a bar menu.</summary>
	public class BarMenuSeparator : Separator {

		static BarMenuSeparator() {
			BarControlService.IsMenuControlProperty.OverrideMetadata(typeof(BarMenuSeparator), new FrameworkPropertyMetadata(true));
		}

		/// <summary>Initializes a new instance of the <see cref="BarMenuSeparator"/> class.</summary>
		public BarMenuSeparator() {
			this.DefaultStyleKey = typeof(BarMenuSeparator);
		}
	}
}
