/*
 * Checks whether one URI is a masking layer, or whether any masking layer exists.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalIndexedSceneLayer
	{
		bool IsMaskingLayer(string uri);
		bool HasMaskingLayer();
    }
}
