/*
 * Holds a design option set's name and a live, initially empty collection of its design options,
 * which callers fill after construction and bindings observe.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
	internal class OptionSetProperties : PropertyChangedBase
	{
		private readonly string _name = string.Empty;
		private readonly ObservableCollection<DesignOptionProperties> _designOptions = new ObservableCollection<DesignOptionProperties>();

		public OptionSetProperties(string name)
		{
			_name = name;
		}

		public string Name => _name;

		public ObservableCollection<DesignOptionProperties> DesignOptions => _designOptions;
	}
}
