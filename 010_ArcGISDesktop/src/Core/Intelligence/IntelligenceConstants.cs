using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Core.Intelligence
{
	internal class IntelligenceConstants
	{
		internal static class AllSource
		{
			internal static class Registry
			{
				/// <summary>
				/// Built when the class is first used, from the framework application's ProductID,
				/// so unlike the const members this path follows the running product.
				/// </summary>
				internal static string BaseKey = $@"Software\ESRI\{FrameworkApplication.ProductID}\AllSource\";
				/// <summary>
				/// Static initializers run in declaration order, so BaseKey must stay above this
				/// line; if it were moved below, this would be built before BaseKey is set and
				/// would lack the base path.
				/// </summary>
				internal static string DevKey = $@"{BaseKey}Dev\";
			}

			internal const string ProductId = "ArcGISAllSource";
		}

		internal static class ModuleIds
		{
			internal const string CapabilitiesCheck = "esri_intel_intelCapabilitiesCheck_module";
		}

		internal static class Pro
		{
			internal const string ProductId = "ElraVo";
		}

		internal static class Timeline
		{
			internal static class Registry
			{
				internal const string BasicNextGenCapability = "BasicTimelineNextGen";
				internal const string UseTimelineModule = "UseTimelineModule";
			}

			internal static class States
			{
				internal const string BasicNextGenCapabilityIsEnabled = "esri_intel_timeline_basicNextGenCapabilityIsEnabledState";
				internal const string TimelineCapabilityIsEnabled = "esri_intel_timeline_TimelineCapabilityIsEnabledState";
			}
		}
	}
}
