namespace QuaneniaSoftware.Windows.Controls.DataGrid
{
	/// <summary>
	/// A data grid that takes its look from the current theme rather than from the system.
	/// </summary>
	public class ThemedDataGrid : System.Windows.Controls.DataGrid
	{
		/// <summary>Initializes a new instance.</summary>
		public ThemedDataGrid()
		{
			this.DefaultStyleKey = typeof(ThemedDataGrid);
		}
	}
}
