/*
 * Copies a building phase record's name and description into read-only properties for display
 * binding. The values never change after construction, so no change notifications are raised.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
	internal class PhaseProperties : PropertyChangedBase
	{
		private readonly string _name = string.Empty;
		private readonly string _description = string.Empty;

		public PhaseProperties(BuildingPhase phaseUDT)
		{
			_name = phaseUDT.Name;
			_description = phaseUDT.Description;
		}

		public string Name => _name;

		public string Description => _description;
	}
}
