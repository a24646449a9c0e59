using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
	/// <summary>
	/// One relationship class of a table on the relationships page: its name, over its rows (role, related table,
	/// cardinality, type) and the group of its other properties.
	/// </summary>
	internal class RelationshipInfoAndPropertiesViewModel : PropertyChangedBase
	{
		public string Name { get; set; }

		public ObservableCollection<object> Children { get; } = new ObservableCollection<object>();
	}

	/// <summary>A named group of property rows under a relationship ("More Properties").</summary>
	internal class RelationshipPropertiesViewModel : PropertyChangedBase
	{
		public string Name { get; set; }

		public ObservableCollection<object> Children { get; } = new ObservableCollection<object>();
	}
}
