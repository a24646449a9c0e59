using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using System;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// Provides the necessary parameters for sharing a Map Notes service layer
    /// </summary>
    internal class MapNotesShareItemParameters : FeatureLayerShareItemParameters
    {
        /// <summary>
        /// The auto-add flag is off unless a caller asks for it; all arguments go unchanged to the
        /// base parameters.
        /// </summary>
        internal MapNotesShareItemParameters(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog = false) : base(shareItem, portalUri, autoAddToCatalog)
        {
        }
    }
}
