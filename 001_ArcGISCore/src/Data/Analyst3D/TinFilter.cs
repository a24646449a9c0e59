using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.Analyst3D
{
    /// <summary>
    /// Filter Tin based on properties
    /// </summary>
    public abstract class TinFilter
    {
        /// <summary>
        /// The internal constructor means only types in this assembly can derive a filter. In the
        /// code shown these are the node, edge and triangle filters.
        /// </summary>
        internal TinFilter() { }

        /// <summary>
        /// Gets or sets a value indicating whether <c>true</c> If this instance is data element only.
        /// </summary>
        /// <value><c>true</c> if data elements only; otherwise, <c>false</c>.</value>
        public bool DataElementsOnly { get; set; } = false;

        /// <summary>
        /// Gets or sets the filter envelope.
        /// <para>filter all the node inside of the envelope</para>
        /// </summary>
        /// <value>The filter envelope.</value>
        public Envelope FilterEnvelope { get; set; } = null;

        /// <summary>
        /// Gets or sets the type of the filter.
        /// </summary>
        /// <value>The type of the filter.</value>
        public TinFilterType FilterType { get; set; } = TinFilterType.All;
    }
}
