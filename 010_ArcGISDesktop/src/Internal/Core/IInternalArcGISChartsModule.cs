/*
 * Creates a chart for a layer URI by chart type; showPropertiesPane defaults to true.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using System.Threading.Tasks;

    public interface IInternalArcGISChartsModule
    {
        Task CreateChart(string layerURI, string chartType, object parameters, bool showPropertiesPane = true);
    }
}
