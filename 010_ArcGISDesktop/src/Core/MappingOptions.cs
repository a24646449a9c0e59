using static ArcGIS.Desktop.Internal.Core.SettingsHelper;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Methods related to the ArcGIS Pro mapping settings
	/// </summary>
	public class MappingOptions
	{
		/// <summary>
		/// Created only within this assembly.
		/// </summary>
		internal MappingOptions() { }

		/// <summary>
		/// Gets (get only) the values that determine which maps check for layer usage when deleting layers/tables from the project.
		/// </summary>
		public string CheckMapsWhenDeleting
		{
			get { return MappingSettings.CheckMapsWhenDeleting; }
		}

		/// <summary>
		/// Gets (get only) the values that determine which maps check for layer usage when renaming layers/tables in the project.
		/// </summary>
		public string CheckMapsWhenRenaming
		{
			get { return MappingSettings.CheckMapsWhenRenaming; }
		}

		/// <summary>
		/// Gets or sets the new layer visibility setting.  If true, new layers will be toggled on; otherwise new layers will be toggled off.
		/// </summary>
		public bool NewLayersVisible
		{
			get { return MappingSettings.NewLayersVisible; }
			// Written straight through with no explicit save call here, unlike the general
			// options.
			set { MappingSettings.NewLayersVisible = value; }
		}
	}
}
