namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	
	/// <summary>
	/// Represents an instance that works with a <see cref="RibbonKeyTipAdorner"/> by implementing methods that respond to key tip events.
	/// </summary>
	public interface IKeyTipTarget {

		/// <summary>
		/// Called when the full <see cref="RibbonControl.KeyTipAccessText"/> is entered that should be directed to this instance.
		/// </summary>
		/// <param name="keyTipAccessText">The full key tip access text that was entered.</param>
		/// <returns>A value indicating whether the interface also should exit key tip access mode as a result of this call.</returns>
		bool NotifyKeyTipAccessed(string keyTipAccessText);
	}
}
