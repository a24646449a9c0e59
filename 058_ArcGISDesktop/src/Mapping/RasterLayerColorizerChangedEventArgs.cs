/*
 * Carries a layer and its raster colorizer as event data; both are set once in the constructor and
 * read-only afterwards.
 */
using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
    internal sealed class RasterLayerColorizerChangedEventArgs : EventArgs
    {
        public RasterLayerColorizerChangedEventArgs(Layer layer, CIMRasterColorizer colorizer)
        {
            Layer = layer;
            Colorizer = colorizer;
        }
        public Layer Layer { get; private set; }
        public CIMRasterColorizer Colorizer { get; private set; }
    }
}
