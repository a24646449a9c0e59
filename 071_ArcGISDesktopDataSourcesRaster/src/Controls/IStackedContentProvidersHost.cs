/*
 * Extends the contents-provider host with a stack: push a provider by ID with a usesLyr flag, and
 * pop a given provider.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IStackedContentProvidersHost : IContentsProviderHost
    {
        Task PushAsync(string providerID, bool usesLyr);
        Task PopAsync(IContentsProvider provider);
    }
}
