/*
 * Renderer access for a feature layer: reading a renderer per RendererTarget either on a worker
 * thread or asynchronously, setting one asynchronously, checking renderer support, handling
 * renderer changes delivered as CIM payloads, and reading representation, track, observation and
 * aggregation settings. Most target parameters default to RendererTarget.Default, but
 * IsRendererSupported and OnLayerRendererChanged require an explicit target.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalFeatureRendererInfo
	{
		CIMRenderer GetRendererWorkerThread(RendererTarget target = RendererTarget.Default);

		Task<CIMRenderer> GetRendererAsync(RendererTarget target = RendererTarget.Default);

		/// <summary>
		/// Takes no target, unlike the getters, so callers cannot choose a RendererTarget when
		/// setting.
		/// </summary>
		Task SetRendererAsync(CIMRenderer updatedRenderer);

		FeatureRendererType GetRendererType(RendererTarget target = RendererTarget.Default);

		mitaDorType GetShapeType(RendererTarget target = RendererTarget.Default);

		string CurrentRepresentationClassName { get; }

		string[] RepresentationClassNames { get; }

		bool IsRendererSupported(FeatureRendererType featureRendererType, RendererTarget target);

		Task OnLayerRendererChanged(ICIMPayload updatedSymbolizerPayload, string identifier, RendererTarget target);

		bool UsesRealWorldSymbolSizes { get; }

		string TrackIdFieldName { get; }
		int PreviousObservationsCount { get; }

		bool ShowPreviousObservations { get; }

		bool ShowTrackLines { get; }

		bool HasNonSpatialTracks { get; }

		FeatureLayerAggregationType SelectedFeatureAggregationType { get; }
	}
}
