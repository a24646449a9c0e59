/*
 * Lets a diagram layer's consistency state be set, and its layers-consistency-checked flag be set
 * and read back.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
    public interface IInternalDiagramLayer
    {
		void SetConsistencyState(ArcGIS.Desktop.Mapping.DiagramLayerConsistencyState consistencyState);
		void SetLayersConsistencyChecked(bool layersConsistencyChecked);
		bool IsLayersConsistencyChecked();
	}
}
