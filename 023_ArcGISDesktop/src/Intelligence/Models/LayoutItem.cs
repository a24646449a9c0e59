using ArcGIS.Core.CIM;

using yWorks.Layout;

namespace ArcGIS.Desktop.Intelligence.Models
{
    /// <summary>
    /// An item stored in the layout cache, includes an algorithm a layout name and the link chart layout type
    /// </summary>
    internal sealed class LayoutItem
    {
        /// <summary>
        /// Name of this layout
        /// </summary>
        public string LayoutName { get; }
        
        /// <summary>
        /// Algorithm that can be used to produce the layout
        /// </summary>
        public ILayoutAlgorithm LayoutAlgorithm { get; }
        
        /// <summary>
        /// Layout type
        /// </summary>
        public LinkChartLayoutAlgorithm LinkChartLayoutAlgorithm { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="layoutName">Name of the layout</param>
        /// <param name="linkChartLayoutAlgorithm">Link Chart Layout type</param>
        /// <param name="layoutAlgorithm">Layout Algorithm to be cached.</param>
        internal LayoutItem(string layoutName, LinkChartLayoutAlgorithm linkChartLayoutAlgorithm, ILayoutAlgorithm layoutAlgorithm)
        {
            // The name, the layout type and the algorithm are stored as given, with no check that
            // they agree with one another.
            LayoutName = layoutName;
            LayoutAlgorithm = layoutAlgorithm;
            LinkChartLayoutAlgorithm = linkChartLayoutAlgorithm;
        }
    }
}
