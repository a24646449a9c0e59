using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Models
{
    /// <summary>
    /// Simpler to wrap drawing objects and the name than to wrap each type that it is used for
    /// </summary>
    internal class LinkChartEdgeStyleItem
    {
        /// <summary>
        /// Name of the edge style
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Outline of the edge style
        /// </summary>
        public Pen EdgeStylePen { get; }

        /// <summary>
        /// Gets the PenDashStyle for this item
        /// </summary>
        public DashStyle PenDashStyle => EdgeStylePen.DashStyle;

        /// <summary>
        /// Constructor
        /// </summary>
        public LinkChartEdgeStyleItem(string name, Pen edgeStylePen)
        {
            // PenDashStyle reads through this pen, so a null pen makes that property throw.
            Name = name;
            EdgeStylePen = edgeStylePen;
        }
    }
}
