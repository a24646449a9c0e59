using System.Collections;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Compare modified dates. Oldest first (ascending)
	/// </summary>
	class ProjectModifiedAscendingDateTimeComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			var pX = x as BackstageProject;
			var pY = y as BackstageProject;

			// A non-BackstageProject item compares equal to everything, so it has no defined
			// position in the sort.
			if (pX == null || pY == null)
				return 0;

			return pX.ItemInfo.LastModifiedTimeInRawSeconds.CompareTo(pY.ItemInfo.LastModifiedTimeInRawSeconds);
		}
	}

	/// <summary>
	/// Compare modified dates. Most recent (descending)
	/// </summary>
	class ProjectModifiedDescendingDateTimeComparer : IComparer
	{
		/// <summary>
		/// The operands are swapped to sort newest first. For example, x=100 and y=200 gives 1, so
		/// y sorts first.
		/// </summary>
		public int Compare(object x, object y)
		{
			var pX = x as BackstageProject;
			var pY = y as BackstageProject;

			if (pX == null || pY == null)
				return 0;

			// Inverting just means reversing the standard order (x then y)
			return pY.ItemInfo.LastModifiedTimeInRawSeconds.CompareTo(pX.ItemInfo.LastModifiedTimeInRawSeconds);
		}
	}
}
