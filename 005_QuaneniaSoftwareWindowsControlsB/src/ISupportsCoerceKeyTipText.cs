namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Marks a control whose key tip text the key tip service fills in from its label when none is set.
	/// </summary>
	public interface ISupportsCoerceKeyTipText {
	}
}
