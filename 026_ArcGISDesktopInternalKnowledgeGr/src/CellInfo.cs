namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// An object that holds information about a cell in a list object
	/// </summary>
	public class CellInfo
	{
		/// <summary>
		/// Starts with no item at index zero. Neither property checks its value, so a negative
		/// index is kept as given.
		/// </summary>
		private object _dataItem = null;
		private int _index = 0;

		/// <summary>
		/// Get or set the DataItem based on CellInfo.
		/// </summary>
		public object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}

		/// <summary>
		/// Get or set the index of the CellInfo.
		/// </summary>
		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

	}

}
