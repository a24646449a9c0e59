/*
 * Keeps two lookups whose keys are compared ignoring case under the invariant culture: data
 * collections by key, and a dictionary of fields for each key. Both are exposed directly, so
 * callers fill and read them themselves.
 */
using System.Collections.Generic;
using ServiceContracts;
using StringComparer = System.StringComparer;

namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser
{
	internal class CollectionCache
	{
		private Dictionary<string, IDataCollection> _collections =
			new Dictionary<string, IDataCollection>(StringComparer.InvariantCultureIgnoreCase);

		public Dictionary<string, IDataCollection> Collections
		{
			get { return _collections; }
		}

		/// <summary>
		/// Only the outer keys are guaranteed case-insensitive here; each inner dictionary compares
		/// keys with whatever comparer the code that adds it chose.
		/// </summary>
		private Dictionary<string, Dictionary<string, IDCField>> _fields =
			new Dictionary<string, Dictionary<string, IDCField>>(StringComparer.InvariantCultureIgnoreCase);

		public Dictionary<string, Dictionary<string, IDCField>> Fields
		{
			get { return _fields; }
		}
	}
}
