/*
 * Lists of two-value tuples, with an Add overload that takes the two values separately and stores
 * them as one pair.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Editing.Templates
{
	internal abstract class PairListBase<T1, T2> : List<(T1, T2)>
	{
		public void Add(T1 item1, T2 item2)
		{
			// The target-typed new builds the (T1, T2) tuple, which goes to the inherited
			// List.Add.
			Add(new(item1, item2));
		}
	}

	internal sealed class PairList<T1, T2> : PairListBase<T1, T2>
	{
	}

	internal sealed class DomainValues : PairListBase<string, object>
	{
	}
}
