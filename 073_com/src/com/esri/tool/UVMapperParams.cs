namespace com.esri.tool
{
	/// <summary>
	/// How a material is put on faces: the material (its id), the size in world units of one
	/// repeat of its texture, whether coplanar faces share one mapping, whether the faces keep the
	/// texture coordinates they have, whether it is only a preview (not committed), and an optional
	/// world rectangle that the texture covers when it is georeferenced.
	/// </summary>
	public class UVMapperParams : java.lang.Object
	{
		public string material;
		public float width = 1f;
		public float height = 1f;
		public bool groupCoplanarFaces = true;
		public bool keepUVs;
		public bool preview;

		/// <summary>Georeferenced texture: {xMin, zMin, xMax, zMax} in world coordinates; null when not georeferenced.</summary>
		public float[] worldBounds;

		public UVMapperParams()
		{
		}

		/// <summary>The settings of other, for material.</summary>
		public UVMapperParams(UVMapperParams other, string material, bool preview, bool keepUVs)
		{
			this.material = material;
			width = other.width;
			height = other.height;
			groupCoplanarFaces = other.groupCoplanarFaces;
			worldBounds = other.worldBounds;
			this.preview = preview;
			this.keepUVs = keepUVs;
		}
	}
}
