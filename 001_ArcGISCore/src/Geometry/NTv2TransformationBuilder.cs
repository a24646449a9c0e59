namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// <para>Provides access to methods to create a geographic transformation based on the Canadian national transformation version 2 (NTv2) transformation grid algorithm.</para>
	///</summary>
	public sealed class NTv2TransformationBuilder
	{
		///<summary>
		///<para>Creates a geographic transformation based on the Canadian national transformation version 2 (NTv2) transformation grid algorithm.</para>
		///</summary>
		///<param name="name"><para>A name for the transformation (typically the name of the Datum Transformation file that contains the transformation grid). This parameter does not need to be set; it is for informational purposes only.</para></param>
		///<param name="gridDatasetName"><para>The name of the NTv2 transformation grid. Note that the unqualified name of the grid file may not match the name of the transformation used by this dataset. The EsriDatumTransformations.csv file that is located in the Esri Coordinate Systems folder provides a list of all the predefined Esri geographic transformations. For example, to determine the grid name to use for the datum transformation between one that is valid only in Quebec between NAD83 and NAD27 you would look for the row of the EsriDatumTransformations.csv file that has North_American_Datum_1983 as the input spatial reference, North_American_Datum_1927 as the output spatial reference (these are names not codes) and is valid only in Quebec. You can then use the gridpath entry in that row.</para></param>
		///<param name="inputSpatialReference"><para>The input spatial reference of the associated coordinates. At 2.x and higher, the input spatial reference is considered to be with respect to the the spatial reference at 2.x and higher, if that reference differs from the reference at 1.x and lower. At 1.x and lower, the input spatial reference is considered to be with respect to the spatial reference at 1.x and lower, if that reference differs from the reference at 2.x and higher. If the input spatial reference is a horizontal spatial reference with its vertical spatial reference specified then the final transformation will be a combination of both horizontal and vertical datum transformations. If either of those transformations cannot be created an exception will be thrown.</para></param>
		///<param name="outputSpatialReference"><para>The output spatial reference of the associated coordinates.The output spatial reference is considered to be the opposite of the input spatial reference.</para></param>
		///<param name="transformForward"><para>The direction of the transformation with respect to the input and output spatial references. Default is true.</para></param>
		///<returns><para>The GeographicTransformation representing the transformation. </para></returns> 
		public static GeographicTransformation CreateNTv2Transformation(string name, string gridDatasetName, SpatialReference inputSpatialReference, 
			SpatialReference outputSpatialReference, bool transformForward = true)
        {
			// The NTv2 method tag is the only value added here; name, grid, both spatial
			// references and direction are forwarded as given. Checks and errors for a missing or
			// mismatched grid therefore surface from the GeographicTransformation constructor
			// rather than from this builder.
			return new GeographicTransformation(name, gridDatasetName, GeographicTransformation.TransformationMethod.NTv2, inputSpatialReference, outputSpatialReference, transformForward);
        }

		/// <summary>
		/// The private constructor prevents instantiation, leaving only the static factory method.
		/// The type carries no fields, so there is nothing an instance could hold or configure, and
		/// the constructor exists purely to forbid creation.
		/// </summary>
		private NTv2TransformationBuilder()
		{
		}
    }
}
