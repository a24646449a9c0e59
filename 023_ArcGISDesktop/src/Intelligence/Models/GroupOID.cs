/*
 * Two groups are equal when their TreeOID lists have the same count and pairwise-equal elements in
 * the same order; a null group is never equal.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Models
{
	public class GroupOID : IEquatable<GroupOID>
	{
		public ObservableCollection<TreeOID> TreeOIDList { get; } = new ObservableCollection<TreeOID>();

		public bool Equals(GroupOID other)
		{
			if (TreeOIDList?.Count != other?.TreeOIDList.Count)
			{
				return false;
			}
			return TreeOIDList.SequenceEqual(other?.TreeOIDList);
		}
	}
}
