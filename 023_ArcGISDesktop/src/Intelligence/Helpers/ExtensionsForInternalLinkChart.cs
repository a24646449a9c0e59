using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class ExtensionsForInternalLinkChart
    {
        /// <summary>
        /// The entities' property set to the value in the form the labeling controls call, with a fourth flag that the link
        /// chart's update (and the engine's, which takes the ids, properties and values alone) has no place for.
        /// </summary>
        internal static Task UpdateEntitiesAsync(this IInternalLinkChart linkChart, LinkChartEntity[] entities, LinkChartEntityProperty prop, object value, bool flag) =>
            linkChart.UpdateEntitiesAsync(entities, prop, value);

        /// <summary>The entities' properties set to the values, in the form the symbology page calls (the same fourth flag).</summary>
        internal static Task UpdateEntitiesAsync(this IInternalLinkChart linkChart, LinkChartEntity[] entities, LinkChartEntityProperty[] props, object[] values, bool flag) =>
            linkChart.UpdateEntitiesAsync(entities, props, values);
    }
}
