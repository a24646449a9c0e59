using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// A sublayer within a natively ntif layer that has attributes and a footprint presentation
    /// </summary>
    public sealed class NitfFeatureSubLayer : FeatureLayer
    {
        internal NitfFeatureSubLayer() { }

        /// <summary>
        /// Feature draw order cannot be set on this sublayer, so this always reports false.
        /// </summary>
        public override bool GetIsFeatureDrawOrderSupported()
        {
            return false;
        }

    }
}
