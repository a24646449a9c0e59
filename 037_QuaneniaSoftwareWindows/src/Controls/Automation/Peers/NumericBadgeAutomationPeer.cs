using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="NumericBadge"/> class.
	/// </summary>
	public class NumericBadgeAutomationPeer : BadgeAutomationPeer, IValueProvider {

		/// <summary>
		/// Creates a new instance of the <see cref="NumericBadgeAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="NumericBadge"/> that is associated with this peer.</param>
		public NumericBadgeAutomationPeer(NumericBadge owner) : base(owner) { }

		/// <summary>
		/// Gets a value that indicates whether the value of a control is read-only.
		/// </summary>
		public bool IsReadOnly {
			// These public members implement IValueProvider implicitly. IsReadOnly is always true,
			// so clients do not try to edit the count.
			get { return true; }
		}

		/// <summary>
		/// Sets the value of a control.
		/// </summary>
		/// <param name="value">The value to set.</param>
		void IValueProvider.SetValue(string value) {
			// Every write fails, matching IsReadOnly.
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Gets the value of the control.
		/// </summary>
		public string Value {
			// The count as text; for example, a count of 12 is reported as "12".
			get { return ((NumericBadge)Owner).Count.ToString(); }
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			return "numeric badge";
		}

		/// <summary>
		/// Returns the object that supports the specified pattern.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the pattern interface to return.</param>
		/// <returns>
		/// The current pattern for this <see cref="T:System.Windows.UIElement" />.
		/// </returns>
		public override object GetPattern(PatternInterface patternInterface) {
			// Value is answered by this peer itself. All other requests fall through to the badge
			// peer.
			if (patternInterface == PatternInterface.Value) {
				return this;
			}
			return base.GetPattern(patternInterface);
		}
	}
}
