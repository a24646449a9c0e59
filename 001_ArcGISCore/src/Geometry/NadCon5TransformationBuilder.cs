namespace ArcGIS.Core.Geometry
{
	///<summary>
	///<para>Provides access to methods to create a geographic transformation based on the NOAA/NGS/NADCON5 transformation grid algorithm.</para>
	///<para>Note that this class is insecure when access to the directory containing data isn't restricted and the transformation's input and output spatial references include user defined altitudes. This is only relevant if DataDirAccess/DataDir startup settings point to locations with insecure file access and the transformation has a non-null TransformationGridDataset.</para>
	///</summary>
	public sealed class NadCon5TransformationBuilder
	{
		///<summary>
		///<para>Creates a geographic transformation based on the NOAA/NGS/NADCON5 transformation grid algorithm.</para>
		///</summary>		
		///<param name="name"><para>A name for the transformation (typically the name of the Datum Transformation file that contains the transformation grid). This parameter does not need to be set; it is for informational purposes only.</para></param>
		///<param name="gridDatasetName"><para>The name of the transformation grid. Note that the unqualified name of the grid file may not match the name of the transformation used by this dataset. The EsriDatumTransformations.csv file that is located in the Esri Coordinate Systems folder provides a list of all the predefined Esri geographic transformations. For example, to determine the grid name to use for the datum transformation between NAD83 and NAD27, you would look for a row of the EsriDatumTransformations.csv file that has North_American_Datum_1983 as the input spatial reference and North_American_Datum_1927 as the output spatial reference (these are names not codes). You can then use the gridpath entry in that row.</para></param>
		///<param name="inputSpatialReference"><para>The input spatial reference of the associated coordinates. At 2.x and higher, the input spatial reference is considered to be with respect to the the spatial reference at 2.x and higher, if that reference differs from the reference at 1.x and lower. At 1.x and lower, the input spatial reference is considered to be with respect to the spatial reference at 1.x and lower, if that reference differs from the reference at 2.x and higher. If the input spatial reference is a horizontal spatial reference with its vertical spatial reference specified then the final transformation will be a combination of both horizontal and vertical datum transformations.If either of those transformations cannot be created an exception will be thrown.</para></param>
		///<param name="outputSpatialReference"><para>The output spatial reference of the associated coordinates. The output spatial reference is considered to be the opposite of the input spatial reference.</para></param>
		///<param name="transformForward"><para>The direction of the transformation with respect to the input and output spatial references. Default is true.</para></param>
		///<returns><para>The GeographicTransformation representing the transformation.</para></returns>
		public static GeographicTransformation CreateNadCon5Transformation(string name, string gridDatasetName, SpatialReference inputSpatialReference, 
			SpatialReference outputSpatialReference, bool transformForward = true)
        {
			// All arguments are forwarded unchanged with the NadCon5 method tag. Grid resolution,
			// argument checks and failures for an unknown grid happen inside the
			// GeographicTransformation constructor, so nothing here has to be kept in step with
			// them beyond passing the tag that picks the NADCON5 algorithm.
			return new GeographicTransformation(name, gridDatasetName, GeographicTransformation.TransformationMethod.NadCon5, inputSpatialReference, outputSpatialReference, transformForward);
		}

		/// <summary>
		/// The private constructor blocks instantiation, leaving the static factory as the only way
		/// to use this type. The class holds no state, so an instance would serve no purpose and a
		/// public constructor would only invite misuse.
		/// </summary>
		private NadCon5TransformationBuilder()
		{
		}
    }
}
