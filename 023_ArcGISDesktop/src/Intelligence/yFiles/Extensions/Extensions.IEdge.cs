/*
 * Reads link properties from a yFiles edge by casting its Tag to LinkChartLinkViewModel. When the
 * tag is missing or of another type, each accessor falls back to an empty string or false instead
 * of throwing.
 */
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
    internal static class ExtensionsForIEdge
    {
        internal static string GetLinkSetUri(this IEdge edge)
        {
            return edge.GetTagAsLinkChartLinkViewModel()?.LinkSetUri ?? string.Empty;
        }

        internal static bool IsUserDrawn(this IEdge edge)
        {
            return edge.GetTagAsLinkChartLinkViewModel()?.IsUserDrawn ?? false;
        }

        internal static bool IsDefaultLabelOverridden(this IEdge edge)
        {
            return edge.GetTagAsLinkChartLinkViewModel()?.IsDefaultLabelOverridden ?? false;
        }

        internal static LinkChartLinkViewModel GetTagAsLinkChartLinkViewModel(this IEdge edge)
        {
            // The as cast yields null for a null or differently typed Tag, while a null edge
            // throws here when Tag is read.
            return edge.Tag as LinkChartLinkViewModel;
        }
    }
}
