namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Marks a control whose label the bar control service fills in from its command when none is set.
	/// </summary>
	public interface ISupportsCoerceLabel {
	}
}
