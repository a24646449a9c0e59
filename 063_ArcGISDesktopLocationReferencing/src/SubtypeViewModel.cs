/*
 * Builds parallel name and value lists from a subtype list, re-sorted by a custom comparer keyed
 * on the string itself, so Names[i] and Values[i] describe the same subtype.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.LocationReferencing
{
	internal class SubtypeViewModel : ViewModelBase
	{
		// comparer to sort strings with numerics in them correctly
		public SubtypeViewModel(SortedList<string, int> subTypes)
		{
			SortedList<string, object> sort = new SortedList<string, object>(new ModifiedLexiographicComparer<string>(o => o));

			foreach (KeyValuePair<string, int> item in subTypes)
			{
				// Add throws on a key the comparer already holds, so keys it judges equal keep
				// only the first value.
				if (!sort.ContainsKey(item.Key))
					sort.Add(item.Key, item.Value);
			}

			var names = new List<string>();
			var values = new List<object>();

			// Enumeration follows comparer order, so both lists are filled in that order.
			foreach (var item in sort)
			{
				names.Add(item.Key);
				values.Add(item.Value);
			}

			this.Names = names;
			this.Values = values;
		}

		public List<string> Names { get; private set; }
		public List<object> Values { get; private set; }
	}
}
