using System.Windows;
using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="RadialSlider"/> class.
	/// </summary>

	public class RadialSliderAutomationPeer : RangeBaseAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="RadialSliderAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="RadialSlider"/> that is associated with this peer.</param>
		public RadialSliderAutomationPeer(RadialSlider owner) : base(owner) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="RadialSlider"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// Reported as Slider. Range value support, including setting the value, is inherited
			// unchanged from RangeBaseAutomationPeer.
			return AutomationControlType.Slider;
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			// Runtime type name, so a derived slider reports its own class.
			return Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// Replaces the default slider name.
			return "radial slider";
		}
	}
}
