using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Views
{
	/// <summary>
	/// Shows results in a link chart view: the objects are appended to the chart of the view's knowledge graph layer.
	/// </summary>
	internal class LinkChartVisualizer
	{
		/// <summary>What the appending reports to and is cancelled through (none: it runs unseen).</summary>
		internal CancelableProgressor Progressor { get; set; }

		/// <summary>Shows the objects whose OIDs (each type's count before its OIDs) are indexed by the type names.</summary>
		internal Task ShowResultByOIDsAsync(KnowledgeGraphLayer kgLayer, string[] typeNames, long[] oids)
		{
			KnowledgeGraphModule.Current.ShowResultInLinkChart(kgLayer, false, typeNames, oids, Progressor);
			return Task.CompletedTask;
		}

		/// <summary>Shows every object of the types.</summary>
		internal Task ShowResultByTypeNamesAsync(KnowledgeGraphLayer kgLayer, string[] typeNames)
		{
			KnowledgeGraphModule.Current.ShowResultInLinkChart(kgLayer, true, typeNames, Array.Empty<long>(), Progressor);
			return Task.CompletedTask;
		}
	}
}
