using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Cad
{
	/// <summary>
	/// The CAD module: holds the engine's georeferencing service for the part's tools and buttons.
	/// </summary>
	internal partial class CadModule : Module
	{
		private static CadModule _this;
		private IGeoRefService _geoRefService;

		public static CadModule Current => _this ??= (CadModule)ArcGIS.Desktop.Internal.Framework.FrameworkApplication.FindModule("esri_cad_module");

		public IGeoRefService GeoRefService => _geoRefService ??= ServiceManager.Find<IGeoRefService>();
	}

	/// <summary>Shared lookups of the modules the part calls.</summary>
	internal static class Statics
	{
		internal static IInternalMappingModule InternalMappingModule => ArcGIS.Desktop.Internal.Framework.FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
	}

	/// <summary>Writes the part's failures to the trace output.</summary>
	internal static class CadLog
	{
		internal static void Trace(Exception exception) => System.Diagnostics.Trace.WriteLine(exception.ToString());

		internal static void Trace(string message) => System.Diagnostics.Trace.WriteLine(message);
	}
}
