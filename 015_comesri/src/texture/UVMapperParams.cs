using com.esri.lib3d.buffers;
using com.esri.tool;

namespace com.esri.texture
{
    /// <summary>
    /// How a material's texture is laid onto faces: the mode, the texture's size or repeats,
    /// where it is anchored and how it is turned and mirrored, and whether coplanar faces share
    /// one mapping.
    /// </summary>
    internal sealed class UVMapperParams
    {
        internal enum UVMode
        {
            /// <summary>Projected from world space with the texture's size.</summary>
            Projection,
            /// <summary>The texture's size in world units.</summary>
            Dimension,
            /// <summary>A number of repeats over the face.</summary>
            Scale,
            /// <summary>Stretched once over the face.</summary>
            Stretch
        }

        /// <summary>
        /// The corner (or the origin) the texture is anchored at.
        /// </summary>
        internal enum UVAlignment
        {
            TL,
            TR,
            BL,
            BR,
            OR
        }

        /// <summary>
        /// What the anchor refers to: each face's object or the world.
        /// </summary>
        internal enum UVAlignmentRef
        {
            Object,
            World
        }

        internal UVMode Mode { get; set; } = UVMode.Projection;

        internal UVAlignment Alignment { get; set; } = UVAlignment.BL;

        internal UVAlignmentRef AlignmentReference { get; set; } = UVAlignmentRef.Object;

        internal float Width { get; set; } = 1f;

        internal float Height { get; set; } = 1f;

        internal float RepeatsH { get; set; } = 1f;

        internal float RepeatsV { get; set; } = 1f;

        internal bool WidthSnaps { get; set; }

        internal bool HeightSnaps { get; set; }

        internal bool FlipH { get; set; }

        internal bool FlipV { get; set; }

        internal float OriginX { get; set; }

        internal float OriginY { get; set; }

        internal float rotationDeg;

        internal bool groupCoplanarFaces = true;

        /// <summary>
        /// The extent of the georeferenced texture (min x, min y, max x, max y), or null.
        /// </summary>
        internal double[] WorldBounds { get; set; }

        internal C3DMaterial Material { get; private set; }

        internal CommitType Commit { get; private set; }

        internal bool KeepUVs { get; private set; }

        /// <summary>
        /// Sets the material to apply and how; returns this.
        /// </summary>
        internal UVMapperParams Setup(C3DMaterial material, CommitType commit, bool keepUVs)
        {
            Material = material;
            Commit = commit;
            KeepUVs = keepUVs;
            return this;
        }
    }
}
