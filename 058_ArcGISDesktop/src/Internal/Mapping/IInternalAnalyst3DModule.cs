/*
 * Removes a surface layer's renderer for a target, or adds or updates a TIN renderer;
 * shouldRedrawMap defaults to true and the update hint to LayerUpdateHintOther.
 */
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalAnalyst3DModule
	{
		void RemoveRenderer(SurfaceLayer surfaceLayer, ArcGIS.Desktop.Mapping.SurfaceRendererTarget surfaceRendererTarget);
		void AddOrUpdateRendererByTargetType(SurfaceLayer surfaceLayer, ArcGIS.Core.CIM.CIMTinRenderer renderer, bool shouldRedrawMap = true, eLayerUpdateHint updateHint = eLayerUpdateHint.LayerUpdateHintOther);
	}
}
