namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Makes copies of bar controls, as the Quick Access Toolbar and the dockable toolbars need them.
	/// </summary>
	public interface ICloneService {

		/// <summary>Returns a copy of the original, or <c>null</c> when it can't be copied.</summary>
		object? CreateClone(object original, CloneOptions options);
	}
}
