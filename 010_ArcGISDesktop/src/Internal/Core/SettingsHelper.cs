/*
 * Looks up framework modules by ID on first use and caches each one, cast to its internal settings
 * interface, in a static field so that later reads skip the lookup. Each property follows the same
 * check, lookup, store and return pattern.
 */
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Utility class for accessing App or User preference settings in inner framework modules.
	/// </summary>
	internal static class SettingsHelper
	{
		private static ILayoutSettingsInternal _layout;
		private static IMappingSettingsInternal _mapping;
		private static IEditingSettingsInternal _editing;
		private static IGPSettingsInternal _gp;
		private static IRasterSettingsInternal _raster;

		#region Layout
		internal static ILayoutSettingsInternal LayoutSettings
		{
			get
			{
				// If the module is not found or does not implement the interface, the field stays
				// null. The next read then searches again, and callers get null until the lookup
				// succeeds.
				if (_layout == null)
					_layout = FrameworkApplication.FindModule("esri_layouts") as ILayoutSettingsInternal;
				return _layout;
			}
		}
		#endregion

		#region Mapping

		internal static IMappingSettingsInternal MappingSettings
		{
			get
			{
				if (_mapping == null)
					_mapping = FrameworkApplication.FindModule("esri_mapping") as IMappingSettingsInternal;
				return _mapping;
			}
		}

		#endregion

		#region Editing

		internal static IEditingSettingsInternal EditingSettings
		{
			get
			{
				if (_editing == null)
					_editing = FrameworkApplication.FindModule("esri_editing_EditingModule") as IEditingSettingsInternal;
				return _editing;
			}
		}

		#endregion

		#region Geoprocessing
		internal static IGPSettingsInternal GPSettings
		{
			get
			{
				if (_gp == null)
					_gp = FrameworkApplication.FindModule("esri_geoprocessing_module") as IGPSettingsInternal;
				return _gp;
			}
		}
		#endregion

		#region Raster Layer

		internal static IRasterSettingsInternal RasterSettings
		{
			get
			{
				if (_raster == null)
					_raster = FrameworkApplication.FindModule("esri_datasourcesraster") as IRasterSettingsInternal;
				return _raster;
			}
		}

		#endregion
		}
}
