/*
 * Exposes a building level record's name, story flag and elevation for binding. The elevation is
 * formatted with "F" in the current culture, so 12.5 becomes "12.50" under en-US.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
	internal class LevelProperties : PropertyChangedBase
	{
		private readonly double _elevation;
		private readonly bool _isBuildingStory;
		private readonly string _name = string.Empty;

		public LevelProperties(BuildingLevel levelUDT)
		{
			_name = levelUDT.Name;
			_elevation = levelUDT.Elevation;
			_isBuildingStory = levelUDT.IsBuildingStory;
		}

		public string Name => _name;

		public string Elevation => _elevation.ToString("F");

		public bool IsBuildingStory => _isBuildingStory;
	}
}
