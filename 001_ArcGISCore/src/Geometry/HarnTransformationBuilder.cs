namespace ArcGIS.Core.Geometry
{
	///<summary>
	///<para>Provides access to methods to create a geographic transformation based on the National Adjustment of the Reference Network (HARN) transformation grid algorithm.</para>
	///</summary>
	public sealed class HarnTransformationBuilder
	{
		///<summary>
		///<para>Creates a geographic transformation based on the National Adjustment of the Reference Network (HARN) transformation grid algorithm.</para>
		///</summary>
		///<param name="name"><para>A name for the transformation (typically the name of the Datum Transformation file that contains the transformation grid). This parameter does not need to be set; it is for informational purposes only.</para></param>
		///<param name="gridDatasetName"><para>The name of the (HARN) transformation grid. Note that the unqualified name of the grid file may not match the name of the transformation used by this dataset. The EsriDatumTransformations.csv file that is located in the Esri Coordinate Systems folder provides a list of all the predefined Esri geographic transformations. For example, to determine the grid name to use for the horizontal datum transformation between a CORS93 and ITRF00, you would look for the row of the EsriDatumTransformations.csv file that has CORS_1993 as the input spatial reference and International_Terrestrial_Reference_Frame_2000 as the output spatial reference (these are names not codes). You can then use the gridpath entry in that row.</para></param>
		///<param name="inputSpatialReference"><para>The input spatial reference of the associated coordinates. At 2.x and higher, the input spatial reference is considered to be with respect to the spatial reference at 2.x and higher, if that reference differs from the reference at 1.x and lower. At 1.x and lower, the input spatial reference is considered to be with respect to the spatial reference at 1.x and lower, if that reference differs from the reference at 2.x and higher. If the input spatial reference is a horizontal spatial reference with its vertical spatial reference specified then the final transformation will be a combination of both horizontal and vertical datum transformations.If either of those transformations cannot be created an exception will be thrown.</para></param>
		///<param name="outputSpatialReference"><para>The output spatial reference of the associated coordinates. The output spatial reference is considered to be the opposite of the input spatial reference.</para></param>
		///<param name="transformForward"><para>The direction of the transformation with respect to the input and output spatial references. Default is true.</para></param>
		///<returns><para>The GeographicTransformation representing the transformation.</para></returns>
		public static GeographicTransformation CreateHarnTransformation(string name, string gridDatasetName, SpatialReference inputSpatialReference, 
			SpatialReference outputSpatialReference, bool transformForward = true)
        {
			// The builder adds no checks of its own; every argument goes straight to the
			// GeographicTransformation constructor, so validation and any exception for a grid
			// that cannot be loaded come from there. Only the method tag differs from the other
			// grid builders, which makes Harn the sole thing that selects this algorithm.
			return new GeographicTransformation(name, gridDatasetName, GeographicTransformation.TransformationMethod.Harn, inputSpatialReference, outputSpatialReference, transformForward);
        }

		/// <summary>
		/// The private constructor keeps the class from being instantiated, so the static factory
		/// method is its only entry point. Adding a public constructor would create an object with
		/// no members worth calling.
		/// </summary>
		private HarnTransformationBuilder()
		{
		}
    }
}
