/*
 * Callbacks keeping a stereo-pair table and its footprints in step.
 */
using ArcGIS.Core.Geometry;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
    internal interface ITableFootprintSync
    {
        Task OnSelectedPairChangedAsync(int pid);
        Task OnSetFilterAsync();
        Task<Envelope> OnQueryExtent();
    }
}
