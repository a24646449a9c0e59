using ArcGIS.Desktop.Internal.Mapping.PropertyPages;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NATransportation
{
    /// <summary>
    /// The travel mode page of a network analysis layer's property sheet. No file holds its view or
    /// its settings, so it adds nothing to the layer page; the help topics manager finds the page's
    /// help topic by this type.
    /// </summary>
    internal sealed class NALayerTravelModePropertyPage : LayerPropertyPage
    {
    }
}
