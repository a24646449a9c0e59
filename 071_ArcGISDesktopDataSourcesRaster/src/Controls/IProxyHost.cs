/*
 * Lifecycle contract for a host wrapper: initialized with an IRealHost, then told about showing,
 * activation, hiding and project closing.
 */
using ArcGIS.Desktop.Core.Events;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IProxyHost
    {
        Task InitializeAsync(IRealHost host);
        Task UninitializeAsync();

        void OnShow(bool isVisible);
        void OnActivate(bool isActive);

        Task<bool> OnHiddenAsync();
        Task OnProjectClosingAsync(ProjectClosingEventArgs e);
    }
}
