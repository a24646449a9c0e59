namespace com.esri.lib3d.buffers
{
    /// <summary>
    /// The material of a part of a shape, known by the id of its multipatch material; two
    /// materials with the same id are the same material.
    /// </summary>
    internal class C3DMaterial
    {
        /// <summary>
        /// How the colour map of a texture holds its channels (the texture compression type byte
        /// of a raw, uncompressed map).
        /// </summary>
        internal enum ColorAccess : byte
        {
            RGB = 1,
            RGBA = 2
        }

        internal C3DMaterial(long id)
        {
            Id = id;
        }

        /// <summary>
        /// A material by its id written as a number (a generated mesh names its materials so).
        /// </summary>
        internal C3DMaterial(string id) : this(long.Parse(id, System.Globalization.CultureInfo.InvariantCulture))
        {
        }

        internal long Id { get; }

        /// <summary>
        /// The index of the material used by a face: mat2face holds the ascending first face of
        /// each material, so {0, 4, 10} with face 5 gives 1; -1 when the first material starts
        /// after the face.
        /// </summary>
        internal static int GetMaterialIndex(int[] mat2face, int faceIndex)
        {
            return C3DMaterialUtilities.getMaterialIndex(mat2face, faceIndex);
        }

        public override bool Equals(object obj) => obj is C3DMaterial m && m.Id == Id;

        public override int GetHashCode() => Id.GetHashCode();

        public override string ToString() => Id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
