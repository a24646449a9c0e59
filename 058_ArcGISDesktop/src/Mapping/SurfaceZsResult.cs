using ArcGIS.Core.Geometry;
using System;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Result of the operation that assigns Zs to a input geometry when no Zs are present.
    /// Use this object to track the status of the operation as well as get the resulting geometry.
    /// </summary>
    public sealed class SurfaceZsResult
    {
        /// <summary>
        /// Resulting Geometry.
        /// The resulting geometry may be null or empty (<see cref="Geometry.IsEmpty"/>) when <see cref="Status"/> is not equal to <see cref="SurfaceZsResultStatus.Success"/>.
        /// </summary>
        public Geometry Geometry { get; internal set; }

        /// <summary>
        /// Operation status.
        /// Indicates if the Zs assignment was successful or not.
        /// </summary>
        public SurfaceZsResultStatus Status { get; internal set; }

        /// <summary>
        /// Calls the operation which was invoked by the geometry engine to finalize the ZSurface operation.
        /// </summary>
        internal Action<SurfaceZsResult> Commit { get; set; }

        /// <summary>
        /// Cannot be constructed by user.
        /// </summary>
        internal SurfaceZsResult() { }
    }
}
