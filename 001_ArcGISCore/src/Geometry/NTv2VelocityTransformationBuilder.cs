namespace ArcGIS.Core.Geometry
{
	///<summary>
	///<para>Provides access to methods to create a geographic transformation based on the Canadian national transformation version 2 (NTv2) transformation grid algorithm with vertical velocity using epoch (t).</para>
	///</summary>
	public sealed class NTv2VelocityTransformationBuilder
	{
		///<summary>
		///<para>Creates a geographic transformation based on the Canadian national transformation version 2 (NTv2) transformation grid algorithm with vertical velocity using epoch (t).</para>
		///</summary>
		///<param name="name"><para>A name for the transformation (typically the name of the Datum Transformation file that contains the transformation grid). This parameter does not need to be set; it is for informational purposes only.</para></param>
		///<param name="gridDatasetName"><para>The name of the NTv2Velocity transformation grid. Note that the unqualified name of the grid file may not match the name of the transformation used by this dataset. The EsriDatumTransformations.csv file that is located in the Esri Coordinate Systems folder provides a list of all the predefined Esri geographic transformations.For example, to determine the grid name to use for the datum transformation between CGVD28 (HTv2) and CGVD2013 you would look for the row of the EsriDatumTransformations.csv file that has CGVD28_(HTv2) as the input spatial reference, CGVD2013 as the output spatial reference (these are names not codes). You can then use the gridpath entry in that row. Currently the only predefined transformation of this type is from to CGVD28 (HTv2) to CGVD2013.</para></param>
		///<param name="inputSpatialReference"><para>The input spatial reference of the associated coordinates.At 2.x and higher, the input spatial reference is considered to be with respect to the the spatial reference at 2.x and higher, if that reference differs from the reference at 1.x and lower. At 1.x and lower, the input spatial reference is considered to be with respect to the spatial reference at 1.x and lower, if that reference differs from the reference at 2.x and higher. If the input spatial reference is a horizontal spatial reference with its vertical spatial reference specified then the final transformation will be a combination of both horizontal and vertical datum transformations. If either of those transformations cannot be created an exception will be thrown.</para></param>
		///<param name="outputSpatialReference"><para>The output spatial reference of the associated coordinates. The output spatial reference is considered to be the opposite of the input spatial reference.</para></param>
		///<param name="transformForward"><para>The direction of the transformation with respect to the input and output spatial references. Default is true.</para>  </param>
		///<returns><para>The GeographicTransformation representing the transformation.</para></returns>
		public static GeographicTransformation CreateNTv2VelocityTransformation(string name, string gridDatasetName, SpatialReference inputSpatialReference, 
			SpatialReference outputSpatialReference, bool transformForward = true)
        {
			// NTv2Velocity is a separate method tag from NTv2, so this builder must not share a
			// tag with the plain NTv2 builder even though the arguments are identical. All other
			// values pass straight through to the GeographicTransformation constructor, which does
			// any validation.
			return new GeographicTransformation(name, gridDatasetName, GeographicTransformation.TransformationMethod.NTv2Velocity, inputSpatialReference, outputSpatialReference, transformForward);
        }

		/// <summary>
		/// The private constructor forbids creating instances, so the static factory is the only
		/// access path. The class has no state, which is why an instance would never be useful and
		/// the constructor is kept private.
		/// </summary>
		private NTv2VelocityTransformationBuilder()
		{
		}
    }
}
