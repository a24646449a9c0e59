using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Provides access to the functionality and capabilities of knowledge graph features.
	/// </summary>
	public static class KG
	{
		/// <summary>
		/// Loads from the module only when nothing is registered yet. LinkChartMap and Utils read
		/// this once during static initialization and keep those values.
		/// </summary>
		private static IKGInternal InstanceConstruct
		{
			get
			{
				var current = Instance;
				if (current != null)
					return current;

				LoadInstance();

				return Instance;
			}
		}

		private static IKGInternal Instance { get; set; }

		private static void LoadInstance()
		{
			var kgModule = FrameworkApplication.FindModule("esri_knowledgeGraph_module") as IInternalKnowledgeGraphModule;
			RegisterInstance(kgModule.GetKGInternal());
		}

		/// <summary>
		/// The first non-null instance wins. Null, the same instance, or any later instance are
		/// ignored.
		/// </summary>
		internal static void RegisterInstance(IKGInternal kg_instance)
		{
			var current = Instance;
			if (kg_instance == current)
				return;

			if (current != null)
				return;

			if (kg_instance == null)
				return;

			Instance = kg_instance;
		}

		/// <summary>
		/// Provides access to link chart functionality.
		/// </summary>
		public static IKGLinkChartInternal LinkChartMap { get; } = InstanceConstruct.LinkChartMap;

		/// <summary>
		/// Provides access to utility functions for link charts.
		/// </summary>
		public static IKGUtilInternal Utils { get; } = InstanceConstruct.Utils;
	}
}
