using yWorks.Layout;

namespace ArcGIS.Desktop.Internal.Intelligence.yFiles.Models
{
    /// <summary>
    /// What one layout run of a link chart applies: the algorithm (possibly wrapped in a partial
    /// layout or an edge router), the layout data built for it (may be null) and whether the
    /// viewport animates to the result. A record, so a caller can take a copy with another
    /// animation flag.
    /// </summary>
    internal sealed record LayoutConfiguration(ILayoutAlgorithm LayoutAlgorithmToApply, LayoutData LayoutDataToApply, bool AnimateViewPort);
}
