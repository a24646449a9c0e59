/*
 * A contents-provider host that also exposes the shared wizard data.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IWizard : IContentsProviderHost
    {
        IWizardData WizardData { get; }
    }
}
