/*
 * Exposes the inspection viewer configuration through an internal member, which only this assembly
 * can reach.
 */
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Configuration
{
    internal interface IInspectionConfigurationHost
    {
        internal InspectionViewerConfiguration InspectionViewerConfiguration { get; }
    }
}
