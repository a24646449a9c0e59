using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// Lets an ordinary element of a bar (one that isn't an <see cref="IVariantSizeItem"/>) take part in variant sizing:
	/// it keeps one size and, in a toolbar, can collapse into the overflow menu.
	/// </summary>
	internal class ControlWrapperVariantSizeItem : IVariantSizeItem {

		/// <summary>Initializes a new instance of the <see cref="ControlWrapperVariantSizeItem"/> class.</summary>
		public ControlWrapperVariantSizeItem(UIElement element) {
			this.Element = element ?? throw new ArgumentNullException(nameof(element));
		}

		/// <summary>Gets the wrapped element.</summary>
		public UIElement Element { get; }

		/// <summary>Returns whether an element can be wrapped: a framework element that sizes itself.</summary>
		public static bool IsSupported(UIElement element) => (element is FrameworkElement) && !(element is IVariantSizeItem);

		public string Key => BarControlService.GetKey(this.Element);

		public VariantSize VariantSize {
			get => BarControlService.GetVariantSize(this.Element);
			set => BarControlService.SetVariantSize(this.Element, value);
		}

		public int VariantStepIndex { get; set; }

		public int GetVariantStepCount(VariantSize variantSize) => 1;

		public bool IsVariantSizeSupported(IVariantSizeItemContainer container, VariantSize variantSize)
			=> (variantSize != VariantSize.Collapsed) || (container?.IsForToolBar ?? false) || (this.Element is Separator);

		public Size MeasureDesiredSize(IVariantSizeItemContainer container, Size availableSize) {
			this.Element.Measure(availableSize);
			return this.Element.DesiredSize;
		}

		/// <summary>Wrappers of the same element are equal, since each enumeration of a bar's items makes new ones.</summary>
		public override bool Equals(object obj) => (obj is ControlWrapperVariantSizeItem other) && ReferenceEquals(other.Element, this.Element);

		/// <inheritdoc/>
		public override int GetHashCode() => this.Element.GetHashCode();
	}
}
