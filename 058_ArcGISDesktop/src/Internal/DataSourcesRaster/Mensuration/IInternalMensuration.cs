/*
 * Declares the mensuration service. A map is made active by URI and viewer ID, and a source layer
 * is set. Elevation models are added or made active per map, and the gallery state can be
 * refreshed or everything cleared.
 */
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Mensuration
{
    public interface IInternalMensuration
    {
        Task SetActiveMapAsync(string mapURI, int viewerID);
        Task SetSourceLayerAsync(Layer srcLyr);
        void AddElevationModel(string mapURI, Layer elevSrcLyr, string elevSrcPath, bool isDSM, double accuracy);
        Task SetActiveElevationModelAsync(string mapURI, Layer elevSrcLyr, string elevSrcPath, bool isDSM, double accuracy);
        Task ClearElevationModelsAsync(string mapURI);
        Task RefreshGalleryStateAsync();
        void ClearMensuration();
    }
}
