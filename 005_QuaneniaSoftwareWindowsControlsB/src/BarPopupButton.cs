using System.Windows;
using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>A button of a ribbon or toolbar that opens a menu of its items.</summary>
	public class BarPopupButton : BarPopupButtonBase, ISupportsCoerceLabel, ISupportsCoerceKeyTipText {

		/// <summary>Identifies the <see cref="Key"/> dependency property.</summary>
		public static readonly DependencyProperty KeyProperty = BarControlService.KeyProperty.AddOwner(typeof(BarPopupButton));

		/// <summary>Identifies the <see cref="VariantSize"/> dependency property.</summary>
		public static readonly DependencyProperty VariantSizeProperty = BarControlService.VariantSizeProperty.AddOwner(typeof(BarPopupButton));

		static BarPopupButton() {
			ScreenTipService.ConfigureScreenTipProperties<BarPopupButton>(null, true);
		}

		/// <summary>Initializes a new instance of the <see cref="BarPopupButton"/> class.</summary>
		public BarPopupButton() {
			this.DefaultStyleKey = typeof(BarPopupButton);
		}

		/// <summary>Gets or sets the key.</summary>
		public string Key {
			get => (string)this.GetValue(KeyProperty);
			set => this.SetValue(KeyProperty, value);
		}

		/// <summary>Gets or sets the variant size.</summary>
		public VariantSize VariantSize {
			get => (VariantSize)this.GetValue(VariantSizeProperty);
			set => this.SetValue(VariantSizeProperty, value);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new BarPopupButtonAutomationPeer(this);
	}
}
