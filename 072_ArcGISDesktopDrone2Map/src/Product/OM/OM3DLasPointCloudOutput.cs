/*
 * A 3D LAS point cloud product: results go to Point_Cloud, grouping is Cloud3D, its clipped
 * derivative is ClippedLasPointCloud, and it adds 2D/3D and 2D-create support flags.
 */
namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
	internal class OM3DLasPointCloudOutput : OMLasPointCloudOutput, IProduct3D
	{
		public override string ResultsFolder => "Point_Cloud";

		internal OM3DLasPointCloudOutput() : base()
		{
			Flags |= ProjectOutputFlags.Supports2DAnd3D | ProjectOutputFlags.Supports2DCreate;
		}

		public override PointCloudGrouping GroupingType => PointCloudGrouping.Cloud3D;

		public override ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedLasPointCloud;
	}
}
