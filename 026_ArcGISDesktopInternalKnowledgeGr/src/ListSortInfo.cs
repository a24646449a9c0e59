using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Represnets the sort information for a list object.
	/// </summary>
	public class ListSortInfo
	{
		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		private string _sortMember = string.Empty;
		/// <summary>
		/// Null means no direction has been chosen yet, which is different from either ascending or
		/// descending.
		/// </summary>
		private ListSortDirection? _sortDirection = null;
		/// <summary>
		/// Construct a <see cref="ListSortInfo"/> object
		/// </summary>
		public ListSortInfo()
		{
		}

		/// <summary>
		/// Get or set the member to sort by over the list.
		/// </summary>
		/// <value>The sort member condition.</value>
		public string SortMember
		{
			get { return _sortMember; }
			set { _sortMember = value; }
		}

		/// <summary>
		/// Get or set the direction to sort in
		/// </summary>
		public ListSortDirection? SortDirection
		{
			get { return _sortDirection; }
			set { _sortDirection = value; }
		}
	}
}
