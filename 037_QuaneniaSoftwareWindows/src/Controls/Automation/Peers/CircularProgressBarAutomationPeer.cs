using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="CircularProgressBar"/> class.
	/// </summary>

	public class CircularProgressBarAutomationPeer : RangeBaseAutomationPeer, IRangeValueProvider {

		/// <summary>
		/// Creates a new instance of the <see cref="CircularProgressBarAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="CircularProgressBar"/> that is associated with this peer.</param>
		public CircularProgressBarAutomationPeer(CircularProgressBar owner) : base(owner) { }

		#region	IRangeValueProvider Interface Members

		/// <summary>
		/// Gets a value that indicates whether the value of a control is read-only.
		/// </summary>
		/// <returns>
		/// true if the value is read-only; false if it can be modified.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		bool IRangeValueProvider.IsReadOnly {
			// Always true, whatever the owner's state. SetValue below throws to match, so clients
			// cannot edit the value.
			get {
				// Always read-only
				return true;
			}
		}

		/// <summary>
		/// Gets a value that specifies the value that is added to or subtracted from the represented value of the control when a large change is made, such as when the PAGE DOWN key is pressed.
		/// </summary>
		/// <returns>
		/// A value that specifies the large change that is added to or subtracted from the represented value.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		double IRangeValueProvider.LargeChange {
			get {
				// NaN reports that there is no step size, since the value cannot be changed
				// through automation.
				return double.NaN;
			}
		}

		/// <summary>
		/// Sets the value of a control.
		/// </summary>
		/// <param name="value">The value to set.</param>
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		void IRangeValueProvider.SetValue(double value) {
			// Every call fails, consistent with IsReadOnly being true.
			throw new InvalidOperationException("The CircularProgressBar range value is read-only.");
		}

		/// <summary>
		/// Gets a value that specifies the value that is added to or subtracted from the represented value of the control when a small change is made, such as when an arrow key is pressed.
		/// </summary>
		/// <returns>
		/// A value that specifies the small change that is added to or subtracted from the represented value.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		double IRangeValueProvider.SmallChange {
			get {
				// Same as LargeChange: a read-only value has no increment.
				return double.NaN;
			}
		}

		#endregion

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="CircularProgressBar"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			return AutomationControlType.ProgressBar;
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			return Owner.GetType().Name;
		}

		/// <summary>
		/// Returns the object that supports the specified pattern.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the pattern interface to return.</param>
		/// <returns>
		/// The current pattern for this <see cref="T:System.Windows.UIElement" />.
		/// </returns>
		public override object GetPattern(PatternInterface patternInterface) {
			// While indeterminate the value has no meaning, so RangeValue is withheld and clients
			// see only a ProgressBar with no value. The cast relies on the constructor accepting
			// only a CircularProgressBar.
			if ((patternInterface == PatternInterface.RangeValue) && (((CircularProgressBar)Owner).IsIndeterminate)) {
				// Don't implement RangeValue pattern if indeterminate
				return null;
			}
			// Because this class lists IRangeValueProvider again, the explicit members above, not
			// those of RangeBaseAutomationPeer, answer clients when RangeValue is returned.
			return base.GetPattern(patternInterface);
		}
	}
}
