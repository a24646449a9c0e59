/*
 * Resolves framework modules by string id through FrameworkApplication.FindModule and exposes them
 * as static properties, some cast to internal interfaces. Each property runs the lookup again on
 * every access and keeps nothing between calls. The casting properties use "as", so they yield
 * null when the lookup returns null or a module that lacks the requested interface. The two raster
 * interface properties both go through DatasourceRasterModule and share its lookup.
 */
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Intelligence.Common.Interfaces;
using ArcGIS.Desktop.Internal.Mapping;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Intelligence.Common
{
	internal static class Modules
	{
		public static Module AllSourceConfigurationModule => FrameworkApplication.FindModule("esri_intel_configuration_module");
		public static Module IntelModule => FrameworkApplication.FindModule("esri_intel_linkchart_module");
		public static Module TimelineModule => FrameworkApplication.FindModule("esri_intel_timeline_module");
		public static Module AllSourceFeatureCreationModule => FrameworkApplication.FindModule("esri_intel_featureCreation_module");
		public static Module MilitaryOverlayModule => FrameworkApplication.FindModule("esri_intel_militaryOverlay_module");
		public static Module JournalModule => FrameworkApplication.FindModule("esri_intel_journal_module");
		public static Module MissionModule => FrameworkApplication.FindModule("esri_mission_module");
		
		/// <summary>
		/// Wraps IntelModule, so both resolve the same module; the result is null if that module
		/// does not implement IInternalIntelModule.
		/// </summary>
		public static IInternalIntelModule InternalIntelModule => IntelModule as IInternalIntelModule;
		public static IInternalFeatureCreationModule InternalAllSourceFeatureCreationModule => AllSourceFeatureCreationModule as IInternalFeatureCreationModule;
		internal static IInternalEditingModule InternalEditingModule => FrameworkApplication.FindModule("esri_editing_EditingModule") as IInternalEditingModule;
		public static IInternalMappingModule InternalMappingModule => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
		internal static IGeoprocessing2 InternalGp2Module => FrameworkApplication.FindModule("esri_geoprocessing_module") as IGeoprocessing2;
		internal static IInternalCoreModule InternalCoreModule => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
		internal static IArcGISSearch SearchModule => FrameworkApplication.FindModule("esri_search_module") as IArcGISSearch;
		internal static DataSourcesRasterModule DatasourceRasterModule => FrameworkApplication.FindModule("esri_datasourcesraster") as DataSourcesRasterModule;
		/// <summary>
		/// Uses an implicit reference conversion from DataSourcesRasterModule, so this is null
		/// exactly when DatasourceRasterModule is null; the next property works the same way.
		/// </summary>
		internal static IInternalArcGISRasterModule InternalArcGISRasterModule => DatasourceRasterModule;
		internal static IInternalDataSourcesRasterModule InternalDataSourcesRasterModule => DatasourceRasterModule;
	}
}
