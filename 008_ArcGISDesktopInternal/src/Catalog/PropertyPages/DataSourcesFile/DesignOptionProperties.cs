using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
	/// <summary>
	/// Read-only view of one building design option of an option set: its name and whether it is the set's primary option.
	/// </summary>
	internal class DesignOptionProperties : PropertyChangedBase
	{
		public DesignOptionProperties(BuildingDesignOption designOption)
		{
			Name = designOption.Name;
			IsPrimary = designOption.IsPrimary;
		}

		public string Name { get; }

		public bool IsPrimary { get; }
	}
}
