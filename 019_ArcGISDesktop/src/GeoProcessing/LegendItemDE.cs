using System;
using System.Windows.Media;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// An immutable legend row: a group type, a label and a symbol image.
    /// </summary>
    internal class LegendItemDE
    {
        public String TypeGroup { get; }
        /// <summary>
        /// The label of the legend item
        /// </summary>
        public String Label { get; }

        /// <summary>
        /// The symbol of the legend item
        /// </summary>
        public ImageSource Source { get; }

        /// <summary>
        /// Constructor of a Legend Item
        /// </summary>
        public LegendItemDE(string type,string label, ImageSource source)
        {
            TypeGroup = type;
            Label = label;
            Source = source;
        }
    }
}
